/*
 * Marks a property with the grid column type to use for it and with a caption looked up by
 * resource name. The caption is resolved lazily: when it is empty and a resource name is set, the
 * resource manager for ApplyingType is asked for the string in the library's resource culture, and
 * the result is cached.
 */
using Autodesk.Map.IM.Forms.UserControls.Properties;
using Autodesk.Map.IM.Tools.Localization;
using System;
using System.Resources;

namespace Autodesk.Map.IM.Forms.UserControls.GridView {
    [AttributeUsage(AttributeTargets.Property)]
    public class DynamicPropertyColumnAttribute : Attribute {
        private Type columnType;
        private Type applyingType;
        private String captionResourceName;

        public DynamicPropertyColumnAttribute(Type columnType, string captionResourceName, Type applyingType) {
            this.columnType = columnType;
            this.captionResourceName = captionResourceName;
            this.applyingType = applyingType;
        }

        public Type ColumnType {
            get { return columnType; }
        }

        public Type ApplyingType {
            get {
                // Without an explicit type, resources are looked up for this attribute class
                // itself.
                if (applyingType == null) {
                    return this.GetType();
                }

                return applyingType;
            }
        }

        public String CaptionResourceName {
            get {
                return captionResourceName;
            }
            set {
                captionResourceName = value;
            }
        }

        private string caption;

        public String Caption {
            get {
                // An explicitly set caption wins. Setting it back to null or empty, or a lookup
                // that finds nothing, makes the next read query the resources again.
                if (String.IsNullOrEmpty(caption) && !String.IsNullOrEmpty(CaptionResourceName)) {
                    ResourceManager manager = ResourceLocalized.GetDefaultResources(ApplyingType);
                    caption = manager.GetString(captionResourceName, Resources.Culture);
                }
                return caption;
            }
            set {
                caption = value;
            }
        }
    }
}
