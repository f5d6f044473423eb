using Autodesk.Map.IM.Tools;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics;

namespace Autodesk.Map.IM.Tools.Localization
{
    /// <summary>
    /// Wrapper for Enum items to provide localized ToString().
    /// Useful for showing enum values in the gui.
    /// </summary>
    /// <example>
    /// <![CDATA[
    /// // GUI
    /// var unit = (Unit)comboBox.SelectedItem;
    /// // Dropdown items
    /// comboBox.Items.AddRange(new [] {
    ///     new LocalizedEnumItemWrapper<Unit>(Unit.METER),
    ///     new LocalizedEnumItemWrapper<Unit>(Unit.INCH),
    ///     new LocalizedEnumItemWrapper<Unit>(Unit.USSURVEY)
    /// });
    /// ]]>
    /// </example>
    [DebuggerDisplay("{Value}: {DisplayText}")]
    [DefaultProperty("DisplayText")]
    public class LocalizedEnumItemWrapper<T>
    {
        public T Value { get; private set; }
        public string DisplayText { get; private set; }

        /// <summary>
        /// T is not constrained to Enum, so any other value is rejected here with
        /// ArgumentException.
        /// </summary>
        public LocalizedEnumItemWrapper(T enumValue)
        {
            Value = enumValue;
            var en = enumValue as Enum;
            if(en == null)
            {
                throw new ArgumentException($"{nameof(enumValue)} is not an Enum type");
            }
            DisplayText = en.GetEnumDescription();
        }

        /// <summary>
        /// Returns the translated text so list controls show it without a DisplayMember.
        /// </summary>
        public override string ToString()
        {
            return DisplayText;
        }
    }
}
