using System.Drawing;
using Autodesk.DataManagement.Client.Framework.Forms.SkinUtils;
using Autodesk.DataManagement.Client.Framework.Internal;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency
{
    /// <summary>
    /// Utility class to provide UI appearance information.
    /// </summary>
    public class Style
    {
        /// <summary>
        /// The text forecolor for files that are checked out by the current user.
        /// </summary>
        public static Color CHECK_OUT_BY_ME_COLOR { get; set; } = AppConfigurationManager.GetColor("CheckedOutByCurrentUser.Color") ?? ThemeState.vBlueText;

        /// <summary>
        /// The text font style for files that are checked out by the current user.
        /// </summary>
        public static FontStyle CHECK_OUT_BY_ME_FONTSTYLE { get; set; } = FontStyle.Regular
                                    | (AppConfigurationManager.GetBool("CheckedOutByCurrentUser.BoldText", true) ? FontStyle.Bold : 0)
                                    | (AppConfigurationManager.GetBool("CheckedOutByCurrentUser.ItalicText", false) ? FontStyle.Italic : 0)
                                    | (AppConfigurationManager.GetBool("CheckedOutByCurrentUser.UnderlineText", false) ? FontStyle.Underline : 0)
                                    | (AppConfigurationManager.GetBool("CheckedOutByCurrentUser.StrikeoutText", false) ? FontStyle.Strikeout : 0);

        /// <summary>
        /// The text forecolor for files that are checked out by other users.
        /// </summary>
        public static Color CHECK_OUT_BY_OTHER_COLOR { get; set; } = AppConfigurationManager.GetColor("CheckedOutByOtherUser.Color") ?? Color.Gray;

        /// <summary>
        /// The text font style for files that are checked out by the other users.
        /// </summary>
        public static FontStyle CHECK_OUT_BY_OTHER_FONTSTYLE { get; set; } = FontStyle.Regular
                                    | (AppConfigurationManager.GetBool("CheckedOutByOtherUser.BoldText", false) ? FontStyle.Bold : 0)
                                    | (AppConfigurationManager.GetBool("CheckedOutByOtherUser.ItalicText", true) ? FontStyle.Italic : 0)
                                    | (AppConfigurationManager.GetBool("CheckedOutByOtherUser.UnderlineText", false) ? FontStyle.Underline : 0)
                                    | (AppConfigurationManager.GetBool("CheckedOutByOtherUser.StrikeoutText", true) ? FontStyle.Strikeout : 0);

        /// <summary>
        /// Creates an empty instance.
        /// </summary>
        public Style()
        {
            // Color.Empty and a null font mean "not set" for both the original and the override
            // values.
            Original_ForeColor = Color.Empty;
            Original_BackColor = Color.Empty;
            Original_Font = null;

            ForeColor = Color.Empty;
            BackColor = Color.Empty;
            Font = null;
        }

        /// <summary>
        /// Creates an instance with the given values.
        /// </summary>
        /// <param name="foreColor">Text forecolor.</param>
        /// <param name="backColor">Item background color.</param>
        /// <param name="font">Text font.</param>
        public Style(Color foreColor, Color backColor, Font font)
        {
            // The given values are kept only as the originals. The override values start unset, so
            // callers decide later what to change.
            Original_ForeColor = foreColor;
            Original_BackColor = backColor;
            Original_Font = font;

            // Overrides stay empty until a caller assigns them, for example BrokenReferenceEntity
            // setting Font.
            ForeColor = Color.Empty;
            BackColor = Color.Empty;
            Font = null;
        }

        /// <summary>
        /// Creates an instance with values from another.
        /// </summary>
        /// <param name="otherStyle">Source instance.</param>
        public Style(Style otherStyle)
        {
            // A null source leaves every property at its default, Color.Empty and null, the same
            // result as the parameterless constructor. No exception is thrown.
            if (otherStyle != null)
            {
                Original_ForeColor = otherStyle.Original_ForeColor;
                Original_BackColor = otherStyle.Original_BackColor;
                Original_Font = otherStyle.Original_Font;

                // Font is copied by reference, so both styles share one Font instance.
                ForeColor = otherStyle.ForeColor;
                BackColor = otherStyle.BackColor;
                Font = otherStyle.Font;
            }
        }

        /// <summary>
        /// The original forecolor.
        /// </summary>
        public Color Original_ForeColor { get; private set; }

        /// <summary>
        /// The original backcolor.
        /// </summary>
        public Color Original_BackColor { get; private set; }

        /// <summary>
        /// The original font.
        /// </summary>
        public Font Original_Font { get; private set; }

        /// <summary>
        /// Optional forecolor to set.
        /// </summary>
        public Color ForeColor { get; set; }

        /// <summary>
        /// Optional backcolor to set.
        /// </summary>
        public Color BackColor { get; set; }

        /// <summary>
        /// Optional font to set.
        /// </summary>
        public Font Font { get; set; }
    }
}
