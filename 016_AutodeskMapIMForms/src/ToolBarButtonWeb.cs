/*
 * Web-mode settings for one ToolBarButton: a custom or generated JavaScript click link, the
 * execution mode that picks the script function, an enabled message, and the picture name used
 * while the parent is disabled. It reads the parent's Guid, PictureFile and Enabled, so the parent
 * must be fully constructed before these properties are used.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Autodesk.Map.IM.Forms.Web;
using System;

namespace Autodesk.Map.IM.Forms
{
    public class ToolBarButtonWeb
    {
        private string mOnClickCode = "";

        private string mEnabledMessage = "";

        /// <summary>
        /// Direct by default, so the generated link calls Fire unless the mode is changed.
        /// </summary>
        private WebExecutionMode mExecutionMode = WebExecutionMode.Direct;

        private ToolBarButton mParent;

        private string mEnabledPictureFile = "";

        internal ToolBarButtonWeb(ToolBarButton parent)
        {
            this.mParent = parent;
        }

        public string OnClickCode
        {
            get
            {
                string result;
                // Without custom code a link is built from the parent's Guid. For Guid "abc",
                // Direct gives "javascript:Fire('abc')" and any other mode gives
                // "javascript:FireIndirect('abc')".
                if (Operators.CompareString(this.mOnClickCode, "", false) == 0)
                {
                    if (this.ExecutionMode == WebExecutionMode.Direct)
                    {
                        result = "javascript:Fire('" + this.mParent.Guid + "')";
                    }
                    else
                    {
                        result = "javascript:FireIndirect('" + this.mParent.Guid + "')";
                    }
                }
                else
                {
                    result = this.mOnClickCode;
                }

                return result;
            }
            set
            {
                this.mOnClickCode = value;
            }
        }

        public WebExecutionMode ExecutionMode
        {
            get
            {
                WebExecutionMode result = this.mExecutionMode;
                return result;
            }
            set
            {
                this.mExecutionMode = value;
            }
        }

        public string EnabledMessage
        {
            get
            {
                return this.mEnabledMessage;
            }
            set
            {
                this.mEnabledMessage = value;
            }
        }

        internal string PictureFile
        {
            get
            {
                string pictureFile = this.mParent.PictureFile;
                // An enabled parent's picture is returned unchanged; a disabled one gets a name
                // ending in "_d.gif".
                if (!this.mParent.Enabled)
                {
                    // Computed on the first disabled access and cached; later calls return the
                    // cached name.
                    if (Operators.CompareString(this.mEnabledPictureFile, "", false) == 0)
                    {
                        if (Strings.InStr(pictureFile, ".", Microsoft.VisualBasic.CompareMethod.Binary) > 0)
                        {
                            string extension = "";
                            // Tools.StrSplit changes pictureFile before "_d.gif" is appended.
                            // Without a dot, "Save" becomes "Save_d.gif".
                            Tools.StrSplit(ref pictureFile, ref extension, ".");
                            this.mEnabledPictureFile = pictureFile + "_d.gif";
                        }
                        else
                        {
                            this.mEnabledPictureFile = pictureFile + "_d.gif";
                        }
                    }

                    pictureFile = this.mEnabledPictureFile;
                }

                return pictureFile;
            }
        }
    }
}
