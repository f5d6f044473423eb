/*
 * Forwards every editing call of a property grid to a SQL editor that is fetched lazily from the
 * global service registry. The editor is resolved on first use and then kept for the life of the
 * instance.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;

using Autodesk.Map.IM.Services;

namespace Autodesk.Map.IM.Update.Xml.Utils
{
    /// <summary>
    /// Simple UITypeEditor that loads the Sql editor from an external provider
    /// </summary>
    internal partial class ExternalSqlEditor : UITypeEditor
    {
        private UITypeEditor sqlEditor;

        internal UITypeEditor SqlEditor
        {
            get
            {
                // The registry is consulted only while no editor is cached.
                if (sqlEditor == null)
                {
                    ISqlEditorService sqlEditorService = (ISqlEditorService)ServiceRegistry.GlobalServices.GetService(typeof(ISqlEditorService));
                    if (sqlEditorService != null)
                    {
                        sqlEditor = sqlEditorService.Editor;
                    }
                }

                // If the service is missing or its Editor is null, a plain UITypeEditor is cached
                // instead. The registry is then never asked again, and editing leaves values
                // unchanged.
                if (sqlEditor == null)
                {
                    sqlEditor = new UITypeEditor();
                }

                return sqlEditor;
            }
        }

        #region Overrides of UITypeEditor

        /// <inheritdoc/>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            return SqlEditor.EditValue(context, provider, value);
        }

        /// <inheritdoc/>
        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return SqlEditor.GetPaintValueSupported(context);
        }

        /// <inheritdoc/>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return SqlEditor.GetEditStyle(context);
        }

        /// <inheritdoc/>
        public override void PaintValue(PaintValueEventArgs e)
        {
            SqlEditor.PaintValue(e);
        }

        /// <inheritdoc/>
        public override bool IsDropDownResizable
        {
            get { return SqlEditor.IsDropDownResizable; }
        }

        #endregion
    }
}
