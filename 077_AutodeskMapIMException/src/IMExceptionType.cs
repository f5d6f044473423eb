/*
 * Int-backed enum of error codes whose values are all written out and grouped in numeric ranges: 0
 * to 108 with trailing IM.* notes, then blocks starting at 1000, 1050, 1100, 1150, 1250, 1350,
 * 1400, 1450, 1500, 1550, 1600 and 1700, plus a sentinel at int.MinValue. Because every number is
 * explicit, adding or reordering members leaves the existing values unchanged, but editing a
 * number changes which member any integer cast to this type maps to. Several numbers inside the
 * ranges have no member.
 */
namespace Autodesk.Map.IM.Exception
{
	public enum IMExceptionType
	{
    /// <summary>
    /// Placed at int.MinValue, far from every real code. Note that default(IMExceptionType) and any
    /// unassigned field of this type are 0, which is FeatureClassNotFound, not this member; code
    /// that needs a "no error yet" value must assign UndefinedError explicitly.
    /// </summary>
    UndefinedError                              = int.MinValue, // -2147483648
    /// <summary>
    /// Start of the low range, 0 to 108; the trailing IM.* text beside each member is only a
    /// comment and has no effect on the value or on ToString.
    /// </summary>
    FeatureClassNotFound                        = 0,            // IM.FeatureClassNotFound
    FileNotFound                                = 1,            // IM.FileNotFound
    IllegalFeatureClassDefinition               = 2,            // IM.IllegalFeatureClassDefinition
    IllegalFeatureClassName                     = 3,            // IM.IllegalFeatureClassName
    IllegalFID                                  = 4,            // IM.IllegalFID
    IllegalLabelDefinition                      = 5,            // IM.IllegalLabelDefinition
    IllegalLineStringGeometry                   = 6,            // IM.IllegalLineStringGeometry
    IllegalPointGeometry                        = 7,            // IM.IllegalPointGeometry
    IllegalTopicName                            = 8,            // IM.IllegalTopicName
    IllegalWorkspaceDefinition                  = 9,            // IM.IllegalWorkspaceDefinition
    TopologyNotfound                            = 10,           // IM.TopologyNotfound
    UnknownFeatureClassType                     = 11,           // IM.UnknownFeatureClassType
    UnknownIntersectionType                     = 12,           // IM.UnknownIntersectionType
    UnknownTopologyType                         = 13,           // IM.UnknownTopologyType
    UnknownDataType                             = 14,           // IM.UnknownDataType
    UnknownGeometry                             = 15,           // IM.UnknownGeometry
    UnsupportedGeometry                         = 16,           // IM.UnsupportedGeometry
    WrongFeatureClassType                       = 17,           // IM.WrongFeatureClassType
    WrongGeometryType                           = 18,           // IM.WrongGeometryType
    WrongPrimaryKeyType                         = 19,           // IM.WrongPrimaryKeyType
    /// <summary>
    /// Values 20, 21, 22, 72 and 88 carry a "not used in .NET" remark, yet the members exist, so
    /// casting those integers still yields a named value and Enum.IsDefined returns true for them.
    /// </summary>
    IllegalInfoValue                            = 20,           // IM.IllegalInfoValue (not used in .NET)
    LabelFeatureClassWithoutParentFeatureClass  = 21,           // IM.LabelFeatureClassWithoutParentFeatureID (not used in .NET)
    IllegalRelation                             = 22,           // IM.IllegalRelation(not used in .NET)
    UniqueIdentiferNotFound                     = 23,           // IM.UniqueIdentifierNotFound
    IllegalDomainName                           = 24,           // IM.UniqueIdentifierNotFound
    NotExactOnePointTopologyDefInAreaTopology   = 25,           // IM.NotExactOnePointTopologyDefInAreaTopology
    NotExactOneLineTopologyDefInAreaTopology    = 26,           // IM.NotExactOneLineTopologyDefInAreaTopology
    NodeNotFound                                = 27,           // IM.NodeNotFound
    IllegalTableName                            = 28,           // IM.IllegalTableName
    WorkspaceNotAccessible                      = 29,           // IM.WorkspaceNotAccessible
    WorkspaceNotFound                           = 30,           // IM.WorkspaceNotFound
    DocumentViewNotFound                        = 31,           // IM.DocumentViewNotFound
    DocumentAlreadyInWorkspace                  = 32,           // IM.DocumentAlreadyInWorkspace
    DocumentViewAlreadyExists                   = 33,           // IM.DocumentViewAlreadyExists
    DocumentNotFound                            = 34,           // IM.DocumentNotFound
    DocumentAlreadyExists                       = 35,           // IM.DocumentAlreadyExists
    DocumentViewHasNoDocumentID                 = 36,           // IM.DocumentViewHasNoDocumentID
    WorkspaceDocumentViewNotFound               = 37,           // IM.AssignedRO
    /// <summary>
    /// No member has the value 38, so (IMExceptionType)38 is an unnamed value: Enum.IsDefined
    /// returns false for it and ToString gives "38".
    /// </summary>
    ViewportNotFound                            = 39,           // IM.ViewportNotFound 
    DocumentMustHaveOneDocumentView             = 40,           // IM.DocumentMustHaveOneDocumentViewInEcWorkspace 
    IllegalFeatureClassType                     = 41,           // IM.IllegalFeatureClassType
    WorkspaceNameAlreadyExists                  = 42,           // IM.WorkspaceNameAlreadyExists
    PrivateWorkspaceCouldHaveAChild             = 43,           // IM.PrivateWorkspaceCouldHaveAChild
    PublicWorkspaceCanOnlyBeUpdatedByAdmin      = 44,           // IM.PublicWorkspaceCanOnlyBeUpdatedByAdmin
    PublicWorkspaceCanOnlyBeDeletedByAdmin      = 45,           // IM.PublicWorkspaceCanOnlyBeDeletedByAdmin
    WorkspaceGroupNotFound                      = 46,           // IM.WorkspaceGroupNotFound
    PublicDocumentViewCanOnlyBeDeletedByAdmin   = 47,           // IM.PublicDocumentViewCanOnlyBeDeletedByAdmin
    PublicDocumentViewCanOnlyBeUpdatedByAdmin   = 48,           // IM.PublicDocumentViewCanOnlyBeUpdatedByAdmin
    /// <summary>
    /// 49 is skipped between 48 and 50. The Import variants at 50 and 51 are distinct values from
    /// DocumentViewAlreadyExists (33) and WorkspaceNameAlreadyExists (42), so an equality test
    /// against one never matches the other.
    /// </summary>
    DocumentViewAlreadyExistsImport             = 50,            // IM.DocumentViewAlreadyExistsImp
    WorkspaceAlreadyExistsImport                = 51,            // IM.WorkspaceAlreadyExistsImp
    CurrentlyOpenWorkspaceCanNotBeDropped       = 52,            // IM.CurrentlyOpenWorkspaceCanNotBeDropped
    PositionFinderEntryNotFound                 = 53,            // IM.PositionFinderEntryNotFound
    PositionFinderIDAlreadyExists               = 54,            // IM.PositionFinderIDAlreadyExists
    JobErrorInSetState                          = 55,            // IM.JobErrorInSetState
    JobTypeNotFound                             = 56,            // IM.JobTypeNotFound
    JobTypeDefinitionNotFound                   = 57,            // IM.JobTypeDefinitionNotFound
    DomainEntryNotFound                         = 58,            // IM.DomainEntryNotFound
    JobTypeCantBeDeleted                        = 59,            // IM.JobTypeCantBeDeleted
    /// <summary>
    /// Values 60 to 62 have no member.
    /// </summary>
    JobFeatureClassNotInSelectedJob             = 63,            // IM.JobFeatureClassNotInSelectedJob
    JobFeatureClassStateNotOpen                 = 64,            // IM.JobFeatureClassStateNotOpen
    JobFCVersionDisabledNonSystemSelectedJob    = 65,            // IM.JobFCVersionDisabledNonSystemSelectedJob
    JobTypeIntersectionNotFound                 = 66,            // IM.JobTypeIntersectionNotFound
    /// <summary>
    /// Values 67 and 68 have no member.
    /// </summary>
    ViewportCanNotBeRemovedInUseByDV            = 69,            // IM.ViewportCanNotBeRemovedInUseByDV
    ViewportCanNotBeSetNotAvailableForDV        = 70,            // IM.ViewportCanNotBeSetNotAvailableForDV
    IllegalGuid                                 = 71,            // IM.IllegalGuid
    OracleOverflowError                         = 72,            // not used in .NET
    IllegalAttributeName                        = 73,            // IM.IllegalAttributeName
    FeatureClassInJob                           = 74,            // IM.FeatureClassInJob
    FeatureClassInJobType                       = 75,            // IM.FeatureClassInJobType
    FeatureClassInTopology                      = 76,            // IM.FeatureClassInTopology
    TopologyInJobType                           = 77,            // IM.TopologyInJobType
    PrimaryKeyNotDefined                        = 78,            // IM.PrimaryKeyNotDefined
    DataIsReadOnly                              = 79,            // IM.DataIsReadOnly
    JobNotOnlyOneInitialState                   = 80,            // IM.JobNotOnlyOneInitialState
    JobDataNotFound                             = 81,            // IM.JobDataNotFound
    JobIsLocked                                 = 82,            // IM.JobIsLocked
    JobWrongJobTransitionConfiguration          = 83,            // IM.JobWrongJobTransitionConfiguration
    JobNoTransitionBetweenStatesFound           = 84,            // IM.JobNoTransitionBetweenStatesFound
    VersionNotFound                             = 85,            // IM.VersionNotFound
    VersionIDAlreadyExists                      = 86,            // IM.VersionIDAlreadyExists
    JobFeatureClassNotJobEnabled                = 87,            // IM.JobFeatureClassNotJobEnabled
    UnsupportedDataType                         = 88,            // not used in .NET
    JobHirachicalViewNoDataFoundForPointInTime  = 89,            // IM.JobHirachicalViewNoDataFoundForPointInTime
    JobFeatureClassDisableNotPossible           = 90,            // IM.JobFeatureClassDisableNotPossible
    PrimaryKeyNotListedInSql                    = 91,            // IM.PrimaryKeyNotListedInSql
    TopologyDefinitionInvalid                   = 92,            // IM.TopologyDefinitionInvalid
    TopologyInvalidStartNode                    = 93,            // IM.TopologyInvalidStartNode
    TracingInvalidTemplate                      = 94,            // IM.TracingInvalidTemplate
    InitFailedSeeLogFiles                       = 95,            // IM.InitFailedSeeLogFiles
    FileNameNotAllowed                          = 96,            // IM.FileNameNotAllowed
    TableMappingEntryAlreadyExists              = 97,            // IM.TableMappingEntryAlreadyExists
    FeatureNotFound                             = 98,            // IM.FeatureNotFound
    MoreThanOneMappingEntryForATable            = 99,            // IM.MoreThanOneMappingEntryForATable
    MoreThanOneMappingEntryForAColumn           = 100,           // IM.MoreThanOneMappingEntryForAColumn
    /// <summary>
    /// Value 101 has no member, between MoreThanOneMappingEntryForAColumn at 100 and this one at
    /// 102.
    /// </summary>
    NoMappingForThisTableFound                  = 102,           // IM.NoMappingForThisTableFound
    NoMappingForThisColumnFound                 = 103,           // IM.NoMappingForThisColumnFound
    WrongTopologyType                           = 104,           // IM.WrongTopologyType
    FeatureRuleNotApplicableToFClass            = 105,           // IM.FeatureRuleNotApplicableToFClass
    JobErrorConflictOnMergeForward              = 106,           // IM.JobErrorConflictOnMergeForward
    IllegalUserName                             = 107,           // IM.IllegalUserName
    IllegalNumberOfDimensions                   = 108,           // IM.IllegalNumberOfDimensions

    /// <summary>
    /// The second part starts at 1000, so values 109 to 999 are free and the low range can grow
    /// without reaching it.
    /// </summary>
    TB_VAL_RESULT_TMP_AlreadExists              = 1000,
    /// <summary>
    /// These three follow at 1050 to 1052, with nothing between 1001 and 1049.
    /// </summary>
    NotAllFeaturesWereFoundInTheImportDatabase  = 1050,
    NotAllFeaturesWereFoundInTheSourceDatabase  = 1051,
    TheGivenJOBIDIsInvalid                      = 1052,

    /// <summary>
    /// Only member of the 1100 block.
    /// </summary>
    InterlisWrongSurfaceGeometry                = 1100,

    /// <summary>
    /// Math block, contiguous from 1150 to 1178 with no gaps, so a range test such as (int)t &gt;=
    /// 1150 &amp;&amp; (int)t &lt;= 1178 covers exactly these members; the next free value in the
    /// block is 1179.
    /// </summary>
    MathIdenticalPointsStraightLine             = 1150,
    MathIdenticalPointsArc                      = 1151,
    MathRadiusNull                              = 1152,
    MathRadiusTooSmall                          = 1153,
    MathNegativeTolerance                       = 1154,
    MathDistanceFromStartAndEndPointToCenterDifferent = 1155,
    MathUndefinedPoint                          = 1156,
    MathInfinitePoint                           = 1157,
    MathWrongParameterType                      = 1158,
    MathMethodNotImplemented                    = 1159,
    MathDivisionByZero                          = 1160,
    MathOverflowException                       = 1161,
    MathUndefinedNumber                         = 1162,
    MathInfiniteNumber                          = 1163,
    MathIdenticalPoints                         = 1164,
    MathNullParameter                           = 1165,
    MathNullVector                              = 1166,
    MathMatrixNotSymmetric                      = 1167,
    MathMatrixSingular                          = 1168,
    MathIndexOutOfRangeException                = 1169,
    MathIncompatibleDimensions                  = 1170,
    MathBudgeNull                               = 1171,
    MathBudgeTooBigOrToSmall                    = 1172,
    MathSigmaMultipleOf2Pi                      = 1173,
    MathSigmaNull                               = 1174,
    MathInappropriateArcs                       = 1175,
    MathUndefinedStartingPoint                  = 1176,
    MathUndefinedCenter                         = 1177,
    MathPointsOnALine                           = 1178,

    /// <summary>
    /// Cstrct block, contiguous from 1250 to 1266.
    /// </summary>
    CstrctNotEnoughInformation                  = 1250,
    CstrctErrorWithCoordinateOfPoint            = 1251,
    CstrctErrorWithOffset                       = 1252,
    CstrctErrorWithRadius                       = 1253,
    CstrctErrorWithTangent                      = 1254,
    /// <summary>
    /// Overflow, undefined or infinite number and undefined or infinite point conditions exist in
    /// both the Math and Cstrct blocks under different values, for example MathOverflowException is
    /// 1161 and this one is 1255, so a check has to name the block it expects.
    /// </summary>
    CstrctOverflowException                     = 1255,
    CstrctFormatException                       = 1256,
    CstrctArgumentException                     = 1257,
    CstrctUndefinedNumber                       = 1258,
    CstrctInfiniteNumber                        = 1259,
    CstrctUndefinedPoint                        = 1260,
    CstrctInfinitePoint                         = 1261,
    CstrctIdenticalArcs                         = 1262,
    CstrctXMLValidationError                    = 1263,
    CstrctUncorrectSQLStatement                 = 1264,
    CstrctInsertFeatureFailed                   = 1265,
    CstrctChildFeatureUndefined                 = 1266,


    /// <summary>
    /// Five contiguous values, 1350 to 1354.
    /// </summary>
    NotPartOfSelectedJob                        = 1350,
    ParentHasNoLabelsDefined                    = 1351,
    LabelDefDoesNotBelongToLabel                = 1352,
    InnerRingMustLieInside                      = 1353,
    WrongWorkspace                              = 1354,

    /// <summary>
    /// Explorer block, contiguous from 1400 to 1419.
    /// </summary>
    ExplorerNotRegisteredNodeType               = 1400,
    ExplorerStatementNotFound                   = 1401,
    ExplorerStmtStmtNotFound                    = 1402,
    ExplorerDefStmtNotFound                     = 1403,
    ExplorerNewChildStatementAlreadyParent      = 1404,
    ExplorerCategoryNotFound                    = 1405,
    ExplorerDefinitionNotFound                  = 1406,
    ExplorerNewChildCategoryAlreadyParent       = 1407,
    ExplorerCatTypeNotFound                     = 1408,
    ExplorerStmtTypeNotFound                    = 1409,
    ExplorerNodeTypeNotFound                    = 1410,
    ExplorerGroupDefNotFound                    = 1411,
    ExplorerGroupNotFound                       = 1412,
    ExplorerCategoryIDAlreadyExists             = 1413,
    ExplorerDefinitionIDAlreadyExists           = 1414,
    ExplorerNodeTypeIDAlreadyExists             = 1415,
    ExplorerStatementIDAlreadyExists            = 1416,
    ExplorerMissingValueInSQLStatement          = 1417,
    ExplorerStmtRecursiveError                  = 1418,
    ExploreStatementRecursive                   = 1419,

    /// <summary>
    /// Register block, contiguous from 1450 to 1458.
    /// </summary>
    RegisterArgumentNullException               = 1450,
    RegisterWin32Exception                      = 1451,
    RegisterObjectDisposedException             = 1452,
    RegisterAssemblyCouldNotBeCompiled          = 1453,
    RegisterScriptNotFound                      = 1454,
    RegisterWhileReadingFile                    = 1455,
    RegisterDLLDoesNotImplementInterface        = 1456,
    RegisterNoScriptDefined                     = 1457,
    RegisterNotSupportedLanguage                = 1458,

    /// <summary>
    /// Offset block, 1500 to 1513. 1500 and 1501 are the too-many and too-few pair with no side;
    /// 1502 and 1503 repeat that pair for the left, 1504 and 1505 for the right; from 1506 on, each
    /// check puts its left variant on the even value and its right variant on the next odd value,
    /// for example 1512 left and 1513 right.
    /// </summary>
    MiscellaneousOffsetTooManyIntersections                             = 1500,
    MiscellaneousOffsetTooFewIntersections                              = 1501,
    MiscellaneousOffsetTooManyIntersectionsLineOnTheLeft                = 1502,
    MiscellaneousOffsetTooFewIntersectionsLineOnTheLeft                 = 1503,
    MiscellaneousOffsetTooManyIntersectionsLineOnTheRight               = 1504,
    MiscellaneousOffsetTooFewIntersectionsLineOnTheRight                = 1505,
    MiscellaneousOffsetMinimalRadiusIsSmallerThanOffsetOnTheLeft        = 1506,
    MiscellaneousOffsetMinimalRadiusIsSmallerThanOffsetOnTheRight       = 1507,
    MiscellaneousOffsetMinimalLengthOfSegmentElementIsSmallerThanOffsetOnTheLeft    = 1508,
    MiscellaneousOffsetMinimalLengthOfSegmentElementIsSmallerThanOffsetOnTheRight   = 1509,
    MiscellaneousOffsetMinimalLengthOfArcElementIsSmallerThanOffsetOnTheLeft        = 1510,
    MiscellaneousOffsetMinimalLengthOfArcElementIsSmallerThanOffsetOnTheRight       = 1511,
    MiscellaneousOffsetMaximumOffsetDueToBendsOnTheLeft                             = 1512,
    MiscellaneousOffsetMaximumOffsetDueToBendsOnTheRight                            = 1513,

    /// <summary>
    /// Only member of the 1550 block.
    /// </summary>
    ApplicationModulesDataModelUpdateFailed                             = 1550,

    /// <summary>
    /// Graphic block, contiguous from 1600 to 1604.
    /// </summary>
    GraphicTooFewVerticesInLS                                           = 1600,
    GraphicIntegrityViolated                                            = 1601,
    GraphicPolygonNotClosed                                             = 1602,
    GraphicPolygonCrossesItself                                         = 1603,
    GraphicInvalidVertexToBeRemoved                                     = 1604,

    /// <summary>
    /// License block, contiguous from 1700 to 1704 and the highest values in the enum.
    /// </summary>
    LicenseAdlmInitializedFailed                                        = 1700,
    LicenseCheckoutFailed                                               = 1701,
    LicenseCheckinFailed                                                = 1702,
    LicenseReadRegistryFailed                                           = 1703,
    /// <summary>
    /// Last member; it has no trailing comma, so a member added below it needs a comma inserted on
    /// this line.
    /// </summary>
    LicenseWriteRegistryFailed                                          = 1704
  }
}
