using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Autodesk.DataManagement.Client.Framework.Forms.Currency
{
    /// <summary>
    /// Definition of prompt restriction
    /// </summary>
    public class PromptRestriction
    {
        PromptAnswer m_answer;
        PromptInstruction m_instruction;

        /// <summary>
        /// Constructor of PromptRestriction
        /// </summary>
        /// <param name="answer">Prompt answer that this restriction is bind to</param>
        /// <param name="instruction">Whether prompt a dialog in this case</param>
        public PromptRestriction(PromptAnswer answer, PromptInstruction instruction)
        {
            this.m_answer = answer;
            this.m_instruction = instruction;
        }

        /// <summary>
        /// Gets prompt answer
        /// </summary>
        public PromptAnswer Answer
        {
            get { return this.m_answer; }
        }

        /// <summary>
        /// Gets prompt instruction
        /// </summary>
        public PromptInstruction Instruction
        {
            get { return this.m_instruction; }
        }
    }

    

    /// <summary>
    /// Definition of prompt dialog
    /// </summary>
    public class PromptDefinition
    {
        #region fields

        string m_ID = string.Empty;
        string m_text = string.Empty;
        string m_command = string.Empty;
        /// <summary>
        /// The application's product name is the title unless the constructor receives a non-null
        /// title; an empty string still replaces it.
        /// </summary>
        string m_title = Application.ProductName;
        PromptStyle m_style;
        PromptAnswer m_defaultAnswer;
        PromptAnswer m_escapeAnswer;
        PromptInstruction m_defaultInstruction = PromptInstruction.PromptAlways;
        List<PromptRestriction> m_restrictions = new List<PromptRestriction>();
        #endregion

        #region ctor

        /// <summary>
        /// Constructor of PromptDefinition
        /// </summary>
        /// <param name="id">Unique string id to represent the prompt dialog</param>
        /// <param name="text">Prompt text which is displayed in dialog</param>
        /// <param name="command">Command which triggers this prompt (it can be left as empty if id is meaningful)</param>
        /// <param name="style">Prompt style which determine the prompt buttons</param>
        /// <param name="defaultAnswer">Default answer (similar to the argument DialogResult[in MessageBox], which determines default button)</param>
        /// <param name="title">Title of the dialog (By default appllication name is used)</param>
        /// <param name="escapeAnswer">Answer to escape the dialog (Note: this argument is an enhancement to MessageBox).</param>
        /// <param name="defaultInstruction">Default instruction on whether prompt a dialog (Note: this argument is an enhancement to MessageBox)</param>
        public PromptDefinition(string id, string text, string command, PromptStyle style, PromptAnswer defaultAnswer, string title = null, PromptAnswer escapeAnswer = PromptAnswer.NotSet, PromptInstruction defaultInstruction = PromptInstruction.PromptAlways)
        {
            m_ID = id;
            m_text = text;
            m_command = command;
            // Style must be set before EscapeAnswer below, because its setter picks the default
            // escape answer from the style.
            m_style = style;
            m_defaultAnswer = defaultAnswer;
            if (title!=null)
            {
                m_title = title;
            }
            this.EscapeAnswer = escapeAnswer;
            m_defaultInstruction = defaultInstruction;
        }

        #endregion

        #region properties

        /// <summary>
        /// Gets the prompt ID, which is supposed to be unique.
        /// </summary>
        public string PromptId
        {
            get { return m_ID; }
        }

        /// <summary>
        /// Gets the text that is displayed in dialog's main window content.
        /// </summary>
        public string Text
        {
            get { return m_text; }
        }

        /// <summary>
        /// Gets the command that is associated with this prompt (a prompt could be triggered by a command)
        /// </summary>
        public string Command
        {
            get { return m_command; }
        }

        /// <summary>
        /// Gets the title of prompt
        /// </summary>
        public string Title
        {
            get { return m_title; }
        }

        /// <summary>
        /// Gets the style of prompt, which determines the buttons displayed in dialog
        /// </summary>
        public PromptStyle Style
        {
            get { return m_style; }
        }

        /// <summary>
        /// Gets the default answer (which determines whether OK/Yes should be the default button)
        /// </summary>
        public PromptAnswer DefaultAnswer
        {
            get { return m_defaultAnswer; }
        }


        /// <summary>
        /// Gets or sets the default instruction of whether to prompt the dialog
        /// </summary>
        public PromptInstruction DefaultInstruction
        {
            get { return m_defaultInstruction; }
            set { m_defaultInstruction = value; }
        }

        /// <summary>
        /// Gets or sets the answer when user hit "Esc".
        /// </summary>
        public PromptAnswer EscapeAnswer
        {
            get { return this.m_escapeAnswer; }
            set
            {
                //By default if the answer is NotSet, default to:
                //Cancel for OkCancel; NoToAll for MultiYesNoOnly; No otherwise
               if (value != PromptAnswer.NotSet)
                {
                    this.m_escapeAnswer = value;
                }
                else
                {
                    // A NotSet escape answer is turned into a concrete one: Cancel for OkCancel,
                    // NoToAll for MultiYesNoOnly, and No for every other style, including NotSet.
                    if (this.m_style == PromptStyle.OkCancel)
                    {
                        this.m_escapeAnswer = PromptAnswer.Cancel;
                    }
                    else if (this.m_style== PromptStyle.MultiYesNoOnly)
                    {
                        this.m_escapeAnswer = PromptAnswer.NoToAll;
                    }
                    else
                    {
                        this.m_escapeAnswer = PromptAnswer.No;
                    }
                }
            }
        }



        /// <summary>
        /// Gets whether the prompt can be closed by escape (hiting ESC-like button, such as Cancel in OK-Cancel type and other Xtra-like popup forms). This value can be calculated based on style or escapeAnswer
        /// </summary>
        public bool SupportCancel 
        {
            get 
            {
                // True for any OkCancel prompt, or for any other style whose escape answer was set
                // to Cancel explicitly.
                return this.m_style == PromptStyle.OkCancel || m_escapeAnswer == PromptAnswer.Cancel;
            } 
        }

        /// <summary>
        /// Get restriction collection of the prompt
        /// </summary>
        public IEnumerable<PromptRestriction> Restrictions
        {
            get
            {
                // The live list is returned, so callers holding a cast reference could change it
                // without going through AddRestriction.
                return this.m_restrictions;
            }
        }
        #endregion

        #region ThirdPary

        /// <summary>
        /// Determine whether the prompt definition supports certain answer based on prompt style
        /// </summary>
        /// <param name="style"></param>
        /// <param name="answer"></param>
        /// <returns>Whether the answer is valid for the style</returns>
        public static bool ValidateAnswer(PromptStyle style, PromptAnswer answer)
        {
            // Every style not listed below, NotSet included, accepts no answer; NotSet as an
            // answer is never valid for any style.
            bool bValid = true;
            switch (style)
            {
                case PromptStyle.OkCancel:
                    bValid = (answer == PromptAnswer.Cancel || answer == PromptAnswer.Ok);
                    break;
                case PromptStyle.YesNo:
                    bValid = (answer == PromptAnswer.Yes || answer == PromptAnswer.No);
                    break;
                case PromptStyle.MultiYesNo:
                    bValid = (answer == PromptAnswer.Yes || answer == PromptAnswer.No
                        || answer == PromptAnswer.NoToAll || answer == PromptAnswer.YesToAll);
                    break;
                case PromptStyle.MultiYesNoOnly:
                    // MultiYesNoOnly accepts only the "to all" answers, not single Yes or No.
                    bValid = (answer == PromptAnswer.NoToAll || answer == PromptAnswer.YesToAll);
                    break;
                case PromptStyle.NotSet:
                default:
                    bValid = false;
                    break;
            }

            return bValid;
        }

        /// <summary>
        /// Add a restriction to prompt definition
        /// </summary>
        public void AddRestriction(PromptRestriction restriction)
        {
            // The list is created at field initialization, so this only matters if it was cleared
            // to null.
            if (m_restrictions == null)
            {
                m_restrictions = new List<PromptRestriction>();
            }

            // Contains uses reference equality here, so only the same restriction instance is
            // skipped; a second instance with equal answer and instruction is still added.
            if (!m_restrictions.Contains(restriction))
            {
                m_restrictions.Add(restriction);
            }
        }
        #endregion
    }
}
