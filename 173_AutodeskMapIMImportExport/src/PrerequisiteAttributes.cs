using System;

namespace Autodesk.Map.IM.ImportExport
{
    ///<summary>
    ///Base class for all prerequisite attributes.
    ///</summary>
    public class PrerequisiteAttribute : Attribute
    {
        ///<summary>
        ///Constructor
        ///</summary>
        public PrerequisiteAttribute()
        {
            // Prerequisites are forced by default; derived attributes must clear Force explicitly.
            Force = true;
        }

        ///<summary>
        ///Gets and sets the force property.
        ///</summary>
        public bool Force
        {
            get;
            set;
        }
    }

    ///<summary>
    ///Indicates, that the module names of the currently connected database server instance must match with the ModuleCodes 
    ///property in the specific Import instance class.
    ///</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ModuleCodesMatchAttribute : PrerequisiteAttribute
    {
        ///<summary>
        ///Constructor
        ///</summary>
        public ModuleCodesMatchAttribute() : base()
        {
        }
    }
}
