/*
 * Helpers for comparing a DevExpress control's item list with a list of strings.
 */
using DevExpress.XtraEditors;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.iLogic.UiBuilder
{
    internal static class ParameterUtility
    {
        /// <summary>
        /// Order-sensitive: the counts must match, then each item's ToString is compared with the
        /// string at the same position, so A,B against B,A gives false. Since the counts match, the
        /// enumerator never runs past the end of newList.
        /// </summary>
        internal static bool ListsAreEqual(ICollection listInControl, ICollection<string> newList)
        {
            if (listInControl.Count != newList.Count)
                return false;

            var enumerator = newList.GetEnumerator();
            foreach (var item in listInControl)
            {
                enumerator.MoveNext();
                if (item.ToString() != enumerator.Current)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Collects each radio item's Value as a string, in item order.
        /// </summary>
        internal static List<string> RadioGroupStrings(RadioGroup radioGroup)
        {
            var list = new List<string>();
            foreach (DevExpress.XtraEditors.Controls.RadioGroupItem item in radioGroup.Properties.Items)
            {
                list.Add(item.Value.ToString());
            }
            return list;
        }
    }
}
