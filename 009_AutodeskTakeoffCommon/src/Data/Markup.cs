/*
 * A takeoff markup: a URI and node ids that locate a drawn shape, display properties, label data
 * and a link to the owning takeoff object. Copy and paste go through ISerializable. GetObjectData
 * writes the URI, the object node id, both flags, the property, the label position, style, color
 * and font size, plus the parent's database id when a parent is set. The protected constructor
 * reads these back, resets the database id and resolves the parent from the paste context. Clone
 * builds an in-memory copy, and CompareTo orders markups by URI and then by a node id.
 */
#region

using System;
using System.Runtime.Serialization;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Utilities.Common;

#endregion

namespace Autodesk.Takeoff.Common.Data
{
    [Serializable]
    public class Markup : IMarkup, IComparable, ISerializable
    {
        #region Private Constants

        /// <summary>
        /// These keys are shared by GetObjectData and the deserializing constructor; renaming one
        /// stops old data from being read.
        /// </summary>
        private const string IdentifyURI = "URI";
        private const string IdentifyObjectNodeID = "ObjectNodeID";
        private const string IdentifyMarkupProperty = "MarkupProperty";
        private const string IdentifyIsAutoTakeoff = "IsAutoTakeoff";
        private const string IdentifyIsOnModelSection = "IsOnModelSection";
        private const string IdentifyParent = "Parent";
        private const string IdentifyLabelPosition = "LabelPosition";
        private const string IdentifyLabelStyle = "LabelStyle";
        private const string IdentifyLabelColor = "LabelColor";
        private const string IdentifyLabelFontSize = "LabelFontSize";

        [NonSerialized]
        private const string mModelSectionStr = "com.autodesk.dwf.eModel";

        #endregion

        #region variables

        #region serializable

        private string mUri;
        private LabelData mLabelData;

        #endregion

        #region nonserializable

        [NonSerialized]
        private int mNodeID;

        /// <summary>
        /// Unlike mNodeID, this is written and read back across serialization; CompareTo uses it
        /// for auto-takeoff markups.
        /// </summary>
        private long mObjectNodeID;

        [NonSerialized]
        private int mDbId;

        private MarkupProperty mProperty;

        private bool mIsAutoTakeoff;
        private bool mIsOnModelSection;

        [NonSerialized]
        private ITakeoffObject mParentObject;

        #endregion

        #endregion

        #region public methods

        /// <summary>
        /// cstr.
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="objectNodeID"></param>
        public Markup(ITakeoffObject parentObj, string uri, int nodeID, long objectNodeID)
        {
            mParentObject = parentObj;
            mUri = uri;
            mNodeID = nodeID;
            mObjectNodeID = objectNodeID;
            // The label keeps its own copy of NodeID, and the NodeID setter keeps the two in step.
            mLabelData = new LabelData();
            mLabelData.NodeID = nodeID;
            mDbId = -1;

            // uri must not be null, because Contains is called on it. A URI containing
            // mModelSectionStr sets IsOnModelSection to true; otherwise it stays false.
            if (uri.Contains(mModelSectionStr))
            {
                mIsOnModelSection = true;
            }

            mProperty = new MarkupProperty();
        }

        #endregion

        #region IMarkup4ISerializable Members

        /// <summary>
        /// Cstr.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected Markup(SerializationInfo info, StreamingContext context)
        {
            mUri = (string)info.GetValue(IdentifyURI, typeof(string));
            mObjectNodeID = (long)info.GetValue(IdentifyObjectNodeID, typeof(long));

            // the database id is not serialized, so it is reset and refreshed after pasting
            mDbId = -1;

            mProperty = (MarkupProperty)info.GetValue(IdentifyMarkupProperty, typeof(MarkupProperty));

            mIsAutoTakeoff = (bool)info.GetValue(IdentifyIsAutoTakeoff, typeof(bool));

            mIsOnModelSection = (bool)info.GetValue(IdentifyIsOnModelSection, typeof(bool));

            // A new LabelData receives the four serialized label fields; its NodeID is not
            // restored, just as mNodeID is not.
            mLabelData = new LabelData();

            mLabelData.Position = (eLabelPositionType)info.GetValue(IdentifyLabelPosition, typeof(eLabelPositionType));

            mLabelData.Style = (LabelStyle)info.GetValue(IdentifyLabelStyle, typeof(LabelStyle));

            mLabelData.FontSize = (int)info.GetValue(IdentifyLabelFontSize, typeof(int));

            mLabelData.Color = (int)info.GetValue(IdentifyLabelColor, typeof(int));

            // The streaming context must carry an ICopyPasteStreamContext, which supplies the
            // takeoff instance used to find the parent.
            ICopyPasteStreamContext copyPasteContext = context.Context as ICopyPasteStreamContext;

            ITakeoffInstance instance = copyPasteContext.TakeoffInstance;

            bool isSectionOperation = copyPasteContext.IsSectionOperation;

            // The parent is resolved only when the object node id is positive and the paste is a
            // section operation; in every other case TakeoffObject stays null until a caller sets
            // it.
            if (mObjectNodeID > 0)
            {

                if (isSectionOperation)
                {
                    int parent = (int)info.GetValue(IdentifyParent, typeof(int));

                    // Parent holds the database id written by GetObjectData, which is looked up in
                    // the active project's entity processor.
                    mParentObject = (ITakeoffObject)instance.ActiveProject.EntityProcessor.GetTakeoffEntity(parent);
                }
            }
        }

        #endregion

        #region IMarkup3 Members

        public long ObjectNodeID
        {
            get { return mObjectNodeID; }
            set { mObjectNodeID = value; }
        }

        #endregion        

        #region IMarkup Members

        public string URI
        {
            get { return mUri; }
            set { mUri = value; }
        }

        public string GUID
        {
            // Throws NullReferenceException when no parent object is set.
            get { return this.TakeoffObject.Guid; }
        }

        public ITakeoffObject TakeoffObject
        {
            get { return mParentObject; }
            set { mParentObject = value; }
        }

        public int NodeID
        {
            get { return mNodeID; }
            set
            {
                // Setting NodeID also updates the label's NodeID, so the two cannot drift apart
                // through this setter.
                mNodeID = value;
                mLabelData.NodeID = mNodeID;
            }
        }

        public int DataBaseId
        {
            get { return mDbId; }
            set { mDbId = value; }
        }

        public LabelData LabelData
        {
            get { return mLabelData; }
        }

        public MarkupProperty Property
        {
            get { return mProperty; }
        }

        public virtual MarkupType MarkupType
        {
            get { return MarkupType.Takeoff; }
        }

        public virtual bool IsAutoTakeoff
        {
            get { return mIsAutoTakeoff; }
            set { mIsAutoTakeoff = value; }
        }

        public virtual bool IsOnModelSection
        {
            get { return mIsOnModelSection; }
            set { mIsOnModelSection = value; }
        }

        #endregion

        public Markup Clone()
        {
            // The constructor recomputes IsOnModelSection from the URI, and the lines below then
            // overwrite both flags with this markup's values.
            Markup markup = new Markup(TakeoffObject, mUri, mNodeID, mObjectNodeID);
            markup.IsAutoTakeoff = IsAutoTakeoff;
            markup.IsOnModelSection = IsOnModelSection;
            // The copy's property and label data are replaced with clones of this markup's.
            markup.mProperty = mProperty.Clone();
            markup.mLabelData = this.LabelData.Clone();

            // mParentObject must be non-null here. When the parent's own parent is an
            // ITakeoffItem, the copy's color is reset to that item's color as ARGB, which
            // overrides the cloned property color.
            ITakeoffItem pitem = mParentObject.Parent as ITakeoffItem;
            if(pitem!=null)
            {
                markup.Property.Color = pitem.Color.ToArgb();
            }

            return markup;
        }

        #region IComparable members

        public int CompareTo(Object obj)
        {
            if (obj is Markup)
            {
                Markup comparedMarkup = (Markup)obj;

                // The comparison runs from the other markup to this one, which reverses the usual
                // order. Example: if this URI is "b" and the other is "a", then "a".CompareTo("b")
                // is negative, so this markup counts as smaller and a sort puts b before a.
                if (comparedMarkup.URI.Equals(this.URI))
                {
                    // When the URIs are equal, this markup's own IsAutoTakeoff chooses the key:
                    // ObjectNodeID for auto-takeoff markups, NodeID otherwise.
                    if (mIsAutoTakeoff)
                    {
                        return comparedMarkup.ObjectNodeID.CompareTo(this.ObjectNodeID);
                    }
                    else
                    {
                        return comparedMarkup.NodeID.CompareTo(this.NodeID);
                    }
                }
                else
                {
                    return comparedMarkup.URI.CompareTo(this.URI);
                }
            }
            else
            {
                // Any argument that is not a Markup, null included, throws ArgumentException.
                throw new ArgumentException(Properties.Resources.STR_EXCEPTION_NOT_MARKUP);
            }
        }

        #endregion

        #region ISerializable Members

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Parent is written only when a parent exists; the reading side looks for it only for
            // positive object node ids in section operations.
            if (mParentObject != null)
            {
                info.AddValue(IdentifyParent, mParentObject.DatabaseID);
            }
            info.AddValue(IdentifyIsAutoTakeoff, mIsAutoTakeoff);
            info.AddValue(IdentifyIsOnModelSection, mIsOnModelSection);
            info.AddValue(IdentifyMarkupProperty, mProperty);
            info.AddValue(IdentifyObjectNodeID, mObjectNodeID);
            info.AddValue(IdentifyURI, mUri);
            info.AddValue(IdentifyLabelPosition, mLabelData.Position);
            info.AddValue(IdentifyLabelStyle, mLabelData.Style);
            info.AddValue(IdentifyLabelColor, mLabelData.Color);
            info.AddValue(IdentifyLabelFontSize, mLabelData.FontSize);
        }

        #endregion
    }
}
