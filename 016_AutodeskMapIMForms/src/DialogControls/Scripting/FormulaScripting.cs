/*
 * Base class for formula scripts: a script overrides Result to produce the text that a Formula
 * control shows, and may override Button_Click. Setting Control stores the owning control and
 * caches its dialog's Controls, and every property and value reader depends on these two fields.
 * Value readers look up a dialog control by name and use its database ColumnValue when the control
 * supports the database, otherwise its entered value. Unit helpers map a feature-class attribute's
 * UnitID to a UnitDefinition, optionally falling back to the document's unit for a given unit
 * type.
 */
using System;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.DialogControls;
using Autodesk.Map.IM.Data.UnitSupport;

namespace Autodesk.Map.IM.Forms.DialogControls.Scripting
{
    public class FormulaScripting
    {
        private Control mCtrl;
        private Controls mControls;


        #region " Standard Methods "

        public FormulaScripting()
        {
        }

        // This method will be overwritten (override)
        public virtual string Result()
        {
            string NullRet = "";
            return NullRet;
        }

        public virtual void Button_Click()
        {
        }


        #endregion


        #region " Properties "

        /// <summary>
        /// Dialog, Document, Application, Connection and ConnectionTools all go through mCtrl, so
        /// they need Control to have been set first.
        /// </summary>
        public Dialog Dialog
        {
            get
            {
                Dialog DialogRet = mCtrl.Dialog;
                return DialogRet;
            }
        }


        public Document Document
        {
            get
            {
                Document DocumentRet = Dialog.Document;
                return DocumentRet;
            }
        }


        public Application Application
        {
            get
            {
                Application ApplicationRet = Dialog.ApplicationObject;
                return ApplicationRet;
            }
        }


        public TBConnection Connection
        {
            get
            {
                TBConnection ConnectionRet = mCtrl.Dialog.Connection;
                return ConnectionRet;
            }
        }


        public ConnectionTools ConnectionTools
        {
            get
            {
                ConnectionTools ConnectionToolsRet = mCtrl.Dialog.ConnectionTools;
                return ConnectionToolsRet;
            }
        }


        /// <summary>
        /// Exposed as IsNull. A database-bound control counts as null when its ColumnValue,
        /// concatenated with "", gives an empty string; any other control counts as null when its
        /// Value is null or "".
        /// </summary>
        [IndexerName("IsNull")]
        public bool this[string columnName]
        {
            // *** Is the control null?  ***
            get
            {
                bool IsNullRet;
                Control myCnt = mControls.Item(columnName);
                if (myCnt.SupportsDatabase)
                {
                    IsNullRet = Operators.ConditionalCompareObjectEqual(Operators.ConcatenateObject(myCnt.ColumnValue, ""), "", false);
                }
                else
                {
                    IsNullRet = Operators.CompareString(myCnt.Value ?? "", "", false) == 0;
                }

                return IsNullRet;

            }
        }

        public string get_StrValue(string columnName)
        {
            // *** Return the value as a string ***
            string StrValueRet = Conversions.ToString(Operators.ConcatenateObject(get_Value(columnName), ""));
            return StrValueRet;
        }


        /// <summary>
        /// Math.Round rounds half to even by default, so 2.5 gives 2 and 3.5 gives 4.
        /// </summary>
        public long get_LngValue(string columnName)
        {
            // *** Return a CLng value of the entered value  ***
            long LngValueRet = (long)System.Math.Round(get_DblValue(columnName));
            return LngValueRet;
        }


        /// <summary>
        /// Any nonzero number counts as true, so 0.5 gives true and an empty database value (read
        /// as 0.0) gives false.
        /// </summary>
        public bool get_BoolValue(string columnName)
        {
            // *** Return a CBool value of the entered value  ***
            bool BoolValueRet = !(get_DblValue(columnName) == 0.0);
            return BoolValueRet;
        }


        public double get_DblValue(string columnName)
        {
            // *** Return a CDbl value of the entered value  ***
            double DblValueRet;

            Control myCnt = mControls.Item(columnName);
            if ((myCnt != null) && myCnt.SupportsDatabase)
            {
                if (Operators.ConditionalCompareObjectEqual(Operators.ConcatenateObject(myCnt.ColumnValue, ""), "", false))
                {
                    DblValueRet = 0.0;
                }
                else
                {
                    DblValueRet = Conversions.ToDouble(myCnt.ColumnValue);
                }
            }
            else
            {
                DblValueRet = myCnt.ValueNumeric;
            }

            return DblValueRet;
        }

        public object get_Value(string columnName)
        {
            // *** Return the value of the control ***
            object ValueRet = null;
            
            Control myCnt = mControls.Item(columnName);
            if (myCnt.SupportsDatabase)
            {
                // *** Return the database value ***
                ValueRet = RuntimeHelpers.GetObjectValue(myCnt.ColumnValue);
            }
            else
            {
                // *** Return the entered value ***
                ValueRet = myCnt.Value;
            }

            return ValueRet;

        }

        /// <summary>
        /// Must be set before the script uses any other member. The dialog's Controls collection is
        /// cached at this point.
        /// </summary>
        internal Control Control
        {
            set
            {
                mCtrl = value;
                mControls = mCtrl.Dialog.Controls;
            }
        }

        /// <summary>
        /// Forwards the colour only when the owning control is a Formula; for any other control,
        /// the value is ignored.
        /// </summary>
        public string BackColor
        {
            set
            {
                if (mCtrl is Formula)
                    ((Formula)mCtrl).BackColor = value;
            }
        }

        public string ForeColor
        {
            set
            {
                if (mCtrl is Formula)
                    ((Formula)mCtrl).ForeColor = value;
            }
        }


        public bool GeometryAvailable
        {
            // *** Returns if the geometry is availabe ***
            get
            {
                bool GeometryAvailableRet;
                // A missing row, a missing geometry or any exception while reading them all give
                // false.
                try
                {
                    if (mCtrl.Dialog.Record.Row == null)
                    {
                        GeometryAvailableRet = false;
                    }
                    else if (mCtrl.Dialog.Record.Row.Geometry == null)
                    {
                        GeometryAvailableRet = false;
                    }
                    else
                    {
                        GeometryAvailableRet = true;
                    }
                }
                catch (System.Exception cEx)
                {
                    ProjectData.SetProjectError(cEx);
                    GeometryAvailableRet = false;
                    ProjectData.ClearProjectError();
                }
                return GeometryAvailableRet;
            }
        }


        public int DocumentCount
        {
            get
            {
                // *** Returns the number of documents ***
                int DocumentCountRet;
                try
                {
                    // Reads the feature id from the control named "FID" and counts the documents
                    // whose FID_PARENT matches it. Any exception, such as a failed conversion or
                    // query, gives 0.
                    long lFID = Conversions.ToLong(mCtrl.Dialog.Controls.Item("FID").ColumnValue);
                    DocumentCountRet = (int)mCtrl.Dialog.ConnectionTools.LngValue("select count(*) from TB_FEATURE_DOCUMENT where FID_PARENT=:p1", 0L, lFID);
                }
                catch (System.Exception cEx)
                {
                    ProjectData.SetProjectError(cEx);
                    DocumentCountRet = 0;
                    ProjectData.ClearProjectError();
                }

                return DocumentCountRet;
            }
        }

        #endregion

        /// <summary>
        /// Returns null for an empty name, when there is no feature class, for an attribute the
        /// class lacks, or for a unit parsed as Unknown. UnitID is turned into text and parsed with
        /// Enum.Parse, which accepts either a member name or a number.
        /// </summary>
        private UnitDefinition GetUnitDefinition(string columnName)
        {
            UnitDefinition myDef;
            if (string.IsNullOrEmpty(columnName))
            {
                myDef = null;
            }
            else
            {
                myDef = null;

                FeatureClass fc = this.Dialog.FeatureClass;

                if ((fc != null) && (fc.Attributes.Contains(columnName)))
                {
                    Autodesk.Map.IM.Data.Attribute att = fc.Attributes[columnName];

                    MeasuringUnit unit = (MeasuringUnit)Conversions.ToInteger(Enum.Parse(typeof(MeasuringUnit), Conversions.ToString(att.UnitID)));
                    if (unit != MeasuringUnit.Unknown)
                    {
                        myDef = UnitDefinitions.UnitDef(unit);
                    }
                }
            }

            return myDef;
        }

        public string GetUnitSymbol(string columnName)
        {
            string GetUnitSymbolRet;
            UnitDefinition myDef = GetUnitDefinition(columnName);

            if (myDef == null)
            {
                GetUnitSymbolRet = "";
            }
            else
            {
                GetUnitSymbolRet = myDef.DefaultSymbol;
            }

            return GetUnitSymbolRet;
        }

        public string GetUnitCaption(string columnName)
        {
            string GetUnitCaptionRet;
            UnitDefinition myDef = GetUnitDefinition(columnName);

            if (myDef == null)
            {
                GetUnitCaptionRet = "";
            }
            else
            {
                GetUnitCaptionRet = myDef.DefaultCaption;
            }

            return GetUnitCaptionRet;
        }


        /// <summary>
        /// When the attribute has no unit, useDocAsDefault chooses between "" and the default
        /// symbol of the unit the document's connection reports for unitType.
        /// </summary>
        public string GetUnitSymbol(string columnName, MeasuringUnitType unitType, bool useDocAsDefault)
        {
            string GetUnitSymbolRet;
            UnitDefinition myDef = GetUnitDefinition(columnName);

            if (myDef != null)
            {
                GetUnitSymbolRet = myDef.DefaultSymbol;
            }
            else if (useDocAsDefault == false)
            {
                GetUnitSymbolRet = "";
            }
            else
            {
                GetUnitSymbolRet = UnitDefinitions.UnitDef(this.Document.Connection.GetUnit(unitType)).DefaultSymbol;
            }

            return GetUnitSymbolRet;
        }

        /// <summary>
        /// Falls back in the same way as the symbol overload, returning the caption instead of the
        /// symbol.
        /// </summary>
        public string GetUnitCaption(string columnName, MeasuringUnitType unitType, bool useDocAsDefault)
        {
            string GetUnitCaptionRet;
            UnitDefinition myDef = GetUnitDefinition(columnName);

            if (myDef != null)
            {
                GetUnitCaptionRet = myDef.DefaultCaption;
            }
            else if (useDocAsDefault == false)
            {
                GetUnitCaptionRet = "";
            }
            else
            {
                GetUnitCaptionRet = UnitDefinitions.UnitDef(this.Document.Connection.GetUnit(unitType)).DefaultCaption;
            }

            return GetUnitCaptionRet;
        }

    }
}
