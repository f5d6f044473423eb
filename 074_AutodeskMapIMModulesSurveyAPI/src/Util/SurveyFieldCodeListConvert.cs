/*
 * Converts survey field code lists to and from an XML document: ExportToXml walks each list, its
 * field codes and each code's point distributions, writing one nested element per object, while
 * ImportFromXml reads the same element names back into new objects created through the database
 * connection. Both directions validate the document against an XSD schema that GetSchema loads
 * from an embedded assembly resource, and both turn the first validation event into an exception.
 * Doubles use an empty string to stand for double.MinValue, and booleans are written as "true" or
 * "false". Import stores its connection in an instance field before any helper runs, because every
 * import helper creates its objects through that field.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Survey.API.DataLayer;

using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Properties;

   namespace Autodesk.Map.IM.Modules.Survey.API.Util
   {
       /// <summary>
       /// Holds no state between calls except the connection set by ImportFromXml, so one instance
       /// can export without ever importing.
       /// </summary>
       public class SurveyFieldCodeListConvert
        {
           #region private Members
           // DataLayer Object
           private TBConnection connection;
           #region XMLTAGS
           /// <summary>
           /// These tag names are shared by the export and import paths, so renaming one changes
           /// both the files written and the files accepted, and each name must still match the
           /// embedded schema or validation fails.
           /// </summary>
           private const string VERSION = "Version";
           private const string FIELDCODELISTS = "FieldCodeLists";
           private const string FIELDCODELIST = "FieldCodeList";
           private const string NAME = "Name";
           private const string DESCRIPTION = "Description";
           private const string FIELDCODES = "FieldCodes";
           private const string FIELDCODE = "FieldCode";
           private const string CODE = "Code";
           private const string FCLASSNAME = "FCClassName";
           private const string DOCPLACEHOLDER = "DocPlaceholder";
           /// <summary>
           /// The Ips* tags go with IdenticalPointSearch and the Eps* tags go with
           /// ExistingPointSearch, each as an identifier flag, a position flag and a tolerance.
           /// </summary>
           private const string IDENTICALPOINTSEARCH = "IdenticalPointSearch";
           private const string IPSIDENTIFIER = "IpsIdentifier";
           private const string IPSPOSITION = "IpsPosition";
           private const string IPSTOLERANCE = "IpsTolerance";
           private const string EXISTINGPOINTSEARCH = "ExistingPointSearch";
           private const string EPSIDENTIFIER = "EpsIdentifier";
           private const string EPSPOSITION = "EpsPosition";
           private const string EPSTOLERANCE = "EpsTolerance";
           private const string TOLERANCES = "Tolerances";
           private const string NORELIABILITYREQUIRED = "NoReliabilityRequired";
           private const string POINTDISTRS = "PointDistrs";
           private const string POINTDISTR = "PointDistr";
           private const string RULENAME = "RuleName";
           private const string USEIDENTIFIER = "UseIdentifier";
           private const string UPDATEPOS = "UpdatePos";
           /// <summary>
           /// AttributeName1..10 and AttributeValue1..10 form ten numbered name/value pairs on a
           /// point distribution. Both directions handle them as a chain that stops at the first
           /// missing pair.
           /// </summary>
           private const string ATTRIBUTENAME1 = "AttributeName1";
           private const string ATTRIBUTENAME2 = "AttributeName2";
           private const string ATTRIBUTENAME3 = "AttributeName3";
           private const string ATTRIBUTENAME4 = "AttributeName4";
           private const string ATTRIBUTENAME5 = "AttributeName5";
           private const string ATTRIBUTENAME6 = "AttributeName6";
           private const string ATTRIBUTENAME7 = "AttributeName7";
           private const string ATTRIBUTENAME8 = "AttributeName8";
           private const string ATTRIBUTENAME9 = "AttributeName9";
           private const string ATTRIBUTENAME10 = "AttributeName10";
           private const string ATTRIBUTEVALUE1 = "AttributeValue1";
           private const string ATTRIBUTEVALUE2 = "AttributeValue2";
           private const string ATTRIBUTEVALUE3 = "AttributeValue3";
           private const string ATTRIBUTEVALUE4 = "AttributeValue4";
           private const string ATTRIBUTEVALUE5 = "AttributeValue5";
           private const string ATTRIBUTEVALUE6 = "AttributeValue6";
           private const string ATTRIBUTEVALUE7 = "AttributeValue7";
           private const string ATTRIBUTEVALUE8 = "AttributeValue8";
           private const string ATTRIBUTEVALUE9 = "AttributeValue9";
           private const string ATTRIBUTEVALUE10 = "AttributeValue10";
           #endregion XMLTAGS
           #endregion private Members

           #region public Methods
           /// <summary>
           /// Convert a collection of objects of DataLayer.SurveyFieldCodeList to an XmlDocument.
           /// </summary>
           /// <param name="surFieldCodeLists">The fieldCodeLists which should be exported.
           /// Must not be null and must have at least one element.</param>
           /// <returns>An XmlDocument with surveyFieldCodeLists inside.</returns>
           public XmlDocument ExportToXml(SurveyFieldCodeList[] surFieldCodeLists)
           {

               // A null array is rejected before any XML is built.
               if (surFieldCodeLists == null)
               {
                   throw new ArgumentNullException("surFieldCodeLists");
               }
               // An empty array is also rejected, so a successful export always holds at least one
               // FieldCodeList element.
               if (surFieldCodeLists.Length == 0)
               {
                   throw new ArgumentException(Resources.CollectionContainsNoItems, "surFieldCodeLists");
               }

               //  Create new XMl document
               XmlDocument xmlDocFieldCodeLists = new XmlDocument();
               // The document is encoded as UTF-8 and has no standalone attribute.
               XmlDeclaration xmldecl = xmlDocFieldCodeLists.CreateXmlDeclaration("1.0", "utf-8", null);
               // DocumentElement is still null here, so InsertBefore with a null reference node
               // appends the declaration, which makes it the first child, ahead of the root
               // element added next.
               xmlDocFieldCodeLists.InsertBefore(xmldecl, xmlDocFieldCodeLists.DocumentElement);

               // Generate the elements recursively.
               XmlElement xmlFieldcodeLists = xmlDocFieldCodeLists.CreateElement(FIELDCODELISTS);
               // FieldCodeLists is the single root element, and every list is appended under it.
               xmlDocFieldCodeLists.AppendChild(xmlFieldcodeLists);

               // ImportFromXml selects lists only under a root whose Version is exactly "1.0.0",
               // so this value and the import query have to change together.
               xmlFieldcodeLists.SetAttribute(VERSION, "1.0.0");

               // Lists are written in array order, and import reads them back in document order,
               // so the order survives a round trip.
               foreach (SurveyFieldCodeList surFieldCodeList in surFieldCodeLists)
               {
                   // Each call builds the whole subtree for one list, including all of its field
                   // codes and their point distributions.
                   addFieldCodeListNode(xmlFieldcodeLists, surFieldCodeList);
               }

               //Validate the created XML.
               xmlDocFieldCodeLists.Schemas.Add(GetSchema());
               // Validation runs only after the tree is complete. ExportValidationHandler throws
               // on the first validation event, so a document that breaks the schema is never
               // returned to the caller.
               xmlDocFieldCodeLists.Validate(ExportValidationHandler);

               // The caller owns the returned document. It still carries the schema added to its
               // Schemas collection above.
               return xmlDocFieldCodeLists;
           }

           /// <summary>
           /// Convert an XmlDocument to a collection of objects of Autodesk.Map.IM.Modules.Survey.API.DataLayer.SurveyFieldCodeList.
           /// </summary>
           /// <param name="xmlDocFieldCodeLists">XmlDocument has to contain the FieldCodeLists information. The XmlDocument has to adhere to the  schema definition.</param>
           /// <param name="connection">The connection used to create the objects, must not be null.</param>
           /// <returns>A collection of objects of Survey.API.DataLayer.SurveyFieldCodeList</returns>
           public SurveyFieldCodeList[] ImportFromXml(XmlDocument xmlDocFieldCodeLists, TBConnection connection)
           {
               // Check parameters
               if (xmlDocFieldCodeLists == null)
               {
                   // A null document fails before the connection is checked or stored.
                   throw new ArgumentNullException("xmlDocFieldCodeLists");
               }
               // Only a document with no nodes at all is caught here. Any other shape is left to
               // the schema validation below.
               if (!xmlDocFieldCodeLists.HasChildNodes)
               {
                   throw new ArgumentException(Resources.XMLDocumentEmpty, "xmlDocFieldCodeLists");
               }
               if (connection == null)
               {
                   // The connection is checked last, so a bad document is reported first when both
                   // arguments are wrong.
                   throw new ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);
               }

               // Stored in the instance field because importFieldCodeListNode, importFieldCodeNode
               // and importPointDistrNode all create their objects with it. The field is not
               // cleared afterwards, and two imports running at once on one instance would share
               // it.
               this.connection = connection;


               // The schema is added to the caller's own document, so the document keeps it after
               // this call returns.
               xmlDocFieldCodeLists.Schemas.Add(GetSchema());
               // ImportValidationHandler throws on the first validation event, so a document that
               // fails the schema produces no objects at all.
               xmlDocFieldCodeLists.Validate(ImportValidationHandler);


               // Get all CodeLists from xml document.
               XmlNodeList xmlFieldCodeLists = xmlDocFieldCodeLists.SelectNodes("//" + FIELDCODELISTS + "[@" + VERSION + "='1.0.0']/" + FIELDCODELIST);

               // Each helper call appends one list to this collection. A list is added only after
               // all of its field codes have been read.
               List<SurveyFieldCodeList> surFieldCodeLists = new List<SurveyFieldCodeList>();

               foreach (XmlNode xmlFieldCodeList in xmlFieldCodeLists)
               {
                   // An exception in any list, field code or point distribution aborts the whole
                   // import, and lists already read are not returned.
                   importFieldCodeListNode(xmlFieldCodeList, surFieldCodeLists);
               }

               // The result may be empty, unlike the export input, which must have at least one
               // element.
               return surFieldCodeLists.ToArray();
           }
           #endregion

           #region private Help-Methods

           /// <summary>
           /// Add a DataLayer.SurveyFieldCodeList to an xmlDocument
           /// </summary>
           /// <param name="xmlFieldcodeLists">xmlNode where the fieldCodeList should be appended</param>
           /// <param name="surFieldCodeList">SurveyFieldCodeList which should be externalized</param>
           private void addFieldCodeListNode(XmlNode xmlFieldcodeLists, SurveyFieldCodeList surFieldCodeList)
           {
               // New elements are created from the owner document of the parent node, because
               // elements can only be appended to nodes in the document that created them.
               XmlDocument xmlDoc = xmlFieldcodeLists.OwnerDocument;

               // The FieldCodeList element is appended before its children are filled in.
               // Appending first or last gives the same tree, because XmlDocument is built in
               // memory.
               XmlElement xmlFieldcodeList = xmlDoc.CreateElement(FIELDCODELIST);
               xmlFieldcodeLists.AppendChild(xmlFieldcodeList);

               // Name, Description and FieldCodes are appended in this order. The finished
               // document is validated afterwards, so this is the order the schema check sees.
               XmlElement xmlFieldcodeListName = xmlDoc.CreateElement(NAME);
               xmlFieldcodeList.AppendChild(xmlFieldcodeListName);
               // Setting InnerText escapes markup characters, so a name containing "<" or "&" is
               // stored as text and not parsed as XML.
               xmlFieldcodeListName.InnerText = surFieldCodeList.Name;

               XmlElement xmlFieldcodeListDescription = xmlDoc.CreateElement(DESCRIPTION);
               xmlFieldcodeList.AppendChild(xmlFieldcodeListDescription);
               // The description is written as plain text, like the name.
               xmlFieldcodeListDescription.InnerText = surFieldCodeList.Description;

               // FieldCodes is written even when the list has no field codes, which gives an empty
               // element that import reads as zero codes.
               XmlElement xmlFieldcodes = xmlDoc.CreateElement(FIELDCODES);
               xmlFieldcodeList.AppendChild(xmlFieldcodes);
               foreach (SurveyFieldCode surFieldCode in surFieldCodeList.SurveyFieldCodes)
               {
                   // Each field code adds one FieldCode element under FieldCodes, in the order the
                   // collection enumerates them.
                   addFieldCodeNode(xmlFieldcodes, surFieldCode);
               }
           }

           /// <summary>
           /// Add a DataLayer.SurveyFieldCode to an xmlDocument
           /// </summary>
           /// <param name="xmlFieldcodes">xmlNode where the fieldCode should be appended</param>
           /// <param name="surFieldCode">DataLayer.SurveyFieldCode which should be externalized</param>
           private void addFieldCodeNode(XmlNode xmlFieldcodes, SurveyFieldCode surFieldCode)
           {
               // Builds one FieldCode element. Its child elements are appended in a fixed order,
               // and each child holds one property of the field code as text.
               XmlDocument xmlDoc = xmlFieldcodes.OwnerDocument;

               XmlElement xmlFieldcode = xmlDoc.CreateElement(FIELDCODE);
               xmlFieldcodes.AppendChild(xmlFieldcode);

               // The same local variable is reused for every child element. Each child is appended
               // before the variable is pointed at the next new element, so no element is lost.
               XmlElement xmlName = xmlDoc.CreateElement(CODE);
               xmlFieldcode.AppendChild(xmlName);
               xmlName.InnerText = surFieldCode.FieldCode;

               xmlName = xmlDoc.CreateElement(FCLASSNAME);
               xmlFieldcode.AppendChild(xmlName);
               // FeatureClassName is written as given. On import an empty FCClassName leaves
               // FeatureClassName at whatever SurveyFieldCode.Create set.
               xmlName.InnerText = surFieldCode.FeatureClassName;

               xmlName = xmlDoc.CreateElement(DOCPLACEHOLDER);
               xmlFieldcode.AppendChild(xmlName);
               xmlName.InnerText = surFieldCode.DocumentPlaceholder;

               xmlName = xmlDoc.CreateElement(IDENTICALPOINTSEARCH);
               xmlFieldcode.AppendChild(xmlName);
               // Booleans go through ConvertToString(bool), which writes lowercase "true" or
               // "false". ConvertToBool on import accepts these.
               xmlName.InnerText = ConvertToString(surFieldCode.IdenticalPointSearch);

               xmlName = xmlDoc.CreateElement(IPSIDENTIFIER);
               xmlFieldcode.AppendChild(xmlName);
               xmlName.InnerText = ConvertToString(surFieldCode.IdenticalPointSearchIdentifier);

               xmlName = xmlDoc.CreateElement(IPSPOSITION);
               xmlFieldcode.AppendChild(xmlName);
               xmlName.InnerText = ConvertToString(surFieldCode.IdenticalPointSearchPosition);

               xmlName = xmlDoc.CreateElement(IPSTOLERANCE);
               xmlFieldcode.AppendChild(xmlName);
               // A tolerance equal to double.MinValue is written as an empty element, and
               // ConvertToDouble turns the empty text back into double.MinValue. For example, 0.05
               // is written as "0.05", while an unset tolerance is written as "".
               xmlName.InnerText = ConvertToString(surFieldCode.IdenticalPointSearchTolerance);

               xmlName = xmlDoc.CreateElement(EXISTINGPOINTSEARCH);
               xmlFieldcode.AppendChild(xmlName);
               xmlName.InnerText = ConvertToString(surFieldCode.ExistingPointSearch);

               xmlName = xmlDoc.CreateElement(EPSIDENTIFIER);
               xmlFieldcode.AppendChild(xmlName);
               xmlName.InnerText = ConvertToString(surFieldCode.ExistingPointSearchIdentifier);

               xmlName = xmlDoc.CreateElement(EPSPOSITION);
               xmlFieldcode.AppendChild(xmlName);
               xmlName.InnerText = ConvertToString(surFieldCode.ExistingPointSearchPosition);

               xmlName = xmlDoc.CreateElement(EPSTOLERANCE);
               xmlFieldcode.AppendChild(xmlName);
               // The existing-point tolerance uses the same empty-string convention for
               // double.MinValue as the identical-point tolerance.
               xmlName.InnerText = ConvertToString(surFieldCode.ExistingPointSearchTolerance);

               xmlName = xmlDoc.CreateElement(TOLERANCES);
               xmlFieldcode.AppendChild(xmlName);
               // Tolerances is a string property, so it is copied as raw text with no number
               // conversion.
               xmlName.InnerText = surFieldCode.Tolerances;

               xmlName = xmlDoc.CreateElement(NORELIABILITYREQUIRED);
               xmlFieldcode.AppendChild(xmlName);
               // NoReliabilityRequired is always written on export, but import treats the element
               // as optional.
               xmlName.InnerText = ConvertToString(surFieldCode.NoReliabilityRequired);

               // PointDistrs is written even when empty. Import requires the element but accepts
               // zero PointDistr children.
               XmlElement xmlPointDistrs = xmlDoc.CreateElement(POINTDISTRS);
               xmlFieldcode.AppendChild(xmlPointDistrs);
               foreach (SurveyPointDistribution pointDistribution in surFieldCode.SurveyPointDistributions)
               {
                   // Each point distribution adds one PointDistr element, in collection order.
                   addPointDistrNode(xmlPointDistrs, pointDistribution);
               }
           }

           /// <summary>
           /// Add a DataLayer.SurveyPointDistribution to an xmlDocument
           /// </summary>
           /// <param name="xmlPointDistrs">xmlNode where the pointDistribution should be appended</param>
           /// <param name="surPointDistribution">DataLayer.SurveyPointDistribution which should be externalized</param>
           private void addPointDistrNode(XmlNode xmlPointDistrs, SurveyPointDistribution surPointDistribution)
           {
               // Builds one PointDistr element: five fixed children, then up to ten attribute
               // name/value pairs.
               XmlDocument xmlDoc = xmlPointDistrs.OwnerDocument;

               XmlElement xmlPointDistr = xmlDoc.CreateElement(POINTDISTR);
               xmlPointDistrs.AppendChild(xmlPointDistr);

               XmlElement xmlName = xmlDoc.CreateElement(RULENAME);
               xmlPointDistr.AppendChild(xmlName);
               xmlName.InnerText = surPointDistribution.RuleName;

               xmlName = xmlDoc.CreateElement(FCLASSNAME);
               xmlPointDistr.AppendChild(xmlName);
               // The same FCClassName and DocPlaceholder tag names are reused here at the
               // PointDistr level. Import looks them up relative to the current node, so they do
               // not clash with the FieldCode-level elements.
               xmlName.InnerText = surPointDistribution.FeatureClassName;

               xmlName = xmlDoc.CreateElement(DOCPLACEHOLDER);
               xmlPointDistr.AppendChild(xmlName);
               xmlName.InnerText = surPointDistribution.DocumentPlaceholder;

               xmlName = xmlDoc.CreateElement(USEIDENTIFIER);
               xmlPointDistr.AppendChild(xmlName);
               xmlName.InnerText = ConvertToString(surPointDistribution.UseIdentifier);

               xmlName = xmlDoc.CreateElement(UPDATEPOS);
               xmlPointDistr.AppendChild(xmlName);
               // The UpdateCoordinate property is written under the UpdatePos tag, and import maps
               // it back the same way.
               xmlName.InnerText = ConvertToString(surPointDistribution.UpdateCoordinate);

               // The pairs are written as a chain. Pair k is written only if AttributeName1
               // through AttributeNamek are all non-null. For example, with names 1, 2 and 4 set
               // and name 3 null, only pairs 1 and 2 are written, and pair 4 is dropped.
               if (surPointDistribution.AttributeName1 != null)
               {
                   xmlName = xmlDoc.CreateElement(ATTRIBUTENAME1);
                   xmlPointDistr.AppendChild(xmlName);
                   xmlName.InnerText = Convert.ToString(surPointDistribution.AttributeName1);
                   xmlName = xmlDoc.CreateElement(ATTRIBUTEVALUE1);
                   xmlPointDistr.AppendChild(xmlName);
                   // The value is written together with its name whenever the name is non-null,
                   // even if the value is empty. This keeps the two elements of a pair together,
                   // which import needs.
                   xmlName.InnerText = Convert.ToString(surPointDistribution.AttributeValue1);

                   // Each nested level repeats the same three steps for the next index: check the
                   // name, write the name, write the value.
                   if (surPointDistribution.AttributeName2 != null)
                   {
                       xmlName = xmlDoc.CreateElement(ATTRIBUTENAME2);
                       xmlPointDistr.AppendChild(xmlName);
                       xmlName.InnerText = Convert.ToString(surPointDistribution.AttributeName2);
                       xmlName = xmlDoc.CreateElement(ATTRIBUTEVALUE2);
                       xmlPointDistr.AppendChild(xmlName);
                       xmlName.InnerText = Convert.ToString(surPointDistribution.AttributeValue2);

                       if (surPointDistribution.AttributeName3 != null)
                       {
                           xmlName = xmlDoc.CreateElement(ATTRIBUTENAME3);
                           xmlPointDistr.AppendChild(xmlName);
                           xmlName.InnerText = Convert.ToString(surPointDistribution.AttributeName3);
                           xmlName = xmlDoc.CreateElement(ATTRIBUTEVALUE3);
                           xmlPointDistr.AppendChild(xmlName);
                           xmlName.InnerText = Convert.ToString(surPointDistribution.AttributeValue3);

                           if (surPointDistribution.AttributeName4 != null)
                           {
                               xmlName = xmlDoc.CreateElement(ATTRIBUTENAME4);
                               xmlPointDistr.AppendChild(xmlName);
                               xmlName.InnerText = Convert.ToString(surPointDistribution.AttributeName4);
                               xmlName = xmlDoc.CreateElement(ATTRIBUTEVALUE4);
                               xmlPointDistr.AppendChild(xmlName);
                               xmlName.InnerText = Convert.ToString(surPointDistribution.AttributeValue4);

                               if (surPointDistribution.AttributeName5 != null)
                               {
                                   xmlName = xmlDoc.CreateElement(ATTRIBUTENAME5);
                                   xmlPointDistr.AppendChild(xmlName);
                                   xmlName.InnerText = Convert.ToString(surPointDistribution.AttributeName5);
                                   xmlName = xmlDoc.CreateElement(ATTRIBUTEVALUE5);
                                   xmlPointDistr.AppendChild(xmlName);
                                   xmlName.InnerText = Convert.ToString(surPointDistribution.AttributeValue5);

                                   if (surPointDistribution.AttributeName6 != null)
                                   {
                                       xmlName = xmlDoc.CreateElement(ATTRIBUTENAME6);
                                       xmlPointDistr.AppendChild(xmlName);
                                       xmlName.InnerText = Convert.ToString(surPointDistribution.AttributeName6);
                                       xmlName = xmlDoc.CreateElement(ATTRIBUTEVALUE6);
                                       xmlPointDistr.AppendChild(xmlName);
                                       xmlName.InnerText = Convert.ToString(surPointDistribution.AttributeValue6);

                                       if (surPointDistribution.AttributeName7 != null)
                                       {
                                           xmlName = xmlDoc.CreateElement(ATTRIBUTENAME7);
                                           xmlPointDistr.AppendChild(xmlName);
                                           xmlName.InnerText = Convert.ToString(surPointDistribution.AttributeName7);
                                           xmlName = xmlDoc.CreateElement(ATTRIBUTEVALUE7);
                                           xmlPointDistr.AppendChild(xmlName);
                                           xmlName.InnerText = Convert.ToString(surPointDistribution.AttributeValue7);

                                           if (surPointDistribution.AttributeName8 != null)
                                           {
                                               xmlName = xmlDoc.CreateElement(ATTRIBUTENAME8);
                                               xmlPointDistr.AppendChild(xmlName);
                                               xmlName.InnerText = Convert.ToString(surPointDistribution.AttributeName8);
                                               xmlName = xmlDoc.CreateElement(ATTRIBUTEVALUE8);
                                               xmlPointDistr.AppendChild(xmlName);
                                               xmlName.InnerText = Convert.ToString(surPointDistribution.AttributeValue8);

                                               if (surPointDistribution.AttributeName9 != null)
                                               {
                                                   xmlName = xmlDoc.CreateElement(ATTRIBUTENAME9);
                                                   xmlPointDistr.AppendChild(xmlName);
                                                   xmlName.InnerText = Convert.ToString(surPointDistribution.AttributeName9);
                                                   xmlName = xmlDoc.CreateElement(ATTRIBUTEVALUE9);
                                                   xmlPointDistr.AppendChild(xmlName);
                                                   xmlName.InnerText = Convert.ToString(surPointDistribution.AttributeValue9);

                                                   // The tenth pair ends the chain. Properties beyond
                                                   // AttributeName10 do not exist on this path.
                                                   if (surPointDistribution.AttributeName10 != null)
                                                   {
                                                       xmlName = xmlDoc.CreateElement(ATTRIBUTENAME10);
                                                       xmlPointDistr.AppendChild(xmlName);
                                                       xmlName.InnerText = Convert.ToString(surPointDistribution.AttributeName10);
                                                       xmlName = xmlDoc.CreateElement(ATTRIBUTEVALUE10);
                                                       xmlPointDistr.AppendChild(xmlName);
                                                       xmlName.InnerText = Convert.ToString(surPointDistribution.AttributeValue10);
                                                   }
                                               }
                                           }
                                       }
                                   }
                               }
                           }
                       }
                   }
               }
           }

           /// <summary>
           /// Import a DataLayer.SurveyFieldCodeList from an xmlNode
           /// </summary>
           /// <param name="xmlFieldCodeList">xmlNode with the input informations</param>
           /// <param name="surFieldCodeLists">List where the externalized SurveyFieldCodeList should be added</param>
           private void importFieldCodeListNode(XmlNode xmlFieldCodeList, List<SurveyFieldCodeList> surFieldCodeLists)
           {
               // A new list is created through the connection stored by ImportFromXml before any
               // child node is read, so a missing element aborts after Create has already run.
               SurveyFieldCodeList surFieldCodeList = SurveyFieldCodeList.Create(connection);

               // SelectSingleNode with a bare name matches only a direct child, so elements with
               // the same name deeper in the tree are not picked up by mistake.
               XmlNode xmlName = xmlFieldCodeList.SelectSingleNode(NAME);
               if (xmlName == null)
               {
                   // NotFoundXmlNodeException names the missing element by its path inside the
                   // file, here "FieldCodeList.Name".
                   throw new NotFoundXmlNodeException("FieldCodeList.Name", Resources.FieldCodeImportfile);
               }
               // An empty Name is accepted here. Only the field Code is checked for empty text.
               surFieldCodeList.Name = xmlName.InnerText;

               XmlNode xmlDescription = xmlFieldCodeList.SelectSingleNode(DESCRIPTION);
               if (xmlDescription == null)
               {
                   throw new NotFoundXmlNodeException("FieldCodeList.Description", Resources.FieldCodeImportfile);
               }
               surFieldCodeList.Description = xmlDescription.InnerText;

               // FieldCodes must exist, but it may be empty, which gives a list with no codes.
               XmlNode xmlFieldCodes = xmlFieldCodeList.SelectSingleNode(FIELDCODES);
               if (xmlFieldCodes == null)
               {
                   throw new NotFoundXmlNodeException("FieldCodeList.FieldCodes", Resources.FieldCodeImportfile);
               }
               // Only FieldCode elements directly under FieldCodes are read, in document order.
               XmlNodeList xmlFieldCodeLists = xmlFieldCodes.SelectNodes(FIELDCODE);
               foreach (XmlNode xmlFieldCode in xmlFieldCodeLists)
               {
                   importFieldCodeNode(xmlFieldCode, surFieldCodeList);
               }

               // The list is added only after all of its codes have been read, so a failing code
               // never leaves a half-filled list in the result.
               surFieldCodeLists.Add(surFieldCodeList);
           }

           /// <summary>
           /// Import a DataLayer.SurveyFieldCode from an xmlNode
           /// </summary>
           /// <param name="xmlFieldCode">xmlNode with the input informations</param>
           /// <param name="surFieldCodeList">SurveyFieldCodeList where the externalized SurveyFieldCode should be added</param>
           private void importFieldCodeNode(XmlNode xmlFieldCode, SurveyFieldCodeList surFieldCodeList)
           {
               // Reads one FieldCode element. Every child except NoReliabilityRequired is
               // required, and a missing one throws NotFoundXmlNodeException named
               // "FieldCode.<tag>".
               SurveyFieldCode surFieldCode = SurveyFieldCode.Create(connection);

               XmlNode xmlName = xmlFieldCode.SelectSingleNode(CODE);
               if (xmlName == null)
               {
                   throw new NotFoundXmlNodeException("FieldCode.Code", Resources.FieldCodeImportfile);
               }
               // Code is the only field-code text that must not be empty. It throws
               // EmptyRequiredXmlNodeException, which is separate from the missing-element case
               // above.
               if (xmlName.InnerText == string.Empty)
               {
                   throw new EmptyRequiredXmlNodeException("FieldCode.Code", Resources.FieldCodeImportfile);
               }
               surFieldCode.FieldCode = xmlName.InnerText;

               xmlName = xmlFieldCode.SelectSingleNode(FCLASSNAME);
               if (xmlName == null)
               {
                   throw new NotFoundXmlNodeException("FieldCode.FCClassName", Resources.FieldCodeImportfile);
               }
               // An empty FCClassName is skipped, so FeatureClassName keeps the value
               // SurveyFieldCode.Create gave it. Any non-empty text is copied as given.
               if (xmlName.InnerText != string.Empty)
               {
                   surFieldCode.FeatureClassName = xmlName.InnerText;
               }

               xmlName = xmlFieldCode.SelectSingleNode(DOCPLACEHOLDER);
               if (xmlName == null)
               {
                   throw new NotFoundXmlNodeException("FieldCode.DocPlaceholder", Resources.FieldCodeImportfile);
               }
               // The document placeholder may be empty. The text is copied without any check.
               surFieldCode.DocumentPlaceholder = xmlName.InnerText;

               xmlName = xmlFieldCode.SelectSingleNode(IDENTICALPOINTSEARCH);
               if (xmlName == null)
               {
                   throw new NotFoundXmlNodeException("FieldCode.IdenticalPointSearch", Resources.FieldCodeImportfile);
               }
               // ConvertToBool uses Convert.ToBoolean, so text such as "1" or "yes" throws
               // FormatException rather than a NotFound or Empty exception.
               surFieldCode.IdenticalPointSearch = ConvertToBool(xmlName.InnerText);

               xmlName = xmlFieldCode.SelectSingleNode(IPSIDENTIFIER);
               if (xmlName == null)
               {
                   throw new NotFoundXmlNodeException("FieldCode.IpsIdentifier", Resources.FieldCodeImportfile);
               }
               surFieldCode.IdenticalPointSearchIdentifier = ConvertToBool(xmlName.InnerText);

               xmlName = xmlFieldCode.SelectSingleNode(IPSPOSITION);
               if (xmlName == null)
               {
                   throw new NotFoundXmlNodeException("FieldCode.IpsPosition", Resources.FieldCodeImportfile);
               }
               surFieldCode.IdenticalPointSearchPosition = ConvertToBool(xmlName.InnerText);

               xmlName = xmlFieldCode.SelectSingleNode(IPSTOLERANCE);
               if (xmlName == null)
               {
                   throw new NotFoundXmlNodeException("FieldCode.IpsTolerance", Resources.FieldCodeImportfile);
               }
               // An empty tolerance becomes double.MinValue, which round-trips with the export
               // side. Any other text is parsed with the invariant culture, so "0.5" means one
               // half.
               surFieldCode.IdenticalPointSearchTolerance = ConvertToDouble(xmlName.InnerText);

               xmlName = xmlFieldCode.SelectSingleNode(EXISTINGPOINTSEARCH);
               if (xmlName == null)
               {
                   throw new NotFoundXmlNodeException("FieldCode.ExistingPointSearch", Resources.FieldCodeImportfile);
               }
               surFieldCode.ExistingPointSearch = ConvertToBool(xmlName.InnerText);

               xmlName = xmlFieldCode.SelectSingleNode(EPSIDENTIFIER);
               if (xmlName == null)
               {
                   throw new NotFoundXmlNodeException("FieldCode.EpsIdentifier", Resources.FieldCodeImportfile);
               }
               surFieldCode.ExistingPointSearchIdentifier = ConvertToBool(xmlName.InnerText);

               xmlName = xmlFieldCode.SelectSingleNode(EPSPOSITION);
               if (xmlName == null)
               {
                   throw new NotFoundXmlNodeException("FieldCode.EpsPosition", Resources.FieldCodeImportfile);
               }
               surFieldCode.ExistingPointSearchPosition = ConvertToBool(xmlName.InnerText);

               xmlName = xmlFieldCode.SelectSingleNode(EPSTOLERANCE);
               if (xmlName == null)
               {
                   throw new NotFoundXmlNodeException("FieldCode.EpsTolerance", Resources.FieldCodeImportfile);
               }
               surFieldCode.ExistingPointSearchTolerance = ConvertToDouble(xmlName.InnerText);

               xmlName = xmlFieldCode.SelectSingleNode(TOLERANCES);
               if (xmlName == null)
               {
                   throw new NotFoundXmlNodeException("FieldCode.Tolerances", Resources.FieldCodeImportfile);
               }
               // Tolerances is copied as raw text, with no parsing, to match the export side.
               surFieldCode.Tolerances = xmlName.InnerText;

               // NoReliabilityRequired is optional. When it is absent the property keeps the value
               // SurveyFieldCode.Create gave it, so files without this element still import.
               xmlName = xmlFieldCode.SelectSingleNode(NORELIABILITYREQUIRED);
               if (xmlName != null)
               {
                   surFieldCode.NoReliabilityRequired = ConvertToBool(xmlName.InnerText);
               }

               // PointDistrs is required, but zero PointDistr children are allowed.
               XmlNode xmlPointDistrs = xmlFieldCode.SelectSingleNode(POINTDISTRS);
               if (xmlPointDistrs == null)
               {
                   throw new NotFoundXmlNodeException("FieldCode.PointDistrs", Resources.FieldCodeImportfile);
               }
               XmlNodeList xmlPointDistrLists = xmlPointDistrs.SelectNodes(POINTDISTR);
               foreach (XmlNode xmlPointDistrList in xmlPointDistrLists)
               {
                   // Each PointDistr node becomes one distribution, added to this field code in
                   // document order.
                   importPointDistrNode(xmlPointDistrList, surFieldCode);
               }

               // The code is added to the list only after all of its distributions have been read.
               surFieldCodeList.SurveyFieldCodes.Add(surFieldCode);
           }

           /// <summary>
           /// Import a DataLayer.SurveyPointDistribution from an xmlNode
           /// </summary>
           /// <param name="xmlPointDistr">xmlNode with the input informations</param>
           /// <param name="surFieldCode">SurveyFieldCode where the externalized SurveyPointDistribution should be added</param>
           private void importPointDistrNode(XmlNode xmlPointDistr, SurveyFieldCode surFieldCode)
           {
               // Reads one PointDistr element. The five fixed children are required, and the
               // attribute pairs are optional.
               SurveyPointDistribution surPointDistribution = SurveyPointDistribution.Create(connection);

               XmlNode xmlName = xmlPointDistr.SelectSingleNode(RULENAME);
               if (xmlName == null)
               {
                   throw new NotFoundXmlNodeException("PointDistr.RuleName", Resources.FieldCodeImportfile);
               }
               // An empty RuleName is accepted and copied as is.
               surPointDistribution.RuleName = xmlName.InnerText;

               xmlName = xmlPointDistr.SelectSingleNode(FCLASSNAME);
               if (xmlName == null)
               {
                   throw new NotFoundXmlNodeException("PointDistr.FCClassName", Resources.FieldCodeImportfile);
               }
               // Unlike the FieldCode level, an empty FCClassName here is copied, so
               // FeatureClassName becomes an empty string.
               surPointDistribution.FeatureClassName = xmlName.InnerText;

               xmlName = xmlPointDistr.SelectSingleNode(DOCPLACEHOLDER);
               if (xmlName == null)
               {
                   throw new NotFoundXmlNodeException("PointDistr.DocPlaceholder", Resources.FieldCodeImportfile);
               }
               surPointDistribution.DocumentPlaceholder = xmlName.InnerText;

               xmlName = xmlPointDistr.SelectSingleNode(USEIDENTIFIER);
               if (xmlName == null)
               {
                   throw new NotFoundXmlNodeException("PointDistr.UseIdentifier", Resources.FieldCodeImportfile);
               }
               // UseIdentifier and UpdatePos both go through ConvertToBool, so any text other than
               // a boolean word throws FormatException.
               surPointDistribution.UseIdentifier = ConvertToBool(xmlName.InnerText);

               xmlName = xmlPointDistr.SelectSingleNode(UPDATEPOS);
               if (xmlName == null)
               {
                   throw new NotFoundXmlNodeException("PointDistr.UpdatePos", Resources.FieldCodeImportfile);
               }
               surPointDistribution.UpdateCoordinate = ConvertToBool(xmlName.InnerText);

               // Both elements of a pair are looked up before either is used.
               XmlNode xmlAttName = xmlPointDistr.SelectSingleNode(ATTRIBUTENAME1);
               XmlNode xmlAttValue = xmlPointDistr.SelectSingleNode(ATTRIBUTEVALUE1);
               // Pair k is read only if pairs 1 through k-1 were all read and both elements of
               // pair k exist. For example, a file with pairs 1, 2 and 4 imports only 1 and 2. A
               // Name without its Value also ends the chain.
               if (xmlAttName != null && xmlAttValue != null)
               {
                   surPointDistribution.AttributeName1 = xmlAttName.InnerText;
                   surPointDistribution.AttributeValue1 = xmlAttValue.InnerText;

                   xmlAttName = xmlPointDistr.SelectSingleNode(ATTRIBUTENAME2);
                   xmlAttValue = xmlPointDistr.SelectSingleNode(ATTRIBUTEVALUE2);
                   // Each nested level repeats the same check for the next index, reusing the two
                   // lookup variables.
                   if (xmlAttName != null && xmlAttValue != null)
                   {
                       surPointDistribution.AttributeName2 = xmlAttName.InnerText;
                       surPointDistribution.AttributeValue2 = xmlAttValue.InnerText;

                       xmlAttName = xmlPointDistr.SelectSingleNode(ATTRIBUTENAME3);
                       xmlAttValue = xmlPointDistr.SelectSingleNode(ATTRIBUTEVALUE3);
                       if (xmlAttName != null && xmlAttValue != null)
                       {
                           surPointDistribution.AttributeName3 = xmlAttName.InnerText;
                           surPointDistribution.AttributeValue3 = xmlAttValue.InnerText;

                           xmlAttName = xmlPointDistr.SelectSingleNode(ATTRIBUTENAME4);
                           xmlAttValue = xmlPointDistr.SelectSingleNode(ATTRIBUTEVALUE4);
                           if (xmlAttName != null && xmlAttValue != null)
                           {
                               surPointDistribution.AttributeName4 = xmlAttName.InnerText;
                               surPointDistribution.AttributeValue4 = xmlAttValue.InnerText;

                               xmlAttName = xmlPointDistr.SelectSingleNode(ATTRIBUTENAME5);
                               xmlAttValue = xmlPointDistr.SelectSingleNode(ATTRIBUTEVALUE5);
                               if (xmlAttName != null && xmlAttValue != null)
                               {
                                   surPointDistribution.AttributeName5 = xmlAttName.InnerText;
                                   surPointDistribution.AttributeValue5 = xmlAttValue.InnerText;

                                   xmlAttName = xmlPointDistr.SelectSingleNode(ATTRIBUTENAME6);
                                   xmlAttValue = xmlPointDistr.SelectSingleNode(ATTRIBUTEVALUE6);
                                   if (xmlAttName != null && xmlAttValue != null)
                                   {
                                       surPointDistribution.AttributeName6 = xmlAttName.InnerText;
                                       surPointDistribution.AttributeValue6 = xmlAttValue.InnerText;

                                       xmlAttName = xmlPointDistr.SelectSingleNode(ATTRIBUTENAME7);
                                       xmlAttValue = xmlPointDistr.SelectSingleNode(ATTRIBUTEVALUE7);
                                       if (xmlAttName != null && xmlAttValue != null)
                                       {
                                           surPointDistribution.AttributeName7 = xmlAttName.InnerText;
                                           surPointDistribution.AttributeValue7 = xmlAttValue.InnerText;

                                           xmlAttName = xmlPointDistr.SelectSingleNode(ATTRIBUTENAME8);
                                           xmlAttValue = xmlPointDistr.SelectSingleNode(ATTRIBUTEVALUE8);
                                           if (xmlAttName != null && xmlAttValue != null)
                                           {
                                               surPointDistribution.AttributeName8 = xmlAttName.InnerText;
                                               surPointDistribution.AttributeValue8 = xmlAttValue.InnerText;

                                               xmlAttName = xmlPointDistr.SelectSingleNode(ATTRIBUTENAME9);
                                               xmlAttValue = xmlPointDistr.SelectSingleNode(ATTRIBUTEVALUE9);
                                               if (xmlAttName != null && xmlAttValue != null)
                                               {
                                                   surPointDistribution.AttributeName9 = xmlAttName.InnerText;
                                                   surPointDistribution.AttributeValue9 = xmlAttValue.InnerText;

                                                   xmlAttName = xmlPointDistr.SelectSingleNode(ATTRIBUTENAME10);
                                                   xmlAttValue = xmlPointDistr.SelectSingleNode(ATTRIBUTEVALUE10);
                                                   // The tenth pair is the last one read. Any further
                                                   // elements are ignored.
                                                   if (xmlAttName != null && xmlAttValue != null)
                                                   {
                                                       surPointDistribution.AttributeName10 = xmlAttName.InnerText;
                                                       surPointDistribution.AttributeValue10 = xmlAttValue.InnerText;
                                                   }
                                               }
                                           }
                                       }
                                   }
                               }
                           }
                       }
                   }
               }

               // The distribution is attached to its field code only after all of its fields have
               // been read.
               surFieldCode.SurveyPointDistributions.Add(surPointDistribution);
           }

           /// <summary>
           /// Converts a value to string. If the value is double.MinValue then return an empty string.
           /// </summary>
           /// <param name="value">value which should be converted</param>
           /// <returns>converted value in string</returns>
           private string ConvertToString(double value)
           {
               // double.MinValue marks an unset value and is written as an empty string.
               // ConvertToDouble reverses this on import.
               if (value == double.MinValue)
               {
                   return string.Empty;
               }
               // The invariant culture always writes a period as the decimal separator, so 1.25
               // becomes "1.25" whatever the machine locale is, and import parses it back the same
               // way.
               return Convert.ToString(value, CultureInfo.InvariantCulture);
           }

           /// <summary>
           /// Convert boolean to string
           /// </summary>
           private string ConvertToString(bool value)
           {
               // Uses lowercase literals rather than bool.ToString, which would give "True" or
               // "False".
               if (value)
               {
                   return "true";
               }
               return "false";
           }

           /// <summary>
           /// Convert string to double
           /// </summary>
           private double ConvertToDouble(string value)
           {
               if (value == string.Empty)
               {
                   return double.MinValue;
               }
               // Text that is not a number in invariant format throws FormatException and aborts
               // the import.
               return Convert.ToDouble(value, CultureInfo.InvariantCulture);
           }

           /// <summary>
           /// Convert string to bool
           /// </summary>
           private bool ConvertToBool(string value)
           {
               // Convert.ToBoolean ignores case and surrounding whitespace, so "True" and " false
               // " are accepted, and any other text throws FormatException.
               return Convert.ToBoolean(value);
           }

           /// <summary>
           /// Returns the Schema for the imported/exported file.
           /// </summary>
           private XmlSchema GetSchema()
           {
               // The resource name is built from the runtime type's namespace, followed by
               // ".FieldCodeListConvert.FieldCodeListSchema.xsd". It is looked up in the runtime
               // type's assembly, so a derived class elsewhere would search its own assembly and
               // namespace.
               Stream schema = this.GetType().Assembly.GetManifestResourceStream(this.GetType().Namespace + ".FieldCodeListConvert.FieldCodeListSchema.xsd");
               if (schema == null)
               {
                   // A missing resource is reported as UnexpectedException before any validation
                   // can run.
                   throw new UnexpectedException(Resources.ExceptionMsgCanNotLoadFieldCodeXmlDefinitionSchema);
               }
               // The schema is deserialized from the stream with XmlSerializer. A new XmlSchema
               // object is built on every export and every import.
               XmlSerializer serializer = new XmlSerializer(typeof(XmlSchema));
               XmlSchema theDefinitionSchema = (XmlSchema) serializer.Deserialize(schema);
               return theDefinitionSchema;
           }

           /// <summary>
           /// Passed to XmlDocument.Validate during export. It throws on every validation event,
           /// whether error or warning, so validation stops at the first one, and the schema
           /// exception is kept as the inner cause.
           /// </summary>
           private void ExportValidationHandler(object sender, ValidationEventArgs e)
           {
               throw new InvalidFieldPointXmlException(e.Exception);
           }

           /// <summary>
           /// The import version of the handler throws a different exception type, so callers can
           /// tell a bad input file from a generated document that failed its own schema.
           /// </summary>
           private void ImportValidationHandler(object sender, ValidationEventArgs e)
           {
               throw new InvalidImportedFieldPointXmlException(e.Exception);
           }
       #endregion Help-Methods
       }
   }
