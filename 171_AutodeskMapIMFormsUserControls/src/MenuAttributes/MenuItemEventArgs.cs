/*
 * Carries a menu item attribute and the objects a menu command acts on to its handlers. Handlers
 * return their decisions through EnableMenuItem and VisibleMenuItem, both true by default, and can
 * query the items by type with ContainsData, GetData and GetTypes. DeclareEnableStatus is a flag
 * supplied by the creator. Reading it records that a handler asked, which the creator can later
 * check through HasDeclareEnableStatusBeenCalled.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Forms.UserControls.MenuAttributes {
    [DebuggerDisplay("DelcareEnableState = {DeclareEnableState}, EnableMenuItem = {EnableMenuItem}, VisibleMenuItem = {VisibleMenuItem}")]
    public class MenuItemEventArgs : EventArgs {
        private static readonly ILog Log = LogManager.GetLogger(typeof(MenuItemEventArgs));
        private readonly MenuItemAttribute menuItemAttribute;
        private bool declareEnableStatus;
        private readonly List<object> items;

        private bool enable = true;
        private bool visible = true;

        public MenuItemEventArgs([NotNull] MenuItemAttribute menuItemAttribute, [CanBeNull] params object[] items) {
            if (menuItemAttribute == null) {
                throw new ArgumentNullException("menuItemAttribute");
            }

            // A null params array gives an empty list. Otherwise the array is copied, so later
            // changes to the caller's array do not show up in Items.
            if (items == null) {
                this.items = new List<object>(0);
            }
            else {
                this.items = new List<object>(items);
            }

            this.menuItemAttribute = menuItemAttribute;
        }

        public MenuItemEventArgs(
            [NotNull] MenuItemAttribute menuItemAttribute,
            bool declareEnableStatus,
            [CanBeNull] params object[] items) : this(menuItemAttribute, items) {
            // The flag is stored after the chained constructor has validated the attribute and
            // copied the items.
            Log.DebugFormat("Instantiated MenuItemEventArgs with DeclareEnableStatus = {0}", declareEnableStatus);
            this.declareEnableStatus = declareEnableStatus;
        }

        [NotNull]
        public MenuItemAttribute MenuItemAttribute {
            get {
                return menuItemAttribute;
            }
        }

        public bool DeclareEnableStatus {
            get {
                // Every read marks the flag as asked, including reads whose result is then
                // ignored.
                HasDeclareEnableStatusBeenCalled = true;
                return declareEnableStatus;
            }
            internal set {
                declareEnableStatus = value;
            }
        }

        /// <summary>
        /// Exception flag to sign that was asked for
        /// </summary>
        public bool HasDeclareEnableStatusBeenCalled { get; private set; }

        [NotNull]
        public List<object> Items {
            get {
                // The live list is returned, so changes made through it are seen by the query
                // methods below.
                return items;
            }
        }

        public bool EnableMenuItem {
            get {
                return enable;
            }
            set {
                Log.InfoFormat("Set EnableMenuItem {0}", value);
                enable = value;
            }
        }

        public bool VisibleMenuItem {
            get {
                return visible;
            }
            set {
                Log.InfoFormat("Set VisibleMenuItem {0}", value);
                visible = value;
            }
        }

        /// <summary>
        /// This method checks if the Items collections contains objects that are instances of the specified type (when inheritance is used) or by using the exact same type.
        /// </summary>
        /// <param name="type"><see cref="Type" /> that is compared</param>
        /// <param name="inherit">Indicates whether Items with inherited type are checked or not</param>
        public bool ContainsData([NotNull] Type type, bool inherit) {

            if (type == null) {
                throw new ArgumentNullException("type");
            }

            Log.DebugFormat("Check for type \"{0}.{1}\" in items (inherit {2})", type.Namespace, type.Name, inherit);
                foreach (object o in Items) {
                    // With inherit, subclasses and implemented interfaces match; without it, only
                    // the exact runtime type does. For example, a derived item matches its base
                    // type only when inherit is true.
                    if (inherit && type.IsInstanceOfType(o)) {
                        return true;
                    }

                    if (!inherit && o.GetType().Equals(type)) {
                        return true;
                    }
                }

            Log.Debug("Not found");
            return false;
        }

        /// <summary>
        /// This method collects all items that match with the specified type
        /// </summary>
        /// <returns>items</returns>
        [NotNull]
        public T[] GetData<T>(bool inherit) {
            Type type = typeof(T);
            if (Log.IsDebugEnabled) {
                Log.DebugFormat("Get \"{0}.{1}\" in items (inherit {2})", type.Namespace, type.Name, inherit);
            }

            // Uses the same matching rule as ContainsData. Matches keep their order from Items,
            // and an empty array is returned when none match.
            List<T> foundItems = new List<T>(Items.Count);
            foreach (object o in Items) {
                if (inherit && type.IsInstanceOfType(o)) {
                    foundItems.Add((T)o);
                }
                else if (!inherit && o.GetType().Equals(type)) {
                    foundItems.Add((T)o);
                }
            }

            return foundItems.ToArray();
        }

        /// <summary>
        /// This method collects the types of all items
        /// </summary>
        [NotNull]
        public Type[] GetTypes() {
            Log.Debug("Collect");
            List<Type> types = new List<Type>(Items.Count);
            foreach (object o in Items) {
                // Types are kept distinct and in the order first seen, so two items of the same
                // type add one entry.
                if (!types.Contains(o.GetType())) {
                    types.Add(o.GetType());
                }
            }

            return types.ToArray();
        }
    }
}
