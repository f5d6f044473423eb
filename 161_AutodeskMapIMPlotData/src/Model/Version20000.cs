/*
 * Schema step 2.0.0 finds the plot topic by its fixed GUID key and removes the TB relations that
 * link representations to that topic.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Plot.Data.Properties;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Plot.Data.Model;

public class Version20000 : DocumentStructureUpdateVersionBase
{
  public override VersionNumber Version
  {
    get
    {
      return new VersionNumber(2, 0, 0);
    }
  }

  public override string Commentary
  {
    get
    {
      return Resources.Version20000Description;
    }
  }

  public override bool UpdateCondition
  {
    get
    {
      return true;
    }
  }

  public override void UpdateStructure()
  {
    this.SendUpdateInfoMessage(Resources.MsgRemovingRelationsFromSchematics);
    Topic topic = this.TBConnection.Topics["679B157D-5D95-429D-A286-F64A486111AD"];
    // A missing topic stops the update with a StructureUpdateException instead of passing null on
    // to the relation removal.
    if (topic == null)
      throw new StructureUpdateException(Resources.ErrorPlotTopicNotFound);
    this.TBConnection.LocationDefs.RemoveTBRelationsBetweenRepresentationsAndTopic(topic);
  }

  public Version20000()
  {
  }
}
