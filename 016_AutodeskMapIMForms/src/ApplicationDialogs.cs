using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Collections;

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// 
    /// Describes a collection of Dialogs
    /// 
    /// </summary>
    public class ApplicationDialogs: IEnumerable
    {

        #region Private variables
        private Application mApplication;
        #endregion

        #region Constructors and Destructors

        internal ApplicationDialogs( Application application )
        {
            mApplication = application;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// 
        /// Returns the Application that contains the collection of Dialogs.
        /// 
        /// readonly, Application
        /// 
        /// </summary>
        public Application Application
        {
            get
            {
                return mApplication;
            }
        }

        #endregion

        #region Public member functions

        /// <summary>
        /// Find dialog in application by dialog GUID
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
        public Dialog ItemByGuid(string guid)
        {

            // Returns the first match in document order, or null when no document has it or none
            // are open.
            foreach( Document doc in Application.Documents )
            {
                Dialog dlg = doc.Dialogs.ItemByGuid(guid);
                if (dlg != null)
                    return dlg;
            }
            return null;

        }

        /// <summary>
        /// 
        /// Returns the Dialog with the given name [name].
        /// 
        /// </summary>
        /// 
        /// <param name="name"> the name of the Dialog to return.</param>
        /// 
        /// <returns> The Dialog or nothing if no dialog found </returns>
        [System.Runtime.CompilerServices.IndexerName("ItemByName")]
        public Dialog this[string name] => Item(name);

        public Dialog Item(string name)
        {
            // First pass: a dialog already registered in any document wins, even over an earlier
            // document that only holds an object with this name.
            foreach (Document doc in Application.Documents)
            {
                if (doc.Dialogs.Contains(name))
                {
                    return doc.Dialogs.Item(name);
                }
            }

            // Second pass runs only when no document contains the dialog. It takes the first
            // document, in collection order, where an object with this name exists, and asks that
            // document's Dialogs for it.
            foreach (Document doc in Application.Documents)
            {
                if (doc.ConnectionTools.ObjectExists(name))
                {
                    return doc.Dialogs.Item(name);
                }
            }

            return null;
        }

        /// <summary>
        /// 
        /// Returns the Dialog with the given name [name] but sorted in a prefered document
        /// 
        /// </summary>
        /// 
        /// <param name="name"> the name of the Dialog to return.</param>
        /// <param name="preferedDocumentName"> the Document name to look first.</param>
        /// 
        /// <returns>The Dialog or nothing if no dialog found</returns>
        public Dialog Item(string name, string preferedDocumentName)
        {
            Document doc = Application.Documents[preferedDocumentName];
            // The preferred document is tested with ObjectExists, not Dialogs.Contains. If it is
            // null or lacks the object, the search falls back to the same two passes as
            // Item(name).
            if ((doc != null) && (doc.ConnectionTools.ObjectExists(name)))
            {
                return doc.Dialogs.Item(name);
            }
            else
            {
                foreach (Document _doc in Application.Documents)
                {
                    if (_doc.Dialogs.Contains(name))
                    {
                        return _doc.Dialogs.Item(name);
                    }
                }

                foreach (Document _doc in Application.Documents)
                {
                    if (_doc.ConnectionTools.ObjectExists(name))
                    {
                        return _doc.Dialogs.Item(name);
                    }
                }

                return null;
            }
        }


        /// <summary>
        /// 
        /// Returns the Dialog with the given FeatureClass [featureClass].
        /// 
        /// </summary>
        /// 
        /// <param name="featureClass"> the FeatureClass of the Dialog to return.</param>
        /// 
        /// <returns>The Dialog or nothing if no dialog found</returns>
        public Dialog Item(FeatureClass featureClass)
        {

            // Lookup is by class name only, with no preferred document. A null featureClass throws
            // NullReferenceException here.
            Autodesk.Map.IM.Forms.Dialog dlg = Item(featureClass.Name);
            return dlg;
        }


        /// <summary>
        /// 
        /// Returns the Dialog with the given Feature [feature].
        /// 
        /// </summary>
        /// 
        /// <param name="feature"> the Feature whose FeatureClass names the Dialog to return.</param>
        /// 
        /// <returns>The Dialog or nothing if no dialog found</returns>
        public Dialog Item(Feature feature)
        {

            // A null feature, or a feature with a null FeatureClass, throws
            // NullReferenceException.
            Autodesk.Map.IM.Forms.Dialog dlg = Item(feature.FeatureClass.Name);
            return dlg;
        }



        #region IEnumerable Members

        /// <summary>
        /// 
        /// Returns an enumerator for this application's collection of Dialogs. 
        /// 
        /// This function is used automatically to support foreach syntax for
        /// this collections. The items in this enumerators are of the type Dialog. 
        /// 
        /// Example:
        /// 
        /// foreach( Dialog g in Dialogs )
        /// {
        ///     MessageBox.Show(g.Name);
        /// }
        /// 
        /// NOTE: This samples enumerates over the Application's current
        /// Dialogs.
        /// 
        /// </summary>
        /// 
        /// <returns> The Dialog enumerator.</returns>
        public System.Collections.IEnumerator GetEnumerator()
        {
            // Snapshot of the documents and dialogs open at this call, in document order and then
            // dialog order. A name used in several documents appears once per document. Later
            // changes are not seen by a running enumeration.
            System.Collections.ArrayList list = new System.Collections.ArrayList( );

            // combine the documents
            foreach ( Document doc in Application.Documents )
            {
                foreach ( Dialog item in doc.Dialogs )
                {
                    list.Add( item );
                }
            }

            return list.GetEnumerator( );
        }
        #endregion
        #endregion
    }
}
