using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using Inventor;
using Autodesk.iLogic.Interfaces;
using Autodesk.iLogic.Core.EventsFireRules.Model;

using Path = System.IO.Path;
using File = System.IO.File;
using CompOcc = Inventor.ComponentOccurrence;
using Par = Inventor.Parameter;

/// <summary>
/// The third argument is passed by reference, so the handler can replace the caller's value.
/// </summary>
internal delegate void RefAction<T1, T2, T3, T4>(T1 arg1, T2 arg2, ref T3 arg3, T4 arg4);

namespace iLogic
{
    namespace InventorEvents
    {
        interface InventorEventsAggregator
        {
            void AddHandlers();
            void RemoveHandlers();
            void Detach();
        }
    }

    namespace RuleStorage
    {
        public delegate void AttributeSetProcessor(AttributeSet attribSet);

        // although this enum is similar to properties, it's simple enough for us to write manually here
        public enum iLogicDataTypeId { Invalid = -1, None = 0, Rule = 1, RuleNameList }
    }

    /// <summary>
    /// All equals Part | Assembly | Drawing (1 | 2 | 4 = 7). Adding a type needs a new power of two
    /// and an updated All.
    /// </summary>
    [Flags]
    public enum InventorDocumentTypes
    {
        None = 0,
        Part = 1,
        Assembly = 2,
        Drawing = 4,
        All = 7
    }
}

namespace Autodesk.iLogic.Core.Automation
{
    internal interface ITriggerStore
    {
        global::iLogic.InventorDocumentTypes DocumentTypes { get; }
        bool IsGlobal { get; }
        global::Inventor.Document Document { get; }
        RulesOnEvents Load();
        void Modify(Action<RulesOnEvents> mutator);
        TResult Modify<TResult>(Func<RulesOnEvents, TResult> mutator);
    }
}

namespace Autodesk.iLogic.Core.AssetLibraries
{
    using SRStrings = Resources.ExceptionMsgs;

    // All the asset names in an AssetLibrary and the corresponding localized names in different languages.
    internal class AssetLibraryWithNames
    {
        /// <summary>
        /// Translations load eagerly. Exceptions from the library properties or the directory scan
        /// propagate to ReadLibrary, which skips the whole library.
        /// </summary>
        internal AssetLibraryWithNames(Inventor.AssetLibrary lib)
        {
            _assetLibrary = lib;
            this.Load();
        }

        // Find a name in any of the available languages.
        internal string FindName(string localizedName, HashSet<string> existingNames)
        {
            // The first non-empty match wins in _nameMaps enumeration order, which is not a
            // defined language priority.
            foreach (LocalizedNameMap nm in _nameMaps.Values)
            {
                string internalName = nm.FindName(localizedName, existingNames);
                if (!string.IsNullOrEmpty(internalName))
                {
                    return internalName;
                }
            }

            // Null when no language has the name, or when its candidates are all absent from a
            // non-null existingNames.
            return null;
        }

        // Find a name for the given language. Sets foundLanguage to indicate if the specified language was found.
        internal string FindName(string localizedName, HashSet<string> existingNames, string language, out bool foundLanguage)
        {
            // If there's no language specify, any and all languages are considered.
            if (string.IsNullOrWhiteSpace(language))
            {
                // A blank language always reports found, even if this library has no translation
                // files, so callers never raise "language not found" for it.
                foundLanguage = true;
                return this.FindName(localizedName, existingNames);
            }

            LocalizedNameMap nameMap;
            // Keys are the target-language values exactly as written in the files, ignoring case.
            // A trimmed three-letter code therefore only matches a file whose attribute is exactly
            // that code.
            foundLanguage = _nameMaps.TryGetValue(language, out nameMap);
            if (foundLanguage)
            {
                return nameMap.FindName(localizedName, existingNames);
            }
            // Returning null with foundLanguage false tells the caller that the library lacks the
            // language, as opposed to lacking the name.
            return null;
        }

        // Get the localized asset names from the libraries ".xlf" translation files.
        private void Load()
        {
            // When FullFileName has no directory part, nothing loads and _nameMaps stays empty.
            string dir = Path.GetDirectoryName(_assetLibrary.FullFileName);
            if (!string.IsNullOrEmpty(dir))
            {
                // The translation files are Mainlib-deu.xlf
                string libName = Path.GetFileNameWithoutExtension(_assetLibrary.FullFileName);
                // In Directory.GetFiles each "?" matches zero or one character, so suffixes of up
                // to three characters match. The letters in the file name are not used: the
                // language comes from the file's target-language attribute.
                var files = Directory.GetFiles(dir, libName + "-???.xlf");
                if (files.Length > 0)
                {
                    // Case-insensitive, so a translation source matches an asset name regardless
                    // of case.
                    var appNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                    // Only appearance assets are collected; other asset kinds in the library are
                    // never mapped.
                    foreach (Asset asset in _assetLibrary.AppearanceAssets)
                    {
                        appNames.Add(asset.Name);
                    }

                    foreach (var fileName in files)
                    {
                        // Per-file handling means a malformed file only drops its own language.
                        try
                        {
                            LocalizedNameMap nameMap = new LocalizedNameMap(fileName, appNames);
                            // Files without an xliff/file element or a target-language attribute
                            // yield a null Language and are dropped.
                            if (!string.IsNullOrEmpty(nameMap.Language))
                            {
                                LocalizedNameMap existing;
                                _nameMaps.TryGetValue(nameMap.Language, out existing);
                                // The first file for a language wins, in whatever order GetFiles
                                // returns them.
                                if (existing == null) //ignore subsequent ones with the same language
                                {
                                    _nameMaps[nameMap.Language] = nameMap;
                                }
                            }
                        }
                        catch (Exception)
                        {
                            //Unexpected error, was thrown in the .xlf XML format. Ignore any that don't load, we'll do our best.
                        }
                    }
                }
            }
        }

        private Inventor.AssetLibrary _assetLibrary;
        private Dictionary<string, LocalizedNameMap> _nameMaps = new Dictionary<string, LocalizedNameMap>(StringComparer.OrdinalIgnoreCase);
    }

    // Map localized names to internal names to quickly look up the internal name for a localized name.
    // Each LocalizedNameMap object is specific to a Language.
    internal class LocalizedNameMap
    {
        internal string Language { get; }

        internal LocalizedNameMap(string filePath, HashSet<string> appearanceNames)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, loading never fetches external DTDs or entities that the file
            // references.
            doc.XmlResolver = null;
            doc.Load(filePath);

            XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
            // XLIFF elements sit in a default namespace, and XPath matches nothing without a
            // prefix bound to it. Taking the URI from the root element lets any XLIFF namespace
            // version load.
            nsmgr.AddNamespace("x", doc.DocumentElement.NamespaceURI);

            // Only the first file element is read.
            XmlNode file = doc.DocumentElement.SelectSingleNode("/x:xliff/x:file", nsmgr);
            if (file == null)
            {
                // Language stays null here, so the caller discards this map.
                return;
            }

            string lang = file.Attributes["target-language"]?.InnerText;
            this.Language = lang;

            XmlNode fileBody = file.SelectSingleNode("x:body", nsmgr);

            int moreThanOne = 0;
            // Only direct children of body are examined. Whitespace and comment nodes have no
            // source or target, so they are skipped below.
            foreach (XmlNode transUnit in fileBody.ChildNodes)
            {
                string source = transUnit.SelectSingleNode("x:source", nsmgr)?.InnerText;
                string target = transUnit.SelectSingleNode("x:target", nsmgr)?.InnerText;

                // Units lacking either element are skipped; empty text still counts as a
                // translation.
                if (source != null && target != null)
                {
                    // Only include appearance names (ignore other names like "Metal", "Shiny", "Metallic", etc.)
                    // The purpose is to be able to lookup the internal name for a localized name.
                    // Since appearance names are part of a library, we already know the library name, so we don't need to map library names.
                    if (appearanceNames.Contains(source))
                    {
                        SingleNameOrList existing;
                        // Keys are the localized text, compared ignoring case. Several internal
                        // names can share one key when two appearances translate to the same text.
                        _internalNames.TryGetValue(target, out existing);
                        if (existing == null)
                        {
                            // This is a new localized name encountered for the first time.
                            // appName = the original name in English. 
                            // target = the new key, e.g. the localized name in a particular language.
                            _internalNames[target] = new SingleNameOrList(source);
                        }
                        else
                        {
                            moreThanOne++;
                            // Calls happen in file order, and FindName relies on that order when
                            // it picks the first match.
                            existing.AddName(source);
                        }
                    }
                }
            }
        }

        // Find an appearance name that matches the localized name.
        // Localized names may be ambiguous, so more that one apperance may have a localized name.
        // If ambiguous, pick the first existing appearance.
        // Note: This class does not cache appearances and does not know the ones already defined. It only does a localized name translation.
        internal string FindName(string localizedName, HashSet<string> existingInternalNames)
        {
            SingleNameOrList possibleNames;
            _internalNames.TryGetValue(localizedName, out possibleNames);
            // With a null existingInternalNames this returns Name, the first source seen in file
            // order, even when the localized name is ambiguous.
            if (possibleNames != null)
            {
                // existingInternalNames = the appearances already existing, 
                // we need to find match that exists. But if there isn't any existing, any name will do.
                if (existingInternalNames != null)
                {
                    // This is the first time this name has been encountered, so there is one name
                    if (possibleNames.Names == null)
                    {
                        if (existingInternalNames.Contains(possibleNames.Name))
                        {
                            return possibleNames.Name;
                        }
                    }
                    else
                    {
                        // Names holds the first source followed by later ones in file order, so
                        // the earliest existing candidate wins.
                        foreach (string possibleName in possibleNames.Names)
                        {
                            if (existingInternalNames.Contains(possibleName))
                            {
                                return possibleName;
                            }
                        }
                    }
                }
                else // existingNames == null
                {
                    // Not checking for existing appearances, so return the first possible name found.
                    return possibleNames.Name;
                }
            }

            // Null means either the localized name is unknown or none of its candidates is in
            // existingInternalNames. An empty, non-null set therefore always yields null; only a
            // null set accepts any candidate.
            return null;
        }

        Dictionary<string, SingleNameOrList> _internalNames = new Dictionary<string, SingleNameOrList>(StringComparer.OrdinalIgnoreCase);
    }

    // Appearance names are usually globally unique; this class handles the rarer cases where the localized names are not unique.
    // Instead of using lists for every name, just use a single name until duplicate names need a list.
    internal class SingleNameOrList
    {
        internal string Name { get; }
        /// <summary>
        /// Null until a second name is added; callers test for null to detect the single-name case.
        /// </summary>
        internal List<string> Names { get { return _names; } }

        internal SingleNameOrList(string name)
        {
            this.Name = name;
        }

        // convert single name to a list of possible names.
        internal void AddName(string name)
        {
            if (_names == null)
            {
                // The list starts with the existing Name, so Names[0] always equals Name.
                // Duplicates are not removed.
                _names = new List<string>(3) { this.Name };
            }
            _names.Add(name);
        }

        private List<string> _names;
    }

    internal class AssetLocalizedNameManager
    {
        internal AssetLocalizedNameManager(InventorServerObject invServer)
        {
            _invServer = invServer;
            try
            {
                // A failure partway through leaves the libraries read so far cached and the rest
                // missing.
                this.ReadLibraries();
            }
            catch (Exception)
            {
                //Unexpected error, was thrown in the .xlf XML format. Ignore any that don't load, we'll do our best.
            }
        }

        // An internal name identifies the asset to Inventor. 
        // A full name is a "{library name}:{internal name}"
        // A localized name is a name translated in a specific language, e.g. Gold in English is Gold, in German it's Rotgold.
        // A localized full name is a "{library name}:{localized name}"
        // The purpose of this method is to figure out an asset's full internal name automatically.
        // The library name is already known, since the rule writer specified an "AppearanceByName"
        internal string FindInternalName(string assetName, HashSet<string> existingNames, string language)
        {
            // A code shorter than three characters throws here, before any library is searched.
            string shortLangName = TrimLanguageName(language);
            bool foundAtLeastOneLanguage = false;
            // The first library in dictionary order that yields a match wins.
            foreach (var lib in _assetLibraries.Values)
            {
                bool foundLanguage;

                //string assetName: This is localized name, e.g. "Rotgold" if the language were "deu".
                //HashSet<string> existingNames: These are just existing internal names
                //Remaining two are out params: internalName is the cross mapping "Gold" = "Rotgold", 
                //                              foundLanguage = if the translation for the language is available in the library
                string internalName = lib.FindName(assetName, existingNames, shortLangName, out foundLanguage);
                if (!string.IsNullOrEmpty(internalName))
                {
                    // This is the internal name Inventor expects.
                    return internalName;
                }
                else if (foundLanguage)
                {
                    foundAtLeastOneLanguage = true;
                }
            }

            // Throws only when no cached library has a file for the language. With no cached
            // libraries at all, it throws even for a blank language.
            if (!foundAtLeastOneLanguage)    //if could not find any of the language translation files
            {
                throw new ArgumentException(String.Format(SRStrings.LanguageNotFoundInAnyAppearanceLibrary, language));
            }
            // Null here means the language exists in at least one library, but no appearance
            // matched the name.
            return null;
        }

        // An internal name identifies the asset to Inventor.
        // A full name is a "{library name}:{internal name}"
        // A localized name is a name translated in a specific language, e.g. Gold in English is Gold, in German it's Rotgold.
        // A localized full name is a "{library name}:{localized name}"
        // The purpose of this method is to figure out an asset's full internal name automatically.
        // The library name is already known, since the rule writer specified an "AppearanceByName"
        internal string FindInternalName(string assetName, AssetLibrary library, string language)
        {
            string shortLangName = TrimLanguageName(language);
            AssetLibraryWithNames libWithNames;
            // A library that was never cached (no appearances, missing file or failed load) yields
            // null here and never throws.
            _assetLibraries.TryGetValue(library.InternalName, out libWithNames);
            bool foundLanguage = false;
            // Passing null for existing names returns the first candidate of an ambiguous
            // localized name.
            string internalName = libWithNames?.FindName(assetName, null, shortLangName, out foundLanguage);
            if (libWithNames != null && !foundLanguage)
            {
                throw new ArgumentException(String.Format(SRStrings.LanguageNotFoundInAppearanceLibrary, language, library.DisplayName));
            }
            return internalName;
        }

        // The languages are specified as "deu" for German or "deu-DE" for German Germany or "deu-CH" for German Switzerland.
        // We only want to use the language code "deu", so all regional versions are supported.
        internal static string TrimLanguageName(string language)
        {
            if (language != null)
            {
                // Trimming first lets " deu " count as a valid code.
                language = language.Trim();
            }

            // Null stays null and whitespace-only input returns an empty string; both mean any
            // language downstream.
            if (string.IsNullOrEmpty(language))
            {
                return language;
            }
            
            // Valid language code length: deu, eng, fre, etc.
            if (language.Length < 3)
            {
                throw new ArgumentException(string.Format(SRStrings.AssetLanguageNameIsTooShort, "AssetNameLanguage", language));
            }

            if (language.Length == 3)
            {
                return language;
            }

            // Remove any additional regional text, e.g. "deu-DE" for Germany or "deu-CH" for Switzerland
            return language.Substring(0, 3);
        }

        // Iterate through each appearance library to find localized names
        private void ReadLibraries()
        {
            foreach (AssetLibrary lib in _invServer.AssetLibraries)
            {
                this.ReadLibrary(lib);
            }
        }

        // Reads an individual library to look for localized names.
        private void ReadLibrary(AssetLibrary lib)
        {
            // Libraries skipped here are never cached, so lookups against them return null rather
            // than throw.
            if (lib.AppearanceAssets.Count <= 0 || !File.Exists(lib.FullFileName))
            {
                return;
            }

            try
            {
                AssetLibraryWithNames libWithNames = new AssetLibraryWithNames(lib);
                // Keyed by internal name, case-insensitive; a later library with the same internal
                // name replaces the earlier one.
                _assetLibraries[lib.InternalName] = libWithNames;
            }
            catch (Exception)
            {
                //Unexpected error, was thrown in the .xlf XML format. Ignore any that don't load, we'll do our best.
            }
        }

        // Key = library internal name. Instead of reloading all translations every time, cache the translation data.
        private readonly Dictionary<string, AssetLibraryWithNames> _assetLibraries = new Dictionary<string, AssetLibraryWithNames>(StringComparer.OrdinalIgnoreCase);
        private readonly InventorServerObject _invServer;
    }
}

namespace Autodesk.InventorBuilder
{
    internal static class VersionInfo
    {
        /// <summary>
        /// These are compile-time constants, so their values are copied into every assembly that
        /// uses them. Changing them requires rebuilding those assemblies.
        /// </summary>
        public const string AssemblyVersion = "31.20.33400.0000";
        public const string ProductVersionYear = "2027";
        public const string ProductVersionNumberMajor = "31";

        public const string CopyRightFrom1996 = "Copyright © 1996-2026 Autodesk, Inc.";
        public const string CopyRightFrom1997 = "Copyright © 1997-2026 Autodesk, Inc.";
        public const string CopyRightFrom1998 = "Copyright © 1998-2026 Autodesk, Inc.";
        public const string CopyRightFrom1999 = "Copyright © 1999-2026 Autodesk, Inc.";
        public const string CopyRightFrom2000 = "Copyright © 2000-2026 Autodesk, Inc.";
        public const string CopyRightFrom2001 = "Copyright © 2001-2026 Autodesk, Inc.";
        public const string CopyRightFrom2002 = "Copyright © 2002-2026 Autodesk, Inc.";
        public const string CopyRightFrom2003 = "Copyright © 2003-2026 Autodesk, Inc.";
        public const string CopyRightFrom2004 = "Copyright © 2004-2026 Autodesk, Inc.";
        public const string CopyRightFrom2005 = "Copyright © 2005-2026 Autodesk, Inc.";
        public const string CopyRightFrom2006 = "Copyright © 2006-2026 Autodesk, Inc.";
        public const string CopyRightFrom2007 = "Copyright © 2007-2026 Autodesk, Inc.";
        public const string CopyRightFrom2008 = "Copyright © 2008-2026 Autodesk, Inc.";
        public const string CopyRightFrom2009 = "Copyright © 2009-2026 Autodesk, Inc.";
        public const string CopyRightFrom2010 = "Copyright © 2010-2026 Autodesk, Inc.";
        public const string CopyRightFrom2011 = "Copyright © 2011-2026 Autodesk, Inc.";
        public const string CopyRightFrom2012 = "Copyright © 2012-2026 Autodesk, Inc.";
        public const string CopyRightFrom2013 = "Copyright © 2013-2026 Autodesk, Inc.";
        public const string CopyRightFrom2014 = "Copyright © 2014-2026 Autodesk, Inc.";
        public const string CopyRightFrom2015 = "Copyright © 2015-2026 Autodesk, Inc.";
        public const string CopyRightFrom2016 = "Copyright © 2016-2026 Autodesk, Inc.";
        public const string CopyRightFrom2017 = "Copyright © 2017-2026 Autodesk, Inc.";
        public const string CopyRightFrom2018 = "Copyright © 2026 Autodesk, Inc.";
        public const string CopyRightFrom2019 = "Copyright © 2026 Autodesk, Inc.";
        public const string CopyRightFrom2020 = "Copyright © 2026 Autodesk, Inc.";
        public const string CopyRightFrom2021 = "Copyright © 2026 Autodesk, Inc.";
        public const string CopyRightFrom2022 = "Copyright © 2026 Autodesk, Inc.";
        public const string CopyRightFrom2023 = "Copyright © 2026 Autodesk, Inc.";
        public const string CopyRightFrom2024 = "Copyright © 2026 Autodesk, Inc.";
        public const string CopyRightFrom2025 = "Copyright © 2026 Autodesk, Inc.";
        public const string CopyRightFrom2026 = "Copyright © 2026 Autodesk, Inc.";
    }
}

namespace Autodesk.iLogic.Core
{
    interface UiBuilderGlue
    {
        void RenameParameter(Document doc, string oldName, string newName);
        IiLogicForm CreateFormObjectForRuleCode(Document doc, Inventor.Application app);
    }

    public interface DocumentMigrator {
        bool RequiresMigration(Document doc);
        void MigrateDocument(Document doc);
    }

    public interface UserInput
    {
        void IncrementRulesRun();
        void ActivateCommand();
        void TerminateCommand();

        bool WithinUpdateDuringOpen { get; }
    }

    namespace InventorEvents
    {
        enum RuleCommand { AddRule, DeleteRule, RenameRule, SuppressRule,
                           ReorderRules, SaveRule };
    }

    namespace ManagedAssembly
    {
        enum CCComparisonStatus
        {
            NotCCPart, NotPartFamily, DifferentFamily, DifferentRow,
            DifferentCustomValues, DifferentCustomValuesIncludingBoolean, AllTheSame
        }
    }

    namespace UiBuilderStorage
    {
        enum AuxiliaryFileType { State = 0, Customization = 1 }
    }

    /** Run iLogic rules at global event trigger points. */
    public enum RulesOnEventsFilter
    {
        /** RunAll - Run iLogic rules at all global event trigger points. */
        RunAll,

        /** RunAllExceptOpenAndClose - Run iLogic rules at global event trigger points except Document Open and Close events. */
        RunAllExceptOpenAndClose,

        /** DoNotRunAny - Do not run iLogic rules at global event trigger points. */
        DoNotRunAny
    }
}

namespace iLogic
{
    // value of a parameter, with its datatype - but not its name (obviously)
    public interface CadParamValue
    {
        double DoubleValue { get; set; }
        string StringValue { get; set; }
        bool BooleanValue { get; set; }
    }

    // a parameter named for an iLogic rule, plus encapsulated operations within iLogic
    public interface CadParamWithName
    {
        Par CadParam { get; }

        string Name { get; set; }

        string OriginalName { get; set; }

        // is it used in the rule?
        bool IsUsed { get; set; }

        // is it an output?
        bool IsOutput { get; set; }

        void AddToList(List<CadParamWithName> dimList);

        void AddDocToOriginalName(string docName);

        void ClearStatus();

        CadParamValue GetValueForRule(Document rootDoc);

        // return a "varname = paramvalue" rule string
        string VbAssignmentStatement(Document rootDoc, string commentString);

        void AddDeclaration(StringBuilder execRule, string doubleTypeName, bool asProperty);
        void AddOriginalNameDeclaration(StringBuilder execRule, string doubleTypeName, bool makeItPublic);
        void AddRuleAssignment(StringBuilder execRule, int index);

        int ChangeParamIf(CadParamValue varValue, Document rootDoc);

        void AddNameToOutputRule(bool beingAssignedTo, bool declareAsProperty, 
                              Dictionary<string, string> substituteParamNames,
                              StringBuilder outRule);

        bool CompareOrigNameInRule(string rule, ref int kc, bool beingAssignedTo,
                                   bool declareAsProperty, Dictionary<string, string> substituteParamNames,
                                   StringBuilder outRule);
    }
}

namespace iLogic
{
    enum CodeBlockType
    {
        None, Header, GeneralCode, MainClassDeclaration, MainSubDeclaration
    }

    public interface ILmiRule
    {
        int CreateRule();
        bool IsValid();
        int MakeValid();
        void Refresh();

        string Name { get; set; }

        int SetCurrentVersion();
        
        bool IsCodeblocks { get; }
        int Version { get; }
        bool VersionIsCurrent { get; }

        string RuleText { get; set; }
        bool HasRuleText();

        string RawRuleText { get; set; }

        string RuleExecText { get; set; }
        bool HasRuleExecText();

        string CodeblocksData { get; set; }

        bool HasCompileError { get; set; }

        RuleOptions RuleOptions { get; set; }

        bool Suppressed { get; set; }

        void ClearParamSets();
        int SetParamList(List<CadParamWithName> paramsIdent);
        int GetParamList(ref List<CadParamWithName> paramsIdent, InventorServerObject app);

        bool HasParam(Par param, Document doc, InventorServerObject app);
        bool DeleteParam(Par param, Document doc, InventorServerObject app);

        int SetRefAssems(List<string> refAssems);
        List<string> GetRefAssems();

        string DocDisplayName { get; }
    }

    // visitor to the rules of documents
    interface IRuleVisitor
    {
        bool WantParentDocs();

        bool WantSuppressed();

        bool NoMorePlease();

        int VisitRule(ILmiRule rule, Document doc);
    }

    public interface IMatchComponentName
    {
        bool IsMatch(CompOcc compo, string nameToMatch);
    }

    // Symbol that represents an event type
    public enum InventorEventCode
    {
        /// <summary>
        /// Values are explicit and have gaps, so code must not assume consecutive values or use
        /// them as array indices.
        /// </summary>
        BeforeDocOpen	= 0, 
		AfterDocOpen	= 1,
        DocClose		= 2,	
		BeforeDocSave	= 4,
        AfterDocSave	= 5,
		BeforeAnyParamChange	= 6,	
		AfterAnyParamChange		= 7,
		PartBodyChanged			= 9,	
		AfterMaterialChange		= 11,
		AfterAnyiPropertyChange	= 13,
		AfterDrawingViewsUpdate = 15,
		AfterFeatureSuppressionChange		= 17,
		AfterComponentSuppressionChange		= 19,
		AfterComponentReplace	= 21,
		AfterDocNew				= 23,
		AfterModelStateActivated	= 25,
        AfterAnyUserParamChange	    = 27,
        BeforeVaultCheckIn          = 28
	};
}

namespace iLogic.InventorEvents
{
    interface DynamicHandler
    {
        void AddHandlers();
        void RemoveHandlers();
    }

    // interface for handling View events
    interface IViewEventsManager
    {
        void OnViewUpdate(EventTimingEnum BeforeOrAfter, Sheet sheet);
    }
}
