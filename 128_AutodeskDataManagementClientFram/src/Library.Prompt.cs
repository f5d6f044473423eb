/*
 * Answers yes/no style prompts. GetAnswer first tries a shared sync context and then the prompt's
 * stored configuration. Only when neither settles the answer does ShowPrompt build a modal dialog
 * with one button for each answer the prompt's style allows. A "to all" answer is narrowed to Yes
 * or No and kept in the sync context, so later calls that pass the same context skip the dialog. A
 * once-per-session prompt stores its answer in its configuration.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Forms.Currency;

namespace Autodesk.DataManagement.Client.Framework.Forms
{
    public static partial class Library
    {
        /// <summary>
        /// Answers a registered prompt: from the sync context when an earlier prompt of it answered
        /// "to all", from the stored answer when the user chose not to be asked again (always or for
        /// this session), else by asking the user. The prompt text is formatted with values.
        /// </summary>
        public static PromptAnswer GetAnswer(PromptDefinition syncPrompt, object[] values = null, PromptSyncContext promptSyncContext = null, string context = null)
        {
            PromptAnswer answer;
            // This is checked before the stored configuration, so a "to all" answer given earlier
            // in this context wins over it.
            if (promptSyncContext != null && promptSyncContext.TryGetAnswer(syncPrompt, out answer))
                return answer;

            PromptConfiguration config = PromptService.GetConfiguration(syncPrompt);
            if (config.PromptInstruction == PromptInstruction.PromptNever)
                return config.UserAnswer;
            if (config.PromptInstruction == PromptInstruction.PromptOncePerSession && config.HideThisSession)
                return config.ThisSessionAnswer;

            // Without values the text is used as is. With values it is formatted: for example,
            // Text "Delete {0}?" with { "a.ipt" } becomes "Delete a.ipt?".
            string text = (values == null || values.Length == 0) ? syncPrompt.Text : string.Format(syncPrompt.Text, values);
            answer = ShowPrompt(syncPrompt, text);

            if (answer == PromptAnswer.YesToAll || answer == PromptAnswer.NoToAll)
            {
                // Callers and the sync context only ever see Yes or No here, never the "to all"
                // form.
                answer = (answer == PromptAnswer.YesToAll) ? PromptAnswer.Yes : PromptAnswer.No;
                if (promptSyncContext != null)
                    promptSyncContext.SetAnswer(syncPrompt, answer);
            }

            // The next call finds HideThisSession set and returns this answer at the check above
            // without asking.
            if (config.PromptInstruction == PromptInstruction.PromptOncePerSession)
            {
                config.HideThisSession = true;
                config.ThisSessionAnswer = answer;
                PromptService.SetConfiguration(syncPrompt, config, false);
            }
            return answer;
        }

        private static PromptAnswer ShowPrompt(PromptDefinition prompt, string text)
        {
            var answers = new List<PromptAnswer>();
            // Buttons appear in this fixed order, filtered by the prompt's style. If the style
            // allows none, a lone Ok button is shown.
            foreach (PromptAnswer candidate in new[] { PromptAnswer.Yes, PromptAnswer.YesToAll, PromptAnswer.No, PromptAnswer.NoToAll, PromptAnswer.Ok, PromptAnswer.Cancel })
            {
                if (PromptDefinition.ValidateAnswer(prompt.Style, candidate))
                    answers.Add(candidate);
            }
            if (answers.Count == 0)
                answers.Add(PromptAnswer.Ok);

            using (var form = new Form())
            {
                form.Text = prompt.Title ?? string.Empty;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterScreen;
                form.MinimizeBox = form.MaximizeBox = false;
                // The dialog is wide enough for every 80-pixel button placed on a 90-pixel pitch,
                // and never narrower than 360. Four buttons give 4*90+20 = 380; three give 290, so
                // 360 is used.
                form.ClientSize = new Size(Math.Max(360, answers.Count * 90 + 20), 120);
                form.Controls.Add(new Label { Text = text, Location = new Point(10, 10), Size = new Size(form.ClientSize.Width - 20, 60) });

                // Closing the window without clicking a button returns this value.
                PromptAnswer chosen = prompt.EscapeAnswer != PromptAnswer.NotSet ? prompt.EscapeAnswer : prompt.DefaultAnswer;
                int x = 10;
                foreach (PromptAnswer candidate in answers)
                {
                    PromptAnswer value = candidate;
                    var button = new Button { Text = Services.Implementation.PromptService.GetPromptResponseText(value), Location = new Point(x, 80), Width = 80 };
                    // Setting DialogResult closes the modal form, so ShowDialog returns and chosen
                    // holds the clicked answer.
                    button.Click += (s, e) => { chosen = value; form.DialogResult = DialogResult.OK; };
                    form.Controls.Add(button);
                    // Enter clicks the default answer's button. If the style offers no button for
                    // the default answer, no accept button is set.
                    if (value == prompt.DefaultAnswer)
                        form.AcceptButton = button;
                    x += 90;
                }
                form.ShowDialog();
                return chosen;
            }
        }
    }
}
