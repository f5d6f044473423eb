using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Modules.Survey.API.DataLayer;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Modules.Survey.API.Util;

namespace Autodesk.Map.IM.Modules.Survey.API.BusinessLayer
{
	/// <summary>
	/// Format settings indexed by unit; the list and the dictionary are kept in step through the
	/// insert and remove hooks.
	/// </summary>
	public class SurveySettingFormatUnits : StateLayerListBase<SurveySettingFormatUnit>
	{
        internal SurveySettingFormatUnits(TBConnection connection, SurveySettings surSettings)
		{
		    this.connection = connection;
            if (this.connection == null)
            {
                throw new System.ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);
            }
            // Assigned before the check; a null settings collection throws immediately.
            this.surSettings = surSettings;
            if (surSettings == null)
            {
                throw new System.ArgumentNullException("surSettings");
            }
            this.dictionary = new Dictionary<MeasuringUnit, SurveySettingFormatUnit>();
            this.LoadList();
        }

        private TBConnection connection;
        private SurveySettings surSettings;
        private Dictionary<MeasuringUnit, SurveySettingFormatUnit> dictionary;

        
        /// <summary>
        /// Gets an <see cref="SurveySettingFormatUnit"/> with the specified Unit.
        /// </summary>
        /// <param name="unit"> The unit of the settingobject.</param>
        /// <returns> Returns the <see cref="Autodesk.Map.IM.Modules.Survey.API.BusinessLayer.SurveySettingFormatUnits"/> object that contains the <paramref name="unit"/> object.
        /// 	<p> If the <paramref name="unit"/> object does not have been loaded, <c>null</c> will be returned. </p></returns>
        public SurveySettingFormatUnit this[ MeasuringUnit unit ]
        {
            get
            {
                SurveySettingFormatUnit result;
                this.dictionary.TryGetValue(unit, out result);
                return result;
            }
        }


        private void LoadList()
        {
            // Only settings whose key starts with KeyPrefix are wrapped; the rest are ignored.
            foreach (SurveySetting surSetting in this.surSettings)
            {
                if (surSetting.Key.StartsWith(SurveySettingFormatUnit.KeyPrefix, StringComparison.Ordinal))
                {
                    SurveySettingFormatUnit newFormatUnit = new SurveySettingFormatUnit(this.connection, surSetting);
                    // Add fires OnInsertComplete, which fills the dictionary; a second setting for
                    // the same unit throws there.
                    Add(newFormatUnit);
                }
            }
        }


        /// <summary>
        /// Performs additional custom processes after clearing the contents of the <see cref="System.Collections.ArrayList"/>. 
        /// </summary>
        /// <exception cref="System.NotSupportedException">This collection don't support this functionality.</exception>
        protected override void OnClearComplete()
        {
            // Clear is not supported because it would bypass the per-item dictionary and settings
            // bookkeeping.
            throw new System.NotSupportedException();
        }


        /// <summary>
        /// Performs additional custom processes after removing an element from the <see cref="System.Collections.ArrayList"/>. 
        /// </summary>
        /// <param name="index"> The zero-based index at which <paramref name="value"/> can be found. </param>
        /// <param name="value"> The value of the element to remove from <paramref name="index "/>. </param>
        protected override void OnRemoveComplete(int index, SurveySettingFormatUnit value)
        {
            base.OnRemoveComplete(index, value);
            // The unit entry is dropped so the indexer returns null afterwards.
            dictionary.Remove(value.Unit);
            // The setting is taken out of the settings collection only when that collection still
            // reports its key.
            if (this.surSettings.Contains(value.SettingObject.Key))
            {
                ((System.Collections.ObjectModel.Collection<SurveySetting>)this.surSettings).Remove(value.SettingObject);
            }
        }


        /// <summary>
        /// Performs additional custom processes after setting a value in the <see cref="System.Collections.ArrayList"/>. 
        /// </summary>
        /// <param name="index"> The zero-based index at which the old value can be found. </param>
        /// <param name="oldValue"> The old value to replace with <paramref name="newValue"/>. </param>
        /// <param name="newValue"> The new value of the element at <paramref name="index "/>. </param>
        protected override void OnSetComplete(int index, SurveySettingFormatUnit oldValue, SurveySettingFormatUnit newValue)
        {
            // Replacing an element is not supported; remove and add instead so the dictionary
            // stays in step.
            throw new System.NotSupportedException();
        }


        /// <summary>
        /// Performs additional custom processes after inserting a new element into the <see cref="System.Collections.ArrayList"/>. 
        /// </summary>
        /// <param name="index"> The zero-based index at which <paramref name="value"/> should be inserted. </param>
        /// <param name="value"> The value to insert into <paramref name="index "/>. </param>
        protected override void OnInsertComplete(int index, SurveySettingFormatUnit value)
        {
            base.OnInsertComplete(index, value);
            // Dictionary.Add throws on a duplicate unit, so each unit appears once.
            this.dictionary.Add(value.Unit, value);
            // A setting not yet present, such as one from Create, is added to the settings
            // collection so it is saved with the others.
            if (!this.surSettings.Contains(value.SettingObject.Key))
            {
                this.surSettings.Add(value.SettingObject);
            }
        }
    }
}
