using System;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// A collection of <see cref="Label">Label</see> objects.
    /// </summary>
    public class Labels : MetaDataList<Label>
    {
        #region Constants

        internal const String TABLE_NAME = "TB_LABEL";

        #endregion Constants

        #region Fields

        private Table _table;
        private readonly TBConnection _tbConnection;

        #endregion Fields

        #region Constructors

        public Labels(TBConnection tbConnection) : base(() => new Label(tbConnection))
        {
            // The base factory lambda creates placeholder Label objects from the captured
            // connection.
            if (tbConnection == null)
            {
                throw new ArgumentNullException("tbConnection");
            }
            _tbConnection = tbConnection;
        }

        #endregion Constructors

        #region Properties

        [NotNull]
        protected override Table Table
        {
            get
            {
                if (_table == null)
                {
                    _table = new DBTable(_tbConnection, TABLE_NAME);
                }
                return _table;
            }
        }

        #endregion

        #region Indexers

        /// <summary>
        ///     Indexer for accessing a Label object by ParentFeatureClass.
        /// </summary>
        /// <returns>
        ///     The Label instance for the given ParentFeatureClass, or null if not found.
        /// </returns>
        public Label this[FeatureClass featureClass]
        {
            get
            {
                // A linear scan. The feature class matches on either its parent side or its label
                // side, and the first match in collection order wins.
                foreach (var label in this)
                {
                    // A null featureClass throws NullReferenceException here.
                    if ((label.ParentFeatureClassID == featureClass.ID) || (label.LabelFeatureClassID == featureClass.ID))
                    {
                        return label;
                    }
                }
                return null;
            }
        }

        /// <summary>
        ///     Indexer for accessing a Label object by id.
        /// </summary>
        /// <returns>
        ///     The Label instance for the given id, or null if not found.
        /// </returns>
        public Label this[long id]
        {
            get
            {
                Label entry;
                // Looks up the unique ID index. entry stays null when the ID is not found.
                TryGetWithIndex("ID", id, out entry);
                return entry;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the parent featureclass of a label featureclass.
        /// </summary>
        /// <param name="labelFeatureClass"></param>
        /// <returns></returns>
        public FeatureClass GetParentFeatureClass(FeatureClass labelFeatureClass)
        {
            // Matches only on the label side. Passing a parent feature class returns null.
            foreach (var label in this)
            {
                if (label.LabelFeatureClassID == labelFeatureClass.ID)
                {
                    return label.ParentFeatureClass;
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the labelfeatureclass for a parentfeatureclass.
        /// </summary>
        /// <param name="parentFeatureClass"></param>
        /// <returns></returns>
        public FeatureClass GetLabelFeatureClass(FeatureClass parentFeatureClass)
        {
            // Matches only on the parent side. The first label found decides the result.
            foreach (var label in this)
            {
                if (label.ParentFeatureClassID == parentFeatureClass.ID)
                {
                    return label.LabelFeatureClass;
                }
            }
            return null;
        }

        #endregion Methods
    }
}
