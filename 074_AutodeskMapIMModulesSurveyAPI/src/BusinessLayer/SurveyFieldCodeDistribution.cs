using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Modules.Survey.API.DataLayer;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Util;
using Autodesk.Map.IM.Modules.Survey.API.Util.Layers;
using Autodesk.Map.IM.Tools.DataValidation;
using Autodesk.Map.IM.Modules.Survey.API.Properties;

namespace Autodesk.Map.IM.Modules.Survey.API.BusinessLayer
{
    /// <summary>
    /// Object combining data from <see cref="SurveyFieldCode"/> with the
    /// corresponding object of the <see cref="SurveyPointDistribution"/> table. In addition the parent collection to find the
    /// correct fieldcode list object can be accessed
    /// </summary>
    [CustomLayerValidationRule("Autodesk.Map.IM.Modules.Survey.API.BusinessLayer.SurveyFieldCodeDistribution, Autodesk.Map.IM.Modules.Survey.API", "CheckLayerAttributeNames")]
    public class SurveyFieldCodeDistribution : ExposeConnectionBase
    {
        /// <summary>
        /// Field code part of this record; null until the FieldCode setter resolves or creates it,
        /// which is why every getter guards against null.
        /// </summary>
        private SurveyFieldCode surFieldCode;
        /// <summary>
        /// Distribution rule part of this record; it may stay null for a field code without rules
        /// and is created on first write of any rule attribute.
        /// </summary>
        private SurveyPointDistribution surPointDistribution;
        /// <summary>
        /// Holds the last distribution removed through RemovePointDistributionObject, marked
        /// deleted, until Save writes the deletion.
        /// </summary>
        private SurveyPointDistribution removedPointDistribution;

        /// <summary>
        /// Collection owning this record; it is needed to find the field code list when a new field
        /// code must be looked up or added.
        /// </summary>
        private SurveyFieldCodeDistributions parent;
        #region internal methods
        /// <summary>
        /// Internal ctor building the object from a connection. If no point distribution is given,
        /// we need to store only the fieldcode related information
        /// as both relates to the same fieldcode
        /// </summary>
        /// <param name="connection">The connection opened when querying for the table.</param>
        /// <param name="fieldCode">The fieldcode object referring to the fieldcodelist table.</param>
        /// <param name="pointDistribution">The point distribution referring to the pointdistribution table.</param>
        [BlameCallerForException(typeof(ArgumentNullException))]
        internal SurveyFieldCodeDistribution(TBConnection connection
                                             , SurveyFieldCode fieldCode
                                             , SurveyPointDistribution pointDistribution)
            : base(connection)
        {
            // A closed connection is rejected like a missing one, so a null or closed connection
            // both raise ArgumentNullException.
            if (connection == null || connection.State != ConnectionState.Open)
            {
                throw new ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);
            }
            surFieldCode = fieldCode;
            surPointDistribution = pointDistribution;
            // Both parts may be null here, as Create passes null for each; the field code is then
            // attached later by setExistingFieldCode.
            if (surFieldCode != null)
            {
                // Forwards Tolerances and FieldCode changes of the shared field code object, so
                // that changes made elsewhere reach listeners of this record.
                surFieldCode.PropertyChanged += FieldCodePropertyChanged;
            }
        }

        #endregion internal methods

        /// <summary>
        /// Returns the feature identifier (FID) for the fieldcode list this record belongs to.
        /// </summary>
        public long FIDFieldCodeList
        {
            get
            {
                if (surFieldCode != null)
                {
                    return surFieldCode.FIDFieldCodeList;
                }
                // long.MinValue marks that no field code is attached yet; callers must treat it as
                // "no FID" and not as a real key.
                return long.MinValue;
            }
        }

        /// <summary>
        /// Returns the feature identifier (FID) for the fieldcode point feature itself.
        /// </summary>
        public long FieldCodeFid
        {
            get
            {
                if (surFieldCode != null)
                {
                    return surFieldCode.FID;
                }
                return long.MinValue;
            }
        }

        /// <summary>
        /// The underlying <see cref="DataLayer.SurveyFieldCode"/> for the given fieldcode.
        /// </summary>
        public SurveyFieldCode FieldCodeObject
        {
            get { return surFieldCode; }
        }

        /// <summary>
        /// Returns the feature identifier (FID) for the point distribution feature.
        /// </summary>
        public long PointDistributionFid
        {
            get
            {
                if (surPointDistribution != null)
                {
                    return surPointDistribution.FID;
                }
                // long.MinValue marks that this record has no distribution rule.
                return long.MinValue;
            }
        }

        /// <summary>
        /// The underlying <see cref="DataLayer.SurveyPointDistribution"/> for the given fieldcode.
        /// </summary>
        public SurveyPointDistribution PointDistributionObject
        {
            get { return surPointDistribution; }
            set
            {
                // The record is flagged as modified before the assignment, so a null assignment
                // also counts as a change.
                SetModified();
                if (value != null)
                {
                    // To avoid the issue with incorrectly set FIDFieldcode in pointdistribution object
                    if (value.FieldCodeFid != this.FieldCodeFid)
                    {
                        // The distribution is re-pointed at this record's field code, so a rule
                        // taken from another code is saved under this one. If no field code is
                        // attached, it receives long.MinValue.
                        value.FieldCodeFid = this.FieldCodeFid;
                    }
                    surPointDistribution = value;
                }
                else
                {
                    // Only the reference is dropped. Unlike RemovePointDistributionObject, the old
                    // rule is not marked deleted and stays in the field code's distribution list.
                    surPointDistribution = null;
                }
            }
        }

        /// <summary>
        /// The fieldcode to searched for
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveyFieldCode), "FieldCode")]
        public string FieldCode
        {
            get
            {
                if (surFieldCode != null)
                {
                    return surFieldCode.FieldCode;
                }
                return string.Empty;
            }
            set
            {
                // setExistingFieldCode must run before the assignment: for a new record it
                // attaches an existing or new field code, and without it surFieldCode would be
                // null here.
                SetModified();
                // Once a field code is attached, this call does nothing, so later edits rename the
                // shared field code object in place and affect every record that shares it.
                setExistingFieldCode(value);
                surFieldCode.FieldCode = value;
                NotifyAndValidate("FieldCode");
            }
        }

        /// <summary>
        /// The fieldcode tolerance
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveyFieldCode), "Tolerances")]
        public string Tolerances
        {
            get
            {
                if (surFieldCode != null)
                {
                    return surFieldCode.Tolerances;
                }
                return string.Empty;
            }
            set
            {
                SetModified();
                // Tolerances belong to the field code, so they cannot be set until FieldCode has
                // been assigned; the exception names FieldCode as the missing attribute.
                if (surFieldCode == null)
                {
                    throw new FeatureAttributeNullException("SurveyFieldCode", "FieldCode");
                }
                surFieldCode.Tolerances = value;
                NotifyAndValidate("Tolerances");
            }
        }

        /// <summary>
        /// The distribution name
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveyPointDistribution), "RuleName")]
        public string RuleName
        {
            get
            {
                if (surPointDistribution != null)
                {
                    return surPointDistribution.RuleName;
                }
                return string.Empty;
            }
            set
            {
                SetModified();
                // Setting any rule attribute creates the distribution on demand; this requires a
                // field code to be present, otherwise createPointDistributionObject throws.
                if (surPointDistribution == null)
                {
                    createPointDistributionObject();
                }
                surPointDistribution.RuleName = value;
                NotifyAndValidate("RuleName");
            }
        }

        /// <summary>
        /// The feature class to search for
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveyPointDistribution), "FeatureClassName")]
        public string FeatureClassName
        {
            get
            {
                if (surPointDistribution != null)
                {
                    return surPointDistribution.FeatureClassName;
                }
                return string.Empty;
            }
            set
            {
                SetModified();
                if (surPointDistribution == null)
                {
                    createPointDistributionObject();
                }
                surPointDistribution.FeatureClassName = value;
                NotifyAndValidate("FeatureClassName");
            }
        }

        /// <summary>
        /// The documentplaceholder x to replace with measured data
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveyPointDistribution), "DocumentPlaceholder")]
        public string DocumentPlaceholder
        {
            get
            {
                if (surPointDistribution != null)
                {
                    return surPointDistribution.DocumentPlaceholder;
                }
                return string.Empty;
            }
            set
            {
                SetModified();
                if (surPointDistribution == null)
                {
                    createPointDistributionObject();
                }
                surPointDistribution.DocumentPlaceholder = value;
                NotifyAndValidate("DocumentPlaceholder");
            }
        }

        /// <summary>
        /// Flag indicating whether to match the pointnumber relating it to search attribute
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveyPointDistribution), "UseIdentifier")]
        public bool UseIdentifier
        {
            get
            {
                // With no distribution rule, the flag reads as false.
                return surPointDistribution != null && surPointDistribution.UseIdentifier;
            }
            set
            {
                SetModified();
                if (surPointDistribution == null)
                {
                    createPointDistributionObject();
                }
                surPointDistribution.UseIdentifier = value;
                NotifyAndValidate("UseIdentifier");
            }
        }

        /// <summary>
        /// Flag indicating whether to update coorindates for a given distribution entry or not.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveyPointDistribution), "UpdateCoordinate")]
        public bool UpdateCoordinate
        {
            get
            {
                return surPointDistribution != null && surPointDistribution.UpdateCoordinate;
            }
            set
            {
                SetModified();
                if (surPointDistribution == null)
                {
                    createPointDistributionObject();
                }
                surPointDistribution.UpdateCoordinate = value;
                NotifyAndValidate("UpdateCoordinate");
            }
        }

        /// <summary>
        /// Name of field to find an object by first given condition.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveyPointDistribution), "AttributeName1")]
        public string AttributeName1
        {
            get
            {
                if (surPointDistribution != null)
                {
                    return surPointDistribution.AttributeName1;
                }
                // The attribute name and value getters return null, not string.Empty, when there
                // is no rule; the validation below treats both alike through IsNullOrEmpty.
                return null;
            }
            set
            {
                SetModified();
                if (surPointDistribution == null)
                {
                    createPointDistributionObject();
                }
                surPointDistribution.AttributeName1 = value;
                NotifyAndValidate("AttributeName1");
            }
        }
        /// <summary>
        /// Name of a field to find an object by second given condition
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveyPointDistribution), "AttributeName2")]
        public string AttributeName2
        {
            get
            {
                if (surPointDistribution != null)
                {
                    return surPointDistribution.AttributeName2;
                }
                return null;
            }
            set
            {
                SetModified();
                if (surPointDistribution == null)
                {
                    createPointDistributionObject();
                }
                surPointDistribution.AttributeName2 = value;
                NotifyAndValidate("AttributeName2");
            }
        }
        /// <summary>
        /// Name of a field to find an object by third given condition
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveyPointDistribution), "AttributeName3")]
        public string AttributeName3
        {
            get
            {
                if (surPointDistribution != null)
                {
                    return surPointDistribution.AttributeName3;
                }
                return null;
            }
            set
            {
                SetModified();
                if (surPointDistribution == null)
                {
                    createPointDistributionObject();
                }
                surPointDistribution.AttributeName3 = value;
                NotifyAndValidate("AttributeName3");
            }
        }

        /// <summary>
        /// Name of a field to find an object by fourth given condition
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveyPointDistribution), "AttributeName4")]
        public string AttributeName4
        {
            get
            {
                if (surPointDistribution != null)
                {
                    return surPointDistribution.AttributeName4;
                }
                return null;
            }
            set
            {
                SetModified();
                if (surPointDistribution == null)
                {
                    createPointDistributionObject();
                }
                surPointDistribution.AttributeName4 = value;
                NotifyAndValidate("AttributeName4");
            }
        }
        /// <summary>
        /// Name of a field to find an object by fifth given condition
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveyPointDistribution), "AttributeName5")]
        public string AttributeName5
        {
            get
            {
                if (surPointDistribution != null)
                {
                    return surPointDistribution.AttributeName5;
                }
                return null;
            }
            set
            {
                SetModified();
                if (surPointDistribution == null)
                {
                    createPointDistributionObject();
                }
                surPointDistribution.AttributeName5 = value;
                NotifyAndValidate("AttributeName5");
            }
        }
        /// <summary>
        /// Name of a field to find an object by sixth given condition
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveyPointDistribution), "AttributeName6")]
        public string AttributeName6
        {
            get
            {
                if (surPointDistribution != null)
                {
                    return surPointDistribution.AttributeName6;
                }
                return null;
            }
            set
            {
                SetModified();
                if (surPointDistribution == null)
                {
                    createPointDistributionObject();
                }
                surPointDistribution.AttributeName6 = value;
                NotifyAndValidate("AttributeName6");
            }
        }
        /// <summary>
        /// Name of a field to find an object by seventh given condition
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveyPointDistribution), "AttributeName7")]
        public string AttributeName7
        {
            get
            {
                if (surPointDistribution != null)
                {
                    return surPointDistribution.AttributeName7;
                }
                return null;
            }
            set
            {
                SetModified();
                if (surPointDistribution == null)
                {
                    createPointDistributionObject();
                }
                surPointDistribution.AttributeName7 = value;
                NotifyAndValidate("AttributeName7");
            }
        }
        /// <summary>
        /// Name of a field to find an object by eighth given condition
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveyPointDistribution), "AttributeName8")]
        public string AttributeName8
        {
            get
            {
                if (surPointDistribution != null)
                {
                    return surPointDistribution.AttributeName8;
                }
                return null;
            }
            set
            {
                SetModified();
                if (surPointDistribution == null)
                {
                    createPointDistributionObject();
                }
                surPointDistribution.AttributeName8 = value;
                NotifyAndValidate("AttributeName8");
            }
        }
        /// <summary>
        /// Name of a field to find an object by ninth given condition
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveyPointDistribution), "AttributeName9")]
        public string AttributeName9
        {
            get
            {
                if (surPointDistribution != null)
                {
                    return surPointDistribution.AttributeName9;
                }
                return null;
            }
            set
            {
                SetModified();
                if (surPointDistribution == null)
                {
                    createPointDistributionObject();
                }
                surPointDistribution.AttributeName9 = value;
                NotifyAndValidate("AttributeName9");
            }
        }
        /// <summary>
        /// Name of a field to find an object by tenth given condition
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveyPointDistribution), "AttributeName10")]
        public string AttributeName10
        {
            get
            {
                if (surPointDistribution != null)
                {
                    return surPointDistribution.AttributeName10;
                }
                return null;
            }
            set
            {
                SetModified();
                if (surPointDistribution == null)
                {
                    createPointDistributionObject();
                }
                surPointDistribution.AttributeName10 = value;
                NotifyAndValidate("AttributeName10");
            }
        }

        /// <summary>
        /// The value of the field to find objects by first condition
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveyPointDistribution), "AttributeValue1")]
        public string AttributeValue1
        {
            get
            {
                if (surPointDistribution != null)
                {
                    return surPointDistribution.AttributeValue1;
                }
                return null;
            }
            set
            {
                SetModified();
                if (surPointDistribution == null)
                {
                    createPointDistributionObject();
                }
                surPointDistribution.AttributeValue1 = value;
                NotifyAndValidate("AttributeValue1");
            }
        }

        /// <summary>
        /// The value of the field to find objects by second condition
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveyPointDistribution), "AttributeValue2")]
        public string AttributeValue2
        {
            get
            {
                if (surPointDistribution != null)
                {
                    return surPointDistribution.AttributeValue2;
                }
                return null;
            }
            set
            {
                SetModified();
                if (surPointDistribution == null)
                {
                    createPointDistributionObject();
                }
                surPointDistribution.AttributeValue2 = value;
                NotifyAndValidate("AttributeValue2");
            }
        }

        /// <summary>
        /// The value of the field to find objects by third condition
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveyPointDistribution), "AttributeValue3")]
        public string AttributeValue3
        {
            get
            {
                if (surPointDistribution != null)
                {
                    return surPointDistribution.AttributeValue3;
                }
                return null;
            }
            set
            {
                SetModified();
                if (surPointDistribution == null)
                {
                    createPointDistributionObject();
                }
                surPointDistribution.AttributeValue3 = value;
                NotifyAndValidate("AttributeValue3");
            }
        }

        /// <summary>
        /// The value of the field to find objects by fourth condition
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveyPointDistribution), "AttributeValue4")]
        public string AttributeValue4
        {
            get
            {
                if (surPointDistribution != null)
                {
                    return surPointDistribution.AttributeValue4;
                }
                return null;
            }
            set
            {
                SetModified();
                if (surPointDistribution == null)
                {
                    createPointDistributionObject();
                }
                surPointDistribution.AttributeValue4 = value;
                NotifyAndValidate("AttributeValue4");
            }
        }

        /// <summary>
        /// The value of the field to find objects by fifth condition
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveyPointDistribution), "AttributeValue5")]
        public string AttributeValue5
        {
            get
            {
                if (surPointDistribution != null)
                {
                    return surPointDistribution.AttributeValue5;
                }
                return null;
            }
            set
            {
                SetModified();
                if (surPointDistribution == null)
                {
                    createPointDistributionObject();
                }
                surPointDistribution.AttributeValue5 = value;
                NotifyAndValidate("AttributeValue5");
            }
        }

        /// <summary>
        /// The value of the field to find objects by sixth condition
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveyPointDistribution), "AttributeValue6")]
        public string AttributeValue6
        {
            get
            {
                if (surPointDistribution != null)
                {
                    return surPointDistribution.AttributeValue6;
                }
                return null;
            }
            set
            {
                SetModified();
                if (surPointDistribution == null)
                {
                    createPointDistributionObject();
                }
                surPointDistribution.AttributeValue6 = value;
                NotifyAndValidate("AttributeValue6");
            }
        }

        /// <summary>
        /// The value of the field to find objects by seventh condition
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveyPointDistribution), "AttributeValue7")]
        public string AttributeValue7
        {
            get
            {
                if (surPointDistribution != null)
                {
                    return surPointDistribution.AttributeValue7;
                }
                return null;
            }
            set
            {
                SetModified();
                if (surPointDistribution == null)
                {
                    createPointDistributionObject();
                }
                surPointDistribution.AttributeValue7 = value;
                NotifyAndValidate("AttributeValue7");
            }
        }

        /// <summary>
        /// The value of the field to find objects by eighth condition
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveyPointDistribution), "AttributeValue8")]
        public string AttributeValue8
        {
            get
            {
                if (surPointDistribution != null)
                {
                    return surPointDistribution.AttributeValue8;
                }
                return null;
            }
            set
            {
                SetModified();
                if (surPointDistribution == null)
                {
                    createPointDistributionObject();
                }
                surPointDistribution.AttributeValue8 = value;
                NotifyAndValidate("AttributeValue8");
            }
        }

        /// <summary>
        /// The value of the field to find objects by ninth condition
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveyPointDistribution), "AttributeValue9")]
        public string AttributeValue9
        {
            get
            {
                if (surPointDistribution != null)
                {
                    return surPointDistribution.AttributeValue9;
                }
                return null;
            }
            set
            {
                SetModified();
                if (surPointDistribution == null)
                {
                    createPointDistributionObject();
                }
                surPointDistribution.AttributeValue9 = value;
                NotifyAndValidate("AttributeValue9");
            }
        }
        /// <summary>
        /// The value of the field to find objects by tenth condition
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveyPointDistribution), "AttributeValue10")]
        public string AttributeValue10
        {
            get
            {
                if (surPointDistribution != null)
                {
                    return surPointDistribution.AttributeValue10;
                }
                return null;
            }
            set
            {
                SetModified();
                if (surPointDistribution == null)
                {
                    createPointDistributionObject();
                }
                surPointDistribution.AttributeValue10 = value;
                NotifyAndValidate("AttributeValue10");
            }
        }

        /// <summary>
        /// Remove the current <see cref="SurveyPointDistribution"/> object from the
        /// fieldcode list. This makes sense in case of 1:N fieldcode to distribution
        /// relationship ONLY!
        /// </summary>
        public void RemovePointDistributionObject()
        {
            // When there is no rule, nothing happens and the record is not marked modified.
            if (surPointDistribution != null)
            {
                SetModified();
                // Only one pending deletion is kept. An earlier removed rule is saved now,
                // committing its deletion, before its reference is overwritten.
                if (removedPointDistribution != null)
                {
                    // Ensure that we do not rely on garbage collection to free the references to a commited point distribution
                    removedPointDistribution.Save();
                }

                removedPointDistribution = surPointDistribution;
                // The rule is detached from the field code's list so it is not saved again as a
                // live child; SetDeleted then makes the next Save delete the row.
                if (surFieldCode.SurveyPointDistributions.Contains(surPointDistribution))
                {
                    surFieldCode.SurveyPointDistributions.Remove(surPointDistribution);
                }
                removedPointDistribution.SetDeleted();
                surPointDistribution = null;
            }
        }

        /// <inheritdoc />
        public override void Save()
        {
            // Save order is base state, then the field code, then the live rule, then the removed
            // rule. The field code is saved before its rule, which refers to its FID.
            base.Save();
            if (surFieldCode != null)
            {
                surFieldCode.Save();
            }
            if (surPointDistribution != null)
            {
                surPointDistribution.Save();
            }
            // After this Save the removed rule is still referenced, so a later Save saves it
            // again.
            if (removedPointDistribution != null)
            {
                removedPointDistribution.Save();
            }
        }

        /// <inheritdoc />
        public override void Reset()
        {
            // Reset covers only the field code and the live rule. A rule removed through
            // RemovePointDistributionObject is not restored, and the removed reference stays.
            if (surFieldCode != null)
            {
                surFieldCode.Reset();
            }
            if (surPointDistribution != null)
            {
                surPointDistribution.Reset();
            }
        }

        #region private methods
        // We need to make sure that we are referencing the object stored in the parent ParentSurveyFieldCodeList.SurveyFieldCodes
        // collection even when we embedded a new fieldcode object here.
        // This should not apply to the FieldCodeChanged event. We can refer to it anytime
        // without problems, because the collection has been properly initialized before.
        private void setExistingFieldCode(string fieldCode)
        {
            // The lookup runs only for a record without a field code; once a field code is
            // attached, further FieldCode assignments rename it directly.
            if (surFieldCode == null)
            {
                // An empty code cannot serve as a lookup key or be stored as a new code, so it is
                // rejected as a missing FieldCode attribute.
                if (fieldCode == null || fieldCode == string.Empty)
                {
                    throw new FeatureAttributeNullException("SurveyFieldCode", "FieldCode");
                }
                if (Parent == null)
                {
                    throw new UnexpectedException(Resources.ObjectOfSurveyFieldCodeDistributionCantReferToParentCollection);
                }
                if (Parent.ParentSurveyFieldCodeList == null)
                {
                    throw new UnexpectedException(Resources.CollectionOfSurveyFieldCodeDistributionCantReferToParentFieldcodelist);
                }
                // Ensure that one fieldcode is stored only once. Moreover ensure that no additional entry is
                // added to the fieldcode list table if no change is made.
                try
                {
                    // The code is first looked up in the parent list, so that a code shared by
                    // several rules is stored only once and no duplicate row is added.
                    SurveyFieldCode surFieldCode = Parent.ParentSurveyFieldCodeList.SurveyFieldCodes[fieldCode];
                    if (surFieldCode == null)
                    {
                        // Only a code not yet in the list creates a new field code row. Its
                        // identical-point and existing-point searches are switched off by default
                        // for these distribution entries.
                        surFieldCode = Parent.ParentSurveyFieldCodeList.SurveyFieldCodes.AddNew() as SurveyFieldCode;
                        surFieldCode.FieldCode = fieldCode;
                        if (surFieldCode.IdenticalPointSearch)
                        {
                            surFieldCode.IdenticalPointSearch = false;
                        }
                        if (surFieldCode.ExistingPointSearch)
                        {
                            surFieldCode.ExistingPointSearch = false;
                        }
                    }
                    // The local variable shadows the field; this assignment is what attaches the
                    // found or created field code to the record.
                    this.surFieldCode = surFieldCode;
                    if (surPointDistribution != null)
                    {
                        // A rule created before the field code was attached is re-pointed to the
                        // resolved field code's FID.
                        surPointDistribution.FieldCodeFid = this.surFieldCode.FID;
                    }
                }
                catch (System.Exception e)
                {
                    // Only errors that SurveyExceptionUtil classifies as non-critical are wrapped
                    // as CreateLayerObjectException; critical ones are rethrown unchanged.
                    if (!SurveyExceptionUtil.IsNoCritical(e))
                    {
                        throw;
                    }
                    throw new CreateLayerObjectException(e, "SurveyFieldCode");
                }
            }
        }

        // We need to make sure that we do have a point distribution object before we are getting
        // called one of its methods or property getter/setter
        private void createPointDistributionObject()
        {
            if (surPointDistribution == null)
            {
                // A rule cannot exist without its field code, so FieldCode must be set before any
                // rule attribute.
                if (surFieldCode == null )
                {
                    throw new UnexpectedException(Resources.FieldCodeMustBeSeBeforeAttributesOfPointdistribution);
                }
                try
                {
                    // The new rule is added to the field code's distribution list, so it is part
                    // of the field code's distribution list; the FID is then set explicitly so it
                    // is stored under the right field code row.
                    surPointDistribution = SurveyPointDistribution.Create(Connection);
                    surFieldCode.SurveyPointDistributions.Add(surPointDistribution);
                    // Due to a bug in the entireconnect API when trying to store a relationship prepared a fieldcode object the
                    // following line is requested to ensure that we are storing the information in the correct table row.
                    surPointDistribution.FieldCodeFid = FieldCodeFid;
                }
                catch (System.Exception e)
                {
                    if (!SurveyExceptionUtil.IsNoCritical(e))
                    {
                        throw;
                    }
                    throw new CreateLayerObjectException(e, "SurveyPointDistribution");
                }
            }
        }

        // Forward the property changed event of the fieldcode object
        private void FieldCodePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only Tolerances and FieldCode are forwarded. An empty property name, which can mean
            // "all properties changed", is ignored.
            if (!String.IsNullOrEmpty(e.PropertyName))
            {
                if (e.PropertyName.Equals("Tolerances"))
                {
                    NotifyPropertyChanged("Tolerances");
                }
                else if (e.PropertyName.Equals("FieldCode"))
                {
                    NotifyPropertyChanged("FieldCode");
                }
            }
        }
        #endregion private methods

        #region validation members
        /// <summary>Makes sure that layer attribute names are only set if required.</summary>
        [Obfuscation(Exclude = true)]
        private static void CheckLayerAttributeNames(object sender, CustomValidationEventArgs e)
        {
            SurveyFieldCodeDistribution surFieldCode = e.TargetValue as SurveyFieldCodeDistribution;
            if (surFieldCode == null)
            {
                throw new ArgumentNullException("e.TargetValue");
            }
            // Names must fill slots from 1 upward without gaps. For example, names 1 and 2 set
            // with 3 empty is valid; name 3 set with 2 empty is invalid. Values are not checked.
            e.IsValid = true;
            // Once any name field is empty, all further fields must be empty as well
            bool emptyFound = false;
            // Slot 1 has no earlier slot, so an empty name only starts the empty run and cannot
            // itself fail.
            if (String.IsNullOrEmpty(surFieldCode.AttributeName1))
            {
                emptyFound = true;
            }
            if (String.IsNullOrEmpty(surFieldCode.AttributeName2))
            {
                emptyFound = true;
            }
            else if (emptyFound)
            {
                // The first filled name after an empty one fails validation, and checking stops
                // there.
                e.ErrorMessage = Autodesk.Map.IM.Modules.Survey.API.Properties.Resources.ValidationMsgOneOfThePreviousAttributeNameIsEmpty;
                e.IsValid = false;
                return;
            }
            if (String.IsNullOrEmpty(surFieldCode.AttributeName3))
            {
                emptyFound = true;
            }
            else if (emptyFound)
            {
                e.ErrorMessage = Autodesk.Map.IM.Modules.Survey.API.Properties.Resources.ValidationMsgOneOfThePreviousAttributeNameIsEmpty;
                e.IsValid = false;
                return;
            }
            if (String.IsNullOrEmpty(surFieldCode.AttributeName4))
            {
                emptyFound = true;
            }
            else if (emptyFound)
            {
                e.ErrorMessage = Autodesk.Map.IM.Modules.Survey.API.Properties.Resources.ValidationMsgOneOfThePreviousAttributeNameIsEmpty;
                e.IsValid = false;
                return;
            }
            if (String.IsNullOrEmpty(surFieldCode.AttributeName5))
            {
                emptyFound = true;
            }
            else if (emptyFound)
            {
                e.ErrorMessage = Autodesk.Map.IM.Modules.Survey.API.Properties.Resources.ValidationMsgOneOfThePreviousAttributeNameIsEmpty;
                e.IsValid = false;
                return;
            }
            if (String.IsNullOrEmpty(surFieldCode.AttributeName6))
            {
                emptyFound = true;
            }
            else if (emptyFound)
            {
                e.ErrorMessage = Autodesk.Map.IM.Modules.Survey.API.Properties.Resources.ValidationMsgOneOfThePreviousAttributeNameIsEmpty;
                e.IsValid = false;
                return;
            }
            if (String.IsNullOrEmpty(surFieldCode.AttributeName7))
            {
                emptyFound = true;
            }
            else if (emptyFound)
            {
                e.ErrorMessage = Autodesk.Map.IM.Modules.Survey.API.Properties.Resources.ValidationMsgOneOfThePreviousAttributeNameIsEmpty;
                e.IsValid = false;
                return;
            }
            if (String.IsNullOrEmpty(surFieldCode.AttributeName8))
            {
                emptyFound = true;
            }
            else if (emptyFound)
            {
                e.ErrorMessage = Autodesk.Map.IM.Modules.Survey.API.Properties.Resources.ValidationMsgOneOfThePreviousAttributeNameIsEmpty;
                e.IsValid = false;
                return;
            }
            if (String.IsNullOrEmpty(surFieldCode.AttributeName9))
            {
                emptyFound = true;
            }
            else if (emptyFound)
            {
                e.ErrorMessage = Autodesk.Map.IM.Modules.Survey.API.Properties.Resources.ValidationMsgOneOfThePreviousAttributeNameIsEmpty;
                e.IsValid = false;
                return;
            }
            if (String.IsNullOrEmpty(surFieldCode.AttributeName10))
            {
                emptyFound = true;
            }
            else if (emptyFound)
            {
                e.ErrorMessage = Autodesk.Map.IM.Modules.Survey.API.Properties.Resources.ValidationMsgOneOfThePreviousAttributeNameIsEmpty;
                e.IsValid = false;
                return;
            }
        }
        #endregion validation members

        /// <summary>
        /// Create a new object in a new state
        /// </summary>
        /// <param name="connection">The connection to work with</param>
        /// <returns></returns>
        public static SurveyFieldCodeDistribution Create(TBConnection connection)
        {
            // Both parts start as null; the field code is resolved by the first FieldCode
            // assignment, which needs Parent, set when the record is added to a
            // SurveyFieldCodeDistributions collection.
            SurveyFieldCodeDistribution surFieldCode = new SurveyFieldCodeDistribution(connection, null, null);
            // State New marks the record for insertion on save.
            surFieldCode.State = State.New;
            return surFieldCode;
        }

        internal SurveyFieldCodeDistributions Parent
        {
            get { return parent; }
            set { parent = value; }
        }
    }
}
