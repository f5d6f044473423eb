using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Map.IM.ImageResources.Tiff;
using Autodesk.Map.IM.Tools.Localization;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Forms.UserControls.MenuAttributes
{
    /// <summary>
    /// Declares a method (object sender, MenuItemEventArgs args) as a menu item. A control that
    /// shows an object's menu collects these attributes from the object's methods (and from the
    /// interfaces it implements) with <see cref="GetMenuItemAttributes{T}(object, bool)"/>; each
    /// attribute then carries the handler bound to that object. The caption is the text of the
    /// resource of that name in the assembly that declares the method. Before a menu is shown each
    /// handler is called once with DeclareEnableStatus set, to enable or hide its item, and runs
    /// its action when the item is clicked.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = true)]
    public class MenuItemAttribute : Attribute
    {
        private readonly string key;
        private readonly string captionResourcesName;
        private readonly MenuItemGroup group;
        private string groupName;
        private Type declaringType;

        public MenuItemAttribute([CanBeNull] string key, [CanBeNull] string captionResourcesName)
            : this(key, captionResourcesName, MenuItemGroup.None)
        {
        }

        public MenuItemAttribute([CanBeNull] string key, [CanBeNull] string captionResourcesName, MenuItemGroup group)
        {
            this.key = key;
            this.captionResourcesName = captionResourcesName;
            this.group = group;
        }

        [CanBeNull]
        public string Key
        {
            get { return key; }
        }

        public MenuItemGroup Group
        {
            get { return group; }
        }

        /// <summary>
        /// Items of one group name stand together, apart from the next group; defaults to the
        /// name of <see cref="Group"/>.
        /// </summary>
        public string GroupName
        {
            get { return groupName ?? group.ToString(); }
            set { groupName = value; }
        }

        /// <summary>
        /// The caption resource's text in the declaring assembly; the resource name itself when
        /// the attribute is not bound to a method or the assembly has no such text.
        /// </summary>
        public string Caption
        {
            get
            {
                string caption = declaringType != null ? ResourceLocalized.GetString(captionResourcesName, declaringType) : null;
                return string.IsNullOrEmpty(caption) ? captionResourcesName : caption;
            }
        }

        public string ToolTip { get; set; }

        public string IconName { get; set; }

        public Keys ShortCutKeys { get; set; }

        /// <summary>The item's place in its menu: lower first.</summary>
        public int DisplayIndex { get; set; }

        /// <summary>
        /// The key of the control (grid, feature container) that the item is meant for.
        /// </summary>
        public string Target { get; set; }

        public MenuItemHandler MenuItemHandler { get; set; }

        private ToolStripWeb.ToolStripButton webToolStripItem;

        /// <summary>
        /// The item that shows this menu entry in a web container's menu: made once, so a handler that
        /// fills its drop-down (a delegated More item) finds it again on later calls.
        /// </summary>
        [NotNull]
        public ToolStripWeb.ToolStripItem GetWebToolStripItem()
        {
            if (webToolStripItem == null)
            {
                webToolStripItem = new ToolStripWeb.ToolStripButton { Text = Caption, Icon = IconName, TooltipText = ToolTip, Tag = this };
            }
            return webToolStripItem;
        }

        /// <summary>
        /// The item's icon (IconName from the image resources); null without a name.
        /// </summary>
        public System.Drawing.Image Icon
        {
            get { return string.IsNullOrEmpty(IconName) ? null : TiffFactory.GetImage(IconName, true, false); }
        }

        /// <summary>
        /// Asks the handler whether the item is enabled and shown: the handler gets arguments that
        /// ask it to declare its status and sets EnableMenuItem and VisibleMenuItem on them.
        /// </summary>
        [NotNull]
        public MenuItemEventArgs GetMenuState([CanBeNull] params object[] items)
        {
            var args = new MenuItemEventArgs(this, true, items);
            if (MenuItemHandler != null)
            {
                MenuItemHandler(this, args);
            }
            return args;
        }

        /// <summary>
        /// The attributes of type T on the methods of the component's type and of the interfaces
        /// it implements (with inherit, those declared on base types too), each bound to the
        /// component; an interface method's attribute is bound to the component's implementation.
        /// </summary>
        [NotNull]
        public static List<T> GetMenuItemAttributes<T>([NotNull] object component, bool inherit) where T : MenuItemAttribute
        {
            if (component == null)
            {
                throw new ArgumentNullException("component");
            }

            var result = new List<T>();
            Type type = component.GetType();
            BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            if (!inherit)
            {
                flags |= BindingFlags.DeclaredOnly;
            }

            foreach (MethodInfo method in type.GetMethods(flags))
            {
                AddAttributes(result, component, method, method, inherit);
            }

            foreach (Type interfaceType in type.GetInterfaces())
            {
                InterfaceMapping map = type.GetInterfaceMap(interfaceType);
                for (int i = 0; i < map.InterfaceMethods.Length; i++)
                {
                    AddAttributes(result, component, map.InterfaceMethods[i], map.TargetMethods[i], inherit);
                }
            }

            return result;
        }

        private static void AddAttributes<T>(List<T> result, object component, MethodInfo declaringMethod, MethodInfo targetMethod, bool inherit) where T : MenuItemAttribute
        {
            foreach (T attribute in (T[])declaringMethod.GetCustomAttributes(typeof(T), inherit))
            {
                // one item per key and method: an override or an interface method that a node's own
                // attribute already gives is left out
                if (result.Exists(found => found.Key == attribute.Key && found.MenuItemHandler.Method.GetBaseDefinition().MethodHandle == targetMethod.GetBaseDefinition().MethodHandle))
                {
                    continue;
                }
                attribute.declaringType = declaringMethod.DeclaringType;
                attribute.MenuItemHandler = (MenuItemHandler)Delegate.CreateDelegate(typeof(MenuItemHandler), component, targetMethod);
                result.Add(attribute);
            }
        }

        /// <summary>
        /// A menu item for this attribute: its caption, tool tip, short cut and icon, with the
        /// attribute in Tag; a click calls the handler with the attribute as sender.
        /// </summary>
        [NotNull]
        public ToolStripMenuItem GetToolStripMenuItem(params object[] items)
        {
            return CreateMenuItem(items, null);
        }

        private ToolStripMenuItem CreateMenuItem(object[] items, Func<object, System.Exception, bool> exceptionHandler)
        {
            var menuItem = new ToolStripMenuItem(Caption);
            menuItem.Name = Key;
            menuItem.ToolTipText = ToolTip;
            menuItem.ShortcutKeys = ShortCutKeys;
            menuItem.Tag = this;
            if (!string.IsNullOrEmpty(IconName))
            {
                menuItem.Image = TiffFactory.GetImage(IconName, true, false);
            }
            menuItem.Click += delegate
            {
                if (MenuItemHandler != null)
                {
                    Call(this, new MenuItemEventArgs(this, items), exceptionHandler);
                }
            };
            return menuItem;
        }

        /// <summary>
        /// Fills the menu with the items that the attributes of type T on the given objects
        /// declare, grouped by group name, each enabled and shown as its handler declares; an
        /// exception from a handler goes to the exception handler, and is thrown on when that
        /// does not handle it.
        /// </summary>
        public static void FillMenu<T>([NotNull] ToolStrip menu, [CanBeNull] Func<object, System.Exception, bool> exceptionHandler, [CanBeNull] params object[] parameters) where T : MenuItemAttribute
        {
            if (menu == null)
            {
                throw new ArgumentNullException("menu");
            }

            menu.Items.Clear();
            if (parameters == null)
            {
                return;
            }

            string lastGroup = null;
            foreach (object component in parameters)
            {
                if (component == null)
                {
                    continue;
                }

                foreach (T attribute in GetMenuItemAttributes<T>(component, true))
                {
                    var declareArgs = new MenuItemEventArgs(attribute, true, parameters);
                    if (!Call(attribute, declareArgs, exceptionHandler, true) || !declareArgs.VisibleMenuItem)
                    {
                        continue;
                    }

                    if (lastGroup != null && !string.Equals(lastGroup, attribute.GroupName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        menu.Items.Add(new ToolStripSeparator());
                    }
                    lastGroup = attribute.GroupName;

                    ToolStripMenuItem menuItem = attribute.CreateMenuItem(parameters, exceptionHandler);
                    menuItem.Enabled = declareArgs.EnableMenuItem;
                    menu.Items.Add(menuItem);
                }
            }
        }

        private static bool Call(MenuItemAttribute attribute, MenuItemEventArgs args, Func<object, System.Exception, bool> exceptionHandler, bool declaring = false)
        {
            try
            {
                attribute.MenuItemHandler(attribute, args);
                return true;
            }
            catch (System.Exception ex)
            {
                // A handler that throws during the status query without having asked for it
                // refuses its action (as a node's Cut that it cannot do): its item is disabled.
                if (declaring && !args.HasDeclareEnableStatusBeenCalled)
                {
                    args.EnableMenuItem = false;
                    return true;
                }
                if (exceptionHandler != null && exceptionHandler(attribute, ex))
                {
                    return false;
                }
                throw;
            }
        }
    }
}
