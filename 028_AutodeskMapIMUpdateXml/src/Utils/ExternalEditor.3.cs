/*
 * A UITypeEditor that forwards every call to an editor supplied by a registered IEditorService.
 * The service is chosen by priority and by its own CanEdit check. GetEditor finds and caches that
 * editor. Each override delegates to it when one is found; otherwise it logs an error and falls
 * back to the base UITypeEditor behaviour.
 */
namespace Autodesk.Map.IM.Update.Xml.Utils
{
    using System;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Linq;

    using Autodesk.Map.IM.Services;
    using Autodesk.Map.IM.Tools.Extensions;

    using log4net;

    using CanBeNullAttribute = JetBrains.Annotations.CanBeNullAttribute;
    using NotNullAttribute = JetBrains.Annotations.NotNullAttribute;
    using PaintValueEventArgs = System.Drawing.Design.PaintValueEventArgs;

    internal class ExternalEditor : UITypeEditor
    {
        #region Fields

        /// <summary>
        /// Cached after the first successful lookup and then reused for every later context,
        /// including contexts the chosen service was never asked about.
        /// </summary>
        private UITypeEditor externalEditor;

        #endregion Fields

        #region Public Methods

        /// <summary>
        /// Returns the cached editor if there is one. Without a context no search is possible, so
        /// it reports false with this instance as the editor. Otherwise it asks the global services
        /// in ascending Priority order and takes the first one whose CanEdit accepts the context. A
        /// failed search returns null and false and is not cached, so it runs again on the next
        /// call.
        /// </summary>
        public bool GetEditor([CanBeNull] ITypeDescriptorContext context, out UITypeEditor editor)
        {
            if (!object.ReferenceEquals(null, this.externalEditor))
            {
                editor = this.externalEditor;
                return true;
            }

            if (object.ReferenceEquals(null, context))
            {
                editor = this;
                return false;
            }

            var axEditors =
                ServiceRegistry.GlobalServices.GetServices(typeof(IEditorService)).OfType<IEditorService>().OrderBy(
                    s => s.Priority);
            IEditorService es;
            if (axEditors.TryGetFirst(out es, s => s.CanEdit(context)))
            {
                editor = this.externalEditor = es.Editor;
                return true;
            }

            editor = null;
            return false;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            UITypeEditor editor;
            if (this.GetEditor(context, out editor))
            {
                return editor.EditValue(context, provider, value);
            }

            // With no external editor the value is returned unchanged. The context may be null
            // here, so it is read with null checks while logging.
            LogManager.GetLogger(this.GetType()).ErrorFormat("No editor defined for {0}", context?.Instance?.GetType());
            return value;
        }

        /// <summary>
        /// Delegates the painting-support answer to the external editor; the lookup repeats on
        /// every call until an editor is cached.
        /// </summary>
        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            UITypeEditor editor;
            if (this.GetEditor(context, out editor))
            {
                return editor.GetPaintValueSupported(context);
            }

            LogManager.GetLogger(this.GetType()).ErrorFormat("No editor defined for {0}", context?.Instance?.GetType());
            return base.GetPaintValueSupported(context);
        }

        /// <summary>
        /// Returns the external editor's edit style, which decides how the property grid offers
        /// editing; the base style is used when no editor is found.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle([NotNull] ITypeDescriptorContext context)
        {
            UITypeEditor editor;
            if (this.GetEditor(context, out editor))
            {
                return editor.GetEditStyle(context);
            }

            LogManager.GetLogger(this.GetType()).ErrorFormat("No editor defined for {0}", context?.Instance?.GetType());
            return base.GetEditStyle(context);
        }

        /// <summary>
        /// Reads e.Context directly, so e itself must not be null; only the context is null-checked
        /// while logging.
        /// </summary>
        public override void PaintValue([NotNull] PaintValueEventArgs e)
        {
            UITypeEditor editor;
            if (this.GetEditor(e.Context, out editor))
            {
                editor.PaintValue(e);
                return;
            }

            LogManager.GetLogger(this.GetType()).ErrorFormat("No editor defined for {0}", e.Context?.Instance?.GetType());
            base.PaintValue(e);
        }

        #endregion Public Methods

        #region Public Properties

        /// <summary>
        /// Passes a null context, so it can only delegate after an earlier call with a context has
        /// cached an editor. Before that it logs the error and returns the base value.
        /// </summary>
        public override bool IsDropDownResizable
        {
            get
            {
                UITypeEditor editor;
                if (this.GetEditor(null, out editor))
                {
                    return editor.IsDropDownResizable;
                }

                LogManager.GetLogger(this.GetType()).Error("No editor defined");
                return base.IsDropDownResizable;
            }
        }

        #endregion Public Properties
    }
}
