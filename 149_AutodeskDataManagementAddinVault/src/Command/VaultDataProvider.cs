/*
 * Adds and removes prompt definitions in PromptService and turns a registered prompt's answer into
 * a bool, passing one PromptSyncContext kept per instance.
 */
using System;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Forms.Currency;
using static Autodesk.DataManagement.Client.Framework.Forms.Library;
using Autodesk.DataManagement.Addin.Framework.Configuration;

namespace Autodesk.DataManagement.Addin.Vault.Command
{
    public class VaultDataProvider
    {
        /// <summary>
        /// Shared by every GetPromptAnswer call on this instance and passed to GetAnswer with each
        /// prompt.
        /// </summary>
        private PromptSyncContext m_context = new PromptSyncContext();

        public DataController DataController { get; set; }
        /// <summary>
        /// Reads through DataController each time, so DataController must be set before use.
        /// </summary>
        public Options SystemOptions { get { return DataController.VaultOptions.SystemOptions; } }

        protected static void RegisterIVPrompt(PromptDefinition promptDef)
        {
            if (promptDef != null)
            {
                // Checking first means a prompt already registered is left as is rather than
                // registered twice.
                if (!PromptService.GetPromptDefinitions().Contains(promptDef))
                    PromptService.RegisterPrompt(promptDef, true);
            }
        }

        protected static void UnregisterIVPrompt(PromptDefinition promptDef)
        {
            if (promptDef != null)
            {
                if (PromptService.GetPromptDefinitions().Contains(promptDef))
                    PromptService.UnregisterPrompt(promptDef);
            }
        }

        protected bool GetPromptAnswer(PromptDefinition prompt, params string[] msgs)
        {
            if (!PromptService.GetPromptDefinitions().Contains(prompt))
                throw new InvalidOperationException();

            PromptAnswer answer = Autodesk.DataManagement.Client.Framework.Forms.Library.GetAnswer(prompt, msgs, m_context, null);
            // Only Ok or Yes count as true; any other answer gives false.
            return (answer == PromptAnswer.Ok || answer == PromptAnswer.Yes);
        }
    }
}
