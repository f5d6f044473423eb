/*
 * Keeps a registry of prompt definitions keyed by prompt id, with a per-id configuration cache
 * that is filled lazily from application preferences and written back on change. RegisterPrompt
 * must come before GetConfiguration or SetConfiguration, which throw for unknown ids. Registering
 * sets the cache entry to null, so the first GetConfiguration reads the stored answer and
 * instruction under keys built from the id. GetConfiguration hands out clones, so edits persist
 * only through SetConfiguration, which replaces the cache entry and calls WriteToAppPref. Static
 * members translate answers and instructions to and from resource texts through lazily built
 * two-way dictionaries.
 */
using Autodesk.DataManagement.Client.Framework.Forms.Currency;

namespace Autodesk.DataManagement.Client.Framework.Forms.Services.Implementation
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public class PromptService : IPromptService
    {
        /// <summary>
        /// Suffixes joined to a prompt id with an underscore to form preference keys; for example,
        /// id "Delete" gives "Delete_UserAnswer" and "Delete_PromptInstruction".
        /// </summary>
        public const string ANSWER = "UserAnswer";
        public const string INSTRUCTION = "PromptInstruction";
        public const string CATEGORY = "VDFPrompts";

        /// <summary>
        /// Uses the same section name as CATEGORY, so prompts built this way are stored under that
        /// preference section.
        /// </summary>
        internal PromptService() : this("VDFPrompts") { }

        internal PromptService(string sectionName)
        {
            m_sectionName = sectionName;
        }

        public static string GetPromptResponseText(PromptAnswer response)
        {
            return GetPromptResponseText(response, false);
        }

        /// <summary>
        /// bDisplayMnemonics picks the map whose texts keep mnemonic markers; a value outside the
        /// seven mapped answers makes the indexer throw KeyNotFoundException.
        /// </summary>
        public static string GetPromptResponseText(PromptAnswer response, bool bDisplayMnemonics)
        {
            InitializePromptResponseLookups();

            if (bDisplayMnemonics)
            {
                return m_mapPromptAnswerToText[response];
            }
            else
            {
                return m_mapPromptAnswerToNonMnemonicText[response];
            }
        }

        /// <summary>
        /// Tries the mnemonic texts first, then the non-mnemonic ones, so either form of a label
        /// maps back; text matching neither throws KeyNotFoundException, since the initial NotSet
        /// is always overwritten.
        /// </summary>
        public static PromptAnswer GetPromptResponseValue(string text)
        {
            if (text == null)
                throw new ArgumentNullException("text");

            InitializePromptResponseLookups();

            PromptAnswer returnValue = PromptAnswer.NotSet;
            if (m_mapTextToPromptAnswer.ContainsKey(text))
                returnValue = m_mapTextToPromptAnswer[text];
            else
                returnValue = m_mapNonMnemonicTextToPromptAnswer[text];

            return returnValue;
        }

        public static string GetPromptInstructionText(PromptInstruction instruction)
        {
            InitializePromptInstructionLookups();
            return m_mapInstructionToText[instruction];
        }

        /// <summary>
        /// Throws KeyNotFoundException for text that is not one of the four instruction resource
        /// texts.
        /// </summary>
        public static PromptInstruction GetPromptInstructionValue(string text)
        {
            InitializePromptInstructionLookups();
            return m_mapTextToInstruction[text];
        }

        /// <summary>
        /// Builds both answer map pairs on the first call; only m_mapPromptAnswerToText is
        /// null-checked, so all four maps are filled together. Each reverse map is derived from its
        /// forward map, so texts within a map must be distinct or Add throws ArgumentException.
        /// </summary>
        private static void InitializePromptResponseLookups()
        {
            if (m_mapPromptAnswerToText == null)
            {
                m_mapPromptAnswerToText = new Dictionary<PromptAnswer, string>();
                m_mapTextToPromptAnswer = new Dictionary<string, PromptAnswer>();

                m_mapPromptAnswerToText.Add(PromptAnswer.Ok, Resource.PromptResponseOK);
                m_mapPromptAnswerToText.Add(PromptAnswer.Cancel, Resource.PromptResponseCancel);
                m_mapPromptAnswerToText.Add(PromptAnswer.No, Resource.PromptResponseNo);
                m_mapPromptAnswerToText.Add(PromptAnswer.NoToAll, Resource.PromptResponseNoToAll);
                m_mapPromptAnswerToText.Add(PromptAnswer.Yes, Resource.PromptResponseYes);
                m_mapPromptAnswerToText.Add(PromptAnswer.YesToAll, Resource.PromptResponseYesToAll);
                m_mapPromptAnswerToText.Add(PromptAnswer.NotSet, Resource.PromptResponseNotSet);

                foreach (KeyValuePair<PromptAnswer, string> pair in m_mapPromptAnswerToText)
                {
                    m_mapTextToPromptAnswer.Add(pair.Value.ToString(), pair.Key);
                }

                m_mapPromptAnswerToNonMnemonicText = new Dictionary<PromptAnswer, string>();
                m_mapNonMnemonicTextToPromptAnswer = new Dictionary<string, PromptAnswer>();

                m_mapPromptAnswerToNonMnemonicText.Add(PromptAnswer.Ok, Resource.PromptResponseOK_NoMnemonics);
                m_mapPromptAnswerToNonMnemonicText.Add(PromptAnswer.Cancel, Resource.PromptResponseCancel_NoMnemonics);
                m_mapPromptAnswerToNonMnemonicText.Add(PromptAnswer.No, Resource.PromptResponseNo_NoMnemonics);
                m_mapPromptAnswerToNonMnemonicText.Add(PromptAnswer.NoToAll, Resource.PromptResponseNoToAll_NoMnemonics);
                m_mapPromptAnswerToNonMnemonicText.Add(PromptAnswer.Yes, Resource.PromptResponseYes_NoMnemonics);
                m_mapPromptAnswerToNonMnemonicText.Add(PromptAnswer.YesToAll, Resource.PromptResponseYesToAll_NoMnemonics);
                // NotSet uses the same resource text in both maps, so GetPromptResponseValue
                // resolves it through the mnemonic map first.
                m_mapPromptAnswerToNonMnemonicText.Add(PromptAnswer.NotSet, Resource.PromptResponseNotSet);

                foreach (KeyValuePair<PromptAnswer, string> pair in m_mapPromptAnswerToNonMnemonicText)
                {
                    m_mapNonMnemonicTextToPromptAnswer.Add(pair.Value.ToString(), pair.Key);
                }
            }
        }

        /// <summary>
        /// Same lazy pattern as the answer lookups: built on first use, with the reverse map
        /// derived from the forward one.
        /// </summary>
        private static void InitializePromptInstructionLookups()
        {
            if (m_mapInstructionToText == null)
            {
                m_mapInstructionToText = new Dictionary<PromptInstruction, string>();
                m_mapTextToInstruction = new Dictionary<string, PromptInstruction>();

                m_mapInstructionToText.Add(PromptInstruction.PromptAlways, Resource.PromptInstructionPromptAlways);
                m_mapInstructionToText.Add(PromptInstruction.PromptNever, Resource.PromptInstructionPromptNever);
                m_mapInstructionToText.Add(PromptInstruction.PromptOncePerSession, Resource.PromptInstructionPromptOnce);
                m_mapInstructionToText.Add(PromptInstruction.NotSet, Resource.PromptInstructionNotSet);

                foreach (KeyValuePair<PromptInstruction, string> pair in m_mapInstructionToText)
                {
                    m_mapTextToInstruction.Add(pair.Value, pair.Key);
                }
            }
        }

        /// <summary>
        /// With replaceExisting true a duplicate id overwrites the definition without error;
        /// otherwise it throws. Either way the cache entry is reset to null, so the next
        /// GetConfiguration reloads from preferences.
        /// </summary>
        public void RegisterPrompt(PromptDefinition promptDef, bool replaceExisting = false)
        {
            if (promptDef == null)
                throw new ArgumentNullException("promptDef");

            if (string.IsNullOrEmpty(promptDef.PromptId))
                throw new ArgumentNullException("item.PromptId", "RegisterPrompt: promptDef does not have a unique id");

            if (!replaceExisting)
            {
                if (m_promptDefinitions.ContainsKey(promptDef.PromptId))
                    throw new Exception("RegisterPrompt: promptDef's id has already been registered");
            }

            // Auto configure at first request
            m_promptDefinitions[promptDef.PromptId] = promptDef;
            m_promptConfigs[promptDef.PromptId] = null;
        }

        /// <summary>
        /// Removes only the in-memory entries; values already written to preferences stay and are
        /// read again if the id is registered later.
        /// </summary>
        public void UnregisterPrompt(PromptDefinition promptDef)
        {
            if (m_promptDefinitions.ContainsKey(promptDef.PromptId))
                m_promptDefinitions.Remove(promptDef.PromptId);

            if (m_promptConfigs.ContainsKey(promptDef.PromptId))
                m_promptConfigs.Remove(promptDef.PromptId);
        }

        /// <summary>
        /// Iterates a copy of the keys because SetConfiguration assigns into m_promptConfigs, which
        /// would invalidate a live enumerator. A session-only reset passes forceSave false, so the
        /// answer is saved only for PromptNever; a full reset forces the write.
        /// </summary>
        public void ResetConfigurations(bool sessionOnly)
        {
            foreach (var promptId in new List<string>(m_promptConfigs.Keys))
            {
                PromptDefinition promptDef = null;
                if (m_promptDefinitions.TryGetValue(promptId, out promptDef))
                {
                    var config = GetConfiguration(promptDef);
                    if (config != null)
                    {
                        if (sessionOnly)
                            config.ResetSession();
                        else
                            config.Reset();
                        SetConfiguration(promptDef, config, !sessionOnly);
                    }
                }
            }
        }

        public void ReloadConfigurations()
        {
            // Clears each cache entry and reloads it at once from preferences, dropping in-memory
            // changes; only m_promptConfigs is changed, so enumerating m_promptDefinitions stays
            // valid.
            foreach (var promptDef in m_promptDefinitions)
            {
                m_promptConfigs[promptDef.Key] = null;
                GetConfiguration(promptDef.Value);
            }
        }

        /// <summary>
        /// Stores the caller's object itself, so the session fields that WriteToAppPref clears are
        /// also cleared on the caller's copy; forceSave affects only the answer write.
        /// </summary>
        public void SetConfiguration(PromptDefinition promptDef, PromptConfiguration config, bool forceSave = true)
        {
            if (!m_promptDefinitions.ContainsKey(promptDef.PromptId))
                throw new Exception("Attempting to set the configuration for a prompt that has not yet been registered");

            m_promptConfigs[promptDef.PromptId] = config;
            WriteToAppPref(promptDef, forceSave);
        }

        public PromptConfiguration GetConfiguration(PromptDefinition promptDef)
        {
            if (!m_promptDefinitions.ContainsKey(promptDef.PromptId))
                throw new Exception("Attempting to get the configuration for a prompt that has not yet been registered");

            PromptConfiguration config = null;
            if (m_promptConfigs.TryGetValue(promptDef.PromptId, out config))
            {
                if (config == null)
                {
                    //get from App Pref
                    string answerKey = promptDef.PromptId + "_" + ANSWER;
                    string instructionKey = promptDef.PromptId + "_" + INSTRUCTION;

                    config = new PromptConfiguration(PromptAnswer.NotSet, PromptInstruction.PromptAlways);
                    // A missing key falls back to the name of NotSet; Enum.Parse throws
                    // ArgumentException if the stored string names no member.
                    string storedAnswer = m_appPreferences.Get(m_sectionName, answerKey, PromptAnswer.NotSet.ToString());
                    config.UserAnswer = (PromptAnswer)Enum.Parse(typeof(PromptAnswer), storedAnswer);

                    // Make sure the definition supports the chosen UserAnswer (might have been changed if style changed from release to release)
                    if (config.UserAnswer == PromptAnswer.NotSet || !PromptDefinition.ValidateAnswer(promptDef.Style, config.UserAnswer))
                        config.UserAnswer = promptDef.DefaultAnswer;

                    string storedInstruction = m_appPreferences.Get(m_sectionName, instructionKey, PromptInstruction.NotSet.ToString());
                    config.PromptInstruction = (PromptInstruction)Enum.Parse(typeof(PromptInstruction), storedInstruction);
                    // A stored NotSet, also the value read for a missing key, falls back to the
                    // definition's default instruction.
                    if (config.PromptInstruction == PromptInstruction.NotSet)
                        config.PromptInstruction = promptDef.DefaultInstruction;

                    m_promptConfigs[promptDef.PromptId] = config;
                }

                // Changes to the returned clone leave the cache untouched until it is passed to
                // SetConfiguration.
                return config.Clone() as PromptConfiguration;
            }

            // Reached only when the id is in m_promptDefinitions but has no entry in
            // m_promptConfigs.
            return null;
        }

        /// <summary>
        /// Returns the live value collection, so registering or unregistering while a caller
        /// enumerates it invalidates that enumeration.
        /// </summary>
        public IEnumerable<PromptDefinition> GetPromptDefinitions()
        {
            return m_promptDefinitions.Values;
        }

        /// <summary>
        /// Example: PromptNever with forceSave false writes answer and instruction;
        /// PromptOncePerSession with forceSave false writes nothing and keeps the session fields;
        /// PromptAlways with forceSave true writes both and clears the session fields.
        /// </summary>
        private void WriteToAppPref(PromptDefinition promptDef, bool forceSave)
        {
            PromptConfiguration config = null;
            if (!m_promptConfigs.TryGetValue(promptDef.PromptId, out config))
                return;

            //write the answer to AppPref
            if (forceSave || config.PromptInstruction == PromptInstruction.PromptNever)
            {
                string answerKey = promptDef.PromptId + "_" + ANSWER;
                m_appPreferences.Set(m_sectionName, answerKey,
                    config.UserAnswer.ToString());
            }

            //If the prompt is to be displayed once. Do not save the instruction
            if (config.PromptInstruction != PromptInstruction.PromptOncePerSession)
            {
                string instructionKey = promptDef.PromptId + "_" + INSTRUCTION;
                m_appPreferences.Set(m_sectionName, instructionKey,
                    config.PromptInstruction.ToString());
            }


            // Once-per-session prompts keep HideThisSession and ThisSessionAnswer; every other
            // instruction has them cleared on the cached object.
            if (config.PromptInstruction != PromptInstruction.PromptOncePerSession)
            {
                config.HideThisSession = false;
                config.ThisSessionAnswer = PromptAnswer.NotSet;
            }
        }


        private string m_sectionName = string.Empty;
        /// <summary>
        /// Taken from Library.ApplicationPreferences when the instance is created; every read and
        /// write uses m_sectionName as its section.
        /// </summary>
        private IApplicationPreferencesService m_appPreferences = Library.ApplicationPreferences;

        private Dictionary<string, PromptDefinition> m_promptDefinitions = new Dictionary<string, PromptDefinition>();
        /// <summary>
        /// Holds null for a registered id until its configuration is first loaded.
        /// </summary>
        private Dictionary<string, PromptConfiguration> m_promptConfigs = new Dictionary<string, PromptConfiguration>();

        /// <summary>
        /// Static, so shared by every instance and filled on first use by the Initialize methods.
        /// </summary>
        private static Dictionary<PromptAnswer, string> m_mapPromptAnswerToText;
        private static Dictionary<string, PromptAnswer> m_mapTextToPromptAnswer;

        private static Dictionary<PromptInstruction, string> m_mapInstructionToText;
        private static Dictionary<string, PromptInstruction> m_mapTextToInstruction;

        private static Dictionary<PromptAnswer, string> m_mapPromptAnswerToNonMnemonicText;
        private static Dictionary<string, PromptAnswer> m_mapNonMnemonicTextToPromptAnswer;
    }
}
