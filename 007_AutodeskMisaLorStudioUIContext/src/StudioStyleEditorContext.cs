/*
 * Backs the style editor with services from one site connection. The constructor builds utility
 * and preview contexts from that connection and keeps the supplied expression evaluator, and the
 * three properties hand these out. Folder and symbol lookups each turn a resource id into an info
 * object through the connection, check that it exists, and then return names or a flag. The color
 * picker opens a modal color dialog, SetDefaultUnits stores point and line units, and symbol
 * import reports itself as not allowed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using System.Drawing;

using Autodesk.Gis.Utility;
using Autodesk.Gis.StylePreview;
using Autodesk.Gis.UI.ExpressionEditor;
using Autodesk.Gis.UI.StyleEditor;
using Autodesk.Gis.ObjectModels.LayerDefinition;

using Autodesk.MisaLor.Studio.Site;

namespace Autodesk.MisaLor.Studio.UIContext
{
    public partial class StudioStyleEditorContext : IStyleEditorContext
    {
        private SiteConnection m_connection;
        private StudioUtilityContext m_utilityContext;
        private EvaluatorContextBase m_expressionEditorContext;


        private LengthUnit m_pointUnits;
        private LengthUnit m_lineUnits;


        /// <summary>
        /// The same connection is used here and by both contexts built from it, so every lookup
        /// goes to one site. The evaluator is stored as given, with no null check.
        /// </summary>
        public StudioStyleEditorContext(SiteConnection connection, Autodesk.Gis.UI.ExpressionEditor.EvaluatorContextBase evaluator)
        {
            m_connection = connection;
            m_utilityContext = new StudioUtilityContext(m_connection);
            m_stylePreviewContext = new StudioStylePreviewContext(m_connection);
            m_expressionEditorContext = evaluator;
        }


#region IStyleEditorContext Members

        public virtual IUtilityContext UtilityContext { get { return m_utilityContext; } }
        public virtual IStylePreviewContext StylePreviewContext { get { return m_stylePreviewContext; } }
        public virtual EvaluatorContextBase ExpressionEditorContext { get { return m_expressionEditorContext; } }

       /// <summary>
       /// Each call overwrites both stored units; no conversion happens here.
       /// </summary>
       public void SetDefaultUnits(LengthUnit pointUnits, LengthUnit lineUnits)
        {
            m_pointUnits = pointUnits;
            m_lineUnits = lineUnits;
        }

        public virtual Color InvokeColorPicker(Color colorIn)
        {
            ColorDialog dlg = null;
            dlg = new ColorDialog();
            dlg.FullOpen = true;
            dlg.Color = colorIn;
            // Cancel or close returns Color.Empty rather than colorIn, so a caller can test
            // IsEmpty to tell no choice apart from choosing the starting color again.
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                return dlg.Color;
            }
            else
            {
                return Color.Empty;
            }
        }

        public virtual bool FolderExists(string resourceId)
        {
            FolderInfo folder = null;
            folder = m_connection.NewFolderInfo(resourceId);

            // A null info object and a folder that does not exist both give false.
            if (folder != null && folder.Exists )
                return true;

            return false;
        }

        public virtual bool SymbolDefinitionExists(string resourceId)
        {
            SymbolDefinitionInfo symDef = null;
            // The as cast turns a resource of another type into null, so an id naming a folder
            // gives false instead of throwing.
            symDef = m_connection.NewResourceInfo(resourceId) as SymbolDefinitionInfo;
            if (symDef != null && symDef.Exists)
                return true;

            return false;
        }


        public virtual List<string> GetFolders(string resourceId)
        {
            List<string> subFolders = null;
            FolderInfo folder = null;
            FolderInfo[] folders = null;

            subFolders = null;
            folder = null;
            folders = null;

            folder = m_connection.NewFolderInfo(resourceId);

            // A missing folder returns null rather than an empty list, while an existing folder
            // with no subfolders returns an empty list.
            if (folder != null && folder.Exists)
            {
                folders = folder.GetFolders();

                subFolders = new List<string>();

                for (int i = 0; i < folders.Length; i++)
                {
                    subFolders.Add(folders[i].Name);
                }
            }

            return subFolders;
        }

        public virtual List<String> GetSymbolDefinitions(string resourceId)
        {
            List<String> symDefNames = null;
            FolderInfo folder = null;
            ResourceInfo[] resInfoArray = null;

            folder = null;
            resInfoArray = null;
            symDefNames = null;

            folder = m_connection.NewFolderInfo(resourceId);

            if (folder != null && folder.Exists)
            {
                resInfoArray = folder.GetResources();

                symDefNames = new List<string>();

                // Only resources typed SymbolDefinition are kept; for example, a folder holding
                // two symbol definitions and one other resource gives a two-name list. A missing
                // folder gives null, as in GetFolders.
                for (int i = 0; i < resInfoArray.Length; ++i )
                {
                    if (resInfoArray[i].ResourceType == ResourceType.SymbolDefinition)
                    {
                        symDefNames.Add(resInfoArray[i].Name);
                    }
                }
            }

            return symDefNames;
        }

       /// <summary>
       /// Always reports false, whatever the connection holds.
       /// </summary>
       public virtual bool SymbolImportAllowed
        {
            get
            {
                Boolean importAllowed = false;
                return importAllowed;
            }
        }

       /// <summary>
       /// Does no import and returns 0 for any arguments, ignoring the file, target and replace
       /// flag.
       /// </summary>
       public virtual int ImportSymbolFile(string filename, string targetDir, bool replaceExistingSymbol)
        {
            int retVal = 0;

            return retVal;
        }
        #endregion IStyleEditorContext Members
    }
}
