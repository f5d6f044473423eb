/*
 * Builds a GAEB DA XML bill of quantities from a tree of takeoff nodes streamed in by the exporter
 * host. Prepare creates the document skeleton (GAEBInfo, PrjInfo, and Award with BoQInfo) and
 * seeds mBodies with the top BoQBody. Each node then arrives as BeginNode, any number of SendData
 * calls, DataSendComplete, its children, and EndNode. DataSendComplete turns the node on top of
 * mDataStack into XML: categories add a nested BoQCtgy whose BoQBody becomes the new target, items
 * go into the current body's Itemlist, and a data item can reset the currency. Close saves to the
 * file given to Prepare and then clears all state.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;
using System.IO;
using System.Globalization;

namespace Autodesk.Takeoff.Plugin.GAEB
{
    /// <summary>
    /// Subclasses vary the output through GAEBType, AddItemDetails and GenerateUPComponentlements;
    /// everything else is fixed here.
    /// </summary>
    internal abstract class GAEBTemplateExporterBase : TakeoffPluginExporterXMLBase
    {
        /// <summary>
        /// The bottom entry is the top-level BoQBody; the top entry is where the next category or
        /// item is written.
        /// </summary>
        protected Stack<XmlElement> mBodies; //the hierarchies of the output

        //The data pool where it points to the node and its current data
        protected Stack<KeyValuePair<TakeoffExporterNodeType, GAEBExportedDataItem>> mDataStack;

        protected string mFileName = string.Empty;
        /// <summary>
        /// Every element made by CreateElement uses this namespace, so it must be set before the
        /// first CreateElement call, as Prepare does.
        /// </summary>
        protected string mNamespaceURI = string.Empty;
        /// <summary>
        /// Running counter shared by the ID attributes of the BoQ, each BoQCtgy and each Item, in
        /// creation order; 1 is written as "00000001".
        /// </summary>
        protected Int32 mID = 1;

        public GAEBTemplateExporterBase()
        {
        }

        /// <summary>
        /// Written as the DP value of the Award element; subclasses override it to export a
        /// different value.
        /// </summary>
        public virtual string GAEBType
        {
            get
            {
                return "81";//Bill Of Quantities for Tendering
            }
        }

        /// <summary>
        /// Resets all state, so each export starts with IDs at 1 and empty stacks, then builds the
        /// fixed part of the document. It must run before any BeginNode or SendData call, because
        /// those use the stacks created here.
        /// </summary>
        public override void Prepare(string fileName, object options)
        {
            mFileName = fileName;
            //Init the data pool
            mDataStack = new Stack<KeyValuePair<TakeoffExporterNodeType, GAEBExportedDataItem>>();
            mBodies = new Stack<XmlElement>();
            mID = 1;

            String strName;
            XmlElement element;

            //Prepare the xml doc.
            mXmlDoc = new XmlDocument();

            //We assemble the xml doc piece by piece
            //The doc is unit and date independent and displays only current time in GAEBInfo element.
            mXmlDoc.InsertBefore(mXmlDoc.CreateProcessingInstruction("xml", "version=\"1.0\" encoding=\"UTF-8\""), mXmlDoc.DocumentElement);

            //namespace for GAEB
            mNamespaceURI = "http://www.gaeb.de/GAEB_DA_XML/200407";

            XmlElement xmlRoot = mXmlDoc.CreateElement("GAEB", mNamespaceURI);

            mXmlDoc.AppendChild(xmlRoot);

            //GAEBInfo element
            String currentDateString = System.DateTime.Today.ToString("yyyy-MM-dd");
            // Date and time come from the local clock at Prepare time; the same date string is
            // reused in BoQInfo below.
            XmlElement gaebInfoElement = CreateElement(xmlRoot, "GAEBInfo");
            CreateElement(gaebInfoElement, "Version", "3.0");
            CreateElement(gaebInfoElement, "VersDate", "2004-08");
            CreateElement(gaebInfoElement, "Date", currentDateString);
            CreateElement(gaebInfoElement, "Time", System.DateTime.Now.ToString("HH:mm:ss"));
            CreateElement(gaebInfoElement, "ProgName", "Autodesk Quantity Takeoff");

            //PrjInfo element
            XmlElement prjInfoElement = CreateElement(xmlRoot, "PrjInfo");
            // The project name is the file name without folder or extension: "Warehouse2025.x81"
            // gives "Warehouse2025", which the next check cuts to "Warehous". The same shortened
            // name fills NamePrj, LblPrj, Name and LblBoQ.
            strName = Path.GetFileNameWithoutExtension(fileName);
            //FB22252 - GAEB validation shows error when project name is wrong in exported file
            //For Project, the name can not be longer than eight characters
            if (strName.Length > 8) strName = strName.Substring(0, 8);
            CreateElement(prjInfoElement, "NamePrj", strName);
            CreateElement(prjInfoElement, "LblPrj", strName);
            // The dollar currency is only a default; a DataItem node carrying a currency value
            // overwrites these two entries and the two AwardInfo entries in DataSendComplete.
            CreateElement(prjInfoElement, "Cur", "$");
            CreateElement(prjInfoElement, "CurLbl", "USD");

            //Award element
            XmlElement awardElement = CreateElement(xmlRoot, "Award");
            CreateElement(awardElement, "DP", GAEBType);
            XmlElement awardInfoElement = CreateElement(awardElement, "AwardInfo");
            CreateElement(awardInfoElement, "Cur", "$");
            CreateElement(awardInfoElement, "CurLbl", "USD");

            //Award Elements
            XmlElement boqElement = CreateElement(awardElement, "BoQ");
            // The BoQ always takes ID "00000001" because mID was reset above.
            XmlAttribute idAttr = mXmlDoc.CreateAttribute("ID");
            idAttr.Value = mID.ToString().PadLeft(8, '0');
            boqElement.Attributes.Append(idAttr);
            mID++;//increase it for next usage

            XmlElement boqInfoElement = CreateElement(boqElement, "BoQInfo");
            CreateElement(boqInfoElement, "Name", strName);
            CreateElement(boqInfoElement, "LblBoQ", strName);
            CreateElement(boqInfoElement, "Date", currentDateString);
            CreateElement(boqInfoElement, "OutlCompl", "AllTxt");
            // Breakdown elements are appended before any unit-price components, so their order
            // inside BoQInfo follows these two calls.
            GenerateBoQBkdnElements(boqInfoElement);
            GenerateUPComponentlements(boqInfoElement);

            // This top-level BoQBody stays at the bottom of mBodies; categories, and items with no
            // enclosing category, are written into it.
            XmlElement bodyElement = CreateElement(boqElement, "BoQBody");
            mBodies.Push(bodyElement);
        }

        /// <summary>
        /// Needs a prior Prepare; NoData is reported only when the document has no root element.
        /// </summary>
        public override void Close()
        {
            if (mXmlDoc.DocumentElement == null)
                throw new TakeoffExportException(TakeoffExportException.eError.eError_NoData);
            // Save failures are rethrown as a WriteFile error naming the target file.
            try
            {
                mXmlDoc.Save(mFileName);
            }
            catch (XmlException /*xmlException*/)
            {
                throw new TakeoffExportException(TakeoffExportException.eError.eError_WriteFile, mFileName);
            }
            catch (SystemException /*systemException*/)
            {
                throw new TakeoffExportException(TakeoffExportException.eError.eError_WriteFile, mFileName);
            }
            finally
            {
                // Runs on success and failure alike and drops the document and stacks, so the
                // exporter must be prepared again before it can export another file.
                Dispose();
            }
        }

        public override void Dispose()
        {
            mXmlDoc = null;
            mDataStack = null;
            mBodies = null;
        }

        /// <summary>
        /// The node's data is only collected here; nothing is written until DataSendComplete.
        /// </summary>
        public override void BeginNode(string name, TakeoffExporterNodeType type)
        {//Push the Node onto the stack
            mDataStack.Push(
                new KeyValuePair<TakeoffExporterNodeType, GAEBExportedDataItem>(type, new GAEBExportedDataItem(name)));
        }

        /// <summary>
        /// All SendData overloads store into the node opened by the latest BeginNode.
        /// Dictionary.Add throws if the same id is sent twice for one node, and Peek throws if no
        /// node is open.
        /// </summary>
        public override void SendData(TakeoffExporterNodeDataItem id, double data)
        {
            mDataStack.Peek().Value.Data.Add(id, data);
        }

        public override void SendData(TakeoffExporterNodeDataItem id, int data)
        {
            mDataStack.Peek().Value.Data.Add(id, data);
        }

        public override void SendData(TakeoffExporterNodeDataItem id, bool data)
        {
            mDataStack.Peek().Value.Data.Add(id, data);
        }

        public override void SendData(TakeoffExporterNodeDataItem id, string data)
        {
            mDataStack.Peek().Value.Data.Add(id, data);
        }

        public override void SendData(TakeoffExporterNodeDataItem id, Object data)
        {
            mDataStack.Peek().Value.Data.Add(id, data);
        }

        /// <summary>
        /// Converts the current node once its data is complete and before its children begin, so a
        /// category's body is already on mBodies when its items arrive.
        /// </summary>
        public override void DataSendComplete()
        {
            KeyValuePair<TakeoffExporterNodeType, GAEBExportedDataItem> item = mDataStack.Peek();
            // Only nodes at most eight deep, counting the open node itself, produce output. Deeper
            // ones are collected but ignored, and EndNode mirrors this limit when popping bodies.
            if (mDataStack.Count <= 8)
            {
                switch (item.Key)
                {
                    case TakeoffExporterNodeType.eNodeType_Project:
                        break;
                    case TakeoffExporterNodeType.eNodeType_DataItem:
                        // The currency string replaces the symbol and label in both PrjInfo and
                        // AwardInfo; any path that AutoSelectSingleNode returns null for is left
                        // unchanged.
                        if (item.Value.Data.ContainsKey(TakeoffExporterNodeDataItem.eNodeDataItem_Currency))
                        {
                            //Set currency
                            string currencyString = item.Value.Data[TakeoffExporterNodeDataItem.eNodeDataItem_Currency].ToString();
                            XmlNode currNode = AutoSelectSingleNode(mXmlDoc.DocumentElement, "PrjInfo/Cur");
                            if (null != currNode)
                                currNode.InnerText = currencyString;
                            currNode = AutoSelectSingleNode(mXmlDoc.DocumentElement, "PrjInfo/CurLbl");
                            if (null != currNode)
                                currNode.InnerText = currencyString;

                            currNode = AutoSelectSingleNode(mXmlDoc.DocumentElement, "Award/AwardInfo/Cur");
                            if (null != currNode)
                                currNode.InnerText = currencyString;
                            currNode = AutoSelectSingleNode(mXmlDoc.DocumentElement, "Award/AwardInfo/CurLbl");
                            if (null != currNode)
                                currNode.InnerText = currencyString;
                        }
                        break;

                    case TakeoffExporterNodeType.eNodeType_Category:
                        // The returned nested BoQBody becomes the target for this category's
                        // children until its EndNode.
                        XmlElement categoryBodyEle = AddCategory(item.Value);
                        if (null != categoryBodyEle)
                            mBodies.Push(categoryBodyEle);
                        break;

                    case TakeoffExporterNodeType.eNodeType_TakeoffCommand:
                    case TakeoffExporterNodeType.eNodeType_TakeoffModelItem:
                        break;

                    case TakeoffExporterNodeType.eNodeType_None:
                    // Each of these node types becomes one Item in the current body's Itemlist.
                    case TakeoffExporterNodeType.eNodeType_Item:
                    case TakeoffExporterNodeType.eNodeType_TakeoffModelItemTotals:
                    case TakeoffExporterNodeType.eNodeType_TakeoffCountSummary:
                    case TakeoffExporterNodeType.eNodeType_TakeoffAreasSummary:
                        AddItem(item.Value);
                        break;

                    default:
                        break;
                }//switch (item.Key)
            }//if (mDataStack.Count <= 8)
        }

        public override void EndNode()
        {//Remove the Node
            // Pops the node opened by the matching BeginNode, so BeginNode and EndNode calls must
            // be balanced.
            KeyValuePair<TakeoffExporterNodeType, GAEBExportedDataItem> item = mDataStack.Pop();
            switch (item.Key)
            {
                // Only categories within eight levels pushed a body in DataSendComplete, so only they
                // pop one; popping for other nodes would unbalance mBodies.
                case TakeoffExporterNodeType.eNodeType_Category:
                    // After the pop, a Count below 8 means the category was at depth 8 or less,
                    // which are the same nodes DataSendComplete pushed a body for.
                    if (mDataStack.Count < 8)
                        mBodies.Pop();
                    break;
            }
        }


        //
        //Functions for creating parts of the xml
        //
        protected XmlElement CreateElement(XmlElement parent, string name)
        {
            // Elements are created in the GAEB namespace and appended as the parent's last child,
            // so sibling order equals call order.
            XmlElement ele = mXmlDoc.CreateElement(name, mNamespaceURI);
            parent.AppendChild(ele);
            return ele;
        }

        protected XmlElement CreateElement(XmlElement parent, string name, string value)
        {
            XmlElement ele = CreateElement(parent, name);
            XmlText text = mXmlDoc.CreateTextNode(value);
            ele.AppendChild(text);
            return ele;
        }

        /// <summary>
        /// Writes a BoQCtgy into the body on top of mBodies and returns its empty BoQBody; the
        /// caller pushes that body.
        /// </summary>
        protected XmlElement AddCategory(GAEBExportedDataItem item)
        {
            XmlElement body = mBodies.Peek();
            if (null == body)
                return null;

            //Category Element
            XmlElement ctyElement = CreateElement(body, "BoQCtgy");
            //And ID attribute
            XmlAttribute idAttr = mXmlDoc.CreateAttribute("ID");
            idAttr.Value = mID.ToString().PadLeft(8, '0');
            ctyElement.Attributes.Append(idAttr);
            mID++;//increase it for next usage

            string partRNoName = item.Name;
            // Names of the form "number - label" supply both parts: "12 - Walls" gives RNoPart 12
            // and label "Walls". Only the first hyphen splits.
            string[] strs = partRNoName.Split("-".ToCharArray(), 2);
            // Without a hyphen, RNoPart is the new category's position among the body's children,
            // not counting an Itemlist. For example, a body holding an Itemlist and two earlier
            // categories has four children once this one is appended, giving 3.
            int rNo = body.ChildNodes.Count;
            foreach(XmlNode itemListNode in body.ChildNodes)
            {
                if (itemListNode.Name == "Itemlist")
                {
                    rNo--;
                    break;
                }
            }
            if (strs.Length > 1)
            {
                partRNoName = strs[1].Trim();
                // If the prefix is not a number, TryParse sets rNo to 0, so "A - Walls" gives
                // RNoPart 0 and label "Walls".
                Int32.TryParse(strs[0].Trim(), out rNo);
            }

            // Uses the category index for attribute "RNoPart".
            // Uses the category name for LblTx
            XmlAttribute rnoPartAttr = mXmlDoc.CreateAttribute("RNoPart");
            rnoPartAttr.Value = rNo.ToString();
            ctyElement.Attributes.Append(rnoPartAttr);

            // The label goes into LblTx/p/span; it is the trimmed part after the hyphen when
            // present, and the whole name otherwise.
            XmlElement ele = CreateElement(ctyElement, "LblTx");
            XmlElement pp = CreateElement(ele, "p");
            CreateElement(pp, "span", partRNoName);

            //Return the BoQBody element for further item
            return CreateElement(ctyElement, "BoQBody");
        }

        /// <summary>
        /// Writes one Item with quantity, unit and description texts, reading values from the node
        /// on top of mDataStack. The node must carry Code and Description, plus either PerUnitQty
        /// with PerUnitUnits or Quantity with Units, because missing keys throw from the dictionary
        /// indexer.
        /// </summary>
        protected XmlElement AddItem(GAEBExportedDataItem gaebItem)
        {
            XmlElement body = mBodies.Peek();
            if (null == body)
                return null;

            //find the parent of Items
            XmlElement itemsElement = null;
            // All items in one body share a single Itemlist, which is created the first time an
            // item lands there.
            itemsElement = AutoSelectSingleNode(body, "Itemlist") as XmlElement;
            if (null == itemsElement)
            {
                itemsElement = CreateElement(body, "Itemlist");
            }

            //Item Element
            XmlElement itemElement = CreateElement(itemsElement, "Item");
            if (null != itemElement)
            {
                //And ID attribute
                XmlAttribute idAttr = mXmlDoc.CreateAttribute("ID");
                idAttr.Value = mID.ToString().PadLeft(8, '0');
                itemElement.Attributes.Append(idAttr);
                mID++;//increase it for next usage

                //Parse the data
                KeyValuePair<TakeoffExporterNodeType, GAEBExportedDataItem> item =
                    mDataStack.Peek();
                Dictionary<TakeoffExporterNodeDataItem, Object> data = item.Value.Data;

                // The default RNoPart is the item's 1-based position in the Itemlist, since the
                // item is already appended. A code like "05 - Concrete" instead gives 5 and
                // outline text "Concrete", and a non-numeric prefix gives 0.
                int rNo = itemsElement.ChildNodes.Count;
                string codeText = data[TakeoffExporterNodeDataItem.eNodeDataItem_Code].ToString();
                string[] strs = codeText.Split("-".ToCharArray(), 2);
                if (strs.Length > 1)
                {
                    Int32.TryParse(strs[0].Trim(), out rNo);
                    codeText = strs[1].Trim();
                }
                XmlAttribute rnoPartAttr = mXmlDoc.CreateAttribute("RNoPart");
                rnoPartAttr.Value = rNo.ToString();
                itemElement.Attributes.Append(rnoPartAttr);

                double itemQty = 0.0;
                string itemUnits = string.Empty;
                // A per-unit quantity, when sent, takes precedence over the plain quantity and
                // brings its own unit.
                if (data.ContainsKey(TakeoffExporterNodeDataItem.eNodeDataItem_PerUnitQty))
                {
                    // Values are turned to text and parsed back with the current culture, so they
                    // must be stored in a form that culture can read.
                    itemQty = Double.Parse(data[TakeoffExporterNodeDataItem.eNodeDataItem_PerUnitQty].ToString());
                    itemUnits = data[TakeoffExporterNodeDataItem.eNodeDataItem_PerUnitUnits].ToString();
                }
                else
                {
                    itemQty = Double.Parse(data[TakeoffExporterNodeDataItem.eNodeDataItem_Quantity].ToString());
                    itemUnits = data[TakeoffExporterNodeDataItem.eNodeDataItem_Units].ToString();
                }
                // Rounds to three decimals and rewrites with an invariant decimal point: 12.34567
                // gives "12.346" and 2.5 gives "2.5". The same text goes into both Qty and
                // PredQty.
                string itemQtyString = GetStandardDoubleString(itemQty.ToString("0.000"));
                CreateElement(itemElement, "Qty", itemQtyString);
                CreateElement(itemElement, "PredQty", itemQtyString);

                // Square and cubic units become a superscript suffix, as handled in
                // ConvertUnitString.
                itemUnits = ConvertUnitString(itemUnits);
                CreateElement(itemElement, "QU", itemUnits);

                // Subclass details go between QU and Description, so their place in the Item's
                // element order is fixed by this call position.
                AddItemDetails(itemElement, data);

                // The code text, without any numeric prefix, becomes the outline text, and the
                // Description value becomes the detail text.
                XmlElement descElement = CreateElement(itemElement, "Description");
                XmlElement cmpTxElement = CreateElement(descElement, "CompleteText");

                XmlElement outlineTxElement = CreateElement(cmpTxElement, "OutlineText");

                XmlElement outlTxElement = CreateElement(outlineTxElement, "OutlTxt");
                XmlElement txtOutlTxElement = CreateElement(outlTxElement, "TextOutlTxt");
                XmlElement pElement = CreateElement(txtOutlTxElement, "p");
                CreateElement(pElement, "span", codeText);

                XmlElement detailTxElement = CreateElement(cmpTxElement, "DetailTxt");
                XmlElement textElement = CreateElement(detailTxElement, "Text");
                pElement = CreateElement(textElement, "p");
                CreateElement(pElement, "span", data[TakeoffExporterNodeDataItem.eNodeDataItem_Description].ToString());
            }
            return itemElement;
        }

        /// <summary>
        /// Hook for subclasses to add elements to the item from the node's data; here it adds
        /// nothing and returns the item unchanged.
        /// </summary>
        protected virtual XmlElement AddItemDetails(XmlElement item, Dictionary<TakeoffExporterNodeDataItem, Object> gaebData)
        {

            return item;
        }


        /// <summary>
        /// Hook for subclasses to append elements to BoQInfo after the breakdown elements; it adds
        /// nothing here.
        /// </summary>
        protected virtual void GenerateUPComponentlements(XmlElement parent)
        {

        }

        /// <summary>
        /// Parses with the current culture and writes with the invariant one, so "12,346" under a
        /// comma-decimal culture becomes "12.346". Null or unparsable input yields "0".
        /// </summary>
        protected string GetStandardDoubleString(string strDouble)
        {
            double dFmt = 0.0;

            if (strDouble != null)
            {
                try
                {
                    dFmt = Double.Parse(strDouble, NumberStyles.Float);
                }
                catch (FormatException /*formatExc*/)
                {
                }
            }

            return dFmt.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Copies every BoQBkdn element found directly under the root of GaebBoQBkdn.xml, in the
        /// application's startup folder, into BoQInfo. The built-in set is used when the file is
        /// missing, cannot be parsed, or holds no such element.
        /// </summary>
        private void GenerateBoQBkdnElements(XmlElement parent)
        {
            bool isSuccess = false;

            //AQT-400 - Add BoQBkdn element in GaebBoQBkdn.xml
            string xmlFileName = Path.Combine(Application.StartupPath, "GaebBoQBkdn.xml");
            if (File.Exists(xmlFileName))
            {
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, external references in the file, such as a DTD, are not
                // fetched.
                xmlDoc.XmlResolver = null;
                try
                {
                    xmlDoc.Load(xmlFileName);
                    XmlElement root = xmlDoc.DocumentElement;

                    foreach (XmlNode category in root.ChildNodes)
                    {
                        XmlElement ele = category as XmlElement;
                        if (null != ele)
                        {
                            if ("BoQBkdn" == ele.Name)
                            {
                                //import this Node to target doc
                                parent.AppendChild(parent.OwnerDocument.ImportNode(ele, true));
                                isSuccess = true;
                            }
                        }
                    }

                }
                catch (XmlException)
                {
                }
            }

            if(!isSuccess)
                GenerateDefaultBoQBkdnElements(parent);
        }

        /// <summary>
        /// Writes seven fixed BoQBkdn entries: one Lot and four BoQLevel entries of length 2, an
        /// Item of length 4, and an Index of length 2. The Item and Index entries carry no label.
        /// </summary>
        private void GenerateDefaultBoQBkdnElements(XmlElement parent)
        {
            //Building Part enity type

            XmlElement ele1 = CreateElement(parent, "BoQBkdn");
            CreateElement(ele1, "Type", "Lot");
            CreateElement(ele1, "LblBoQBkdn", "Building Part Type");
            CreateElement(ele1, "Length", "2");


            //Level/Story
            XmlElement ele2 = CreateElement(parent, "BoQBkdn");
            CreateElement(ele2, "Type", "BoQLevel");
            CreateElement(ele2, "LblBoQBkdn", "Story");
            CreateElement(ele2, "Length", "2");

            //Level/Story Type
            XmlElement ele3 = CreateElement(parent, "BoQBkdn");
            CreateElement(ele3, "Type", "BoQLevel");
            CreateElement(ele3, "LblBoQBkdn", "Style");
            CreateElement(ele3, "Length", "2");

            //BuildingPart level
            XmlElement ele4 = CreateElement(parent, "BoQBkdn");
            CreateElement(ele4, "Type", "BoQLevel");
            CreateElement(ele4, "LblBoQBkdn", "Building Part");
            CreateElement(ele4, "Length", "2");

            //Subarea level
            XmlElement ele5 = CreateElement(parent, "BoQBkdn");
            CreateElement(ele5, "Type", "BoQLevel");
            CreateElement(ele5, "LblBoQBkdn", "Sub Area");
            CreateElement(ele5, "Length", "2");

            //Category
            XmlElement ele6 = CreateElement(parent, "BoQBkdn");
            CreateElement(ele6, "Type", "Item");
            CreateElement(ele6, "Length", "4");

            //Index
            XmlElement ele7 = CreateElement(parent, "BoQBkdn");
            CreateElement(ele7, "Type", "Index");
            CreateElement(ele7, "Length", "2");
        }

        /// <summary>
        /// Trim removes any of the listed characters from both ends, not the literal prefix: "sq.
        /// ft" becomes "ft²" and "cubic m" becomes "m³". Other units pass through unchanged, and
        /// null stays null.
        /// </summary>
        private string ConvertUnitString(string units)
        {
            if (units == null)
                return null;
            if (units.Contains("sq. "))
                return units.Trim("sq. ".ToCharArray()) + "²";
            if (units.Contains("cubic "))
                return units.Trim("cubic ".ToCharArray()) + "³";
            return units;
        }
    }
}
