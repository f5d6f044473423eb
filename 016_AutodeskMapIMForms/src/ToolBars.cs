/*
 * Named toolbars of an application or a document, kept in a Hashtable keyed by trimmed,
 * upper-cased name. Add returns the existing toolbar for a name or creates one with the given
 * caption, and Item does the same lookup-or-create after mapping aliases. The isApplication flag,
 * fixed at construction, decides which of the two enum families Item accepts. It also decides
 * which Main toolbar the "[MAIN]" alias and the other family's Main name resolve to. Enumeration
 * yields toolbars in Hashtable order, not in insertion order.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Autodesk.Map.IM.Forms.My.Resources;
using System;
using System.Collections;
using System.Runtime.CompilerServices;

namespace Autodesk.Map.IM.Forms
{
    public class ToolBars : IEnumerable
    {
        private Hashtable mItems;

        /// <summary>
        /// True for an application's toolbars and false for a document's; set once by the
        /// constructor.
        /// </summary>
        private bool mIsApplication;

        internal ToolBars(bool isApplication)
        {
            this.mItems = new Hashtable();
            this.mIsApplication = isApplication;
        }

        public int Count
        {
            get
            {
                int count = this.mItems.Count;
                return count;
            }
        }

        public ToolBar Add(ApplicationToolbarType type)
        {
            ToolBar result;
            switch (type)
            {
                case ApplicationToolbarType.Main:
                    // The key is the enum's full type path plus member name. Main and MainAdmin
                    // get captions from resources; other types use the enum name as caption.
                    result = this.Add("Autodesk.Map.IM.Forms.ApplicationToolbarType." + type.ToString(), Autodesk.Map.IM.Forms.My.Resources.Resources.MainToolbarCaption);
                    break;
                case ApplicationToolbarType.MainAdmin:
                    result = this.Add("Autodesk.Map.IM.Forms.ApplicationToolbarType." + type.ToString(), Autodesk.Map.IM.Forms.My.Resources.Resources.MainAdminToolbarCaption);
                    break;
                default:
                    result = this.Add("Autodesk.Map.IM.Forms.ApplicationToolbarType." + type.ToString(), type.ToString());
                    break;
            }

            return result;
        }

        public ToolBar Add(DocumentToolbarType type)
        {
            ToolBar result;
            switch (type)
            {
                case DocumentToolbarType.Main:
                    result = this.Add("Autodesk.Map.IM.Forms.DocumentToolbarType." + type.ToString(), Autodesk.Map.IM.Forms.My.Resources.Resources.MainToolbarCaption);
                    break;
                case DocumentToolbarType.MainAdmin:
                    result = this.Add("Autodesk.Map.IM.Forms.DocumentToolbarType." + type.ToString(), Autodesk.Map.IM.Forms.My.Resources.Resources.MainAdminToolbarCaption);
                    break;
                default:
                    result = this.Add("Autodesk.Map.IM.Forms.DocumentToolbarType." + type.ToString(), type.ToString());
                    break;
            }

            return result;
        }

        public ToolBar Add(string name, string caption)
        {
            // A caption containing "Topobase." keeps only the text after its last dot:
            // "Topobase.Forms.Edit" becomes "Edit".
            bool isTopobaseCaption = Strings.InStr(caption, "Topobase.", Microsoft.VisualBasic.CompareMethod.Binary) > 0;
            if (isTopobaseCaption)
            {
                caption = Strings.Mid(caption, checked(Strings.InStrRev(caption, ".", -1, Microsoft.VisualBasic.CompareMethod.Binary) + 1));
            }

            // Keys are trimmed and upper-cased, so " main " and "MAIN" name the same toolbar; a
            // null name throws.
            name = name.Trim().ToUpper();
            ToolBar toolBar = (ToolBar)this.mItems[name];
            checked
            {
                ToolBar result;
                // An existing toolbar is returned unchanged, and the caption passed now is
                // ignored.
                if (toolBar == null)
                {
                    toolBar = new ToolBar();
                    toolBar.SetName = name;
                    toolBar.SetText = caption;
                    this.mItems.Add(name, toolBar);
                }

                result = toolBar;
                return result;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        public ToolBar Item(DocumentToolbarType toolBarType)
        {
            checked
            {
                // In application context document types are refused with a raised runtime error.
                // Otherwise the name goes through Item(string), which creates the toolbar if
                // missing.
                if (this.mIsApplication)
                {
                    Information.Err().Raise(-2147221503, null, "Autodesk.Map.IM.Forms.DocumentToolbarType is not available in context with Application", null, null);
                }

                ToolBar result = this.Item("Autodesk.Map.IM.Forms.DocumentToolbarType." + toolBarType.ToString());
                return result;
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        public ToolBar Item(ApplicationToolbarType toolBarType)
        {
            checked
            {
                // The mirror check: application types are refused in document context.
                if (!this.mIsApplication)
                {
                    Information.Err().Raise(-2147221503, null, "Autodesk.Map.IM.Forms.ApplicationToolbarType is not available in context with Document", null, null);
                }

                ToolBar result = this.Item("Autodesk.Map.IM.Forms.ApplicationToolbarType." + toolBarType.ToString());
                return result;
            }
        }

        public ToolBar Item(string name)
        {
            // Normalized like the keys in Add before alias mapping, so "[main]" also matches the
            // alias.
            name = name.Trim().ToUpper();
            name = this.TestName(name);
            bool isNewName = !this.mItems.ContainsKey(name);
            checked
            {
                if (isNewName)
                {
                    // A missing toolbar is created on first lookup, with the normalized key also
                    // used as its caption; " mybar" yields a toolbar captioned "MYBAR".
                    this.Add(name, name);
                }

                ToolBar result = (ToolBar)this.mItems[name];
                return result;
            }
        }

        private string TestName(string name)
        {
            // "[MAIN]" resolves to the Main toolbar of this collection's own context.
            bool isMainAlias = Operators.CompareString(name, "[MAIN]", false) == 0;
            checked
            {
                if (isMainAlias)
                {
                    if (this.mIsApplication)
                    {
                        name = "Autodesk.Map.IM.Forms.ApplicationToolbarType.Main";
                    }
                    else
                    {
                        name = "Autodesk.Map.IM.Forms.DocumentToolbarType.Main";
                    }

                    name = name.ToUpper();
                }

                // The other family's Main name is redirected to this context's Main. A document
                // collection asked for the application Main name returns the document Main;
                // MainAdmin and other types are not redirected.
                if (this.mIsApplication)
                {
                    bool isDocumentMain = Operators.CompareString(name, "Autodesk.Map.IM.Forms.DocumentToolbarType.Main".ToUpper(), false) == 0;
                    if (isDocumentMain)
                    {
                        name = "Autodesk.Map.IM.Forms.ApplicationToolbarType.Main".ToUpper();
                    }
                }
                else
                {
                    bool isApplicationMain = Operators.CompareString(name, "Autodesk.Map.IM.Forms.ApplicationToolbarType.Main".ToUpper(), false) == 0;
                    if (isApplicationMain)
                    {
                        name = "Autodesk.Map.IM.Forms.DocumentToolbarType.Main".ToUpper();
                    }
                }

                return name;
            }
        }

        public IEnumerator GetEnumerator()
        {
            IEnumerator result = this.mItems.Values.GetEnumerator();
            return result;
        }
    }
}
