/*
 * Supplies tooltip panels and embedded images for the expression editor from a named assembly. The
 * static constructor fills two tables: one gives, per panel key, the hyperlink kind for each
 * successive line of the panel, and the other gives, per hyperlink kind name, the expression text
 * it inserts. The indexer fetches a panel from CustomResourceProvider on first request, turns its
 * lines into hyperlinks by the first table and caches it. DecodeHyperlinkAction later maps a
 * hyperlink id back to its text. Image names are listed when the object is built, and each image
 * is loaded on its first GetImage call and kept until Dispose.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace Autodesk.Gis.UI.ExpressionEditor
{
    /// <summary>
    ///     ResourceManager shapped for Tootip resource editor.
    /// </summary>
    class TootipResourceManager : IDisposable
    {
        #region Variables for images
        private Assembly assembly;
        /// <summary>
        /// Stays null if loading fails or the assembly has no manifest resources; GetImage never
        /// reaches it then, because no image names get recorded.
        /// </summary>
        private ResourceManager resourceManager;
        /// <summary>
        ///     List of images used in Tootip resource editor
        /// </summary>
        private Hashtable imageNames = new Hashtable(System.StringComparer.CurrentCultureIgnoreCase);
        /// <summary>
        ///     List of ImageName's items to be returned by ImageName property
        /// </summary>
        private string[] imageNamesCached;
        #endregion
        #region Variables for tooltips
        /// <summary>
        /// Source of panel definitions, set only by the public constructor.
        /// </summary>
        private CustomResourceProvider customResourceProvider;
        /// <summary>
        ///     List of Tooltip editor for resource string used in Tootips resource editor
        /// </summary>
        private Hashtable tooltipsNames = new Hashtable(System.StringComparer.CurrentCultureIgnoreCase);

        private bool disposed;
        /// <summary>
        /// Maps a panel key to the hyperlink kind for each line in turn; lookups ignore case under
        /// the current culture.
        /// </summary>
        private static Hashtable HyperlinksTable;
        /// <summary>
        /// Maps a hyperlink kind name to its text in an expression, keyed by the enum's ToString so
        /// it matches the ids passed to ConvertToHyperlink.
        /// </summary>
        private static Hashtable DecodeHyperlinkTable;
        #endregion
        #region Defaut values for action groups
        /// <summary>
        /// FixHyperlinksTootips reads each array in order, one entry per text line or paragraph of
        /// the panel; eb_None_Item leaves that line as plain text but still uses up a slot. For
        /// example, eb_operator_logical keeps line one plain and makes lines two and three the AND
        /// and OR links.
        /// </summary>
        static TootipResourceManager()
        {
            HyperlinksTable = new Hashtable(System.StringComparer.CurrentCultureIgnoreCase);
            DecodeHyperlinkTable = new Hashtable(System.StringComparer.CurrentCultureIgnoreCase);

            //Operation
            HyperlinksTable.Add("eb_range_selection", new HyperlinkType[] { HyperlinkType.eb_None_Item, HyperlinkType.eb_Action_Group, HyperlinkType.eb_Update_Delete });

            //Condition statement
            HyperlinksTable.Add("eb_value_spatial", new HyperlinkType[] { HyperlinkType.eb_None_Item, HyperlinkType.eb_Action_SpatialCondition, HyperlinkType.eb_Update_Delete });

            //Value
            HyperlinksTable.Add("eb_value_constant", new HyperlinkType[] { HyperlinkType.eb_None_Item, HyperlinkType.eb_Update_True, HyperlinkType.eb_Update_False });
            HyperlinksTable.Add("eb_value_string", new HyperlinkType[] { HyperlinkType.eb_None_Item, HyperlinkType.eb_Action_GetValues, HyperlinkType.eb_Update_Delete });
            HyperlinksTable.Add("eb_value_numeric", new HyperlinkType[] { HyperlinkType.eb_None_Item, HyperlinkType.eb_Action_GetValues, HyperlinkType.eb_Update_Delete });

            //Property
            HyperlinksTable.Add("eb_property_string", new HyperlinkType[] { HyperlinkType.eb_None_Item, HyperlinkType.eb_Action_Property, HyperlinkType.eb_Action_GetValues, HyperlinkType.eb_Update_Delete });
            HyperlinksTable.Add("eb_property_numeric", new HyperlinkType[] { HyperlinkType.eb_None_Item, HyperlinkType.eb_Action_Property, HyperlinkType.eb_Action_GetValues, HyperlinkType.eb_Update_Delete });
            HyperlinksTable.Add("eb_property_boolean", new HyperlinkType[] { HyperlinkType.eb_None_Item, HyperlinkType.eb_Action_Property, HyperlinkType.eb_Update_Delete });
            HyperlinksTable.Add("eb_property_datetime", new HyperlinkType[] { HyperlinkType.eb_None_Item, HyperlinkType.eb_Action_Property, HyperlinkType.eb_Action_GetValues, HyperlinkType.eb_Update_Delete });
            HyperlinksTable.Add("eb_property_geometry", new HyperlinkType[] { HyperlinkType.eb_None_Item, HyperlinkType.eb_Action_Property, HyperlinkType.eb_Update_Delete });
            // Two leading eb_None_Item entries keep the first two lines of this panel plain.
            HyperlinksTable.Add("eb_property_unknown", new HyperlinkType[] { HyperlinkType.eb_None_Item, HyperlinkType.eb_None_Item, HyperlinkType.eb_Action_Property, HyperlinkType.eb_Update_Delete });

            HyperlinksTable.Add("eb_chunk_unknown", new HyperlinkType[] { HyperlinkType.eb_None_Item, HyperlinkType.eb_Action_Property, HyperlinkType.eb_Action_GetValues, HyperlinkType.eb_Update_Delete });
            //Operator
            HyperlinksTable.Add("eb_operator_logicalnot", new HyperlinkType[] { HyperlinkType.eb_None_Item, HyperlinkType.eb_Update_Delete });
            HyperlinksTable.Add("eb_operator_logical", new HyperlinkType[] { HyperlinkType.eb_None_Item, HyperlinkType.eb_Update_And, HyperlinkType.eb_Update_Or });
            HyperlinksTable.Add("eb_operator_comparison", new HyperlinkType[] { HyperlinkType.eb_None_Item, HyperlinkType.eb_Update_Equal, HyperlinkType.eb_Update_Less, HyperlinkType.eb_Update_Greater, HyperlinkType.eb_Update_LessEqual,
                                                                                              HyperlinkType.eb_Update_GreaterEqual, HyperlinkType.eb_Update_NotEqual, HyperlinkType.eb_Update_Like
                                                                                            });
            // The leading eb_None_Item keeps the first line of this panel as plain text.
            HyperlinksTable.Add("eb_operator_math", new HyperlinkType[] { HyperlinkType.eb_None_Item, HyperlinkType.eb_Update_Add, HyperlinkType.eb_Update_Subtract, HyperlinkType.eb_Update_Multiply, HyperlinkType.eb_Update_Divide });
            // The first four lines stay plain; lines five to seven become the DATE, TIME and
            // TIMESTAMP links.
            HyperlinksTable.Add("eb_operator_timestamp", new HyperlinkType[] { HyperlinkType.eb_None_Item, HyperlinkType.eb_None_Item, HyperlinkType.eb_None_Item, HyperlinkType.eb_None_Item, 
                                                                                              HyperlinkType.eb_Update_Date, HyperlinkType.eb_Update_Time, HyperlinkType.eb_Update_TimeStamp });

            // Keys are enum names, so a kind with no entry here decodes to null.
            DecodeHyperlinkTable.Add(HyperlinkType.eb_Update_Add.ToString(), "+");
            DecodeHyperlinkTable.Add(HyperlinkType.eb_Update_Subtract.ToString(), "-");
            DecodeHyperlinkTable.Add(HyperlinkType.eb_Update_Multiply.ToString(), "*");
            DecodeHyperlinkTable.Add(HyperlinkType.eb_Update_Divide.ToString(), "/");

            DecodeHyperlinkTable.Add(HyperlinkType.eb_Update_Equal.ToString(), "=");
            DecodeHyperlinkTable.Add(HyperlinkType.eb_Update_Less.ToString(), "<");
            DecodeHyperlinkTable.Add(HyperlinkType.eb_Update_Greater.ToString(), ">");
            DecodeHyperlinkTable.Add(HyperlinkType.eb_Update_LessEqual.ToString(), "<=");
            DecodeHyperlinkTable.Add(HyperlinkType.eb_Update_GreaterEqual.ToString(), ">=");
            DecodeHyperlinkTable.Add(HyperlinkType.eb_Update_NotEqual.ToString(), "<>");
            DecodeHyperlinkTable.Add(HyperlinkType.eb_Update_Like.ToString(), "LIKE");

            DecodeHyperlinkTable.Add(HyperlinkType.eb_Update_And.ToString(), "AND");
            DecodeHyperlinkTable.Add(HyperlinkType.eb_Update_Or.ToString(), "OR");

            // Delete maps to an empty token, while an unknown id decodes to null.
            DecodeHyperlinkTable.Add(HyperlinkType.eb_Update_Delete.ToString(), "");

            DecodeHyperlinkTable.Add(HyperlinkType.eb_Update_True.ToString(), "TRUE");
            DecodeHyperlinkTable.Add(HyperlinkType.eb_Update_False.ToString(), "FALSE");

            DecodeHyperlinkTable.Add(HyperlinkType.eb_Update_Date.ToString(), "DATE");
            DecodeHyperlinkTable.Add(HyperlinkType.eb_Update_Time.ToString(), "TIME");
            DecodeHyperlinkTable.Add(HyperlinkType.eb_Update_TimeStamp.ToString(), "TIMESTAMP");
        }
        #endregion
        #region Constructor and Dispose methods
        /// <summary>
        ///     Constructor.
        /// </summary>
        private TootipResourceManager(string assemblyName)
        {
            // load the image name collection
            try
            {
                // The empty catch below swallows any failure, leaving an instance with no images
                // and possibly no resource manager.
                assembly = Assembly.Load(assemblyName);
                string[] names = assembly.GetManifestResourceNames();
                if (names == null || names.Length == 0)
                {
                    return;
                }
                // Only the first manifest resource is used.
                string baseName = names[0];
                string extension = ".resource";
                // Cuts the last ten characters (the length of ".resource" plus one), which removes
                // a ".resources" suffix, so "Name.Images.resources" becomes "Name.Images", the
                // base name ResourceManager expects.
                baseName = baseName.Substring(0, baseName.Length - extension.Length - 1);
                resourceManager = new ResourceManager(baseName, assembly);
                // Reads only the invariant-culture set, creating it if needed and not falling back
                // to parent cultures.
                ResourceSet rs = resourceManager.GetResourceSet(CultureInfo.InvariantCulture, true, false);
                if (rs != null)
                {
                    IDictionaryEnumerator enumerator = rs.GetEnumerator();
                    if (enumerator != null)
                    {
                        enumerator.Reset();
                        while (enumerator.MoveNext())
                        {
                            string name = enumerator.Key.ToString();
                            // The suffix test is case-sensitive. Any non-null object marks the
                            // name as known until GetImage stores the loaded Image in its place.
                            if (name.EndsWith(".png") || name.EndsWith(".gif"))
                            {
                                imageNames.Add(name, new Object());
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        ///     Constructor.
        /// </summary>
        public TootipResourceManager(string assemblyName, string resourceName) : this(assemblyName)
        {
            // Runs after the chained constructor, so the provider exists even when image loading
            // failed.
            customResourceProvider = new CustomResourceProvider(assemblyName, resourceName);
        }
        /// <summary>
        ///     Called to free up resources. (called by IDispose and internally)
        /// </summary>
        ///<param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // The body runs once. Loaded images are disposed through using, which does nothing for
            // entries that are not an Image; then the name table is cleared and the
            // ResourceManager's cached sets are released.
            if (!disposed)
            {
                disposed = true;

                // release all images
                foreach (Object value in imageNames.Values)
                {
                    using(value as Image)
                    {
                    }
                }
                imageNames.Clear();

                if (resourceManager != null)
                {
                    resourceManager.ReleaseAllResources();
                }

                // Only an explicit Dispose suppresses the finalizer; the finalizer path passes
                // false.
                if (disposing)
                {
                    // Indicate to the garbage collector not to call the finalizer since all objects have been disposed.
                    GC.SuppressFinalize(this);
                }
            }
        }
        /// <summary>
        /// Method IDispose Interface.
        /// </summary>
        public void Dispose()
        {
            if (!disposed)
            {
                // Call the overload_able Dispose methods
                Dispose(true);
            }
        }
        /// <summary>
        /// Finalizer
        /// </summary>
        ~TootipResourceManager()
        {
            Dispose(false);
        }
        #endregion
        #region Properties
        /// <summary>
        /// Caches both hits and misses. A miss stores a plain object, so later calls return null
        /// through the as cast without asking the provider again. A hit has its hyperlinks set once
        /// before caching, so every caller receives the adjusted panel.
        /// </summary>
        public ProgressivePanelDefinition this[string name]
        {
            get
            {
                Object value = tooltipsNames[name];
                if (value == null)
                {
                    // Fix tooltips
                    ProgressivePanelDefinition tooltip = customResourceProvider[name];
                    if (tooltip != null)
                    {
                        FixHyperlinksTootips(tooltip);
                        tooltipsNames.Add(name, tooltip);
                    }
                    else
                    {
                        tooltipsNames.Add(name, new Object());
                    }
                    return tooltip;
                }

                return value as ProgressivePanelDefinition;
            }
        }
        /// <summary>
        /// Since EBReference editor is shared by several projects, and some projects can not have
        /// some punctual tooltps, it is necessary to adjust definition (some adjust hyperlinks to None).
        /// </summary>
        /// <param name="panel"></param>
        private void FixHyperlinksTootips(ProgressivePanelDefinition panel)
        {
            // A panel whose key has no entry, or an empty one, is left as supplied.
            HyperlinkType[] defaultHyperlinkTypes = HyperlinksTable[panel.Key] as HyperlinkType[];
            if (defaultHyperlinkTypes == null || defaultHyperlinkTypes.Length == 0)
            {
                return;
            }
            int idx = 0;
            // One slot index runs across the whole panel. Each top-level text block takes one
            // slot; for a flow document, each of its paragraphs takes one, then each paragraph
            // inside its list items. Other item kinds take no slot, and the walk stops once the
            // slots run out.
            foreach (object item in panel.StackPanel.Items)
            {
                if (idx >= defaultHyperlinkTypes.Length)
                {
                    break;
                }
                TextBlockDefinition text = item as TextBlockDefinition;
                FlowDocumentScrollViewerDefinition document = null;
                if (text != null)
                {
                    HyperlinkType type = defaultHyperlinkTypes[idx];
                    if (type != HyperlinkType.eb_None_Item)
                    {
                        // The hyperlink id is the enum name, the same key DecodeHyperlinkAction
                        // accepts.
                        text.ConvertToHyperlink(type.ToString());
                    }
                    idx++;
                }
                else if ((document = item as FlowDocumentScrollViewerDefinition) != null && document.FlowDocument != null)
                {
                    object[] items = document.FlowDocument.Paragraph;
                    if (items != null && items.Length > 0)
                    {
                        foreach (object itemParagraph in items)
                        {
                            if (idx >= defaultHyperlinkTypes.Length)
                            {
                                break;
                            }
                            ParagraphDefinition paragraph;
                            if ((paragraph = itemParagraph as ParagraphDefinition) != null)
                            {
                                HyperlinkType type = defaultHyperlinkTypes[idx];
                                if (type != HyperlinkType.eb_None_Item)
                                {
                                    paragraph.ConvertToHyperlink(type.ToString());
                                }
                                idx++;
                            }
                        }
                    }
                    // List paragraphs continue from the slot reached by the document's own
                    // paragraphs.
                    if (document.FlowDocument.List != null && document.FlowDocument.List.ListItem != null && document.FlowDocument.List.ListItem.Length > 0)
                    {
                        foreach (FlowDocumentListItemDefinition listItem in document.FlowDocument.List.ListItem)
                        {
                            if (idx >= defaultHyperlinkTypes.Length)
                            {
                                break;
                            }
                            items = listItem.Paragraph;
                            if (items != null && items.Length > 0)
                            {
                                foreach (object itemParagraph in items)
                                {
                                    if (idx >= defaultHyperlinkTypes.Length)
                                    {
                                        break;
                                    }
                                    ParagraphDefinition paragraph;
                                    if ((paragraph = itemParagraph as ParagraphDefinition) != null)
                                    {
                                        HyperlinkType type = defaultHyperlinkTypes[idx];
                                        if (type != HyperlinkType.eb_None_Item)
                                        {
                                            paragraph.ConvertToHyperlink(type.ToString());
                                        }
                                        idx++;
                                    }
                                }
                            }
                        }
                    }

                }
            }
        }
        /// <summary>
        ///     Get a list of image;
        /// </summary>
        public string[] ImageNames
        {
            get
            {
                // Built once from the name table and then reused; its order follows Hashtable
                // enumeration, not resource order.
                if (imageNamesCached == null)
                {
                    imageNamesCached = new string[imageNames.Count];
                    if (imageNames.Count != 0)
                    {
                        imageNames.Keys.CopyTo(imageNamesCached, 0);
                    }
                }
                return imageNamesCached;
            }
        }
        #endregion
        #region Image methods
        /// <summary>
        ///     Return the Image object of the given image name.
        /// </summary>
        public Image GetImage(string imageName)
        {
            Image image = null;
            // Unknown names give null, and the lookup ignores case under the current culture.
            Object value = imageNames[imageName];
            if (value != null)
            {
                // Load errors are swallowed and give null.
                try
                {
                    image = value as Image;
                    // On the first request for a name, the image is loaded from the invariant
                    // resources and cached, so later calls and Dispose use the same object. The
                    // stream is left open, which GDI+ needs for an image made from a stream.
                    if (image == null)
                    {
                        Stream imageStream = resourceManager.GetObject(imageName, CultureInfo.InvariantCulture) as Stream;
                        if (imageStream != null)
                        {
                            image = Image.FromStream(imageStream);
                            imageNames[imageName] = image;
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            return image;
        }
        #endregion

        #region Public Static Methods
        /// <summary>
        /// Returns the token for a hyperlink id, so "eb_Update_LessEqual" gives "&lt;=". An id with
        /// no entry gives null, and case is ignored.
        /// </summary>
        public static object DecodeHyperlinkAction(string hypelinkId)
        {
            return DecodeHyperlinkTable[hypelinkId];
        }
        #endregion

    }
}
