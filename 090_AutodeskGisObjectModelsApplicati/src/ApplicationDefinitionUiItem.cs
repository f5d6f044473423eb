/*
 * Abstract base for entries in a UI item list. It keeps a link back to the containing collection
 * and converts to and from generated XML types. FromXmlObject picks the concrete subclass from the
 * runtime type of the XML object and then lets it load itself through SetFromXmlObject.
 * GetAsXmlObject and Clone are left for each subclass to supply.
 */
using System;
using Autodesk.Gis.ObjectModels.ApplicationDefinition.Xml;

namespace Autodesk.Gis.ObjectModels.ApplicationDefinition
{
	public abstract class ApplicationDefinitionUiItem : ApplicationDefinitionObject
	{
		public static string DRAGDROP_FORMAT = "Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor.ApplicationDefinitionUIItem";

		/// <summary>
		/// The item never sets this link itself; whoever places it in a collection must assign it,
		/// and Index depends on it.
		/// </summary>
		private ApplicationDefinitionUiItemCollection parentCollection;

		#region Properties

		public ApplicationDefinitionUiItemCollection ParentCollection
		{
			get
			{ 
                return parentCollection;
            }
			set
			{ 
				// Assigning the same collection again does nothing, and no change event is raised
				// in either case.
				if (parentCollection != value)
				{
					parentCollection = value;
				}
			}
		}

		public int Index
		{
			get 
			{
                // Index is -1 when there is no parent; otherwise it is whatever IndexOf reports,
                // recomputed on every read.
                int index = -1;
                if (this.parentCollection != null)
                {
				    index = parentCollection.IndexOf(this);
                }
                return index;
			}
		}

        #endregion

        #region MethodsToOverride

        public abstract object GetAsXmlObject();
		protected abstract void GetXmlParams(object xmlObject);
		public abstract ApplicationDefinitionUiItem Clone();

        #endregion

        #region Lifecycle

        public ApplicationDefinitionUiItem()
		{
		}
        #endregion

        public virtual void SetFromXmlObject(object xmlObject)
		{
		}

		public static ApplicationDefinitionUiItem FromXmlObject(object xmlObject)
		{
			ApplicationDefinitionUiItem item = null;
			if (xmlObject is SeparatorItemType) 
			{
				item = new ApplicationDefinitionSeparatorItem();
			}
			else if (xmlObject is FlyoutItemType) 
			{
				item = new ApplicationDefinitionFlyoutItem();
			}
			else if (xmlObject is WidgetItemType) 
			{
				item = new ApplicationDefinitionWidgetItem();
			}
			// A null or unrecognised object yields null, and nothing is loaded.
			if (item != null)
			{
				item.SetFromXmlObject(xmlObject);
			}
			return item;
		}

		public virtual bool Contains(ApplicationDefinitionUiItem item)
		{
			// Comparison is by reference, so a distinct item with equal contents does not match.
			// The method is virtual so subclasses can widen it.
			return (this == item);
		}
	}
}
