using System;
using System.Collections.Generic;

namespace Autodesk.Takeoff.Common.Data
{
    /// <summary>
    /// This class is used as a collection of <see cref="MarkupFormatProperty"/>
    /// </summary>
    public class MarkupFormatProperties
    {
        /// <summary>
        /// Add a <see cref="MarkupFormatProperty"/>
        /// </summary>
        /// <param name="aProperty">the property to be add to this collection,if there is already a same formatPropertyType of property exist, will return false</param>
        /// <returns>true if addition was performed successfully.</returns>
        public bool Add(MarkupFormatProperty aProperty)
        {
            // A null property is rejected rather than thrown on.
            if (aProperty == null)
            {
                return false;
            }
            // The dictionary is created on first Add; before that, Get and Remove treat the
            // collection as empty.
            if (this.mFormatPropertyDic == null)
            {
                this.mFormatPropertyDic = new Dictionary<MarkupFormatPropertyType, MarkupFormatProperty>();
            }
            MarkupFormatProperty markupFormatProperty = null;
            // A second property of a type already present is refused and the existing one kept;
            // remove it first to replace it.
            if (this.mFormatPropertyDic.TryGetValue(aProperty.Type, out markupFormatProperty))
            {
                return false;
            }
            this.mFormatPropertyDic.Add(aProperty.Type, aProperty);

            return true;
        }

        /// <summary>
        /// remove a <see cref="MarkupFormatProperty"/>
        /// </summary>
        /// <param name="aProperty">the property to be remove</param>
        /// <returns>return true if succeed,false if failed</returns>
        public bool Remove(MarkupFormatProperty aProperty)
        {
            if (aProperty == null)
            {
                return false;
            }
            // Removes by type, so any stored property of the same type goes, even if it is a
            // different object.
            return Remove(aProperty.Type);
        }

        /// <summary>
        /// remove property with format property type.
        /// </summary>
        /// <param name="formatPropertyType">the format property type</param>
        /// <returns>return true if remove successfully,false if remove failed</returns>
        public bool Remove(MarkupFormatPropertyType formatPropertyType)
        {
            MarkupFormatProperty markupFormatProperty = null;
            if (mFormatPropertyDic != null && this.mFormatPropertyDic.TryGetValue(formatPropertyType, out markupFormatProperty))
            {
                mFormatPropertyDic.Remove(formatPropertyType);
                return true;
            }
            return false;
        }

        /// <summary>
        /// get the property with non-null property if existed otherwise,null will be returned
        /// </summary>
        /// <param name="formatPropertyType">the format type</param>
        /// <returns>matched markupformatproperty according to <see cref="MarkupFormatPropertyType"/></returns>
        public MarkupFormatProperty Get(MarkupFormatPropertyType formatPropertyType)
        {
            MarkupFormatProperty markupProperty = null;
            // Returns null both when nothing has been added yet and when the type is absent.
            if (mFormatPropertyDic != null && this.mFormatPropertyDic.TryGetValue(formatPropertyType, out markupProperty))
            {
                return markupProperty;
            }
            return null;
        }

        private Dictionary<MarkupFormatPropertyType, MarkupFormatProperty> mFormatPropertyDic = null;
    }
}
