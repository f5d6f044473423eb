/*
 * Loads and saves per-language, per-publisher XML files that map dimension types such as Length,
 * Area or Volume to default names, and looks up those names for a drawing entity. The files live
 * in a per-user Mapping folder, which is seeded on first launch from the Mapping folder beside the
 * executable. GetFileName names each file in the form "defaults <culture> <publisher>.xml".
 * GetDefaultMapStrings resolves an href to a publisher and picks languages from
 * SupportedLanguages. It then reads each file through GetDimensionMappingSettings, which caches
 * parsed dictionaries until SaveSettings rewrites a file and clears the cache. One XmlDocument is
 * reused for every load.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Windows.Forms;
using System.IO;

using Autodesk.Takeoff.Plugin;
using Autodesk.Takeoff.DataModel;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.Mapping
{
    public class TakeoffDefaultMapping : ITakeoffDefaultMapping
    {
        /// <summary>
        /// Only files whose root version attribute equals this value are parsed; a mismatch shows a
        /// message box and returns an empty mapping.
        /// </summary>
        public const string VERSION = "3.0";     // first update the default mapping
        public const string LENGTH = "Length";
        public const string AREA = "Area";
        public const string VOLUME = "Volume";
        public const string PUBLISHER_ADT = "ADT";
        public const string PUBLISHER_AUTOCAD = "AutoCAD";
        public const string PUBLISHER_REVIT = "Revit";

        /// <summary>
        /// Shared by every load and cleared before each file is read, so parsed values are copied
        /// into dictionaries rather than kept as nodes.
        /// </summary>
        private XmlDocument mXmlDoc;
        private ITakeoffInstance mTakeoffInstance;
        /// <summary>
        /// Cache of parsed files keyed by file name plus version, for example "defaults de-de
        /// revit.xml3.0"; SaveSettings empties it so the next read reloads from disk.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> mDimensionDic;
        /// <summary>
        /// Display names of the languages found on disk, built once by SupportedLanguages and
        /// reused afterwards, so files added later are not seen by this instance.
        /// </summary>
        private List<string> mLanguageList;

        /// <summary>
        /// Static, so every instance shares the folder path once MappingFilePath has computed it.
        /// </summary>
        public static string mappingFilePath = null;

        public TakeoffDefaultMapping(ITakeoffInstance takeoffInstance,bool firstLaunch)
        {
            mXmlDoc = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by a mapping file are not
            // fetched during Load.
            mXmlDoc.XmlResolver = null;
            mTakeoffInstance = takeoffInstance;
            mDimensionDic = new Dictionary<string, Dictionary<string, string>>();

            // Seeding runs before any lookup so that the user folder holds the shipped files.
            if (firstLaunch )
            {
                FirstLaunchMove();
            }
        }

        public string MappingFilePath
        {
            get
            {
                if (mappingFilePath == null )
                {
                    // The trailing backslash lets callers append a file name directly.
                    mappingFilePath = Application.LocalUserAppDataPath + @"\Mapping\";
                     
                }
                return mappingFilePath;
            }
        }

        /// <summary>
        /// Copies every file from the Mapping folder next to the executable into the user folder,
        /// overwriting files of the same name; it does nothing if the source folder is absent.
        /// </summary>
        private void FirstLaunchMove()
        {
            // This local variable shadows the static field and holds the source folder without a
            // trailing separator, while destPath comes from MappingFilePath with one.
            string mappingFilePath = Application.StartupPath + @"\Mapping";
            string destPath = MappingFilePath;
            try
            {
                if (!System.IO.Directory.Exists(mappingFilePath)) //transfer the mapping new file only 
                {
                    return;
                }
                if (!System.IO.Directory.Exists(destPath))
                {
                    System.IO.Directory.CreateDirectory(destPath);
                }

                DirectoryInfo di = new DirectoryInfo(mappingFilePath);
                FileInfo[] fis = di.GetFiles();

                foreach(FileInfo file in fis)
                {
                    file.CopyTo(destPath + file.Name, true);
                }
            }
            catch (Exception)
            {
                // Any failure while creating the folder or copying shows one message and stops the
                // copy; files already copied stay in place.
                MessageBox.Show(Autodesk.Takeoff.Core.Properties.Resources.STR_FAILED_TO_LOAD_DEFAULT_MAPPING);
            }
        }

        /// <summary>
        /// A null language makes the three-argument overload search every supported language.
        /// </summary>
        public IList<string> GetDefaultMapStrings(string dimensioName, string href)
        {
            return GetDefaultMapStrings(dimensioName,href,null);
        }

        /// <summary>
        /// Returns null when href is empty or the database reports no provider for it. Otherwise it
        /// returns a list holding, in language order, each mapped name found for dimensioName, and
        /// that list may be empty.
        /// </summary>
        public IList<string> GetDefaultMapStrings(string dimensioName, string href,string language)
        {
            if (String.IsNullOrEmpty(href))
                return null;

            
            string strPublisher = String.Empty;

            strPublisher = Autodesk.Takeoff.DbService.NativeEntityInterface.GetProviderByHref(mTakeoffInstance.ActiveProject.ActiveDbConnection, href);

            if (!String.IsNullOrEmpty(strPublisher))
            {
                // A provider containing ADT or AutoCAD, and one containing Revit, are replaced by
                // localized publisher names. Any other provider text is passed on as is, and
                // convertPublisher later sends it to the ADT file unless it contains the Revit
                // publisher resource.
                if (strPublisher.Contains(PUBLISHER_ADT) || strPublisher.Contains(PUBLISHER_AUTOCAD))
                {
                    strPublisher = Autodesk.Takeoff.Core.Framework.UI.Resources.FrameworkRes.STR_PUBLISHER_ADT;
                }
                else if (strPublisher.Contains(PUBLISHER_REVIT))
                {
                    strPublisher = Autodesk.Takeoff.Core.Framework.UI.Resources.FrameworkRes.STR_PUBLISHER_REVIT;
                    
                }

                if (!String.IsNullOrEmpty(strPublisher))
                {
                    List<string> mappedNameList = new List<string>();

                    IList<string> languageArray = null;
                    // Null means all languages from SupportedLanguages, which is itself null when
                    // the user Mapping folder is missing; the null check below then yields an
                    // empty list.
                    if ( language == null )
                    {
                        languageArray = SupportedLanguages;
                    }
                    else
                    {
                        languageArray = new List<string>();
                        languageArray.Add(language );
                    }
                    if (languageArray != null)
                    {
                        IDictionary<string, string> dic;
                        string strMap;
                        foreach (string strLanguage in languageArray)
                        {
                            // Reads with the current VERSION, so a file of another version gives
                            // an empty dictionary and adds nothing.
                            dic = GetDimensionMappingSettings(strLanguage, strPublisher, VERSION);

                            strMap = string.Empty;

                            if ((dic != null) && (dic.Count > 0))
                            {
                                // Languages with no entry for the dimension are skipped, so the
                                // list can be shorter than languageArray.
                                if (dic.TryGetValue(dimensioName, out strMap))
                                {
                                    mappedNameList.Add(strMap);
                                }
                            }
                        }
                    }

                    return mappedNameList;
                }

            }
            return null;
        }

        public IDictionary<string, string> GetDimensionMappingSettings(string strLanguage, string strPublisher)
        {
            return GetDimensionMappingSettings(strLanguage,strPublisher,VERSION);
        }

        /// <summary>
        /// Builds the file path from language and publisher and returns the type-to-text pairs of
        /// its child elements. An unknown language gives an empty file name, so the path is the
        /// folder itself, File.Exists is false and an empty dictionary comes back.
        /// </summary>
        public IDictionary<string, string> GetDimensionMappingSettings(string strLanguage, string strPublisher, string strVersion)
        {
            string strPath = MappingFilePath;

            // Language check

            string strFileName = GetFileName(strLanguage, strPublisher);

            strPath += strFileName;

            Dictionary<string, string> settings = new Dictionary<string, string>();
            if (File.Exists(strPath))
            {
                try
                {
                    // The cache lookup sits after the existence check, so a deleted file yields an
                    // empty result even if it was cached.
                    if (mDimensionDic.ContainsKey(strFileName + strVersion))
                    {
                        return mDimensionDic[strFileName + strVersion];
                    }
                    
                    // Load and parse the XML file
                    mXmlDoc.RemoveAll();
                    mXmlDoc.Load(strPath);

                    // Get the root node 'defaults'
                    XmlNode nodeDefaults = mXmlDoc.SelectSingleNode("Defaults");
                    // The file's root element must be named Defaults.
                    XmlElement elemDefaults = nodeDefaults as XmlElement;

                    // check version 
                    if ( elemDefaults.GetAttribute("version") != strVersion )
                    {
                        MessageBox.Show(Autodesk.Takeoff.Core.Properties.Resources.STR_DEFAULTMAPPING_CHECKVERSION_FAILED);
                        // This empty result is not cached, so the message appears again on each
                        // later call for that file.
                        return settings;
                    }

                    XmlNodeList nodes = nodeDefaults.ChildNodes;

                    XmlElement nodeElem;
                    foreach (XmlNode node in nodes)
                    {
                        nodeElem = node as XmlElement;

                        // Child elements without a type attribute are ignored, as are comments and
                        // text nodes; the element name itself is not checked.
                        if (nodeElem != null && nodeElem.GetAttribute("type") != String.Empty)
                        {
                            // Add throws on a repeated type value, and that ArgumentException is
                            // not handled by the XmlException catch below.
                            settings.Add(nodeElem.GetAttribute("type"), nodeElem.InnerText);
                        }

                    }
                    // Only a file read to the end enters the cache; after an XmlException nothing
                    // is cached and the dictionary filled so far is returned.
                    mDimensionDic.Add(strFileName + strVersion, settings);
                }
                catch (XmlException ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                }
            }

            return settings;


        }

        /// <summary>
        /// Rewrites an existing mapping file from dimensionDic; a file that does not exist is not
        /// created. The output has a Defaults root carrying version, publisher and culture
        /// attributes, plus one Dimension element per pair with the key as type and the value as
        /// text, which is the shape GetDimensionMappingSettings reads.
        /// </summary>
        public void SaveSettings(Dictionary<string, string> dimensionDic, string strLanguage, string strPublisher, string strVersion)
        {
            try
            {
                // XML file Name
                string strPath = MappingFilePath;

                strPath += GetFileName(strLanguage, strPublisher);

                if (!File.Exists(strPath))
                {
                    return;
                }

                // Opening the writer replaces the file's contents, so the whole mapping must be
                // passed in, not only the changed entries.
                XmlTextWriter writer = new XmlTextWriter(strPath, System.Text.Encoding.UTF8);

                writer.WriteStartDocument();
                writer.WriteStartElement("Defaults");
                writer.WriteAttributeString("version", strVersion);
                // Attributes are written in forms such as Revit and de-DE, while the file name
                // uses the lower-case forms.
                writer.WriteAttributeString("publisher", convertPublisher(strPublisher));
                writer.WriteAttributeString("language", convertLanguage(strLanguage));

                foreach (KeyValuePair<string, string> pair in dimensionDic)
                {
                    writer.WriteStartElement("Dimension");
                    writer.WriteAttributeString("type", pair.Key);  // write element
                    writer.WriteString(pair.Value);                // write element
                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
                writer.WriteEndDocument();
                // After closing, the whole cache is emptied, not only this file's entry, so every
                // mapping is reloaded on its next read.
                writer.Close();

                //Update the Default Mappings
                mDimensionDic.Clear();

            }
            catch (XmlException ex)
            {
                // Only XmlException is handled; IO errors from opening or writing the file reach
                // the caller.
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Scans the user Mapping folder once and maps the culture part of each file name to a
        /// localized display name. Each name is added once, however many publisher files share it.
        /// The installed UI culture's language is moved to the front. Returns null without caching
        /// when the folder is missing.
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection <string> SupportedLanguages
        {
            get
            {
                if (mLanguageList != null)
                {
                    return new System.Collections.ObjectModel.ReadOnlyCollection<string>(mLanguageList);
                }
                string strPath = MappingFilePath;

                if (!System.IO.Directory.Exists(strPath))
                {
                    return null;
                }

                DirectoryInfo di = new DirectoryInfo(strPath);

                mLanguageList = new List<string>();
                string language;
                FileInfo[] fis = di.GetFiles();
                foreach (FileInfo fi in fis)
                {
                    language = fi.Name;
                    if (language != string.Empty && language.IndexOf(' ') >= 0)
                    {
                        // Takes the text between the first and last space. "defaults de-de
                        // revit.xml" has spaces at 8 and 14, giving " de-de", which is trimmed to
                        // "de-de". A name with a single space gives an empty string and matches
                        // nothing.
                        language = language.Substring(language.IndexOf(' '), language.LastIndexOf(' ') - language.IndexOf(' '));

                        language = language.Trim(' ');

                        // The comparison is case-sensitive and matches the lower-case culture that
                        // GetFileName writes into names.
                        if (language == "de-de")
                        {
                            if (!mLanguageList.Contains(Autodesk.Takeoff.Core.Framework.UI.Resources.FrameworkRes.STR_LANGUAGE_GERMAN))
                            {
                                mLanguageList.Add(Autodesk.Takeoff.Core.Framework.UI.Resources.FrameworkRes.STR_LANGUAGE_GERMAN);
                            }
                        }
                        else if (language == "en-us")
                        {
                            if (!mLanguageList.Contains(Autodesk.Takeoff.Core.Framework.UI.Resources.FrameworkRes.STR_LANGUAGE_US))
                            {
                                mLanguageList.Add(Autodesk.Takeoff.Core.Framework.UI.Resources.FrameworkRes.STR_LANGUAGE_US);
                            }
                        }
                        else if (language == "fr-fr")
                        {
                            if (!mLanguageList.Contains(Autodesk.Takeoff.Core.Framework.UI.Resources.FrameworkRes.STR_LANGUAGE_FRANCE))
                            {
                                mLanguageList.Add(Autodesk.Takeoff.Core.Framework.UI.Resources.FrameworkRes.STR_LANGUAGE_FRANCE);
                            }
                        }
                        else if (language == "ja-jp")
                        {
                            if (!mLanguageList.Contains(Autodesk.Takeoff.Core.Framework.UI.Resources.FrameworkRes.STR_LANGUAGE_JAPANESE))
                            {
                                mLanguageList.Add(Autodesk.Takeoff.Core.Framework.UI.Resources.FrameworkRes.STR_LANGUAGE_JAPANESE);
                            }
                        }
                        else if (language == "pt-br")
                        {
                            if (!mLanguageList.Contains(Autodesk.Takeoff.Core.Framework.UI.Resources.FrameworkRes.STR_LANGUAGE_PORTUGUESE))
                            {
                                mLanguageList.Add(Autodesk.Takeoff.Core.Framework.UI.Resources.FrameworkRes.STR_LANGUAGE_PORTUGUESE);
                            }
                        }

                    }
                }

                //localization....
                switch (System.Globalization.CultureInfo.InstalledUICulture.LCID)
                {
                    case 1041:     //Japanese
                        // Remove then Insert moves the entry to index 0. If the language had no
                        // file, Insert still adds it, so it then appears in the list.
                        mLanguageList.Remove(Autodesk.Takeoff.Core.Framework.UI.Resources.FrameworkRes.STR_LANGUAGE_JAPANESE);
                        mLanguageList.Insert(0, Autodesk.Takeoff.Core.Framework.UI.Resources.FrameworkRes.STR_LANGUAGE_JAPANESE);
                        break;
                    case 1033:     //US
                        mLanguageList.Remove(Autodesk.Takeoff.Core.Framework.UI.Resources.FrameworkRes.STR_LANGUAGE_US);
                        mLanguageList.Insert(0, Autodesk.Takeoff.Core.Framework.UI.Resources.FrameworkRes.STR_LANGUAGE_US);
                        break;
                    case 1031:     //Deutschland
                        mLanguageList.Remove(Autodesk.Takeoff.Core.Framework.UI.Resources.FrameworkRes.STR_LANGUAGE_GERMAN);
                        mLanguageList.Insert(0, Autodesk.Takeoff.Core.Framework.UI.Resources.FrameworkRes.STR_LANGUAGE_GERMAN);
                        break;
                    case 1036:     //France
                        mLanguageList.Remove(Autodesk.Takeoff.Core.Framework.UI.Resources.FrameworkRes.STR_LANGUAGE_FRANCE);
                        mLanguageList.Insert(0, Autodesk.Takeoff.Core.Framework.UI.Resources.FrameworkRes.STR_LANGUAGE_FRANCE);
                        break;
                    case 1046:     // Portuguese-Brazilian
                        mLanguageList.Remove(Autodesk.Takeoff.Core.Framework.UI.Resources.FrameworkRes.STR_LANGUAGE_PORTUGUESE);
                        mLanguageList.Insert(0, Autodesk.Takeoff.Core.Framework.UI.Resources.FrameworkRes.STR_LANGUAGE_PORTUGUESE);
                        break;
                }




                // Returns a new read-only wrapper over the cached list on each call, so callers
                // cannot change the list.
                return new System.Collections.ObjectModel.ReadOnlyCollection<string>(mLanguageList);
            }
        }

        /// <summary>
        /// Case-insensitive containment of the Revit publisher resource selects Revit; every other
        /// value gives ADT.
        /// </summary>
        private string convertPublisher(string strPublisher)
        {
            string strTemp = strPublisher.ToLower();
            if (strTemp.Contains(Autodesk.Takeoff.Core.Framework.UI.Resources.FrameworkRes.STR_REVIT_PUBLISHER.ToLower()))
            {
                return PUBLISHER_REVIT;
            }
            else
            {
                return PUBLISHER_ADT;
            }
        }

        /// <summary>
        /// Reverses the display names added by SupportedLanguages; any other text returns an empty
        /// string.
        /// </summary>
        private string convertLanguage(string strLanguage)
        {
            if (strLanguage == Autodesk.Takeoff.Core.Framework.UI.Resources.FrameworkRes.STR_LANGUAGE_GERMAN)
            {
                return "de-DE";
            }
            else if (strLanguage == Autodesk.Takeoff.Core.Framework.UI.Resources.FrameworkRes.STR_LANGUAGE_US)
            {
                return "en-US";
            }
            else if (strLanguage == Autodesk.Takeoff.Core.Framework.UI.Resources.FrameworkRes.STR_LANGUAGE_FRANCE)
            {
                return "fr-FR";
            }
            else if (strLanguage == Autodesk.Takeoff.Core.Framework.UI.Resources.FrameworkRes.STR_LANGUAGE_JAPANESE)
            {
                return "ja-JP";
            }
            else if (strLanguage == Autodesk.Takeoff.Core.Framework.UI.Resources.FrameworkRes.STR_LANGUAGE_PORTUGUESE)
            {
                return "pt-BR";
            }
            else
            {
                return string.Empty;
            }

        }

        /// <summary>
        /// Builds, for example, "defaults de-de revit.xml" for the German display name and a Revit
        /// publisher; returns an empty string when the language is not recognized.
        /// </summary>
        private string GetFileName(string strLanguage, string strPublisher)
        {
            string strFileName = "defaults ";

            string strL = convertLanguage(strLanguage);
            if (strL == string.Empty)
            {
                return string.Empty;
            }

            strFileName += strL.ToLower();
            strFileName += " ";
            string strP = convertPublisher(strPublisher);
            if (strP == string.Empty)
            {
                return string.Empty;
            }

            strFileName += strP.ToLower();
            strFileName += ".xml";

            return strFileName;
        }



    }
}
