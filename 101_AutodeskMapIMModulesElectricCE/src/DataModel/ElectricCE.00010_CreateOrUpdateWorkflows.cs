using System;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Modules.ElectricCE.Workflows;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel;

/// <summary>
/// Update to version 2.00.032
/// 
/// Includes the new Lifecycle Circuit Creation electrical workflow 
/// as well as applying latest versions of electrical maintenance workflows.
/// </summary>
public class Version20032 : DocumentStructureUpdateVersionBase {
    #region Overrides of Version
    public override VersionNumber Version
    {
        get { return new VersionNumber(2, 00, 032); }
    }

    public override string Commentary
    {
        get { return Properties.Resources.Version20032Description; }
    }

    public override bool UpdateCondition
    {
        get { return true; }
    }

    /// <summary>
    /// All workflow work is passed to CreateOrReplaceWorkflows, with this update as its context.
    /// </summary>
    public override void UpdateStructure()
    {
        CreateOrReplaceWorkflows.CreateOrUpdate(this);
    }
    #endregion
}
