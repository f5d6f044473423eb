using System;

using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Modules.Survey.API.Util;
using Autodesk.Map.IM.Tools.Localization;

namespace Autodesk.Map.IM.Modules.Survey.API
{
    /// <summary>
    /// <see cref="SurveyPointType"/> for UI.
    /// </summary>
    public class TranslatedSurveyPointType : TranslatedEnum<Enum>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TranslatedSurveyPointType"/> class.
        /// </summary>
        public TranslatedSurveyPointType()
        {
            // FillEnum adds one entry per member of the enum type given; the sort then orders them
            // for display.
            FillEnum(typeof (SurveyPointType));
            // Sorting after filling puts entries in the order the element comparison gives, not in
            // enum declaration order.
            InnerList.Sort();
        }
    }
    
    /// <summary>
    /// <see cref="MeasuringUnit"/> for <see cref="AngleUnit"/> for UI.
    /// </summary>
    public class TranslatedSurveyAngleUnit : TranslatedEnum<Enum>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TranslatedSurveyAngleUnit"/> class.
        /// </summary>
        public TranslatedSurveyAngleUnit()
        {
            // Only these three angle units are offered, whatever other angle units the unit
            // definitions hold.
            var unit = Data.UnitSupport.UnitDefinitions.UnitDef(MeasuringUnit.GonClockwise);
            Add(new TranslatedEnumValue<Enum>(Properties.Resources.Gon, unit.Unit));
            unit = Data.UnitSupport.UnitDefinitions.UnitDef(MeasuringUnit.RadianClockwise);
            Add(new TranslatedEnumValue<Enum>(Properties.Resources.Radian, unit.Unit));
            unit = Data.UnitSupport.UnitDefinitions.UnitDef(MeasuringUnit.DegreeClockwise);
            Add(new TranslatedEnumValue<Enum>(Properties.Resources.Degree, unit.Unit));
            // The add order above has no effect on what is shown, since the list is sorted here.
            InnerList.Sort();
        }
    }
    
    /// <summary>
    /// <see cref="MeasuringUnit"/> for <see cref="DistanceUnit"/> for UI.
    /// </summary>
    public class TranslatedSurveyDistanceUnit : TranslatedEnum<Enum>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TranslatedSurveyDistanceUnit"/> class.
        /// </summary>
        public TranslatedSurveyDistanceUnit()
        {
            // Every unit definition is scanned and only length units are kept, so a new length
            // unit becomes a choice without any change here.
            foreach (UnitDefinition unitDef in Data.UnitSupport.UnitDefinitions.UnitDefs())
            {
                if (unitDef.UnitType == MeasuringUnitType.Length)
                {
                    // The unit's default caption is shown here, not a survey resource string as in
                    // the angle list.
                    Add(new TranslatedEnumValue<Enum>(unitDef.DefaultCaption, unitDef.Unit));
                }
            }

            InnerList.Sort();
        }
    }
    
    /// <summary>
    /// <see cref="SurveyDistanceType"/> for UI.
    /// </summary>
    public class TranslatedSurveyDistanceType : TranslatedEnum<Enum>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TranslatedSurveyDistanceType"/> class.
        /// </summary>
        public TranslatedSurveyDistanceType()
        {
            FillEnum(typeof (SurveyDistanceType));
            InnerList.Sort();
        }
    }

    /// <summary>
    /// <see cref="SurveyVerticalAngleType"/> for UI.
    /// </summary>
    public class TranslatedSurveyVerticalAngleType : TranslatedEnum<Enum>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TranslatedSurveyVerticalAngleType"/> class.
        /// </summary>
        public TranslatedSurveyVerticalAngleType()
        {
            FillEnum(typeof (SurveyVerticalAngleType));
            InnerList.Sort();
        }
    }

    /// <summary>
    /// <see cref="SurveyInstrumentType"/> for UI.
    /// </summary>
    public class TranslatedSurveyInstrumentType : TranslatedEnum<Enum>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TranslatedSurveyInstrumentType"/> class.
        /// </summary>
        public TranslatedSurveyInstrumentType()
        {
            // Only Tachymeter and GPS are listed, so any other SurveyInstrumentType member is
            // never offered here.
            Add(new TranslatedEnumValue<Enum>(SurveyInstrumentType.Tachymeter.GetEnumDescription(), SurveyInstrumentType.Tachymeter));
            Add(new TranslatedEnumValue<Enum>(SurveyInstrumentType.GPS.GetEnumDescription(), SurveyInstrumentType.GPS));
            InnerList.Sort();
        }
    }

    /// <summary>
    /// <see cref="SurveyMeasureSubType"/> for UI.
    /// </summary>
    public class TranslatedSurveyMeasureSubType : TranslatedEnum<Enum>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TranslatedSurveyMeasureSubType"/> class.
        /// </summary>
        public TranslatedSurveyMeasureSubType()
        {
            FillEnum(typeof (SurveyMeasureSubType));
            InnerList.Sort();
        }
    }

    /// <summary>
    /// <see cref="SurveyMeasureElementType"/> for UI.
    /// </summary>
    public class TranslatedSurveyMeasureElementType : TranslatedEnum<Enum>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TranslatedSurveyMeasureElementType"/> class.
        /// </summary>
        public TranslatedSurveyMeasureElementType()
        {
            FillEnum(typeof (SurveyMeasureElementType));
            InnerList.Sort();
        }
    }

    /// <summary>
    /// <see cref="SurveySessionType"/> for UI.
    /// </summary>
    public class TranslatedSurveySessionType : TranslatedEnum<Enum>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TranslatedSurveySessionType"/> class.
        /// </summary>
        public TranslatedSurveySessionType()
        {
            FillEnum(typeof (SurveySessionType));
            InnerList.Sort();
        }
    }

    /// <summary>
    /// <see cref="SurveyMeasureType"/> for UI.
    /// </summary>
    public class TranslatedSurveyMeasureType : TranslatedEnum<Enum>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TranslatedSurveyMeasureType"/> class.
        /// </summary>
        public TranslatedSurveyMeasureType()
        {
            FillEnum(typeof (SurveyMeasureType));
            InnerList.Sort();
        }
    }

    /// <summary>
    /// PointCalcType for UI
    /// </summary>
    public class TranslatedPointCalcType : TranslatedEnum<Enum>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TranslatedPointCalcType"/> class.
        /// </summary>
        public TranslatedPointCalcType()
        {
            FillEnum(typeof (PointCalcType));
            InnerList.Sort();
        }
    }

    /// <summary>
    /// SurveyTransCalcPara for UI
    /// </summary>
    public class TranslatedSurveyTransCalcPara : TranslatedEnum<Enum>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TranslatedSurveyTransCalcPara"/> class.
        /// </summary>
        public TranslatedSurveyTransCalcPara()
        {
            // Unlike the other lists this one is not sorted, so its entries stay in the order
            // FillEnum adds them.
            FillEnum(typeof (SurveyTransCalcPara));
        }
    }

    /// <summary>
    /// Temperature Unit for UI
    /// </summary>
    public class TranslatedSurveyTemperatureUnit : TranslatedEnum<Enum>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TranslatedSurveyTemperatureUnit"/> class.
        /// </summary>
        public TranslatedSurveyTemperatureUnit()
        {
            // Same filter pattern as the distance list, keeping only temperature units.
            foreach (UnitDefinition unitDef in Data.UnitSupport.UnitDefinitions.UnitDefs())
            {
                if (unitDef.UnitType == MeasuringUnitType.Temperature)
                {
                    Add(new TranslatedEnumValue<Enum>(unitDef.DefaultCaption, unitDef.Unit));
                }
            }

            InnerList.Sort();
        }
    }

    /// <summary>
    /// Pressure Unit for UI
    /// </summary>
    public class TranslatedSurveyPressureUnit : TranslatedEnum<Enum>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TranslatedSurveyPressureUnit"/> class.
        /// </summary>
        public TranslatedSurveyPressureUnit()
        {
            foreach (UnitDefinition unitDef in Data.UnitSupport.UnitDefinitions.UnitDefs())
            {
                // Keeps only pressure units, captioned by their default caption.
                if (unitDef.UnitType == MeasuringUnitType.Pressure)
                {
                    Add(new TranslatedEnumValue<Enum>(unitDef.DefaultCaption, unitDef.Unit));
                }
            }

            InnerList.Sort();
        }
    }
    
    /// <summary>
    /// <see cref="SurveyControlDistanceResultType"/> for UI.
    /// </summary>
    public class TranslatedSurveyControlDistanceResultType : TranslatedEnum<Enum>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TranslatedSurveyControlDistanceResultType"/> class.
        /// </summary>
        public TranslatedSurveyControlDistanceResultType()
        {
            FillEnum(typeof(SurveyControlDistanceResultType));
            InnerList.Sort();
        }
    }
}
