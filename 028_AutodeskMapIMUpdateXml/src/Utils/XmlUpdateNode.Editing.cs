/*
 * Routes every UITypeEditor call to an editor taken from the globally registered IEditorService
 * instances. GetEditor picks the service with the lowest Priority that reports it can edit the
 * given context, and caches that service's editor for all later calls. Each override asks
 * GetEditor first and forwards to the editor it returns. When no editor is found, the override
 * logs an error and falls back to the base UITypeEditor behaviour, except EditValue, which hands
 * back the value unchanged.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Security.Permissions;
using Autodesk.Map.IM.Services;
using Autodesk.Map.IM.Tools.Extensions;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml.Utils
{
    internal partial class ExternalEditor : UITypeEditor
    {
        /// <summary>
        /// Returns true with the cached editor once one has been resolved. With a null context and
        /// nothing cached, it returns false and sets editor to this. With a context but no matching
        /// service, it returns false and sets editor to null. Callers only use the editor when the
        /// result is true.
        /// </summary>
        public bool GetEditor([CanBeNull] ITypeDescriptorContext context, out UITypeEditor editor)
        {
            if (!ReferenceEquals(null, externalEditor))
            {
                editor = externalEditor;
                return true;
            }

            // A context is required to ask a service whether it can edit, so no lookup is
            // attempted without one.
            if (ReferenceEquals(null, context))
            {
                editor = this;
                return false;
            }

            // Ascending order means a service with Priority 1 is tried before one with Priority 5.
            var services =
                from s in ServiceRegistry.GlobalServices.GetServices(typeof (IEditorService))
                    .OfType<IEditorService>()
                orderby s.Priority
                select s;

            IEditorService externalService;
            // The first service whose CanEdit accepts the context wins. Its editor is stored in
            // the shared field, so later calls, including ones with a null context, skip the
            // lookup.
            if (services.TryGetFirst(out externalService, s => s.CanEdit(context)))
            {
                editor = externalEditor = externalService.Editor;
                return true;
            }
            editor = null;
            return false;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            UITypeEditor editor;
            if (GetEditor(context, out editor))
            {
                return editor.EditValue(context, provider, value);
            }
            // Falling back returns the value unchanged. The context may be null here, so it is
            // read with null checks while logging.
            log4net.LogManager.GetLogger(GetType()).ErrorFormat("No editor defined for {0}", context?.Instance?.GetType());
            return value;
        }

        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            UITypeEditor editor;
            if (GetEditor(context, out editor))
            {
                return editor.GetPaintValueSupported(context);
            }
            log4net.LogManager.GetLogger(GetType()).ErrorFormat("No editor defined for {0}", context?.Instance?.GetType());
            return base.GetPaintValueSupported(context);
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            UITypeEditor editor;
            if (GetEditor(context, out editor))
            {
                return editor.GetEditStyle(context);
            }
            log4net.LogManager.GetLogger(GetType()).ErrorFormat("No editor defined for {0}", context?.Instance?.GetType());
            return base.GetEditStyle(context);
        }

        public override void PaintValue(PaintValueEventArgs e)
        {
            UITypeEditor editor;
            if (GetEditor(e.Context, out editor))
            {
                editor.PaintValue(e);
                return;
            }
            log4net.LogManager.GetLogger(GetType()).ErrorFormat("No editor defined for {0}", e.Context?.Instance?.GetType());
            base.PaintValue(e);
        }

        public override bool IsDropDownResizable
        {
            get
            {
                UITypeEditor editor;
                // No context is available for a property getter, so this only delegates after an
                // earlier call with a context has cached an editor.
                if (GetEditor(null, out editor))
                {
                    return editor.IsDropDownResizable;
                }
                log4net.LogManager.GetLogger(GetType()).Error("No editor defined");
                return base.IsDropDownResizable;
            }
        }
    }
}
