/*
 * Pairs one SurveyFieldCodeDistribution, which the constructor requires, with an optional
 * SurveyPointDistributionSetting, and presents them as a single editable row in the same shape as
 * SurveyDocumentCalculation. The field code, placeholder, feature class name and the field code,
 * point distribution and list FIDs are read through the field code distribution. The document name
 * and project FID live on the setting. Writing DocumentName or FIDProject creates the setting on
 * first use and stamps it with Parent's project FID and this row's point distribution FID. Each
 * persistence hook saves the field code distribution and then the setting, and absent values read
 * as long.MinValue or an empty string.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Modules.Survey.API.DataLayer;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Modules.Survey.API.Util;
using Autodesk.Map.IM.Modules.Survey.API.Util.Layers;
using Autodesk.Map.IM.Tools.DataValidation;

namespace Autodesk.Map.IM.Modules.Survey.API.BusinessLayer
{
    public class SurveyDocumentDistribution : ExposeConnectionBase
    {
        #region Members
        /// <summary>
        /// Required by the constructor and never reassigned, so it stays non-null for the life of
        /// the object.
        /// </summary>
        private SurveyFieldCodeDistribution _fieldCodeDistribution;
        /// <summary>
        /// Null until it is supplied to the constructor or created by
        /// createPointDistributionSettingObject.
        /// </summary>
        private SurveyPointDistributionSetting _pointDistributionSetting;
        /// <summary>
        /// Owning collection, read only when a setting has to be created.
        /// </summary>
        private SurveyDocumentDistributions _parent;
        #endregion

        #region Constructors
        [BlameCallerForException(typeof(System.ArgumentNullException))]
        internal SurveyDocumentDistribution(TBConnection connection, SurveyFieldCodeDistribution fieldCodeDistribution, SurveyPointDistributionSetting pointDistributionSetting)
            : base(connection)
        {
            // A connection that exists but is not open is rejected with the same
            // ArgumentNullException as a missing one.
            if (connection == null || connection.State != System.Data.ConnectionState.Open)
            {
                throw new ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);
            }

            _fieldCodeDistribution = fieldCodeDistribution;
            if (_fieldCodeDistribution == null)
            {
                throw new ArgumentNullException("fieldCodeDistribution", Resources.NullFieldCodeDistribution);
            }

            // A missing setting is allowed here; it is created on demand by the DocumentName and
            // FIDProject setters.
            _pointDistributionSetting = pointDistributionSetting;
        }
        #endregion

        #region Properties
        /// <summary>
        /// FieldCodeListFID of the SurveyDocumentDistribution.
        /// </summary>
        public long FIDFieldCodeList
        {
            // Read-only here, whereas SurveyDocumentCalculation lets its collection overwrite the
            // equivalent FID.
            get
            {
                if (_fieldCodeDistribution != null)
                {
                    return _fieldCodeDistribution.FIDFieldCodeList;
                }
                else
                {
                    // Throughout this class, long.MinValue stands for an absent FID.
                    return long.MinValue;
                }
            }
        }

        /// <summary>
        /// SurveyFieldcodeFID of the SurveyDocDistribution.
        /// </summary>
        public long FieldCodeFid
        {
            get
            {
                if (_fieldCodeDistribution != null)
                {
                    return _fieldCodeDistribution.FieldCodeFid;
                }
                else
                {
                    return long.MinValue;
                }
            }
        }

        /// <summary>
        /// SurveyFieldCodeObject of the SurveyDocDistribution.
        /// </summary>
        public SurveyFieldCode FieldCodeObject
        {
            get
            {
                // Has no fallback, unlike the FID getters, and relies on the constructor's
                // non-null guarantee for the field code distribution.
                return _fieldCodeDistribution.FieldCodeObject;
            }
        }

        /// <summary>
        /// SurveyPointDistributionFID of the SurveyDocumentDistribution.
        /// </summary>
        public long PointDistributionFid
        {
            get
            {
                if (_fieldCodeDistribution != null)
                {
                    return _fieldCodeDistribution.PointDistributionFid;
                }
                else
                {
                    return long.MinValue;
                }
            }
        }

        /// <summary>
        /// SurveyPointDistributionObject of the SurveyDocDistribution.
        /// </summary>
        public SurveyPointDistribution PointDistributionObject
        {
            get
            {
                // Passed straight through from the field code distribution, like FieldCodeObject
                // above.
                return _fieldCodeDistribution.PointDistributionObject;
            }
        }

        /// <summary>
        /// SurveyPointDistributionSettingFID of the SurveyDocDistribution.
        /// </summary>
        public long PointDistributionSettingFid
        {
            get
            {
                if (_pointDistributionSetting != null)
                {
                    return _pointDistributionSetting.FID;
                }
                else
                {
                    return long.MinValue;
                }
            }
        }

        /// <summary>
        /// SurveyPointDistributionSettingObject of the SurveyDocumentDistribution.
        /// </summary>
        public SurveyPointDistributionSetting PointDistributionSettingObject
        {
            get
            {
                return _pointDistributionSetting;
            }
            set
            {
                if (value != null)
                {
                    // Rebinds the incoming setting to this row's point distribution: a setting
                    // with PointDistributionFid 3, assigned to a row whose PointDistributionFid is
                    // 5, is changed to 5 before it is stored. A null value simply detaches the
                    // current setting.
                    if (value.PointDistributionFid != this.PointDistributionFid)
                    {
                        value.PointDistributionFid = this.PointDistributionFid;
                    }
                    _pointDistributionSetting = value;
                }
                else
                {
                    _pointDistributionSetting = null;
                }
            }
        }

        /// <summary>
        /// Fieldcode from file.
        /// </summary>
        public string FieldCode
        {
            get
            {
                if (_fieldCodeDistribution != null)
                {
                    return _fieldCodeDistribution.FieldCode;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// DocumentPlaceholder from file.
        /// </summary>
        public string DocumentPlaceholder
        {
            get
            {
                if (_fieldCodeDistribution != null)
                {
                    return _fieldCodeDistribution.DocumentPlaceholder;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Document of the SurveyDocDistribution.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveyPointDistributionSetting), "DocumentName")]
        public string DocumentName
        {
            get
            {
                if (_pointDistributionSetting != null)
                {
                    return _pointDistributionSetting.DocumentName;
                }
                else
                {
                    return string.Empty;
                }
            }
            set
            {
                // SetModified comes first, so the edit is recorded even while the setting does not
                // yet exist. The setting is then created if needed and given the new name.
                SetModified();
                if (_pointDistributionSetting == null)
                {
                    createPointDistributionSettingObject();
                }
                _pointDistributionSetting.DocumentName = value;
                // Notifies and validates DocumentName, whose rule the attribute above takes from
                // SurveyPointDistributionSetting.DocumentName.
                NotifyAndValidate("DocumentName");
            }
        }

       /// <summary>
       /// FeatureClassName from file.
       /// </summary>
        public string FeatureClassName
        {
            get
            {
                if (_fieldCodeDistribution != null)
                {
                    return _fieldCodeDistribution.FeatureClassName;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Projectfid of the SurveyDocumentDistribution.
        /// </summary>
        public long FIDProject
        {
            get
            {
                if (_pointDistributionSetting != null)
                {
                    return _pointDistributionSetting.ProjectFid;
                }
                else
                {
                    return long.MinValue;
                }
            }
            // Writes here are not validated. Setting, for example, 42 on a row without a setting
            // first creates one stamped with Parent's project FID, then overwrites that FID with
            // 42.
            set
            {
                SetModified();
                if (_pointDistributionSetting == null)
                {
                    createPointDistributionSettingObject();
                }
                _pointDistributionSetting.ProjectFid = value;
            }
        }
        /// <summary>
        /// Creates the underlying agf object, only one for each SurveyDocDistrgbution object.
        /// </summary>
        private void createPointDistributionSettingObject()
        {
            // The guard prevents a second setting from being created for the same row.
            if (_pointDistributionSetting == null)
            {
                try
                {
                    SetModified();
                    _pointDistributionSetting = SurveyPointDistributionSetting.Create(Connection);
                    // Requires Parent; with none assigned the dereference fails, and the handler
                    // below decides whether to rethrow or wrap the error.
                    _pointDistributionSetting.ProjectFid = this.Parent.FIDProject;
                    // Links the new setting to this row's point distribution, so its
                    // PointDistributionFid matches this row's PointDistributionFid.
                    _pointDistributionSetting.PointDistributionFid = this.PointDistributionFid;
                }
                catch (System.Exception ex)
                {
                    // Critical errors are rethrown as they are; the rest become
                    // CreatePointDistributionSettingException carrying the original as the inner
                    // exception.
                    if (!SurveyExceptionUtil.IsNoCritical(ex))
                    {
                        throw;
                    }
                    throw new CreatePointDistributionSettingException(ex);
                }
            }
        }

        #region Exceptions
        /// <summary>
        /// Nested type, so callers can catch setting-creation failures specifically; its message
        /// comes from the resources.
        /// </summary>
        public class CreatePointDistributionSettingException : SurveyException
        {
            public CreatePointDistributionSettingException(System.Exception innerException)
                : base(Resources.ErrorCreatingPointDistributionSettingInDocumentCalculation, innerException)
            {
            }
        }
        #endregion
        #endregion

        #region Methods
        /// <summary>
        /// Delete, Insert and Update share one body: save the field code distribution, then the
        /// setting if one exists.
        /// </summary>
        protected override void Delete()
        {
            if (_fieldCodeDistribution != null)
            {
                _fieldCodeDistribution.Save();
            }

            if (_pointDistributionSetting != null)
            {
                _pointDistributionSetting.Save();
            }
        }

        protected override void Insert()
        {
            if (_fieldCodeDistribution != null)
            {
                _fieldCodeDistribution.Save();
            }

            if (_pointDistributionSetting != null)
            {
                _pointDistributionSetting.Save();
            }
        }

        protected override void Update()
        {
            if (_fieldCodeDistribution != null)
            {
                _fieldCodeDistribution.Save();
            }

            if (_pointDistributionSetting != null)
            {
                _pointDistributionSetting.Save();
            }
        }

        /// <summary>
        /// Factory for a new row: a freshly created field code distribution, no setting, and state
        /// New. Parent must be assigned before DocumentName or FIDProject is written, because that
        /// write creates the setting.
        /// </summary>
        public static SurveyDocumentDistribution Create(TBConnection connection)
        {
            SurveyFieldCodeDistribution fieldCodeDistribution = SurveyFieldCodeDistribution.Create(connection);
            SurveyDocumentDistribution surDocumentDistribution = new SurveyDocumentDistribution(connection, fieldCodeDistribution, null);
            surDocumentDistribution.State = State.New;
            return surDocumentDistribution;
        }
        #endregion

        /// <summary>
        /// Must be set before a setting is created, since createPointDistributionSettingObject
        /// reads its FIDProject.
        /// </summary>
        internal SurveyDocumentDistributions Parent
        {
            get
            {
                return _parent;
            }
            set
            {
                _parent = value;
            }
        }
    }
}
