/*
 * Reads a GAEB XML file into a takeoff template tree of groups and items. Validate accepts a file
 * only when its root is GAEB and Award/DP is "81". Prepare loads the document and resets the
 * per-file duplicate-path lists; Import then maps BoQCtgy elements to groups and Item elements to
 * typed items, recursing through ImportCategory. A static table, built once from fixed entries
 * plus an optional Unit2Type.xml, turns each item's QU text into a quantity type and unit. Costs
 * come from the UPComp components declared in BoQInfo, otherwise from the item's UP value, and
 * DetailTxt markup is flattened into remarks by HtmlClean.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;

using Autodesk.Takeoff.Plugin;
using Autodesk.Takeoff.Plugin.GAEB.Properties;


namespace Autodesk.Takeoff.Plugin.GAEB
{
    /// <summary>
    /// Summary description for GAEBTemplateImporterComponent.
    /// </summary>
    public class GAEBTemplateImporterComponent : TakeoffPluginTemplateImporterXMLBase
    {
        #region members

        /// <summary>
        /// Backslash-joined name paths of the groups created so far in this file, used to spot two
        /// groups with the same name under the same parent; Prepare empties it for each file.
        /// </summary>
        private IList<String> mGroupPathList;
        /// <summary>
        /// Same role as mGroupPathList for items: it holds "group path\item name" strings, and a
        /// repeat forces an "_ID" suffix or an exception.
        /// </summary>
        private IList<String> mItemPathList;
        private bool mIsMetric;
        /// <summary>
        /// Set as the exception message when an item name repeats under one parent even after the
        /// ID suffix; the skip paths reset it to empty.
        /// </summary>
        private string mErrorMsg = string.Empty;

        /// <summary>
        /// 
        /// </summary>
        private Dictionary<TakeoffExporterNodeDataItem, string> mUpCompsDic;

        /// <summary>
        /// Shared by all instances: quantity type ("linear", "area", "volume", "count") mapped to a
        /// table of lowercase QU spellings and the unit string each one becomes.
        /// </summary>
        private static Dictionary<string, IDictionary<string, string>> msUnitDic;
        #endregion

        #region TakeoffPluginTemplateImporterBase Members

        /// <summary>
        /// 
        /// </summary>
        public override string Name
        {
            get { return Resources.STR_TEMPLATEIMPORTERNAME; }
        }

        /// <summary>
        /// 
        /// </summary>
        public override string FileExtension
        {
            // Returns the same extension resource as the template exporter, so import and export
            // use one file type.
            get { return Resources.STR_TEMPLATEEXPORTEREXTENSION; }
        }

        /// <summary>
        /// 
        /// </summary>
        public override string FileDescription
        {
            get { return Resources.STR_TEMPLATEEXPORTERDESC; }
        }


        /// <summary>
        /// Runs once, before the first use of the type, and fills msUnitDic for both
        /// ConvertQU2String methods.
        /// </summary>
        static GAEBTemplateImporterComponent()
        {
            msUnitDic = new Dictionary<string, IDictionary<string, string>>();
            // Keys must stay lowercase, because both lookups lowercase the QU text first; for
            // example "M" becomes "m" and matches here.
            IDictionary<string, string> d_1 = new Dictionary<string, string>();
            d_1["m"] = "m";
            d_1["cm"] = "cm";
            d_1["dm"] = "dm";
            d_1["mm"] = "mm";
            d_1["ft"] = "ft";
            d_1["in"] = "in";
            d_1["yd"] = "yd";

            IDictionary<string, string> d_2 = new Dictionary<string, string>();
            d_2["sq. m"] = "sq. m";
            d_2["sq. cm"] = "sq. cm";
            d_2["sq. dm"] = "sq. dm";
            d_2["sq. mm"] = "sq. mm";
            d_2["sq. ft"] = "sq. ft";
            d_2["sq. in"] = "sq. in";
            d_2["sq. yd"] = "sq. yd";
            // Plain "m2" and "m²" normalise to "sq. m", while the other superscript forms map to
            // the ASCII spelling, so QU "cm²" yields area with unit "cm2".
            d_2["m2"] = "sq. m";
            d_2["cm2"] = "cm2";
            d_2["dm2"] = "dm2";
            d_2["mm2"] = "mm2";
            d_2["ft2"] = "ft2";
            d_2["in2"] = "in2";
            d_2["yd2"] = "yd2";
            d_2["m²"] = "sq. m";
            d_2["cm²"] = "cm2";
            d_2["dm²"] = "dm2";
            d_2["mm²"] = "mm2";
            d_2["ft²"] = "ft2";
            d_2["in²"] = "in2";
            d_2["yd²"] = "yd2";

            IDictionary<string, string> d_3 = new Dictionary<string, string>();
            d_3["cubic m"] = "cubic m";
            d_3["cubic cm"] = "cubic cm";
            d_3["cubic dm"] = "cubic dm";
            d_3["cubic mm"] = "cubic mm";
            d_3["cubic ft"] = "cubic ft";
            d_3["cubic in"] = "cubic in";
            d_3["cubic yd"] = "cubic yd";
            d_3["m3"] = "cubic m";
            d_3["cm3"] = "cubic cm";
            d_3["dm3"] = "cubic dm";
            d_3["mm3"] = "cubic mm";
            d_3["ft3"] = "cubic ft";
            d_3["in3"] = "cubic in";
            d_3["yd3"] = "cubic yd";
            d_3["m³"] = "cubic m";
            d_3["cm³"] = "cubic cm";
            d_3["dm³"] = "cubic dm";
            d_3["mm³"] = "cubic mm";
            d_3["ft³"] = "cubic ft";
            d_3["in³"] = "cubic in";
            d_3["yd³"] = "cubic yd";

            IDictionary<string, string> d_4 = new Dictionary<string, string>();
            // Several count spellings collapse to "ea"; QU "Psch" lowercases to "psch" and becomes
            // a count item in "ea".
            d_4["ea"] = "ea";
            d_4["pcs"] = "ea";
            d_4["psch"] = "ea";
            d_4["st"] = "ea";

            // An optional Unit2Type.xml next to the application executable can add more spellings;
            // without it only the built-in entries exist.
            string unit2typePath = Path.Combine(System.Windows.Forms.Application.StartupPath, "Unit2Type.xml");
            if (File.Exists(unit2typePath))
            {
                try
                {
                    System.Xml.XmlDocument unit2typeXmlDoc = new XmlDocument();
                    // With no resolver, DTDs or external entities referenced by the file are not
                    // fetched while it loads.
                    unit2typeXmlDoc.XmlResolver = null;
                    StreamReader fileStreamReader = new StreamReader(unit2typePath, true);
                    unit2typeXmlDoc.Load(fileStreamReader);

                    // File entries are merged before the tables are registered below. A
                    // SystemException part way through is swallowed, leaving the built-in entries
                    // plus whatever was merged before it.
                    BuildUpUnits(unit2typeXmlDoc, d_1, "linear");
                    BuildUpUnits(unit2typeXmlDoc, d_2, "area");
                    BuildUpUnits(unit2typeXmlDoc, d_3, "volume");
                    BuildUpUnits(unit2typeXmlDoc, d_4, "count");
                }
                catch (SystemException)
                {
                }
            }

            // These keys are the type strings ConvertQU2StringType returns and ImportItem switches
            // on.
            msUnitDic.Add("linear", d_1);
            msUnitDic.Add("area", d_2);
            msUnitDic.Add("volume", d_3);
            msUnitDic.Add("count", d_4);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public override bool Validate(String fileName)
        {
            // Returns true only for a GAEB root whose Award/DP value is "81". A malformed file
            // gives false through the XmlException catch; other exceptions, such as a missing
            // file, propagate to the caller.
            try
            {
                // validate whether the content s satisfy GAEB standard
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                // The true flag lets the reader detect the encoding from a byte order mark.
                StreamReader fileStreamReader = new StreamReader(fileName, true);
                xmlDoc.Load(fileStreamReader);
                XmlElement xmlRoot = xmlDoc.DocumentElement;

                if (xmlRoot == null || xmlRoot.Name != "GAEB")
                {
                    return false;
                }

                XmlNamespaceManager nameSpaceManager = new XmlNamespaceManager(xmlDoc.NameTable);
                // Finds the DP element inside Award.
                XmlNode gaebType = AutoSelectSingleNode(xmlRoot, "Award/DP", nameSpaceManager);
                if ("81" == GetElementValue(gaebType as XmlElement, "DP", true))
                {
                    return true;
                }
            }
            catch (XmlException)
            {
            }

            return false;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="options"></param>
        public override void Prepare(String fileName, object options)
        {
            // Must run before Import, which reads mXmlDoc and both path lists. The lists are
            // emptied so duplicate-name detection starts fresh for each file.
            try
            {
                mXmlDoc = new XmlDocument();
                mXmlDoc.XmlResolver = null;
                StreamReader fileStreamReader = new StreamReader(fileName, true);
                mXmlDoc.Load(fileStreamReader);

                // clear path list
                if (mGroupPathList != null)
                {
                    mGroupPathList.Clear();
                }
                else
                {
                    mGroupPathList = new List<string>();
                }

                // clear path list
                if (mItemPathList != null)
                {
                    mItemPathList.Clear();
                }
                else
                {
                    mItemPathList = new List<string>();
                }

                // options must be a boxed bool; any other value throws outside the XmlException
                // catch.
                mIsMetric = (bool)options;
            }
            catch (XmlException)
            {
                // A malformed file leaves no document loaded.
                mXmlDoc = null;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="root"></param>
        public override void Import(String fileName, TakeoffTemplateImportRoot root)
        {
            // Fills the root in place: path and currency first, then groups and items appended
            // beneath it.
            root.Path = fileName;

            XmlElement xmlRoot = mXmlDoc.DocumentElement;
            XmlNode infoCurrNode = AutoSelectSingleNode(xmlRoot, "PrjInfo/Cur");
            // PrjInfo/Cur gives the template currency.
            root.TemplateCurrency = GetElementValue(infoCurrNode as XmlElement, "Cur", false);

            // Must come before the body walk: ImportItem reads mUpCompsDic to choose between
            // component costs and the single UP value.
            AnalyzeUPComps(xmlRoot);

            // The "*" step matches any child element of the root, so BoQ is found under Award or
            // any other top element. Without a BoQBody the root keeps only its path and currency.
            XmlElement xmlBody = AutoSelectSingleNode(xmlRoot, "*/BoQ/BoQBody") as XmlElement;
            if (xmlBody == null)
            {
                return;
            }

            // Each child of the body is dispatched with the root as parent, so top-level
            // categories become the root's direct groups.
            foreach (XmlNode node in xmlBody.ChildNodes)
            {
                ImportCategory(root, node);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public override void Close()
        {
            // Closing just discards the per-file state.
            Dispose();
        }

        /// <summary>
        /// 
        /// </summary>
        public override void Dispose()
        {
            // Clears the per-file state; the static unit table is kept, and a new Prepare is
            // needed before the next Import.
            mXmlDoc = null;
            mErrorMsg = String.Empty;
            mGroupPathList = null;
            mItemPathList = null;
            mUpCompsDic = null;
        }

        #endregion

        #region Helper Functions

        /// <summary>
        /// 
        /// </summary>
        /// <param name="group"></param>
        /// <param name="node"></param>
        protected void ImportCategory(TakeoffTemplateImportGroup group, XmlNode node)
        {
            // Only element nodes are dispatched, matched by lowercase name: BoQCtgy becomes a
            // group, Itemlist supplies items, and a nested BoQBody is descended. Text, comments
            // and other element names are ignored.
            if (node != null && node.GetType() == typeof(XmlElement))
            {
                string xmlNodeName = node.Name.ToLowerInvariant();
                if (xmlNodeName == "boqctgy")
                {
                    ImportGroup(group, node as XmlElement);
                }
                else if (xmlNodeName == "itemlist")
                {
                    ImportItemList(group, node as XmlElement);
                }
                else if (xmlNodeName == "boqbody")
                {
                    // maybe there are BoQCtgy or BoQLevel nodes here
                    foreach (XmlNode childNode in node.ChildNodes)
                    {
                        // A nested BoQBody adds no level: its children attach to the same group,
                        // so BoQCtgy > BoQBody > Itemlist puts the items straight into the
                        // category's group.
                        ImportCategory(group, childNode as XmlElement);
                    }
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="group"></param>
        /// <param name="element"></param>
        protected void ImportGroup(TakeoffTemplateImportGroup group, XmlElement element)
        {
            // name
            XmlNode lbltxNode = AutoSelectSingleNode(element, "LblTx");
            // The name joins the span texts of each <p> inside LblTx in order, with no separator;
            // a label without <p> takes spans directly under LblTx, and text outside spans is
            // ignored.
            string name = "";
            if (lbltxNode != null)
            {
                XmlNodeList listP = AutoSelectNodes(lbltxNode, "p");
                if (listP.Count > 0)
                {
                    foreach (XmlNode nP in listP)
                    {
                        name += GetConcatenatedSpanText(nP);
                    }
                }
                else
                {
                    name = GetConcatenatedSpanText(lbltxNode);
                }
            }
            // id
            String item_id = GetAttributeValue(element, "ID", false);

            //gaeb_rno
            String gaeb_rno = GetAttributeValue(element, "RNoPart", false);
            // A category with no label text is dropped together with all its subcategories and
            // items.
            if (String.IsNullOrEmpty(name))
            {
                // Hide a error
                mErrorMsg = "";
                return;
            }

            string namePath = name;
            {
                TakeoffTemplateImportEntity entity;
                // The walk stops at the entity with no parent, so the root's name is excluded.
                // Adding "Brick" under group "Walls", which sits under the root, gives the path
                // "Walls\Brick".
                for (entity = group; entity.Parent != null; entity = entity.Parent)
                {
                    namePath = entity.Name + "\\" + namePath;
                }

                // A first occurrence is recorded as is.
                if (!mGroupPathList.Contains(namePath))
                {
                    mGroupPathList.Add(namePath);
                }
                else
                {
                    // A repeat gets "_" plus the ID on both path and name, e.g. "Walls\Brick_G12"
                    // and display name "Brick_G12". Unlike items, a group whose suffixed path
                    // still collides is created anyway.
                    namePath = namePath + "_" + item_id;
                    name = name + "_" + item_id;
                    if (!mGroupPathList.Contains(namePath))
                    {
                        mGroupPathList.Add(namePath);
                    }
                    else
                    {
                        // Hide a error
                        mErrorMsg = "";
                    }
                }
            }

            TakeoffTemplateImportGroup importGroup = new TakeoffTemplateImportGroup();
            // The displayed name is prefixed with the RNoPart value, e.g. "01 - Brick"; the path
            // list keeps the name without the prefix.
            if (gaeb_rno.Length > 0)
                importGroup.Name = gaeb_rno + " - " + name;
            else
                importGroup.Name = name;
            importGroup.Id = item_id;
            importGroup.Remarks = ExtractRemarks(element);

            // The group's own children are dispatched only after it is appended to its parent.
            group.AppendGroup(importGroup);
            foreach (XmlNode node in element.ChildNodes)
            {
                ImportCategory(importGroup, node);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="group"></param>
        /// <param name="element"></param>
        protected void ImportItemList(TakeoffTemplateImportGroup group, XmlElement element)
        {
            // Tries the "Itemlist" spelling first and then "ItemList"; each child of whichever is
            // found is passed to ImportItem, which ignores anything that is not an Item element.
            XmlElement itemlist = AutoSelectSingleNode(element, "Itemlist") as XmlElement;
            if (itemlist == null)
            {
                itemlist = AutoSelectSingleNode(element, "ItemList") as XmlElement;
            }
            if (itemlist != null)
            {
                foreach (XmlNode node in itemlist.ChildNodes)
                {
                    ImportItem(group, node as XmlElement);
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="group"></param>
        /// <param name="element"></param>
        protected void ImportItem(TakeoffTemplateImportGroup group, XmlElement element)
        {
            // Non-element children arrive as null and are skipped, as are elements not named Item
            // in any letter case.
            if (element == null || element.Name.ToLower() != "item") return;

            //name
            XmlNode textNode = AutoSelectSingleNode(element, "Description/OutlineText/OutlTxt/TextOutlTxt");
            // The short text is taken from OutlineText, or else from the OutlineText inside
            // CompleteText.
            if (textNode == null)
            {
                textNode = AutoSelectSingleNode(element, "Description/CompleteText/OutlineText/OutlTxt/TextOutlTxt");
            }

            string name = "";
            if (textNode != null)
            {
                XmlNodeList listP = AutoSelectNodes(textNode, "p");
                if (listP.Count > 0)
                {
                    foreach (XmlNode nP in listP)
                    {
                        name += GetConcatenatedSpanText(nP);
                    }
                }
                else
                {
                    name = GetConcatenatedSpanText(textNode);
                }
            }
            // Keeps the original text before any "_ID" suffix for the GAEBNAME field.
            string gaeb_name = name;

            //id
            String item_id = GetAttributeValue(element, "ID");

            //gaeb_rno
            String gaeb_rno = GetAttributeValue(element, "RNoPart", false);

            //uom
            XmlNode quNode = AutoSelectSingleNode(element, "QU");
            string qu = GetElementValue(quNode as XmlElement, "QU", false);

            // Worked values: "m²" gives area and "sq. m", "Psch" gives count and "ea", and an
            // unknown or empty QU such as "kg" gives "undefined" and "ea".
            string uomType = ConvertQU2StringType(qu);
            string uom = ConvertQU2StringUnit(qu);

            // Items without a name are skipped. The type test admits every value
            // ConvertQU2StringType returns.
            if (String.IsNullOrEmpty(name) || (uomType != "count" && uomType != "linear" && uomType != "area" && uomType != "volume" && uomType != "undefined"))
            {
                // Hide a error
                mErrorMsg = "";
                return;
            }

            string groupName = group.Name;
            // The path walk starts at the group's parent and stops before the root. Item "Brick
            // wall" in group "01 - Walls" just below the root gets "01 - Walls\Brick wall".
            if (group.Parent != null)
            {
                for (TakeoffTemplateImportEntity entity = group.Parent; entity.Parent != null; entity = entity.Parent)
                {
                    groupName = entity.Name + "\\" + groupName;
                }
            }

            string itemNamePath = groupName + "\\" + name;
            if (!mItemPathList.Contains(itemNamePath))
            {
                mItemPathList.Add(itemNamePath);
            }
            else
            {
                // A repeat gets "_" plus the item ID. A second collision throws, which aborts the
                // whole Import with the message below.
                itemNamePath = itemNamePath + "_" + item_id;
                name = name + "_" + item_id;
                if (!mItemPathList.Contains(itemNamePath))
                {
                    mItemPathList.Add(itemNamePath);
                }
                else
                {
                    mErrorMsg = "The following object appears more than once with the same parent \n" + name;
                    throw new Exception(mErrorMsg);
                }
            }

            TakeoffTemplateImportItem tmpItem = null;
            // The item class follows the quantity type. The resolved unit is copied into the extra
            // dimension units each class exposes; volume and undefined items set none.
            if (uomType == "count")
            {
                TakeoffTemplateImportCountItem countItem = new TakeoffTemplateImportCountItem();
                countItem.LengthUOM = uom;
                countItem.HeightUOM = uom;
                countItem.ThicknessUOM = uom;
                tmpItem = countItem;
            }
            else if (uomType == "linear")
            {
                TakeoffTemplateImportLinearItem linearItem = new TakeoffTemplateImportLinearItem();
                linearItem.HeightUOM = uom;
                linearItem.ThicknessUOM = uom;
                tmpItem = linearItem;
            }
            else if (uomType == "area")
            {
                TakeoffTemplateImportAreaItem areaItem = new TakeoffTemplateImportAreaItem();
                areaItem.ThicknessUOM = uom;
                tmpItem = areaItem;
            }
            else if (uomType == "volume")
            {
                TakeoffTemplateImportVolumeItem volumeItem = new TakeoffTemplateImportVolumeItem();
                tmpItem = volumeItem;
            }
            else if (uomType == "undefined")
            {
                TakeoffTemplateImportUndefinedItem undefinedItem = new TakeoffTemplateImportUndefinedItem();
                tmpItem = undefinedItem;
            }

            // The second quantity carries the type name and unit; undefined items are left without
            // one.
            if (uomType == "count")
            {
                tmpItem.Quantity2Type = "Count";
                tmpItem.QuantityUOM2 = uom;
            }
            else if (uomType == "linear")
            {
                tmpItem.Quantity2Type = "Length";
                tmpItem.QuantityUOM2 = uom;
            }
            else if (uomType == "area")
            {
                tmpItem.Quantity2Type = "Area";
                tmpItem.QuantityUOM2 = uom;
            }
            else if (uomType == "volume")
            {
                tmpItem.Quantity2Type = "Volume";
                tmpItem.QuantityUOM2 = uom;
            }

            if (tmpItem != null)
            {
                // The display name gets the same "RNoPart - name" prefix as groups.
                if (gaeb_rno.Length > 0)
                    tmpItem.Name = gaeb_rno + " - " + name;
                else
                    tmpItem.Name = name;
                tmpItem.Parent = group;
                tmpItem.Id = item_id;
                tmpItem.Remarks = ExtractRemarks(element);
                
                #region Import item cost from UPComps section or <UP> node

                // When BoQInfo declared cost components, each mapped one is read from the item's
                // child element of that name. Otherwise the single UP element becomes the unit
                // cost, and with neither the costs keep their defaults.
                if (this.mUpCompsDic != null && 0 < this.mUpCompsDic.Count)
                {
                    // For example a pair (UnitMaterial, "UPComp2") copies the item's UPComp2 value
                    // into UnitCost.
                    foreach (KeyValuePair<TakeoffExporterNodeDataItem, string> pair in this.mUpCompsDic)
                    {
                        double compCost = 0;
                        // A missing or non-numeric component value leaves the cost at 0. The file
                        // writes '.' decimals whatever the culture.
                        double.TryParse(GetElementValue(element, pair.Value, false), NumberStyles.Float, CultureInfo.InvariantCulture, out compCost);
                        switch (pair.Key)
                        {
                            case TakeoffExporterNodeDataItem.UnitTime:
                                tmpItem.TimeCost = compCost;
                                break;
                            case TakeoffExporterNodeDataItem.UnitMaterial:
                                tmpItem.UnitCost = compCost;
                                break;
                            case TakeoffExporterNodeDataItem.UnitLabor:
                                tmpItem.LaborCost = compCost;
                                break;
                            case TakeoffExporterNodeDataItem.UnitSubcontractor:
                                tmpItem.SubcontractorCost = compCost;
                                break;
                            case TakeoffExporterNodeDataItem.UnitEquipment:
                                tmpItem.EquipmentCost = compCost;
                                break;
                        }   
                    }
                }
                else
                {
                    XmlElement upNode = AutoSelectSingleNode(element, "UP") as XmlElement;
                    if (upNode != null)
                    {
                        double epValue = 0;
                        // As with components, a missing or non-numeric UP is read with the
                        // invariant culture and becomes 0.
                        double.TryParse(GetElementValue(upNode, "UP", false), NumberStyles.Float, CultureInfo.InvariantCulture, out epValue);
                        tmpItem.UnitCost = epValue;
                    }
                }
                #endregion
                
                // The raw RNoPart and the unsuffixed name are kept as user fields, separate from
                // the combined display name.
                tmpItem.AddUserField("GAEBRNO", new TakeoffTemplateImportItemField(gaeb_rno));
                tmpItem.AddUserField("GAEBNAME", new TakeoffTemplateImportItemField(gaeb_name));
                group.AppendItem(tmpItem);
            }
        }

        /// <summary>
        /// Concatenates the inner text of the span nodes the "span" path selects under nNode, with
        /// no separator; returns an empty string when there are none.
        /// </summary>
        protected string GetConcatenatedSpanText(XmlNode nNode)
        {
            string text = "";

            XmlNodeList listSpan = AutoSelectNodes(nNode, "span");
            if (listSpan.Count > 0)
            {
                foreach (XmlNode nSpan in listSpan)
                {
                    text += nSpan.InnerText;
                }
            }

            return text;
        }

        /// <summary>
        /// Analyzes the up comps information from BoQ/BoQInfo
        /// </summary>
        /// <param name="eleRoot">XML Root Element</param>
        private void AnalyzeUPComps(XmlElement eleRoot)
        {
            // Fills mUpCompsDic from the NoUPComps count and the LblUPComp1..n labels in BoQInfo,
            // mapping each recognised label to the element name UPComp1..n that holds that cost on
            // every item.
            XmlElement eleBoqInfo = this.AutoSelectSingleNode(eleRoot, "*/BoQ/BoQInfo") as XmlElement;

            if (eleBoqInfo != null)
            {
                int nUpCompsCount = 0;

                // A missing or non-numeric count parses as 0, so the loop does not run and no
                // dictionary is created.
                int.TryParse(this.GetElementValue(eleBoqInfo, "NoUPComps", false), out nUpCompsCount);

                if (0 < nUpCompsCount)
                {
                    this.mUpCompsDic = new Dictionary<TakeoffExporterNodeDataItem, string>();
                }

                for (int i = 1; i <= nUpCompsCount; i++)
                {
                    // The labels are numbered from 1, matching UPComp1..n; an empty label leaves
                    // that slot unused.
                    string strLblUpcomp = "LblUPComp" + i.ToString();

                    string comp = this.GetElementValue(eleBoqInfo, strLblUpcomp);

                    if (!String.IsNullOrEmpty(comp))
                    {
                        string strUpComp = "UPComp" + i.ToString();

                        TakeoffExporterNodeDataItem kItem = default(TakeoffExporterNodeDataItem);

                        comp = comp.ToLowerInvariant();

                        // The keywords are tested in this order on the lowercased label, so
                        // "Material time" maps to UnitTime. The labels the workbook exporter
                        // writes ("Time UP", "Material UP", ...) map back to their own components.
                        if (comp.Contains("time"))
                        {
                            kItem = TakeoffExporterNodeDataItem.UnitTime;
                        }
                        else if (comp.Contains("material"))
                        {
                            kItem = TakeoffExporterNodeDataItem.UnitMaterial;
                        }
                        else if (comp.Contains("labor"))
                        {
                            kItem = TakeoffExporterNodeDataItem.UnitLabor;
                        }
                        else if (comp.Contains("subcontractor"))
                        {
                            kItem = TakeoffExporterNodeDataItem.UnitSubcontractor;
                        }
                        else if (comp.Contains("equipment"))
                        {
                            kItem = TakeoffExporterNodeDataItem.UnitEquipment;
                        }

                        // A label that matches no keyword keeps the enum's zero default and is
                        // ignored.
                        if (kItem != 0)
                        {
                            try
                            {
                                this.mUpCompsDic.Add(kItem, strUpComp);
                            }
                            catch (ArgumentException expArg)
                            {
                                // Two labels resolving to the same component, e.g. "Material UP"
                                // and "Material extra", make Add throw; the exception propagates
                                // and ends Import.
                                throw expArg;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns HTML-like markup into plain text. Tags become line breaks or tabs, head, script
        /// and style blocks are removed with their content, and entities are mapped or removed. Any
        /// exception returns the input unchanged.
        /// </summary>
        protected string HtmlClean(string source)
        {
            try
            {
                // Original line breaks become spaces and tabs vanish before the space collapse, so
                // every \r and \t later in the result comes from a tag; "a\r\nb" becomes "a b".
                string tmp = source.Replace("\r", " ");
                tmp = tmp.Replace("\n", " ");
                tmp = tmp.Replace("\t", String.Empty);

                //Removes repeating spaces
                tmp = Regex.Replace(tmp, "( )+", " ");

                //Removes header tags
                tmp = Regex.Replace(tmp, "<( )*head([^>])*>", "<head>", RegexOptions.IgnoreCase);
                // Tag variants such as "< HEAD id=x>" and "</ head >" are first normalised so the
                // next pattern can remove the block.
                tmp = Regex.Replace(tmp, "(<( )*(/)( )*head( )*>)", "</head>", RegexOptions.IgnoreCase);
                // The greedy ".*" removes from the first <head> to the last </head>; since line
                // breaks are already spaces, the match spans what were several lines.
                tmp = Regex.Replace(tmp, "(<head>).*(</head>)", String.Empty, RegexOptions.IgnoreCase);

                //Removes scripts
                tmp = Regex.Replace(tmp, "<( )*script([^>])*>", "<script>", RegexOptions.IgnoreCase);
                tmp = Regex.Replace(tmp, "(<( )*(/)( )*script( )*>)", "</script>", RegexOptions.IgnoreCase);
                tmp = Regex.Replace(tmp, "(<script>).*(</script>)", String.Empty, RegexOptions.IgnoreCase);

                //Removes styles
                tmp = Regex.Replace(tmp, "<( )*style([^>])*>", "<style>", RegexOptions.IgnoreCase);
                tmp = Regex.Replace(tmp, "(<( )*(/)( )*style( )*>)", "</style>", RegexOptions.IgnoreCase);
                tmp = Regex.Replace(tmp, "(<style>).*(</style>)", String.Empty, RegexOptions.IgnoreCase);

                //Removes inline and block level tags
                tmp = Regex.Replace(tmp, "<( )*td([^>])*>", "\t", RegexOptions.IgnoreCase);
                // br and li become a single \r, td a tab, and div, tr and p a blank-line pair.
                tmp = Regex.Replace(tmp, "<( )*br( )*>", "\r", RegexOptions.IgnoreCase);
                tmp = Regex.Replace(tmp, "<( )*li( )*>", "\r", RegexOptions.IgnoreCase);
                tmp = Regex.Replace(tmp, "<( )*div([^>])*>", "\r\r", RegexOptions.IgnoreCase);
                tmp = Regex.Replace(tmp, "<( )*tr([^>])*>", "\r\r", RegexOptions.IgnoreCase);
                tmp = Regex.Replace(tmp, "<( )*p([^>])*>", "\r\r", RegexOptions.IgnoreCase);

                //Removes all other tags
                tmp = Regex.Replace(tmp, "<[^>]*>", String.Empty, RegexOptions.IgnoreCase);

                //Replaces special characters
                tmp = Regex.Replace(tmp, " ", " ", RegexOptions.IgnoreCase);
                // Entities are mapped only after all tags are stripped, so a "&lt;" turned into
                // "<" here is kept as text.
                tmp = Regex.Replace(tmp, "&bull;", " * ", RegexOptions.IgnoreCase);
                tmp = Regex.Replace(tmp, "&lsaquo;", "<", RegexOptions.IgnoreCase);
                tmp = Regex.Replace(tmp, "&rsaquo;", ">", RegexOptions.IgnoreCase);
                tmp = Regex.Replace(tmp, "&trade;", "(tm)", RegexOptions.IgnoreCase);
                tmp = Regex.Replace(tmp, "&frasl;", "/", RegexOptions.IgnoreCase);
                tmp = Regex.Replace(tmp, "&lt;", "<", RegexOptions.IgnoreCase);
                tmp = Regex.Replace(tmp, "&gt;", ">", RegexOptions.IgnoreCase);
                tmp = Regex.Replace(tmp, "&copy;", "(c)", RegexOptions.IgnoreCase);
                tmp = Regex.Replace(tmp, "&reg;", "(r)", RegexOptions.IgnoreCase);
                // Any other entity of 2 to 6 characters between & and ; is deleted, e.g. "&amp;"
                // or "&#160;".
                tmp = Regex.Replace(tmp, "&(.{2,6});", String.Empty, RegexOptions.IgnoreCase);

                tmp = tmp.Replace("\n", "\r");

                //Removes extra white spaces in the middle of paragraphs
                tmp = Regex.Replace(tmp, "(\r)( )+(\r)", "\r\r", RegexOptions.IgnoreCase);
                // Spaces between paragraph and cell separators are dropped, so "\r \r" becomes
                // "\r\r".
                tmp = Regex.Replace(tmp, "(\t)( )+(\t)", "\t\t", RegexOptions.IgnoreCase);
                tmp = Regex.Replace(tmp, "(\t)( )+(\r)", "\t\r", RegexOptions.IgnoreCase);
                tmp = Regex.Replace(tmp, "(\r)( )+(\t)", "\r\t", RegexOptions.IgnoreCase);

                //Removes extra newlines and tabs
                tmp = Regex.Replace(tmp, "(\r)(\t)+(\r)", "\r\r", RegexOptions.IgnoreCase);
                // Tabs after a line break collapse to a single tab, and tab-only lines between
                // breaks disappear.
                tmp = Regex.Replace(tmp, "(\r)(\t)+", "\r\t", RegexOptions.IgnoreCase);

                // Pass x replaces runs of 3+x carriage returns with two and runs of 5+x tabs with
                // four; the bound is re-read as tmp shrinks.
                string dirtyText = "\r\r\r";
                string dirtyTab = "\t\t\t\t\t";
                for (int x = 0; x < tmp.Length; x++)
                {
                    tmp = tmp.Replace(dirtyText, "\r\r");
                    tmp = tmp.Replace(dirtyTab, "\t\t\t\t");
                    dirtyText += "\r";
                    dirtyTab += "\t";
                }

                return tmp;
            }
            catch
            {
                return source;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="unitList"></param>
        /// <param name="typeString"></param>
        private static void BuildUpUnits(XmlDocument doc, IDictionary<string, string> unitList, string typeString)
        {
            // Every element named after the type anywhere in the document is scanned, e.g.
            // <area><unit display="qm" value="sq. m"/></area> adds "qm" as an area spelling for
            // "sq. m".
            XmlNodeList nodeList = doc.GetElementsByTagName(typeString);
            if (nodeList == null)
            {
                return;
            }

            for (int i = 0; i < nodeList.Count; i++)
            {
                // Each child of a category element needs both a display and a value attribute;
                // children missing either are skipped.
                foreach (XmlNode node in nodeList.Item(i))
                {
                    XmlNode displayNode = node.Attributes.GetNamedItem("display");
                    XmlNode valueNode = node.Attributes.GetNamedItem("value");

                    if (displayNode != null && displayNode.GetType() == typeof(XmlAttribute) &&
                        valueNode != null && valueNode.GetType() == typeof(XmlAttribute))
                    {
                        XmlAttribute displayAttribute = displayNode as XmlAttribute;
                        XmlAttribute valueAttribute = valueNode as XmlAttribute;
                        // Existing keys are never overwritten, so built-in entries and earlier
                        // file entries take precedence over later duplicates.
                        if (displayAttribute != null && displayAttribute.Value != null &&
                            valueAttribute != null && valueAttribute.Value != null &&
                            !unitList.ContainsKey(displayAttribute.Value))
                        {
                            unitList[displayAttribute.Value] = valueAttribute.Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Converts the specified QU data item into a string, which represents a Quantity UOM type of the Quantity item of the Takeoff Template Exporter API. 
        /// </summary>
        /// <param name="qu">A string corresponding to the QU data field within the file</param>
        /// <returns></returns>
        private string ConvertQU2StringType(string qu)
        {
            // Returns the first category whose table has the lowercased QU as a key, or
            // "undefined" for empty or unknown text.
            string uomType  = "undefined";

            if (!string.IsNullOrEmpty(qu))
            {
                foreach (KeyValuePair<string, IDictionary<string, string>> kvp in msUnitDic)
                {
                    if (kvp.Value.ContainsKey(qu.ToLowerInvariant()))
                    {
                        uomType = kvp.Key;
                        break;
                    }
                }
            }

            return uomType;
        }

        private string ConvertQU2StringUnit(string qu)
        {
            // Same lookup as ConvertQU2StringType, but returns the mapped unit; empty or unknown
            // QU falls back to "ea".
            string uomType = "ea";
            
            if (!string.IsNullOrEmpty(qu))
            {
                foreach ( KeyValuePair<string, IDictionary<string, string>> kvp in msUnitDic)
                {
                    if (kvp.Value.ContainsKey(qu.ToLowerInvariant()))
                    {
                        uomType = kvp.Value[qu.ToLowerInvariant()];
                        break;
                    }
                }
            }

            return uomType;
        }

        protected string ExtractRemarks(XmlElement element)
        {
            // Remarks come from the inner XML of CompleteText/DetailTxt run through HtmlClean;
            // without that element they are empty.
            XmlNode node = AutoSelectSingleNode(element, "Description/CompleteText/DetailTxt");
            if (node != null)
            {
                XmlElement elem = node as XmlElement;
                if (elem != null)
                {
                    return this.HtmlClean(elem.InnerXml);
                }
            }
            return String.Empty;
        }
        #endregion
    }
}
