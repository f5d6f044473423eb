/*
 * Stores and reloads a per-user XML history in which a property name and value pair is tied to an
 * item type and to a list of per-object mapping entries. It also finds which of a takeoff object's
 * properties serves as that pair. The constructor fixes the file path, runs the version check once
 * and fills the lookup tables. GetItemTypeHistories then reads the file only if that check passed.
 * GetObjectProperties loads object properties in bulk into a cache, and GetFamilyNameStyle reads
 * that cache before it falls back to a database query for one object. ClearObjectProperties
 * empties the cache so the next bulk load runs again, and SaveToXml rewrites the whole file.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using System.IO;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Common.DB;
using System.Data.OleDb;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Utilities.Diagnostics;

namespace Autodesk.Takeoff.Core.Mapping
{
    internal class ItemTypeHistoryHelper
    {
        private const string FILE_NAME = "ObjectTypeHistory.xml";
        private const string NODE_ROOT = "ObjectTypeHistory";
        private const string PROPERTY_PROPERTY = "property";
        private const string PROPERTY_VALUE = "value";
        private const string PROPERTY_ITEM_TYPE = "itemType";
        private const string PROPERTY_VERSION = "version";
        private const string NODE_OBJECT = "Object";
        private const string NODE_TAKEOFFOBJECT = "TakeoffObject";
        private const string NAME = "Name";
        private const string MAP_AREA = "MapArea";
        private const string MAP_HEIGHT = "MapHeight";
        private const string MAP_LENGTH = "MapLength";
        private const string MAP_THICKNESS = "MapThickness";
        private const string MAP_VOLUME = "MapVolume";
        private const string Map_Perimeter = "MapPerimeter";
        private const string VERSION = "2.0";

        /// <summary>
        /// The constructor looks only at the sign of these codes. A missing file (2) and success
        /// (1) both count as a correct version, while a missing root (-1) or a wrong version (-2)
        /// does not.
        /// </summary>
        private const int FILE_NOT_EXIST = 2;
        private const int ROOT_NOT_EXSIT = -1;
        private const int ERROR_VERSION = -2;
        private const int VERSION_CHECK_SUCCESS = 1;

        private ITakeoffInstance mTakeoffInstance = null;
        private string mVersion;
        private string mPath;
        /// <summary>
        /// Set only by the constructor. SaveToXml does not refresh it, so a file that failed the
        /// check stays unread for this instance even after it is rewritten with the current
        /// version.
        /// </summary>
        private bool mbCorrctVersion = false;
        /// <summary>
        /// Candidate property names, stored lowercase because MatchMappingString lowercases its
        /// input before the lookup.
        /// </summary>
        private List<string> mListDefaultMappingString = new List<string>();
        private Dictionary<TakeoffEntityType, string> mDicEntityType = new Dictionary<TakeoffEntityType, string>();
        /// <summary>
        /// Cache of properties per object, filled by GetObjectProperties and read by
        /// GetFamilyNameStyle when the caller passes no properties.
        /// </summary>
        private IDictionary<ITakeoffObject, List<InstanceDwfProperty>> mDicObjectProperties = new Dictionary<ITakeoffObject, List<InstanceDwfProperty>>();

        public ItemTypeHistoryHelper(ITakeoffInstance takeoffInstance)
        {
            mVersion = VERSION;
            // The file sits in the per-user local application data folder, joined with a
            // backslash.
            mPath = System.Windows.Forms.Application.LocalUserAppDataPath + @"\" + FILE_NAME;
            mTakeoffInstance = takeoffInstance;
            // This must run after mPath is set, because CheckVersion reads the file at that path.
            mbCorrctVersion = (CheckVersion() > 0);
            initMappingString();
        }

        private void initMappingString()
        {
            mListDefaultMappingString.Add("style");
            mListDefaultMappingString.Add("type name");
            
            //German
            mListDefaultMappingString.Add("stil");
            mListDefaultMappingString.Add("typname");

            //Russian
            mListDefaultMappingString.Add("Ñòèëü");
            mListDefaultMappingString.Add("Èìÿ òèïà");

            // These exact, case-sensitive names are what String2EntityType matches.
            // TakeoffEntityType.None has no entry, so EntityType2String(None) gives an empty
            // string, and any unknown text maps back to None.
            mDicEntityType.Add(TakeoffEntityType.Linear, "Linear");
            mDicEntityType.Add(TakeoffEntityType.Area, "Area");
            mDicEntityType.Add(TakeoffEntityType.Count, "Count");
            mDicEntityType.Add(TakeoffEntityType.Volume, "Volume");
            mDicEntityType.Add(TakeoffEntityType.Undefined, "Undefined");
        }

        /// <summary>
        /// The input is lowercased before the lookup, so "Type Name" becomes "type name" and
        /// matches. A null input throws.
        /// </summary>
        internal bool MatchMappingString(string str)
        {
            bool bMactch = false;
            if (mListDefaultMappingString.Contains(str.ToLower()))
            {
                bMactch = true;
            }
            return bMactch;
        }

        /// <summary>
        /// Returns a status code instead of a bool so that a missing file can be told apart from a
        /// bad one. Errors from loading malformed XML are not caught here and propagate out of the
        /// constructor.
        /// </summary>
        private int CheckVersion()
        {
            if (File.Exists(mPath))
            {
                XmlDocument xmlDoc = new XmlDocument();
                // A null resolver keeps external DTDs and entities referenced by the file from
                // being fetched.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(mPath);
                // A bare name selected on the document matches only a document element named
                // ObjectTypeHistory.
                XmlNode node = xmlDoc.SelectSingleNode(NODE_ROOT);
                if (node == null)
                {
                    return ROOT_NOT_EXSIT;
                }
                XmlNode node_Version = node.Attributes.GetNamedItem(PROPERTY_VERSION);
                // This is an exact string compare, so "2.0" passes while "2" or a missing
                // attribute gives ERROR_VERSION.
                if (node_Version == null || node_Version.Value != mVersion)
                {
                    return ERROR_VERSION;
                }
                return VERSION_CHECK_SUCCESS;
            }
            else
            {
                return FILE_NOT_EXIST;
            }
        }

        /// <summary>
        /// Returns the first child of node whose property and value attributes both equal the
        /// arguments, or null when node is null or nothing matches. Every child must be an element
        /// that carries both attributes, because their values are read without null checks.
        /// </summary>
        private XmlNode processXML(XmlNode node, string type, string value)
        {
            if (node == null)
            {
                return null;
            }
            XmlNodeList nodeList = node.ChildNodes;
            foreach (XmlNode child in nodeList)
            {
                XmlAttributeCollection childAttcoll = child.Attributes;
                XmlNode node_Property = childAttcoll.GetNamedItem(PROPERTY_PROPERTY);
                XmlNode node_Value = childAttcoll.GetNamedItem(PROPERTY_VALUE);
                if (node_Property.Value == type && node_Value.Value == value)
                {
                    return child;
                }
            }
            return null;
        }

        /// <summary>
        /// Properties are taken from the passed list if it is non-empty, otherwise from the cache,
        /// otherwise from the database (normal tab). The first property whose name matches sets
        /// type and value and gives true. On false, both ref arguments are left unchanged.
        /// </summary>
        internal bool GetFamilyNameStyle(ITakeoffObject takeoffObject, IList<InstanceDwfProperty> objProperties, ref string type, ref string value)
        {
            if (takeoffObject != null)
            {
                // The timer covers only the choice between the passed list and the cache. The
                // database fallback runs after Pop.
                MetricMonitor.Instance.Push(new MonitorItemTimer("ItemHistory::GetFamilyNameStyle"));
                IList<InstanceDwfProperty> lstObjProperties = objProperties;
                if (lstObjProperties == null || lstObjProperties.Count == 0)
                {
                    if (mDicObjectProperties.ContainsKey(takeoffObject))
                    {
                        lstObjProperties = mDicObjectProperties[takeoffObject];
                    }
                    else
                    {
                        lstObjProperties = null;
                    }
                }
                MetricMonitor.Instance.Pop();
                if (lstObjProperties == null)
                {
                    // A result fetched here is not added to mDicObjectProperties, so a repeated
                    // call for the same uncached object queries again.
                    lstObjProperties = mTakeoffInstance.TakeoffCore.TakeoffEntityDbHelper.GetObjectProperties(takeoffObject, (int)InstanceTabType.NormalTab);
                    if (lstObjProperties == null)
                    {
                        return false;
                    }
                }

                // List order decides the winner: with "Style" before "Type Name", type becomes
                // "Style".
                foreach (InstanceDwfProperty property in lstObjProperties)
                {
                    if (MatchMappingString(property.Name))
                    {
                        type = property.Name;
                        value = property.Value;
                        return true;
                    }
                }
                return false;
            }
            else
            {
                return false;
            }
        }

        internal string EntityType2String(TakeoffEntityType type)
        {
            if (mDicEntityType.ContainsKey(type))
            {
                return mDicEntityType[type];
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// A linear reverse lookup over the same table EntityType2String uses. A non-matching
        /// string gives None.
        /// </summary>
        internal TakeoffEntityType String2EntityType(string type)
        {
            foreach (var item in mDicEntityType)
            {
                if (item.Value == type)
                {
                    return item.Key;
                }
            }
            return TakeoffEntityType.None;
        }

        /// <summary>
        /// Overwrites the file with a root that carries the current version, one Object element per
        /// history holding its property, value and itemType, and one TakeoffObject child per entry
        /// in historyObjects. Because of this, the file passes the check of a later instance.
        /// </summary>
        internal void SaveToXml(IList<HistoryItem> histories, IDictionary<HistoryItem, IList<HistoryObject>> historyObjects)
        {
            XmlTextWriter xtw = new XmlTextWriter(mPath, Encoding.UTF8);
            xtw.WriteStartDocument();
            xtw.WriteStartElement(NODE_ROOT);
            xtw.WriteAttributeString(PROPERTY_VERSION, mVersion);
            foreach (HistoryItem history in histories)
            {
                xtw.WriteStartElement(NODE_OBJECT);
                xtw.WriteAttributeString(PROPERTY_PROPERTY, history.PropertyName);
                xtw.WriteAttributeString(PROPERTY_VALUE, history.PropertyValue);
                xtw.WriteAttributeString(PROPERTY_ITEM_TYPE, history.Value);
                // A history with no entry in historyObjects is written with no children. On reload
                // it gets no dictionary entry, which keeps the two shapes consistent.
                if (historyObjects.ContainsKey(history))
                {
                    IList<HistoryObject> lstHisObejcts = historyObjects[history];
                    foreach (HistoryObject hisObject in lstHisObejcts)
                    {
                        xtw.WriteStartElement(NODE_TAKEOFFOBJECT);
                        xtw.WriteAttributeString(NAME, hisObject.Name);
                        xtw.WriteAttributeString(MAP_AREA, hisObject.MapArea);
                        xtw.WriteAttributeString(MAP_HEIGHT, hisObject.MapHeight);
                        xtw.WriteAttributeString(MAP_LENGTH, hisObject.MapLength);
                        xtw.WriteAttributeString(MAP_THICKNESS, hisObject.MapThickness);
                        xtw.WriteAttributeString(MAP_VOLUME, hisObject.MapVolume);
                        xtw.WriteAttributeString(Map_Perimeter, hisObject.MapPerimeter);
                        xtw.WriteEndElement();
                    }
                }
                xtw.WriteEndElement();
            }
            xtw.WriteEndElement();
            xtw.WriteEndDocument();
            xtw.Close();
        }

        /// <summary>
        /// Fills the caller's dictionary instead of replacing it, and returns an empty list when
        /// the file is missing or failed the constructor's check.
        /// </summary>
        internal IList<HistoryItem> GetItemTypeHistories(ref IDictionary<HistoryItem, IList<HistoryObject>> historyObjects)
        {
            IList<HistoryItem> lstHistroyItem = new List<HistoryItem>();

            XmlDocument xmlDoc = OpenHistoryFile();
            if (!mbCorrctVersion || xmlDoc == null)
            {
                return lstHistroyItem;
            }
            // Only XPathException is caught, and it returns whatever was collected before the
            // failure. Other exceptions, such as parse errors from OpenHistoryFile, still
            // propagate.
            try
            {
                XmlNode node_ROOT = xmlDoc.SelectSingleNode(NODE_ROOT);
                if (node_ROOT == null)
                {
                    return lstHistroyItem;
                }
                foreach (XmlNode node in node_ROOT.ChildNodes)
                {
                    XmlAttributeCollection nodeAttributeColl = node.Attributes;
                    XmlNode node_Property = nodeAttributeColl.GetNamedItem(PROPERTY_PROPERTY);
                    XmlNode node_Value = nodeAttributeColl.GetNamedItem(PROPERTY_VALUE);
                    XmlNode node_ItemType = nodeAttributeColl.GetNamedItem(PROPERTY_ITEM_TYPE);
                    // Object nodes without property or value are skipped. itemType is read without
                    // a check, so it must be present on every node that passes this test.
                    if (node_Property != null && node_Value != null)
                    {
                        HistoryItem historyItem = new HistoryItem(node_Property.Value, node_Value.Value, node_ItemType.Value);
                        lstHistroyItem.Add(historyItem);
                        IList<HistoryObject> lstHisObjects = new List<HistoryObject>();
                        foreach (XmlNode childNode in node.ChildNodes)
                        {
                            // Every TakeoffObject child must carry all seven attributes, since
                            // each value is read without a null check.
                            XmlAttributeCollection childNodeAttrColl = childNode.Attributes;
                            XmlNode node_Name = childNodeAttrColl.GetNamedItem(NAME);
                            XmlNode node_MapArea = childNodeAttrColl.GetNamedItem(MAP_AREA);
                            XmlNode node_MapHeight = childNodeAttrColl.GetNamedItem(MAP_HEIGHT);
                            XmlNode node_MapLength = childNodeAttrColl.GetNamedItem(MAP_LENGTH);
                            XmlNode node_MapThickness = childNodeAttrColl.GetNamedItem(MAP_THICKNESS);
                            XmlNode node_MapVolume = childNodeAttrColl.GetNamedItem(MAP_VOLUME);
                            XmlNode node_MapPerimeter = childNodeAttrColl.GetNamedItem(Map_Perimeter);
                            // The HistoryObject constructor takes length before area, which
                            // differs from the order SaveToXml writes the attributes in.
                            lstHisObjects.Add(new HistoryObject(node_Name.Value, node_MapLength.Value, node_MapArea.Value, node_MapHeight.Value, node_MapThickness.Value, node_MapVolume.Value, node_MapPerimeter.Value));
                        }
                        // Only histories that have at least one object get a dictionary entry, as
                        // in SaveToXml.
                        if (lstHisObjects.Count > 0)
                        {
                            historyObjects.Add(historyItem, lstHisObjects);
                        }
                    }
                }
                return lstHistroyItem;
            }
            catch (XPathException)
            {
                return lstHistroyItem;
            }
        }

        /// <summary>
        /// Returns null when the file is absent. Load errors for a malformed file are not caught.
        /// </summary>
        internal XmlDocument OpenHistoryFile()
        {
            if (File.Exists(mPath))
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(mPath);
                return xmlDoc;
            }
            return null;
        }

        /// <summary>
        /// Loads properties in bulk only when the cache is empty. Once it holds anything, later
        /// calls return true without loading, even for different objects, until
        /// ClearObjectProperties runs.
        /// </summary>
        internal bool GetObjectProperties(IEnumerable<ITakeoffObject> UndefObjects)
        {
            if (UndefObjects == null)
            {
                return false;
            }

            if (mDicObjectProperties.Count > 0)
            {
                return true;
            }

            // The helper's result replaces the field outright rather than being merged into it.
            mDicObjectProperties = mTakeoffInstance.TakeoffCore.TakeoffEntityDbHelper.GetObjectProperties(UndefObjects, (int)InstanceTabType.NormalTab);
            return true;
        }

        /// <summary>
        /// Always returns true, and forces the next GetObjectProperties call to query again.
        /// </summary>
        internal bool ClearObjectProperties()
        {
            mDicObjectProperties.Clear();
            return true;
        }
    }
}
