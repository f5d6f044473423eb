using System;

namespace Autodesk.DataManagement.Client.Framework.Forms.Currency
{
    /// <summary>
    /// Definition of prompt configuration
    /// </summary>
    public class PromptConfiguration: ICloneable
    {
        PromptAnswer m_userAnswer;
        PromptAnswer m_thisSessionAnswer;
        bool m_bHideThisSession;
        /// <summary>
        /// Prompting always is the starting instruction, matching the value Reset restores.
        /// </summary>
        PromptInstruction m_promptInstruction = PromptInstruction.PromptAlways;

        /// <summary>
        /// Constructor of PromptConfiguration
        /// </summary>
        /// <param name="userAnswer">user's last answer</param>
        /// <param name="instruction">configuration on whether prompt a dialog</param>
        public PromptConfiguration(PromptAnswer userAnswer = PromptAnswer.NotSet, PromptInstruction instruction = PromptInstruction.PromptAlways)
        {
            this.m_userAnswer = userAnswer;
            this.m_promptInstruction = instruction;
        }


        /// <summary>
        /// Gets or sets the answer of current user. Answer can be Ok, Cancel, Yes, No, NoToAll, YesToAll or NotSet
        /// </summary>
        public PromptAnswer UserAnswer
        {
            get { return m_userAnswer; }
            set { m_userAnswer = value; }
        }

        /// <summary>
        /// Whether to hide this prompt in current application session
        /// </summary>
        public bool HideThisSession
        {
            get { return this.m_bHideThisSession; }
            set { this.m_bHideThisSession = value; }
        }

        /// <summary>
        /// Gets or sets the last answer in this application session
        /// </summary>
        internal PromptAnswer ThisSessionAnswer
        {
            get { return this.m_thisSessionAnswer; }
            set { this.m_thisSessionAnswer = value; }
        }

        /// <summary>
        /// Instruction on whether to prompt a dialog. If set to HideThisSession, the dialog will only prompt in this application session once. If set to PromptNever, the dialog will prompt in next session. 
        /// </summary>
        public PromptInstruction PromptInstruction
        {
            get { return this.m_promptInstruction; }
            set { this.m_promptInstruction = value; }
        }

        /// <summary>
        /// Reset all configuration to orginal value
        /// </summary>
        public void Reset()
        {
            this.m_userAnswer = PromptAnswer.NotSet;
            this.m_promptInstruction = PromptInstruction.PromptAlways;
            // Reset also clears the session-only state, so a full reset leaves nothing hidden for
            // the current session.
            this.ResetSession();
        }

        /// <summary>
        /// Reset the beheavior of the prompt in current application session
        /// </summary>
        public void ResetSession()
        {
            // Only the session state is cleared; the stored user answer and instruction are kept.
            this.HideThisSession = false;
            this.m_thisSessionAnswer = PromptAnswer.NotSet;
        }

        /// <summary>
        /// Return a clone of current prompt configuration
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // All fields are enum or bool values, so the copy shares no state with the original.
            return new PromptConfiguration()
            {
                m_userAnswer = this.m_userAnswer,
                m_thisSessionAnswer = this.m_thisSessionAnswer,
                m_promptInstruction = this.m_promptInstruction,
                m_bHideThisSession = this.m_bHideThisSession
            };
        }
    }
}
