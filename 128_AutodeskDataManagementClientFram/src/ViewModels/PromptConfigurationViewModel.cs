/*
 * Lets the user edit how each defined prompt behaves. On construction it loads every prompt
 * definition and its configuration from the library prompt service and wraps each pair in
 * PromptDefAndConfig, whose properties write straight into the configuration object. While
 * editing, once-per-session instructions show as PromptAlways and those pairs are remembered.
 * Commit then writes every pair back, restoring the once-per-session instruction for any pair
 * still left at PromptAlways.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Forms.Services.Implementation;
using Autodesk.DataManagement.Client.Framework.Forms.Services;
using Autodesk.DataManagement.Client.Framework.Forms.Currency;


namespace Autodesk.DataManagement.Client.Framework.Forms.ViewModels
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    public class PromptDefAndConfig
    {
        private PromptDefinition m_promptDef;
        private PromptConfiguration m_promptConfig;
        public PromptDefAndConfig(PromptDefinition promptDef, PromptConfiguration config)
        {
            this.m_promptDef = promptDef;
            this.m_promptConfig = config;
        }

        public string Command { get { return m_promptDef.Command; } }
        public string Text { get { return m_promptDef.Text; } }
        public string UserAnswer
        {
            get
            {
                // The getter and setter convert through PromptService, so a binding works with
                // display text while the configuration stores the underlying answer value.
                return PromptService.GetPromptResponseText(m_promptConfig.UserAnswer);
            }
            set
            {
                m_promptConfig.UserAnswer = PromptService.GetPromptResponseValue(value);
            }
        }
        public string Instruction
        {
            get
            {
                return PromptService.GetPromptInstructionText(m_promptConfig.PromptInstruction);
            }
            set
            {
                m_promptConfig.PromptInstruction = PromptService.GetPromptInstructionValue(value);
            }
        }

        public PromptDefinition PromptDefinition { get { return m_promptDef; } }
        public PromptConfiguration PromptConfiguration { get { return m_promptConfig; } }
    }

    internal class PromptConfigurationViewModel
    {
        List<PromptDefAndConfig> m_promptDefAndConfigPairs = new List<PromptDefAndConfig>();
        /// <summary>
        /// Membership uses reference equality, because PromptDefAndConfig does not override Equals,
        /// so Commit matches only the exact pair objects created in LoadData.
        /// </summary>
        HashSet<PromptDefAndConfig> m_oncePerSessionPairs = new HashSet<PromptDefAndConfig>();

        public PromptConfigurationViewModel(object helpContext = null)
        {
            HelpContext = helpContext;
            LoadData();
        }

        public IEnumerable<PromptDefAndConfig> PromptDefsAndConfigs { get { return m_promptDefAndConfigPairs; } }

        public object HelpContext { get; set; }

        public void Commit()
        {
            foreach (var pair in m_promptDefAndConfigPairs)
            {
                // For example, a prompt loaded as PromptOncePerSession and left at PromptAlways is
                // saved as PromptOncePerSession again, while one the user switched to PromptNever
                // is saved as PromptNever.
                if (m_oncePerSessionPairs.Contains(pair) && pair.PromptConfiguration.PromptInstruction == PromptInstruction.PromptAlways)
                    pair.PromptConfiguration.PromptInstruction = PromptInstruction.PromptOncePerSession;
                Library.PromptService.SetConfiguration(pair.PromptDefinition, pair.PromptConfiguration, true);
            }
        }

        private void LoadData()
        {
            // Clearing both collections first means a repeated load leaves no stale pairs in
            // either collection.
            m_promptDefAndConfigPairs.Clear();
            m_oncePerSessionPairs.Clear();

            // load the data
            foreach (var pi in Library.PromptService.GetPromptDefinitions())
            {
                var config = Library.PromptService.GetConfiguration(pi);
                // We only want to configure the PromptAlways and PromptNever.  PromptOncePerSession configurations ARE just the same as PromptAlways as far
                // as the method PromptService.GetUserConfirmation is concerend, however, we do not want to save this configuration.  Rather we want the 
                // prompt instruction to remain in its initial PromptOncePerSession state.
                bool oncePerSession = config.PromptInstruction == PromptInstruction.PromptOncePerSession;
                if (oncePerSession)
                    config.PromptInstruction = PromptInstruction.PromptAlways;
                // This is called on every loaded configuration, after any once-per-session
                // instruction has been rewritten to PromptAlways.
                config.ResetSession();
                var pair = new PromptDefAndConfig(pi, config);
                if (oncePerSession)
                    m_oncePerSessionPairs.Add(pair);
                m_promptDefAndConfigPairs.Add(pair);
            }
        }
    }
}
