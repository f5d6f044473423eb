/*
 * Describes a whole form: its style, buttons, modality and flags on top of the element tree it
 * holds as a container, and it picks the edit view the builder shows for it. A form named with
 * LauncherUiName becomes the launcher page, which gets no predefined buttons, no customization, a
 * localized display name and its own edit view. Each new form gets a fresh Guid, and EnsureGuids
 * fills in any missing Guids across the whole tree for specifications that were read without them.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;

using DevExpress.XtraLayout;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;

using Autodesk.iLogic.UiBuilder.SpecEditView;

namespace Autodesk.iLogic.UiBuilder
{
    public class FormSpecification: UiElementContainerSpec
    {
        /// <summary>
        /// Reserved name; a form constructed with exactly this name is treated as the launcher
        /// page.
        /// </summary>
        public static readonly string LauncherUiName = "iLogicBrowserUiFormSpecification";

        public StyleAndSkinName StyleAndSkinName { get; set; }
        public bool AllowCustomization { set; get; }
        public FormPredefinedButtonsEnum PredefinedButtons { set; get; }
        public bool Modal { set; get; }
        public bool ItemBordersVisible { set; get; }
        public bool IsLauncherPage { get; set; }
        public bool ShowOnPlaceComponent { get; set; }

        /// <summary>
        /// Defaults for a plain form: customization on, a Done button, and a new Guid on every
        /// construction.
        /// </summary>
        public FormSpecification()
        {
            this.StyleAndSkinName = new StyleAndSkinName();
            this.AllowCustomization = true;
            this.PredefinedButtons = FormPredefinedButtonsEnum.Done;
            Guid = System.Guid.NewGuid();
        }

        public FormSpecification( string name )
            :this()
        {
            this.Name = name;
            // Example: the name "iLogicBrowserUiFormSpecification" gives IsLauncherPage true,
            // AllowCustomization false and PredefinedButtons None; any other name keeps
            // customization on and the Done button.
            IsLauncherPage = (Name == LauncherUiName);
            AllowCustomization = !IsLauncherPage;
            if (IsLauncherPage)
            {
                PredefinedButtons = FormPredefinedButtonsEnum.None;
            }
        }

        public FormSpecification( string name, FormSpecification baseForm )
            :this(name)
        {
            // the Guid is the same
            Guid = baseForm.Guid;
        }

        /// <summary>
        /// Gives the form and every element in it that has no Guid yet (read from an older file) a
        /// new one, so stored specifications always carry them.
        /// </summary>
        public void EnsureGuids()
        {
            EnsureGuids(this);
        }

        private static void EnsureGuids(UiElementSpec spec)
        {
            // Existing Guids are kept; the recursion walks every nested container so that elements
            // at any depth are covered.
            if (spec.Guid == System.Guid.Empty)
                spec.Guid = System.Guid.NewGuid();
            if (spec is UiElementContainerSpec container)
                foreach (UiElementSpec item in container.Items)
                    EnsureGuids(item);
        }

        public override ModelUiTreeNodeType ModelUiTreeNodeType
        {
            get { return ModelUiTreeNodeType.Form; }
        }

        public override string LocalizedTypeName
        {
            get { return Autodesk.iLogic.UiBuilder.Resources.UiElementNames.Form; }
        }

        internal override UiElementSpecEditView CreateEditView( InventorConnector connector, TreeListNode node )
        {
            if (!IsLauncherPage)
                return new FormSpecificationEditView(new FormImplementation(this), connector, node);
            else
                return new LauncherPageEditView(new FormImplementation(this), connector, node);
        }

        [XmlIgnore]
        public override string DisplayName
        {
            get
            {
                return (IsLauncherPage ? Resources.UiElementNames.UiLauncher : Name);
            }
        }

        [XmlIgnore]
        public bool ChangesModelImmediately
        {
            get
            {
                // Returns false when the buttons, or any rule button at any nesting depth, give an
                // explicit OK or apply step; for example, Done buttons and no apply rule button
                // give true.
                if (PredefinedButtons == FormPredefinedButtonsEnum.OkCancel
                  || PredefinedButtons == FormPredefinedButtonsEnum.OkCancelApply
                  || HasRuleButtonWithApply)
                    return false;

                return true;
            }
        }

        public void ApplyAppearance( XtraForm form )
        {
            // Both the form and its appearance get the font; a non-default description builds a
            // new Font on each of the two reads.
            if (Font != null && Font.Font != null)
            {
                form.Font = Font.Font;
                form.Appearance.Font = Font.Font;
            }
        }
    }
}
