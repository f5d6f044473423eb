/*
 * Adapts an external editor to the property-grid editor interface. GetEditor asks the global
 * service registry once for an IEditorService that can handle the property's context. It caches
 * that service's editor in a field, and every later call reuses it. Each override forwards to the
 * found editor. When no editor is found, the override logs an error and falls back to the base
 * UITypeEditor behaviour. As a result, nothing can be edited until some call with a non-null
 * context has found an editor.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using JetBrains.Annotations;
using log4net;

using Autodesk.Map.IM.Services;
using Autodesk.Map.IM.Tools.Extensions;

namespace Autodesk.Map.IM.Update.Xml.Utils
{
    /// <summary>
    /// Simple UITypeEditor that loads the editor from an external provider.
    /// </summary>
    internal partial class ExternalEditor : UITypeEditor
    {
        /// <summary>
        /// Searches a suitable editor.
        /// </summary>
        /// <param name="context">
        /// An <see cref="ITypeDescriptorContext"/> that can be used to gain additional context information.
        /// </param>
        /// <param name="editor">Returns the suitable <see cref="UITypeEditor"/>.</param>
        /// <returns><c>True</c>, if an editor was found.</returns>
        private UITypeEditor externalEditor;

        /// <summary>
        /// A cached editor is returned for any context, even one that differs from the context it
        /// was found for. A null context never searches the registry and returns false. The
        /// IEditorService instances are sorted by ascending Priority and passed to TryGetFirst with
        /// CanEdit as the condition, so a service with Priority 1 is tried before one with Priority
        /// 5. Callers use the out value only when the result is true.
        /// </summary>
        public bool GetEditor([CanBeNull] ITypeDescriptorContext context, out UITypeEditor editor)
        {
            if (externalEditor != null)
            {
                editor = externalEditor;
                return true;
            }

            if (context == null)
            {
                editor = this;
                return false;
            }

            IOrderedEnumerable<IEditorService> services = ServiceRegistry.GlobalServices.GetServices(typeof(IEditorService)).OfType<IEditorService>().OrderBy(s => s.Priority);
            if (services.TryGetFirst(out IEditorService service, s => s.CanEdit(context)))
            {
                editor = externalEditor = service.Editor;
                return true;
            }

            editor = null;
            return false;
        }

        /// <inheritdoc/>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Without a matching editor, the value comes back unchanged, so the property keeps its
            // old value.
            if (GetEditor(context, out UITypeEditor editor))
            {
                return editor.EditValue(context, provider, value);
            }

            // context may be null here, so it is read with null checks while writing the log
            // entry.
            LogManager.GetLogger(GetType()).ErrorFormat("No editor defined for {0}", context?.Instance?.GetType());
            return value;
        }

        /// <inheritdoc/>
        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            if (GetEditor(context, out UITypeEditor editor))
            {
                return editor.GetPaintValueSupported(context);
            }

            LogManager.GetLogger(GetType()).ErrorFormat("No editor defined for {0}", context?.Instance?.GetType());
            return base.GetPaintValueSupported(context);
        }

        /// <inheritdoc/>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (GetEditor(context, out UITypeEditor editor))
            {
                return editor.GetEditStyle(context);
            }

            LogManager.GetLogger(GetType()).ErrorFormat("No editor defined for {0}", context?.Instance?.GetType());
            return base.GetEditStyle(context);
        }

        /// <inheritdoc/>
        public override void PaintValue(PaintValueEventArgs e)
        {
            // The context is taken from the event arguments and may be null, so this can fail
            // until an editor has been cached.
            if (GetEditor(e.Context, out UITypeEditor editor))
            {
                editor.PaintValue(e);
                return;
            }

            LogManager.GetLogger(GetType()).ErrorFormat("No editor defined for {0}", e.Context?.Instance?.GetType());
            base.PaintValue(e);
        }

        /// <inheritdoc/>
        public override bool IsDropDownResizable
        {
            get
            {
                // No context exists here, so this returns the editor's answer only after an
                // earlier call with a context has cached one; before that, it logs an error and
                // uses the base value.
                if (GetEditor(null, out UITypeEditor editor))
                {
                    return editor.IsDropDownResizable;
                }

                LogManager.GetLogger(GetType()).Error("No editor defined");
                return base.IsDropDownResizable;
            }
        }
    }
}
