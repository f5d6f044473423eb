/*
 * Writes a fixed set of profile configuration records into the database as one versioned structure
 * update: a single profile definition, a series of detail records linked to it, and two sub-detail
 * records linked to two of those details. Every record is found by a hard-coded ID or created when
 * loading it throws BadDataStructureException, then its fields are overwritten and saved with
 * Update. Rerunning the update therefore rewrites the same rows instead of adding duplicates.
 * UpdateStructure fixes the order: the definition comes first because each detail stores its ID,
 * and the pipe and terrain-point details come before the sub-details, which store their IDs. A
 * progress message is sent after each record is written.
 */
namespace Autodesk.Map.IM.Modules.Gas.DataModel.GasProfile
{
  using System;
  using Autodesk.Map.IM.Data;
  using Autodesk.Map.IM.Profile.API;
  using Autodesk.Map.IM.Update;
  using Definition = Autodesk.Map.IM.Profile.API.Definition;
  using Properties;

  /// <summary>
  /// Built on DocumentStructureUpdateVersionBase, which supplies the TBConnection used for every
  /// DAO here and the SendUpdateInfoMessage progress channel.
  /// </summary>
  public class Version10013 : DocumentStructureUpdateVersionBase
  {
    public override VersionNumber Version
    {
      // Builds a new VersionNumber of 1.0.13 on every read.
      get { return new VersionNumber(1, 0, 13); }
    }

    public override string Commentary
    {
      // The description text comes from the resource file, so it can be localised without changing
      // code.
      get { return Resources.Version10013Description; }
    }

    public override bool UpdateCondition
    {
      // Always true, so nothing in this class keeps the update from running.
      get { return true; }
    }

    /// <summary>
    /// Returns the entry with the given ID, creating it first if needed; this is what makes the
    /// whole update repeatable. A new entry is saved with only its ID set, so callers must still
    /// fill in its fields and call Update to store them.
    /// </summary>
    private T GetOrCreateProfileEntry<T>(DefinitionDao<T> definitionList,
      string id)
      where T : DefinitionDataPrototype, new()
    {
      if (definitionList == null)
      {
        throw new ArgumentNullException("definitionList");
      }

      // An empty ID is rejected the same way as a null one, and both throw ArgumentNullException.
      if (string.IsNullOrEmpty(id))
      {
        throw new ArgumentNullException("id");
      }

      try
      {
        // Only BadDataStructureException is taken to mean the entry is missing; any other
        // exception from LoadByID reaches the caller and stops the update.
        return definitionList.LoadByID(id);
      }
      catch (Profile.Exceptions.BadDataStructureException)
      {
        // CreateOne builds the blank entry and Save inserts it, so the later Update call in each
        // caller finds a stored row to change.
        var profileEntry = definitionList.CreateOne();
        profileEntry.ID = id;
        definitionList.Save(profileEntry);

        return profileEntry;
      }
    }

    /// <summary>
    /// Loads or creates one detail and writes its settings. The string arguments are always
    /// assigned, so passing null clears a stored value. The nullable arguments work differently:
    /// null leaves whatever the record already holds.
    /// </summary>
    private DefinitionDetail CreateOrUpdateProfileDetail(
      DefinitionDao<DefinitionDetail> profileDetails,
      string id,
      string detailTitle,
      string profileDefinitionId,
      string profileFeatureClassName,
      string mainFeatureClassName,
      string selectStatementGeomMain,
      string connectionLineFeatureClassName,
      string verticalConnectionLineFeatureClassName,
      double? verticalConnectionLineOriginOffset,
      Definition.LocalSetting? firstLocalSetting,
      Definition.LocalSetting? secondLocalSetting,
      Definition.Attribute? firstAttribute)
    {
      var profileDetail = 
        GetOrCreateProfileEntry(profileDetails, id);
      
      profileDetail.Title = detailTitle;
      profileDetail.DefinitionID = profileDefinitionId;
      profileDetail.ProfileFeatureClassName = profileFeatureClassName;
      profileDetail.MainFeatureClassName = mainFeatureClassName;
      profileDetail.SelectStatementGeomMain = selectStatementGeomMain;
      profileDetail.ConnectionLineFeatureClassName = connectionLineFeatureClassName;
      // A detail that passes null here, as most callers do, has any earlier vertical line class
      // removed.
      profileDetail.VerticalLineFeatureClassName = verticalConnectionLineFeatureClassName;
      
      // The offset is written only when a value is given; otherwise a rerun keeps the value
      // already stored.
      if (verticalConnectionLineOriginOffset != null)
      {
        profileDetail.VerticalLineOriginOffset = 
          verticalConnectionLineOriginOffset;
      }
      
      if (firstLocalSetting != null)
      {
        profileDetail.FirstLocalSetting = 
          firstLocalSetting.Value;
      }
      
      if (secondLocalSetting != null)
      {
        profileDetail.SecondLocalSetting = 
          secondLocalSetting.Value;
      }
      
      // When an attribute is given, the list is emptied first so the detail ends with exactly that
      // one attribute even if it had others. When no attribute is given, the list is left as it
      // is.
      if (firstAttribute != null)
      {
        profileDetail.Attributes.Clear();
        profileDetail.Attributes.Add(firstAttribute.Value);
      }

      // Runs for both new and existing entries and stores every field set above.
      profileDetails.Update(profileDetail);

      SendUpdateInfoMessage(Resources.ProfileDetailAddedOrUpdated);
      
      return profileDetail;
    }

    /// <summary>
    /// Creates or refreshes the definition, then the details, then the sub-details. Each later
    /// group needs IDs from the earlier one, so the order matters.
    /// </summary>
    public override void UpdateStructure()
    {
      // Create definition.
      var profileDefinitionsDao = new DefinitionDao<Definition>(TBConnection);

      var profileDefinition =
        GetOrCreateProfileEntry(profileDefinitionsDao, "42056f79-f162-4a2b-bb04-71df9cc8ba43");

      // The definition is written with no owning user.
      profileDefinition.UserID = null;
      profileDefinition.Title = Resources.ProfileDefinitionTitle;
      // The scale, origin and active values are fixed constants and overwrite any edits made to
      // this definition since the last run.
      profileDefinition.HeightScaleFactor = 5;
      profileDefinition.WidthScaleFactor = 1;
      profileDefinition.OriginHeight = 440;
      profileDefinition.OriginDistance = 0;
      profileDefinition.Active = true;

      // Saved before any detail is written so that profileDefinition.ID is settled before the
      // details use it.
      profileDefinitionsDao.Update(profileDefinition);

      SendUpdateInfoMessage(Resources.ProfileDefinitionAddedOrUpdated);

      // Create details.
      var profileDetails = new DefinitionDao<DefinitionDetail>(TBConnection);

      // The result is kept because the terrain-point label sub-detail at the end links to its ID.
      var profileDetailTerrainPoints = CreateOrUpdateProfileDetail(
        profileDetails,
        "a2f1d376-88f8-4c27-97a2-1e1f94f85939",
        Resources.ProfileDetailTerrainPointWithConnectingLines,
        profileDefinition.ID,
        "GA_TERRAIN_POINT_PRO",
        "GA_TERRAIN_POINT",
        TBConnection.DefaultDimension == 2
          ? "select f.fid FID," +
            "      f.geom.sdo_point.X EASTING," +
            "      f.geom.sdo_point.Y NORTHING," +
            "      f.Z HEIGHT" +
            "     from GA_TERRAIN_POINT f" +
            "     where f.fid = $FID"
          : "select f.fid FID," +
            "      f.geom.sdo_point.X EASTING," +
            "      f.geom.sdo_point.Y NORTHING," +
            "      f.geom.sdo_point.Z HEIGHT" +
            "     from GA_TERRAIN_POINT f" +
            "     where f.fid = $FID",
        "GA_DETAIL_LINE_PRO",
        null,
        null,
        null,
        null,
        null);

      // The result is kept because the pipe label sub-detail links to its ID.
      var profileDetailPipe = CreateOrUpdateProfileDetail(
        profileDetails,
        "35374d8b-9fe7-4725-8a5d-0489272f2e7b",
        Resources.ProfileDetailPipeWithVerticalLines,
        profileDefinition.ID,
        "GA_LINE_PRO",
        "GA_LINE",
        TBConnection.DefaultDimension == 2
          ? "select f.fid FID," +
            "     a.geom.sdo_point.X EASTING," +
            "      a.geom.sdo_point.Y NORTHING," +
            "      a.Z HEIGHT" +
            "     from GA_LINE f, GA_POINT a" +
            "        where SDO_RELATE(f.GEOM, a.GEOM, 'mask=anyinteract') = 'TRUE'" +
            "                                  and a.Z is not null" +
            "      and f.fid = $FID"
          : "select f.fid FID," +
            "     a.geom.sdo_point.X EASTING," +
            "      a.geom.sdo_point.Y NORTHING," +
            "      a.geom.sdo_point.Z HEIGHT" +
            "     from GA_LINE f, GA_POINT a" +
            "        where SDO_RELATE(f.GEOM, a.GEOM, 'mask=anyinteract') = 'TRUE'" +
            "                                  and a.geom.sdo_point.Z is not null" +
            "      and f.fid = $FID",
        null,
        "GA_DETAIL_LINE_PRO",
        -1.0,
        null,
        null,
        null);

      // From here on each detail passes only its profile class and local settings; the feature
      // class, query and line-class arguments are null, so reruns clear those fields. These
      // results are not kept because nothing later refers to them.
      CreateOrUpdateProfileDetail(
        profileDetails,
        "d36cc972-f075-4632-a66c-66b010fd6876",
        Resources.ProfileDetailHorizontalLine1,
        profileDefinition.ID,
        "GA_DETAIL_LINE_PRO",
        null,
        null,
        null,
        null,
        null,
        new Definition.LocalSetting(
          false,
          0.0,
          false,
          0.0),
        new Definition.LocalSetting(
          false,
          0.0,
          true,
          0.0),
        null);

      // The two LocalSetting values for each line detail go to the first and second settings in
      // that order, so swapping them changes the stored record.
      CreateOrUpdateProfileDetail(
        profileDetails,
        "57b3f128-48ae-4f75-bed5-70cf5a7830a9",
        Resources.ProfileDetailVerticalLine1,
        profileDefinition.ID,
        "GA_DETAIL_LINE_PRO",
        null,
        null,
        null,
        null,
        null,
        new Definition.LocalSetting(
          false,
          0.0,
          false,
          0.0),
        new Definition.LocalSetting(
          true,
          0.0,
          false,
          0.0),
        null);

      CreateOrUpdateProfileDetail(
        profileDetails,
        "28b134d8-b419-49eb-aa18-cd671e9b8e78",
        Resources.ProfileDetailHorizontalLine2,
        profileDefinition.ID,
        "GA_DETAIL_LINE_PRO",
        null,
        null,
        null,
        null,
        null,
        new Definition.LocalSetting(
          false,
          -4.0,
          false,
          0.0),
        new Definition.LocalSetting(
          false,
          -4.0,
          true,
          0.0),
        null);

      CreateOrUpdateProfileDetail(
        profileDetails,
        "33141261-8fb2-4177-b308-fd2e1047b520",
        Resources.ProfileDetailVerticalLine2,
        profileDefinition.ID,
        "GA_DETAIL_LINE_PRO",
        null,
        null,
        null,
        null,
        null,
        new Definition.LocalSetting(
          false,
          -8.0,
          false,
          0.0),
        new Definition.LocalSetting(
          false,
          0.0,
          false,
          0.0),
        null);

      CreateOrUpdateProfileDetail(
        profileDetails,
        "9e1714be-6405-4b57-860d-40c46f4cb2ba",
        Resources.ProfileDetailVerticalLine3,
        profileDefinition.ID,
        "GA_DETAIL_LINE_PRO",
        null,
        null,
        null,
        null,
        null,
        new Definition.LocalSetting(
          false,
          -8.0,
          true,
          0.0),
        new Definition.LocalSetting(
          false,
          0.0,
          true,
          0.0),
        null);

      CreateOrUpdateProfileDetail(
        profileDetails,
        "90ea7a95-3dfd-4ba6-87c8-fdaa6761a8a8",
        Resources.ProfileDetailHorizontalLine3,
        profileDefinition.ID,
        "GA_DETAIL_LINE_PRO",
        null,
        null,
        null,
        null,
        null,
        new Definition.LocalSetting(
          false,
          -8.0,
          false,
          0.0),
        new Definition.LocalSetting(
          false,
          -8.0,
          true,
          0.0),
        null);

      // The point details from here give a second setting of null, which keeps any value already
      // stored, and an attribute on NAME_NUMBER that becomes their only attribute.
      CreateOrUpdateProfileDetail(
        profileDetails,
        "e94cfc53-c437-48ea-b9d9-545dc8ad6a2c",
        Resources.ProfileDetailTerrainPointTitle,
        profileDefinition.ID,
        "GA_DETAIL_POINT_PRO",
        null,
        null,
        null,
        null,
        null,
        new Definition.LocalSetting(
          false,
          -2.0,
          false,
          -20.0),
        null,
        new Definition.Attribute(
          "NAME_NUMBER",
          Resources.ProfileAttributeTerrainPoint));

      CreateOrUpdateProfileDetail(
        profileDetails,
        "0ca7b356-1f6d-490a-8b9b-8fee5473696b",
        Resources.ProfileDetailPipeTitle,
        profileDefinition.ID,
        "GA_DETAIL_POINT_PRO",
        null,
        null,
        null,
        null,
        null,
        new Definition.LocalSetting(
          false,
          -6.0,
          false,
          -20.0),
        null,
        new Definition.Attribute(
          "NAME_NUMBER",
          Resources.ProfileAttributePipe));

      CreateOrUpdateProfileDetail(
        profileDetails,
        "a5191cd2-1b44-4f9a-8869-54a7927e4187",
        Resources.ProfileDetailLegendTerrainPointLabel,
        profileDefinition.ID,
        "GA_DETAIL_POINT_PRO",
        null,
        null,
        null,
        null,
        null,
        new Definition.LocalSetting(
          false,
          -2.0,
          true,
          20.0),
        null,
        new Definition.Attribute(
          "NAME_NUMBER",
          Resources.ProfileAttributeTerrainPoint));

      CreateOrUpdateProfileDetail(
        profileDetails,
        "8633fafe-f571-4522-97cc-001c8dd3f197",
        Resources.ProfileDetailLegendPipeLabel,
        profileDefinition.ID,
        "GA_DETAIL_POINT_PRO",
        null,
        null,
        null,
        null,
        null,
        new Definition.LocalSetting(
          false,
          -6.0,
          true,
          20.0),
        null,
        new Definition.Attribute(
          "NAME_NUMBER",
          Resources.ProfileAttributePipe));

      CreateOrUpdateProfileDetail(
        profileDetails,
        "b93e74f7-3f84-4195-bc12-3433383c1241",
        Resources.ProfileDetailLegendLine1,
        profileDefinition.ID,
        "GA_DETAIL_LINE_PRO",
        null,
        null,
        null,
        null,
        null,
        new Definition.LocalSetting(
          false,
          0.0,
          true,
          10.0),
        new Definition.LocalSetting(
          false,
          0.0,
          true,
          30.0),
        null);

      CreateOrUpdateProfileDetail(
        profileDetails,
        "e88e9690-8117-4e4d-a633-e4bca2380317",
        Resources.ProfileDetailLegendLine2,
        profileDefinition.ID,
        "GA_DETAIL_LINE_PRO",
        null,
        null,
        null,
        null,
        null,
        new Definition.LocalSetting(
          false,
          -8.0,
          true,
          10.0),
        new Definition.LocalSetting(
          false,
          -8.0,
          true,
          30.0),
        null);

      CreateOrUpdateProfileDetail(
        profileDetails,
        "1b277189-d5bf-493c-a684-2be4fc47e0be",
        Resources.ProfileDetailLegendLine3,
        profileDefinition.ID,
        "GA_DETAIL_LINE_PRO",
        null,
        null,
        null,
        null,
        null,
        new Definition.LocalSetting(
          false,
          0.0,
          true,
          10.0),
        new Definition.LocalSetting(
          false,
          -8.0,
          true,
          10.0),
        null);

      CreateOrUpdateProfileDetail(
        profileDetails,
        "79573fcb-3c0d-48c7-bdce-c981457050ea",
        Resources.ProfileDetailLegendLine4,
        profileDefinition.ID,
        "GA_DETAIL_LINE_PRO",
        null,
        null,
        null,
        null,
        null,
        new Definition.LocalSetting(
          false,
          0.0,
          true,
          30.0),
        new Definition.LocalSetting(
          false,
          -8.0,
          true,
          30.0),
        null);

      // This symbol detail passes neither a second setting nor an attribute, so on a rerun its
      // stored attributes are left unchanged.
      CreateOrUpdateProfileDetail(
        profileDetails,
        "88fe30a2-a39e-4df3-82fc-cea98288926d",
        Resources.ProfileDetailLegendTerrainPointSymbol,
        profileDefinition.ID,
        "GA_TERRAIN_POINT_PRO",
        null,
        null,
        null,
        null,
        null,
        new Definition.LocalSetting(
          false,
          -2.0,
          true,
          15.0),
        null,
        null);

      // The pipe symbol uses GA_LINE_PRO, the same profile class as the pipe detail above, and
      // gives it two local settings.
      CreateOrUpdateProfileDetail(
        profileDetails,
        "9839aafb-8e58-45c3-b851-b9664c7ef086",
        Resources.ProfileDetailLegendPipeSymbol,
        profileDefinition.ID,
        "GA_LINE_PRO",
        null,
        null,
        null,
        null,
        null,
        new Definition.LocalSetting(
          false,
          -6.0,
          true,
          12.0),
        new Definition.LocalSetting(
          false,
          -6.0,
          true,
          18.0),
        null);

      // The title line IDs in this run differ only in their last character, and each is looked up
      // and written separately.
      CreateOrUpdateProfileDetail(
        profileDetails,
        "e94cfc53-c437-48ea-b9d9-545dc8ad6a2d",
        Resources.ProfileDetailTitleLine1,
        profileDefinition.ID,
        "GA_DETAIL_LINE_PRO",
        null,
        null,
        null,
        null,
        null,
        new Definition.LocalSetting(
          false,
          0.0,
          false,
          -23.0),
        new Definition.LocalSetting(
          false,
          0.0,
          false,
          0.0),
        null);

      CreateOrUpdateProfileDetail(
        profileDetails,
        "e94cfc53-c437-48ea-b9d9-545dc8ad6a2e",
        Resources.ProfileDetailTitleLine2,
        profileDefinition.ID,
        "GA_DETAIL_LINE_PRO",
        null,
        null,
        null,
        null,
        null,
        new Definition.LocalSetting(
          false,
          -8.0,
          false,
          -23.0),
        new Definition.LocalSetting(
          false,
          -8.0,
          false,
          0.0),
        null);

      CreateOrUpdateProfileDetail(
        profileDetails,
        "e94cfc53-c437-48ea-b9d9-545dc8ad6a2f",
        Resources.ProfileDetailTitleLine3,
        profileDefinition.ID,
        "GA_DETAIL_LINE_PRO",
        null,
        null,
        null,
        null,
        null,
        new Definition.LocalSetting(
          false,
          -4.0,
          false,
          -23.0),
        new Definition.LocalSetting(
          false,
          -4.0,
          false,
          0.0),
        null);

      // The last detail gives negative values in both local settings, while the other title lines
      // give 0.0 in the second one.
      CreateOrUpdateProfileDetail(
        profileDetails,
        "e94cfc53-c437-48ea-b9d9-545dc8ad6a2g",
        Resources.ProfileDetailTitleLine4,
        profileDefinition.ID,
        "GA_DETAIL_LINE_PRO",
        null,
        null,
        null,
        null,
        null,
        new Definition.LocalSetting(
          false,
          0.0,
          false,
          -23.0),
        new Definition.LocalSetting(
          false,
          -8.0,
          false,
          -23.0),
        null);

      // Create sub-details.
      var profileSubDetails = new DefinitionDao<DefinitionSubDetail>(TBConnection);

      // Each sub-detail is loaded or created with its own fixed ID and its fields are then set
      // directly, because there is no helper for sub-details.
      var profileSubDetail = GetOrCreateProfileEntry(profileSubDetails,
        "43ca930b-964a-4381-9f0d-975008d9c71b");

      profileSubDetail.Title = Resources.ProfileSubDetailPipeLabel;
      // Links to the pipe detail, so this block needs profileDetailPipe from earlier in the
      // method.
      profileSubDetail.DefinitionDetailID = profileDetailPipe.ID;
      profileSubDetail.ProfileFeatureClassName = "GA_LINE_PRO_TBL";
      // A fixed number written as is; changing it changes which label definition the stored record
      // points to.
      profileSubDetail.LableDefinitionID = 433;
      profileSubDetail.FirstLocalSetting = new Definition.LocalSetting(
        false,
        -7.5,
        false,
        double.NaN);

      // Stores the fields set above, including on an entry that was just created with only its ID.
      profileSubDetails.Update(profileSubDetail);

      SendUpdateInfoMessage(Resources.ProfileSubDetailAddedOrUpdated);

      // The variable is reused for the second sub-detail; the first one is already stored, so
      // overwriting the reference loses nothing.
      profileSubDetail = GetOrCreateProfileEntry(profileSubDetails,
        "1451c4fe-01f3-4746-b733-eca6c7650a69");

      profileSubDetail.Title = Resources.ProfileSubDetailTerrainPointLabel;
      // Links to the terrain-point detail, so this block needs profileDetailTerrainPoints from
      // earlier in the method.
      profileSubDetail.DefinitionDetailID = profileDetailTerrainPoints.ID;
      profileSubDetail.ProfileFeatureClassName = "GA_TERRAIN_POINT_PRO_TBL";
      profileSubDetail.LableDefinitionID = 434;
      profileSubDetail.FirstLocalSetting = new Definition.LocalSetting(
        false,
        -3.5,
        false,
        double.NaN);

      // Stored the same way as the first sub-detail, and then a progress message is sent for it.
      profileSubDetails.Update(profileSubDetail);

      SendUpdateInfoMessage(Resources.ProfileSubDetailAddedOrUpdated);
    }
  }
}
