using System.Collections.Generic;

namespace Autodesk.DataManagement.Client.Framework.Forms.Currency
{
    /// <summary>
    /// A context to share the same answer among prompts
    /// </summary>
    public class PromptSyncContext
    {

        /// <summary>
        /// set prompt answer context of a sync context
        /// </summary>
        /// <param name="promptDef">definition of prompt</param>
        /// <param name="answer">prompt answer</param>
        internal void SetAnswer(PromptDefinition promptDef, PromptAnswer answer)
        {
            // Answers are keyed by prompt ID, so prompts with the same ID share one answer and a
            // later answer overwrites an earlier one.
            m_contextAnswers[promptDef.PromptId] = answer;
        }

        /// <summary>
        /// Try to get the answer of a prompt
        /// </summary>
        /// <param name="promptDef">definition of prompt</param>
        /// <param name="answer">prompt answer</param>
        /// <returns>whether the answer is available</returns>
        internal bool TryGetAnswer(PromptDefinition promptDef, out PromptAnswer answer)
        {
            // A prompt with no stored answer returns false and leaves answer at its default value.
            return m_contextAnswers.TryGetValue(promptDef.PromptId, out answer);
        }
        Dictionary<string, PromptAnswer> m_contextAnswers = new Dictionary<string, PromptAnswer>();

    }
}
