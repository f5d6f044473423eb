/*
 * Loads rows of the TB_SUR_FIELD_CODE table, either all of them or only those of one field code
 * list, with long.MinValue meaning no list. Rows are sorted by code length and then by ordinal
 * comparison before they are wrapped and added. Lookup by code string goes through a lazily built
 * dictionary from code to list position. The clear, insert, remove and set hooks discard that
 * dictionary so it is rebuilt on the next lookup. When the collection is bound to a list, the
 * insert and set hooks also stamp that list's FID on incoming codes.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Modules.Survey.API.Util;
using System;
using System.Collections.Generic;
using System.Data;

namespace Autodesk.Map.IM.Modules.Survey.API.DataLayer
{
    using Exception = System.Exception;
    public class SurveyFieldCodes : RowWrapperListBase<SurveyFieldCode, SurveyFieldCode.DataColumnDefinition>
    {
        TBConnection connection;
        /// <summary>
        /// Passing long.MinValue makes the collection unfiltered.
        /// </summary>
        public SurveyFieldCodes(TBConnection connection) : this(connection, long.MinValue) { }
        long fidFieldCodeList = long.MinValue;
        public SurveyFieldCodes(TBConnection connection, long fidFieldCodeList)
            {
                this.connection = connection;
                // A connection that is present but not open also raises ArgumentNullException.
                if (connection == null || connection.State != ConnectionState.Open)
                {
                    throw new ArgumentNullException("connection", Properties.Resources.NullTBSurveyUserForConnecting);
                }

                this.fidFieldCodeList = fidFieldCodeList;
                LoadList();
            }

        private void LoadList()
        {
            try
            {
                FeatureClass fc = connection.FeatureClasses["TB_SUR_FIELD_CODE"];
                System.Collections.Generic.List<Feature> features;
                if (fidFieldCodeList == long.MinValue)
                {
                    // A null condition fetches every feature of the class.
                    features = new System.Collections.Generic.List<Feature>(fc.GetFeatures((Condition)null));
                }
                else
                {
                    // The QField comparison builds a condition that keeps only features of this
                    // field code list.
                    features = new System.Collections.Generic.List<Feature>(fc.GetFeatures(new QField("FID_FC_LIST") == fidFieldCodeList));
                }
                // Shorter codes come first, and codes of equal length are ordered by ordinal
                // comparison; "AA", "B", "A" sort to "A", "B", "AA".
                features.Sort((x, y) =>
                {
                    string xval = x.Attributes.Get("FIELD_CODE").ValueString;
                    string yval = y.Attributes.Get("FIELD_CODE").ValueString;
                    int c = xval.Length.CompareTo(yval.Length);
                    if (c == 0)
                    {
                        c = StringComparer.Ordinal.Compare(xval, yval);
                    }
                    return c;
                });
                foreach (Feature f in features)
                {
                    SurveyFieldCode l = new SurveyFieldCode(connection, f);
                    this.Add(l);
                }
            }
            catch (Exception ex)
            {
                if (!SurveyExceptionUtil.IsNoCritical(ex)) throw;
                // Non-critical load failures are wrapped as LoadLayerObjectsException; other
                // failures are rethrown unchanged.
                throw new LoadLayerObjectsException(ex, "SurveyFieldCode");
            }
        }

        /// <summary>
        /// Maps each field code to its position in the list; null means it must be rebuilt before
        /// use.
        /// </summary>
        private Dictionary<string, int> _FieldCodeDictionary;
        /// <summary>
        /// Returns the position of the code, or int.MinValue when it is absent. The dictionary is
        /// built on first use from the current list order.
        /// </summary>
        private int fieldCodeListPos(string fieldCode)
        {
            if (fieldCode == null)
                throw new ArgumentNullException("fieldCode", Properties.Resources.NullSurveyFieldCode);
            if (_FieldCodeDictionary == null)
            {
                _FieldCodeDictionary = new Dictionary<string, int>(Count);
                for (int i = 0; i < Count; i++)
                {
                    SurveyFieldCode t = this[i];
                    if (t.FieldCode != null)
                    {
                        // Rows with a null code are skipped, and for a duplicate code the first
                        // position is kept.
                        if (!_FieldCodeDictionary.ContainsKey(t.FieldCode))
                            _FieldCodeDictionary.Add(t.FieldCode, i);
                    }
                }
            }
            // Keys use the default case-sensitive comparer, and the string indexer upper-cases its
            // query, so only codes stored in upper case can match.
            if (_FieldCodeDictionary.ContainsKey(fieldCode))
            {
                return _FieldCodeDictionary[fieldCode];
            }
            else
                return int.MinValue;
        }

        /// <summary>
        /// Get SurveyfieldCode with the indicated Fieldcode in the collection.
        /// Returns null if no code is found.
        /// </summary>
        ///
        /// <exception cref="System.ArgumentNullException"> if <paramref name="fieldcode"/> is null </exception>
        public SurveyFieldCode this[string fieldcode]
        {
            get
            {
                if (fieldcode == null)
                    throw new ArgumentNullException("fieldcode", Properties.Resources.NullSurveyFieldCode);
                int i = fieldCodeListPos(fieldcode.ToUpperInvariant());
                if (i != int.MinValue)
                {
                    // Resolves to the positional indexer inherited from the base class.
                    return this[i];
                }
                return null;
            }
            set
            {
                if (fieldcode == null)
                    throw new ArgumentNullException("fieldcode", Properties.Resources.NullSurveyFieldCode);
                int i = fieldCodeListPos(fieldcode.ToUpperInvariant());
                // If the code is absent, the assignment is ignored without any error.
                if (i != int.MinValue)
                {
                    this[i] = value;
                }
            }
        }

        public SurveyFieldCode AddNew()
        {
            SurveyFieldCode fc = SurveyFieldCode.Create(connection);
            // An unbound collection leaves the new code's list FID unset.
            if (fidFieldCodeList != long.MinValue)
            {
                fc.FIDFieldCodeList = fidFieldCodeList;
            }
            this.Add(fc);
            return fc;
        }

        protected override void OnClearComplete()
        {
            base.OnClearComplete();
            // The list is empty, so any cached position is stale.
            _FieldCodeDictionary = null;
        }

        protected override void OnInsertComplete(int index, SurveyFieldCode value)
        {
            // Codes inserted into a bound collection are moved to its list, even if they came from
            // elsewhere.
            if (fidFieldCodeList != long.MinValue)
            {
                SurveyFieldCode nc = value;
                if (nc.FIDFieldCodeList != fidFieldCodeList)
                {
                    nc.FIDFieldCodeList = fidFieldCodeList;
                }
            }
            base.OnInsertComplete(index, value);
            // Insertion shifts later positions, so the cache is dropped.
            _FieldCodeDictionary = null;
        }

        protected override void OnRemoveComplete(int index, SurveyFieldCode value)
        {
            base.OnRemoveComplete(index, value);
            _FieldCodeDictionary = null;
        }

        protected override void OnSet(int index, SurveyFieldCode oldValue, SurveyFieldCode newValue)
        {
            // Stamps the list FID before the base set runs, so the stored element already belongs
            // to this list.
            if (fidFieldCodeList != long.MinValue)
            {
                SurveyFieldCode nc = newValue;
                if (nc.FIDFieldCodeList != fidFieldCodeList)
                {
                    nc.FIDFieldCodeList = fidFieldCodeList;
                }
            }
            base.OnSet(index, oldValue, newValue);
        }

        protected override void OnSetComplete(int index, SurveyFieldCode oldValue, SurveyFieldCode newValue)
        {
            base.OnSetComplete(index, oldValue, newValue);

            // Replacing an element with the same reference leaves the positions valid, so the
            // cache is kept.
            if (oldValue != newValue)
            {
                _FieldCodeDictionary = null;
            }
        }
    }
}
