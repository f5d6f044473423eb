/*
 * Wraps one survey field code, which the constructor requires, together with an optional
 * per-project field code setting, and presents them as one editable row. Field code values come
 * from the field code, while document name and project FID come from the setting. The setting is
 * created the first time DocumentName or FIDProject is written, and it takes its project FID from
 * the owning SurveyDocumentCalculations, so Parent must be assigned before such a write. The
 * Insert, Update and Delete hooks each save the field code first and then the setting. A missing
 * object reads as long.MinValue for FIDs and as an empty string for text.
 */
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Modules.Survey.API.DataLayer;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Modules.Survey.API.Util;
using Autodesk.Map.IM.Modules.Survey.API.Util.Layers;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Tools.DataValidation;
using System;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Modules.Survey.API.BusinessLayer
{ 
    public class SurveyDocumentCalculation : ExposeConnectionBase
    {
        #region Members
        /// <summary>
        /// Never null once constructed: the constructor throws without it and no member reassigns
        /// it.
        /// </summary>
        private SurveyFieldCode _fieldCode;
        /// <summary>
        /// May be null until createFieldCodeSettingObject runs; the getters then fall back to
        /// long.MinValue or an empty string.
        /// </summary>
        private SurveyFieldCodeSetting _fieldCodeSetting;
        /// <summary>
        /// Owning collection; it supplies the project FID when a setting has to be created.
        /// </summary>
        private SurveyDocumentCalculations _parent;
        #endregion

        #region Constructors
        [BlameCallerForException(typeof(System.ArgumentNullException))]
        internal SurveyDocumentCalculation(TBConnection connection, SurveyFieldCode fieldCode, SurveyFieldCodeSetting fieldCodeSetting)
            : base(connection)
        {
            // A connection that exists but is not open is rejected with the same
            // ArgumentNullException as a missing one.
            if (connection == null || connection.State != System.Data.ConnectionState.Open)
            {
                throw new ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);
            }

            _fieldCode = fieldCode;
            if (_fieldCode == null)
            {
                throw new ArgumentNullException("fieldCode", Resources.NullSurveyFieldCode);
            }

            // A null setting is accepted here, because a row without a stored document gets its
            // setting lazily later.
            _fieldCodeSetting = fieldCodeSetting;
        }
        #endregion

        #region Properties
        /// <summary>
        /// FieldCodeListFID of the SurveyDocCalc.
        /// </summary>
        public long FIDFieldCodeList
        {
            get
            {
                if (_fieldCode != null)
                {
                    return _fieldCode.FIDFieldCodeList;
                }
                else
                {
                    // long.MinValue marks a missing FID, the same sentinel
                    // SurveyDocumentCalculations uses for an unset project.
                    return long.MinValue;
                }
            }
            set
            {
                // Writes through to the field code; SurveyDocumentCalculations calls this on
                // insert or set whenever this FID differs from its own list FID.
                _fieldCode.FIDFieldCodeList = value;
            }
        }

        /// <summary>
        /// SurveyFieldcodeFID of the SurveyDocCalc.
        /// </summary>
        public long FieldCodeFid
        {
            get
            {
                if (_fieldCode != null)
                {
                    return _fieldCode.FID;
                }
                else
                {
                    return long.MinValue;
                }
            }
        }

        /// <summary>
        /// SurveyFieldCodeObject of the SurveyDocCalc.
        /// </summary>
        public SurveyFieldCode FieldCodeObject
        {
            get
            {
                return _fieldCode;
            }
        }

        /// <summary>
        /// SurveyFieldCodeSettingFID of the SurveyDocCalc.
        /// </summary>
        public long FieldCodeSettingFid
        {
            get
            {
                if (_fieldCodeSetting != null)
                {
                    return _fieldCodeSetting.FID;
                }
                else
                {
                    return long.MinValue;
                }
            }
        }

        /// <summary>
        /// SurveyFieldCodeSettingObject of the SurveyDocCalc.
        /// </summary>
        public SurveyFieldCodeSetting FieldCodeSettingObject
        {
            get
            {
                return _fieldCodeSetting;
            }
            set
            {
                if (value != null)
                {
                    // Rebinds the incoming setting to this row's field code: a setting carrying
                    // FieldCodeFid 7, assigned to a row whose field code FID is 12, is changed to
                    // 12 before it is stored.
                    if (value.FieldCodeFid != this.FieldCodeFid)
                    {
                        value.FieldCodeFid = this.FieldCodeFid;
                    }
                    _fieldCodeSetting = value;
                }
                else
                {
                    _fieldCodeSetting = null;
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
                if (_fieldCode != null)
                {
                    return _fieldCode.FieldCode;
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
                // No null check, relying on the constructor's guarantee of a field code.
                return _fieldCode.DocumentPlaceholder;
            }
        }

        /// <summary>
        /// Document of the SurveyDocCalc.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveyFieldCodeSetting), "DocumentName")]
        public string DocumentName
        {
            get
            {
                if (_fieldCodeSetting != null)
                {
                    return _fieldCodeSetting.DocumentName;
                }
                else
                {
                    return string.Empty;
                }
            }
            set
            {
                // Marks the row modified before the setting may be created, so the edit is
                // recorded even on the first assignment.
                SetModified();
                if (_fieldCodeSetting == null)
                {
                    createFieldCodeSettingObject();
                }
                _fieldCodeSetting.DocumentName = value;
                // Raises notification and validation for DocumentName, whose rule the attribute
                // above takes from SurveyFieldCodeSetting.DocumentName.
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
                if (_fieldCode != null)
                {
                    return _fieldCode.FeatureClassName;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Projectfid of the SurveyDocCalc.
        /// </summary>
        public long FIDProject
        {
            get
            {
                if (_fieldCodeSetting != null)
                {
                    return _fieldCodeSetting.ProjectFid;
                }
                else
                {
                    return long.MinValue;
                }
            }
            // Unlike DocumentName, this setter does not validate. Inserting a row without a
            // setting into SurveyDocumentCalculations ends up here: the getter yields
            // long.MinValue, which differs from a project FID of, say, 42. A setting is therefore
            // created and given 42.
            set
            {
                SetModified();
                if (_fieldCodeSetting == null)
                {
                    createFieldCodeSettingObject();
                }
                _fieldCodeSetting.ProjectFid = value;
            }
        }
        /// <summary>
        /// Creates the underlying agf object, only one for each surveydocumentcalculation object.
        /// </summary>
        private void createFieldCodeSettingObject()
        {
            // The guard keeps at most one setting per row even if this is called again.
            if (_fieldCodeSetting == null)
            {
                try
                {
                    SetModified();
                    _fieldCodeSetting = SurveyFieldCodeSetting.Create(Connection);
                    // Reads the project FID from Parent; with no Parent assigned this dereference
                    // fails, and the handler below deals with the error.
                    _fieldCodeSetting.ProjectFid = this.Parent.FIDProject;
                    _fieldCodeSetting.FieldCodeFid = this.FieldCodeFid;
                }
                catch (System.Exception ex)
                {
                    // Critical errors propagate unchanged; all others are wrapped so the caller
                    // sees a setting-creation failure with the original as the inner exception.
                    if (!SurveyExceptionUtil.IsNoCritical(ex))
                    {
                        throw;
                    }
                    throw new CreateFieldCodeSettingException(ex);
                }
            }
        }

        #region Exceptions
        public class CreateFieldCodeSettingException : SurveyException
        {
            public CreateFieldCodeSettingException(System.Exception innerException)
                : base(Resources.ErrorCreatingFieldcodeSettingInDocumentCalculation, innerException)
            {
            }
        }
        #endregion
        #endregion

        #region Methods
        /// <summary>
        /// Delete, Insert and Update share one body. Rows removed from SurveyDocumentCalculations
        /// reach here after its OnRemoveComplete has called SetDeleted on both wrapped objects.
        /// </summary>
        protected override void Delete()
        {
            if (_fieldCode != null)
            {
                _fieldCode.Save();
            }

            if (_fieldCodeSetting != null)
            {
                _fieldCodeSetting.Save();
            }
        }

        protected override void Insert()
        {
            if (_fieldCode != null)
            {
                _fieldCode.Save();
            }

            if (_fieldCodeSetting != null)
            {
                _fieldCodeSetting.Save();
            }
        }

        protected override void Update()
        {
            if (_fieldCode != null)
            {
                _fieldCode.Save();
            }

            if (_fieldCodeSetting != null)
            {
                _fieldCodeSetting.Save();
            }
        }

        /// <summary>
        /// Builds a row around a freshly created field code with no setting and marks it New. The
        /// setting appears later when DocumentName or FIDProject is written, which needs Parent to
        /// be set first.
        /// </summary>
        public static SurveyDocumentCalculation Create(TBConnection connection)
        {
            SurveyFieldCode fieldCode = SurveyFieldCode.Create(connection);
            SurveyDocumentCalculation surDocumentCalculation = new SurveyDocumentCalculation(connection, fieldCode, null);
            surDocumentCalculation.State = State.New;
            return surDocumentCalculation;
        }
        #endregion

        /// <summary>
        /// Assigned by SurveyDocumentCalculations while loading and in its insert and set hooks.
        /// </summary>
        internal SurveyDocumentCalculations Parent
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
