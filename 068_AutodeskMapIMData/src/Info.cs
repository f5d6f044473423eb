/*
 * A row of TB_INFO: a named parameter with an optional text value, an optional number and a
 * comment, stored through MetaDataEntry fields. Every public constructor with arguments passes
 * through one private constructor. It checks param, writes ID only when one is given, and sets the
 * other values through the property setters. ID is read-only; when it was never set, the getter
 * returns long.MinValue.
 */
using System;
using System.Diagnostics;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// Represents single item in the TB_INFO table.
    /// </summary>
    [Field("ID", typeof(long), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field("PARAM", typeof(string), HasIndex = true, IndexIsUnique = true)]
    [Field("VALUE_CHAR", typeof(string))]
    [Field("VALUE_NUMBER", typeof(double))]
    [Field("COMMENTARY", typeof(string))]
    [DebuggerDisplay("ID: {ID}, {Param}, ValueChar: {ValueChar}, ValueNumber: {ValueNumber}")]
    public class Info : MetaDataEntry
    {
        #region constructors

        public Info() { }

        /// <summary>
        /// Overloads without a number pass null, so ValueNumber stays absent rather than becoming
        /// 0.
        /// </summary>
        public Info([NotNull] string param, double valueNumber) : this(null, param, null, valueNumber, null) {}

        public Info([NotNull] string param, [CanBeNull] string valueChar) : this(null, param, valueChar, null, null) { }

        public Info([NotNull] string param, double valueNumber, [CanBeNull] string commentary) : this(null, param, null, valueNumber, commentary) {}

        public Info([NotNull] string param, [CanBeNull] string valueChar, [CanBeNull] string commentary) : this(null, param, valueChar, null, commentary) {}

        public Info([NotNull] string param, [CanBeNull] string valueChar, double valueNumber, [NotNull] string commentary) : this(null, param, valueChar, valueNumber, commentary) {}

        /// <summary>
        /// Overloads taking an id write the read-only ID field; the others leave it unset.
        /// </summary>
        public Info(long id, [NotNull] string param) : this(id, param, null, null, null) { }

        public Info(long id, [NotNull] string param, double valueNumber) : this(id, param, null, valueNumber, null) { }

        public Info(long id, [NotNull] string param, [CanBeNull] string valueChar) : this(id, param, valueChar, null, null) { }

        public Info(long id, [NotNull] string param, double valueNumber, [CanBeNull] string commentary) : this(id, param, null, valueNumber, commentary) { }

        public Info(long id, [NotNull] string param, [CanBeNull] string valueChar, [CanBeNull] string commentary) : this(id, param, valueChar, null, commentary) { }

        /// <summary>
        /// Nullable id and number let each public overload mark a value as absent.
        /// </summary>
        private Info(long? id, [NotNull] string param, [CanBeNull] string valueChar, double? valueNumber, [CanBeNull] string commentary)
        {
            // An empty param is rejected the same way as null, with ArgumentNullException.
            if(string.IsNullOrEmpty(param))
            {
                throw new ArgumentNullException("param");
            }
            // With no id, the ID field is never written and the getter falls back to
            // long.MinValue.
            if(id.HasValue)
            {
                SetReadOnlyValue("ID", id.Value);
            }
            Param = param;
            ValueChar = valueChar;
            ValueNumber = valueNumber;
            Commentary = commentary;
        }
        #endregion

        #region public properties

        /// <summary>
        /// long.MinValue marks an entry whose ID was never set.
        /// </summary>
        public long ID { get { return GetValueType("ID", long.MinValue); } }

        [NotNull]
        [AttributeValidationRule("TB_INFO", "PARAM")]
        public string Param { get { return GetObject<string>("PARAM"); } set { this["PARAM"] = value; } }

        [CanBeNull]
        [AttributeValidationRule("TB_INFO", "VALUE_CHAR")]
        public string ValueChar { get { return GetObject<string>("VALUE_CHAR"); } set { this["VALUE_CHAR"] = value; } }

        /// <summary>
        /// Nullable, so a row can hold only a text value without a number.
        /// </summary>
        [AttributeValidationRule("TB_INFO", "VALUE_NUMBER")]
        public double? ValueNumber { get { return GetNullable<double>("VALUE_NUMBER"); } set { this["VALUE_NUMBER"] = value; } }

        [AttributeValidationRule("TB_INFO", "COMMENTARY")]
        public string Commentary { get { return GetObject<string>("COMMENTARY"); } set { this["COMMENTARY"] = value; } }

        #endregion
    }
}
