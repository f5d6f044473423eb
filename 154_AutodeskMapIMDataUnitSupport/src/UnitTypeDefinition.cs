using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Data.UnitSupport {
    /// <summary>
    /// Describes the different measurement types observed in spatial context values
    /// </summary>
    public class UnitTypeDefinition {
        #region Private state
        private MeasuringUnitType _unitType;
        private string _defaultCaption;
        #endregion

        /// <summary>
        /// The caption is stored as given and is what ToString returns, so it doubles as the
        /// display text in lists.
        /// </summary>
        public UnitTypeDefinition(MeasuringUnitType unitType, string defaultCaption) {
            this._unitType = unitType;
            this._defaultCaption = defaultCaption;
        }

        #region public properties
        /// <summary>
        /// Gets measuring unit type implemented by this instance
        /// </summary>
        /// <value>measuring unit type</value>
        public MeasuringUnitType UnitType { get { return _unitType; } }
        /// <summary>
        /// Gets the default Caption for this unit type in the users locale
        /// </summary>
        /// <value>default caption</value>
        public string DefaultCaption { get { return _defaultCaption; } }

        /// <summary>
        /// Gets the internal unit definition for this UnitTypeDefinition
        /// </summary>
        public UnitDefinition InternalUnitDef {
            get {
                // Resolved on every read instead of being cached, so this always reflects whatever
                // UnitDefinitions returns for the type.
                return UnitDefinitions.InternalUnitDef(this._unitType); 
            }
        }
        #endregion

        /// <summary>
        /// Gets the string representation 
        /// </summary>
        /// <returns>string representation</returns>
        public override string ToString() {
            return DefaultCaption;
        }

        /// <summary>
        /// Compares UnitTypeDefinitions by DefaultCaption, ignoring case, where the Unknown type always sorts first.
        /// A null DefaultCaption sorts before any other caption
        /// </summary>
        public class DefaultCaptionComparer : IComparer<UnitTypeDefinition> {
            /// <summary>
            /// Compares x and y
            /// </summary>
            /// <param name="x">left side</param>
            /// <param name="y">right side</param>
            /// <returns>a negative value if x sorts before y, 0 if they are equal, a positive value otherwise</returns>
            public int Compare(UnitTypeDefinition x, UnitTypeDefinition y) {
                // Null entries are rejected rather than ordered, so a sort over an array holding a
                // null throws.
                if (x == null || y == null) {
                    throw new ArgumentNullException();
                }
                // Unknown is checked before captions so it sorts first whatever its localized
                // caption is; two Unknown entries compare equal.
                if (x.UnitType == MeasuringUnitType.Unknown) {
                    return (y.UnitType == MeasuringUnitType.Unknown ? 0 : -1);
                } else if (y.UnitType == MeasuringUnitType.Unknown) {
                    return 1;
                } else {
                    // Captions are compared case-insensitively under the culture current at call
                    // time, so two definitions can compare equal when their captions differ only
                    // in case.
                    return String.Compare(x.DefaultCaption, y.DefaultCaption, true, System.Globalization.CultureInfo.CurrentCulture);
                }
            }
        }
    }
}
