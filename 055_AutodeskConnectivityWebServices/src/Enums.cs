#pragma warning disable 1591

namespace Autodesk.Connectivity.WebServices {
    using System.Xml.Serialization;
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    [System.FlagsAttribute()]
    public enum ItemAssignRestric {
        
        /// <remarks/>
        None=1,
        
        /// <remarks/>
        RestricDesignDoc=2,
        
        /// <remarks/>
        RestricMissingBom=4,
        
        /// <remarks/>
        RestricDesignRep=8,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public enum ItemAutogroupBhv {
        
        /// <remarks/>
        All=0,
        
        /// <remarks/>
        CAD=1,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public enum ItemBOMFileAssocTyp {
        
        /// <remarks/>
        RootPrimary=0,
        
        /// <remarks/>
        Primary=1,
        
        /// <remarks/>
        StandardComponent=2,
        
        /// <remarks/>
        Secondary=3,
        
        /// <remarks/>
        Tertiary=4,
        
        /// <remarks/>
        Attachment=5,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    [System.FlagsAttribute()]
    public enum ItemConflictTyp {
        
        /// <remarks/>
        None=1,
        
        /// <remarks/>
        Number=2,
        
        /// <remarks/>
        Category=4,
        
        /// <remarks/>
        Units=8,
        
        /// <remarks/>
        Revision=16,
        
        /// <remarks/>
        State=32,
        
        /// <remarks/>
        Title=64,
        
        /// <remarks/>
        Desc=128,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public enum ItemFileLnkTyp {
        
        /// <remarks/>
        Primary=0,
        
        /// <remarks/>
        Secondary=1,
        
        /// <remarks/>
        Tertiary=2,
        
        /// <remarks/>
        StandardComponent=3,
        
        /// <remarks/>
        PrimarySub=4,
        
        /// <remarks/>
        SecondarySub=5,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    [System.FlagsAttribute()]
    public enum ItemFileLnkTypOpt {
        
        /// <remarks/>
        Primary=1,
        
        /// <remarks/>
        Secondary=2,
        
        /// <remarks/>
        Tertiary=4,
        
        /// <remarks/>
        StandardComponent=8,
        
        /// <remarks/>
        PrimarySub=16,
        
        /// <remarks/>
        SecondarySub=32,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public enum ItemHistoryTyp {
        
        /// <remarks/>
        All=0,
        
        /// <remarks/>
        Revision=1,
        
        /// <remarks/>
        Consumable=2,
        
        /// <remarks/>
        Selected=3,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public enum ItemSubComponentLinkType {
        
        /// <remarks/>
        PrimaryAndSecondary=0,
        
        /// <remarks/>
        StandardComponent=1,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public enum ItemToFileSecurityModeEnum {
        
        /// <remarks/>
        None=0,
        
        /// <remarks/>
        ApplyACL=1,
        
        /// <remarks/>
        RemoveACL=2,
        
        /// <remarks/>
        UseItemSecurity=3,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public enum JobStatus {
        
        /// <remarks/>
        Ready=0,
        
        /// <remarks/>
        Running=1,
        
        /// <remarks/>
        Success=2,
        
        /// <remarks/>
        Failure=3,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    [System.FlagsAttribute()]
    public enum JobSyncPropEnum {
        
        /// <remarks/>
        None=1,
        
        /// <remarks/>
        SyncProp=2,
        
        /// <remarks/>
        UpdateView=4,
        
        /// <remarks/>
        UpdatePdf=8,
        
        /// <remarks/>
        UpdateDxf2d=16,
        
        /// <remarks/>
        UpdateDxfFlatPattern=32,
        
        /// <remarks/>
        UpdateStp=64,
    }

    /// <remarks/>
    public enum LicensingAgent {
        
        /// <remarks/>
        None=0,
        
        /// <remarks/>
        Client=1,
        
        /// <remarks/>
        Server=2,
        
        /// <remarks/>
        Token=3,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public enum MappingDirection {
        
        /// <remarks/>
        Read=0,
        
        /// <remarks/>
        Write=1,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public enum MappingType {
        
        /// <remarks/>
        Default=0,
        
        /// <remarks/>
        Constant=1,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public enum NumSchmType {
        
        /// <remarks/>
        Activated=0,
        
        /// <remarks/>
        Deactivated=1,
        
        /// <remarks/>
        All=2,
        
        /// <remarks/>
        SystemDefault=3,
        
        /// <remarks/>
        ApplicationDefault=4,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    [System.FlagsAttribute()]
    public enum PasswordPolicyOptions {
        
        /// <remarks/>
        Enabled=1,
        
        /// <remarks/>
        Lowercase=2,
        
        /// <remarks/>
        Uppercase=4,
        
        /// <remarks/>
        Number=8,
        
        /// <remarks/>
        SpecialChar=16,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    [System.FlagsAttribute()]
    public enum ProfileAssoc {
        
        /// <remarks/>
        User=1,
        
        /// <remarks/>
        Group=2,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public enum PropConstrTyp {
        
        /// <remarks/>
        MinimumLength=0,
        
        /// <remarks/>
        MaximumLength=1,
        
        /// <remarks/>
        Case=2,
        
        /// <remarks/>
        MinimumValue=3,
        
        /// <remarks/>
        MaximumValue=4,
        
        /// <remarks/>
        MinimumDate=5,
        
        /// <remarks/>
        MaximumDate=6,
        
        /// <remarks/>
        RequiresValue=7,
        
        /// <remarks/>
        EnforceListOfValues=8,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public enum PropEquivFailTyp {
        
        /// <remarks/>
        VauleNotEqual=0,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public enum PropRestricCode {
        
        /// <remarks/>
        InvalidPropertyDefId=0,
        
        /// <remarks/>
        IsSystemPropertyDef=1,
        
        /// <remarks/>
        ReferencedByEntity=2,
        
        /// <remarks/>
        AssociatedToEntityClass=3,
        
        /// <remarks/>
        AssociatedToCategory=4,
        
        /// <remarks/>
        IsUDPForSystemUse=5,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public enum PropWriteStatus {
        
        /// <remarks/>
        Success=0,
        
        /// <remarks/>
        Failure=1,
        
        /// <remarks/>
        NoCreate=2,
        
        /// <remarks/>
        Deferred=3,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public enum PropertyDataTypeEnum {
        
        /// <remarks/>
        String=0,
        
        /// <remarks/>
        Numeric=1,
        
        /// <remarks/>
        Bool=2,
        
        /// <remarks/>
        DateTime=3,
        
        /// <remarks/>
        Image=4,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public enum PropertySearchType {
        
        /// <remarks/>
        SingleProperty=0,
        
        /// <remarks/>
        AllProperties=1,
        
        /// <remarks/>
        AllPropertiesAndContent=2,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public enum PropertyTypeEnum {
        
        /// <remarks/>
        Number=0,
        
        /// <remarks/>
        Date=1,
        
        /// <remarks/>
        Boolean=2,
        
        /// <remarks/>
        Text=3,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public enum ProvStatus {
        
        /// <remarks/>
        Success=0,
        
        /// <remarks/>
        NotSupported=1,
        
        /// <remarks/>
        AccessError=2,
        
        /// <remarks/>
        IFilterNotFound=3,
        
        /// <remarks/>
        CorruptionError=4,
        
        /// <remarks/>
        ProviderNotFound=5,
        
        /// <remarks/>
        Error=6,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public enum PrpgType {
        
        /// <remarks/>
        None=0,
        
        /// <remarks/>
        AppendPermissions=1,
        
        /// <remarks/>
        ReplacePermissions=2,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.BrowsableAttribute(false)]
    public enum QueryFieldType {
        
        /// <remarks/>
        Unspecified=0,
        
        /// <remarks/>
        family=1,
        
        /// <remarks/>
        member=2,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.BrowsableAttribute(false)]
    public enum QueryOperator {
        
        /// <remarks/>
        EQ=0,
        
        /// <remarks/>
        NE=1,
        
        /// <remarks/>
        LIKE=2,
        
        /// <remarks/>
        LT=3,
        
        /// <remarks/>
        LE=4,
        
        /// <remarks/>
        GT=5,
        
        /// <remarks/>
        GE=6,
        
        /// <remarks/>
        IN=7,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public enum ReplicationState {
        
        /// <remarks/>
        None=0,
        
        /// <remarks/>
        Publisher=1,
        
        /// <remarks/>
        Subscriber=2,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public enum RestrictLifecycleChange {
        
        /// <remarks/>
        None=0,
        
        /// <remarks/>
        Restrict=1,
        
        /// <remarks/>
        RestrictIncAdmin=2,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public enum RestrictionStatus {
        
        /// <remarks/>
        None=0,
        
        /// <remarks/>
        Ignore=1,
        
        /// <remarks/>
        Failure=2,
        
        /// <remarks/>
        ParentPrevent=3,
        
        /// <remarks/>
        CloakedChildren=4,
        
        /// <remarks/>
        ReadOnly=5,
        
        /// <remarks/>
        NotOwned=6,
        
        /// <remarks/>
        Locked=7,
        
        /// <remarks/>
        Inaccessible=8,
        
        /// <remarks/>
        ChangeOrderControl=9,
        
        /// <remarks/>
        CircularReference=10,
        
        /// <remarks/>
        AttachmentFailure=11,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public enum ResultEnum {
        
        /// <remarks/>
        Success=0,
        
        /// <remarks/>
        NotSupported=1,
        
        /// <remarks/>
        AccessError=2,
        
        /// <remarks/>
        IFilterNotFound=3,
        
        /// <remarks/>
        CorruptionError=4,
        
        /// <remarks/>
        ProviderNotFound=5,
        
        /// <remarks/>
        Error=6,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public enum SchemeTypeEnum {
        
        /// <remarks/>
        Structured=0,
        
        /// <remarks/>
        PartsOnly=1,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public enum SearchOperator {
        
        /// <remarks/>
        Contains=0,
        
        /// <remarks/>
        Equals=1,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public enum SearchRule {
        
        /// <remarks/>
        Must=0,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public enum SearchRuleType {
        
        /// <remarks/>
        Must=0,
        
        /// <remarks/>
        May=1,
        
        /// <remarks/>
        MustNot=2,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public enum SysAclBeh {
        
        /// <remarks/>
        Override=0,
        
        /// <remarks/>
        Combined=1,
        
        /// <remarks/>
        eSysAclBehUpdateEntities=2,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public enum WmLocation {
        
        /// <remarks/>
        Diagonal=0,
        
        /// <remarks/>
        Horizontal=1,
        
        /// <remarks/>
        Border=2,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public enum WmSize {
        
        /// <remarks/>
        Small=0,
        
        /// <remarks/>
        Medium=1,
        
        /// <remarks/>
        Large=2,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public enum WmarkLoc {
        
        /// <remarks/>
        Diagonal=0,
        
        /// <remarks/>
        Horizontal=1,
        
        /// <remarks/>
        Border=2,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public enum WmarkSize {
        
        /// <remarks/>
        Small=0,
        
        /// <remarks/>
        Medium=1,
        
        /// <remarks/>
        Large=2,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public enum WmarkType {
        
        /// <remarks/>
        LifeCycle=0,
        
        /// <remarks/>
        Property=1,
        
        /// <remarks/>
        Custom=2,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public enum XRefTypeEnum {
        
        /// <remarks/>
        Internal=0,
        
        /// <remarks/>
        External=1,
    }
}

namespace System {
    
    
    public delegate TResult Func<in T1, in T2, in T3, in T4, in T5, in T6, in T7, in T8, in T9, in T10, in T11, in T12, in T13, in T14, in T15, in T16, in T17, in T18, in T19, in T20, out TResult>(T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5, T6 arg6, T7 arg7, T8 arg8, T9 arg9, T10 arg10, T11 arg11, T12 arg12, T13 arg13, T14 arg14, T15 arg15, T16 arg16, T17 arg17, T18 arg18, T19 arg19, T20 arg20);
}
