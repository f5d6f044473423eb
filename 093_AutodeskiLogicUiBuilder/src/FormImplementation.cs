/*
 * Wraps a FormSpecification as a UI element container, with form-level properties reading and
 * writing the specification directly. The launcher-page flag selects both the edit view and the
 * display name. A localized style and skin name is cached. ApplyAppearance copies the element's
 * font onto a form.
 */
using Autodesk.iLogic.Common.Utility;
using Autodesk.iLogic.UiBuilder.Properties;
using Autodesk.iLogic.UiBuilder.SpecEditView;
using Autodesk.iLogic.UiBuilderCore.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using System;
using System.ComponentModel;

#nullable disable
namespace Autodesk.iLogic.UiBuilder
{
	public class FormImplementation : UiElementContainer
	{
		private LocalizedStyleAndSkinName styleAndSkinName;

		public bool AllowCustomization
		{
			get
			{
				return this.FormSpecification.AllowCustomization;
			}
			set
			{
				this.FormSpecification.AllowCustomization = value;
			}
		}

		public FormPredefinedButtonsEnum PredefinedButtons
		{
			get
			{
				return this.FormSpecification.PredefinedButtons;
			}
			set
			{
				this.FormSpecification.PredefinedButtons = value;
			}
		}

		public bool Modal
		{
			get
			{
				return this.FormSpecification.Modal;
			}
			set
			{
				this.FormSpecification.Modal = value;
			}
		}

		public bool ItemBordersVisible
		{
			get
			{
				return this.FormSpecification.ItemBordersVisible;
			}
			set
			{
				this.FormSpecification.ItemBordersVisible = value;
			}
		}

		public bool IsLauncherPage
		{
			get
			{
				return this.FormSpecification.IsLauncherPage;
			}
			set
			{
				this.FormSpecification.IsLauncherPage = value;
			}
		}

		public bool ShowOnPlaceComponent
		{
			get
			{
				return this.FormSpecification.ShowOnPlaceComponent;
			}
			set
			{
				this.FormSpecification.ShowOnPlaceComponent = value;
			}
		}

		public Guid Guid
		{
			get
			{
				// The Guid is read and written through the UiElementSpec base view of the
				// specification.
				return ((UiElementSpec)this.FormSpecification).Guid;
			}
			set
			{
				((UiElementSpec)this.FormSpecification).Guid = value;
			}
		}

		/// <summary>
		/// Compares the style name with the literal "Default".
		/// </summary>
		public bool IsDefaultThemeActive => "Default" == this.StyleAndSkinName.StyleName;

		/// <summary>
		/// Built from the specification on first read and cached; the setter updates both the cache
		/// and the specification, so changes must go through it to stay in step.
		/// </summary>
		public LocalizedStyleAndSkinName StyleAndSkinName
		{
			get
			{
				if (this.styleAndSkinName == null)
				{
					this.styleAndSkinName = new LocalizedStyleAndSkinName(this.FormSpecification.StyleAndSkinName);
				}
				return this.styleAndSkinName;
			}
			set
			{
				this.styleAndSkinName = value;
				this.FormSpecification.StyleAndSkinName = value.ToStyleAndSkinName();
			}
		}

		public FormSpecification FormSpecification { get; private set; }

		public FormImplementation(FormSpecification formSpec)
			: base(formSpec)
		{
			this.FormSpecification = formSpec;
		}

		public override ModelUiTreeNodeType ModelUiTreeNodeType => ModelUiTreeNodeType.Form;

		public override string LocalizedTypeName => Resources.UiElementNames.Form;

		/// <summary>
		/// Launcher pages get their own edit view; every other form gets the form specification
		/// view.
		/// </summary>
		internal override UiElementSpecEditView CreateEditView(InventorConnector connector, TreeListNode node)
		{
			if (this.IsLauncherPage)
			{
				return new LauncherPageEditView(this, connector, node);
			}
			return new FormSpecificationEditView(this, connector, node);
		}

		public override string DisplayName
		{
			get
			{
				if (this.IsLauncherPage)
				{
					return Resources.UiElementNames.UiLauncher;
				}
				return Name;
			}
		}

		public bool ChangesModelImmediately
		{
			get
			{
				// Forms with OK/Cancel or OK/Cancel/Apply buttons do not change the model immediately; other
				// forms do unless a rule button applies changes.
				if (PredefinedButtons == FormPredefinedButtonsEnum.OkCancel || PredefinedButtons == FormPredefinedButtonsEnum.OkCancelApply)
				{
					return false;
				}
				return !HasRuleButtonWithApply;
			}
		}

		/// <summary>
		/// Applies the element's font to both the form and its appearance. The wrapper returns the
		/// default appearance font when its family is empty, and nothing is changed when the
		/// wrapper is null.
		/// </summary>
		public void ApplyAppearance(XtraForm form)
		{
			FontDescriptionWrapper font = Font;
			if (font != null && font.Font != null)
			{
				System.Drawing.Font drawingFont = font.Font;
				form.Font = drawingFont;
				form.Appearance.Font = drawingFont;
			}
		}
	}
}
