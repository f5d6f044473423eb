// Stands in for the DevExpress WinForms suite: the editor buttons of DevExpress.XtraEditors.ButtonEdit (EditorButton's full constructor and image options, ButtonPressed, the password char and firing mode of the text editor's settings, the settings' BeginInit/EndInit), built on WinForms (only the members the parts call).
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public partial class ButtonEdit
    {
        public ButtonEdit()
        {
            Properties.UseSystemPasswordCharChanged += (s, e) => UseSystemPasswordChar = Properties.UseSystemPasswordChar;
        }

        public event DevExpress.XtraEditors.Controls.ButtonPressedEventHandler ButtonPressed;

        /// <summary>Each visible button of the settings is shown as a WinForms button at the right edge.</summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            foreach (DevExpress.XtraEditors.Controls.EditorButton button in Properties.Buttons)
            {
                if (!button.Visible)
                {
                    continue;
                }
                var editorButton = button;
                // Buttons are built once, when the handle is created, as WinForms buttons docked
                // right and 20 pixels wide. IsLeft, Width and Enabled are not applied, and buttons
                // added later never show. The suite paints each button on its own side at its own
                // width.
                var control = new Button { Dock = DockStyle.Right, Width = 20, Cursor = Cursors.Default, Text = button.Caption, Image = button.ImageOptions.Image };
                control.Click += (s, args) =>
                {
                    OnButtonPressed(new DevExpress.XtraEditors.Controls.ButtonPressedEventArgs(editorButton));
                    control.Image = editorButton.ImageOptions.Image;
                };
                Controls.Add(control);
            }
        }

        protected virtual void OnButtonPressed(DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            DevExpress.XtraEditors.Controls.ButtonPressedEventHandler handler = ButtonPressed;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>Designer code brackets its settings with BeginInit/EndInit, an update like BeginUpdate/EndUpdate.</summary>
    public partial class RepositoryItem : System.ComponentModel.ISupportInitialize
    {
        public object Tag { get; set; }

        public void BeginInit()
        {
            BeginUpdate();
        }

        public void EndInit()
        {
            EndUpdate();
        }
    }

    public partial class RepositoryItemTextEdit
    {
        private bool m_useSystemPasswordChar;

        /// <summary>Editors built on this item hide the typed characters while it is set.</summary>
        public bool UseSystemPasswordChar
        {
            get { return m_useSystemPasswordChar; }
            set
            {
                m_useSystemPasswordChar = value;
                EventHandler handler = UseSystemPasswordCharChanged;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }
        }

        public event EventHandler UseSystemPasswordCharChanged;

        /// <summary>
        /// Stored only; nothing here delays EditValueChanged, which the suite's Buffered mode does.
        /// </summary>
        public DevExpress.XtraEditors.Controls.EditValueChangedFiringMode EditValueChangedFiringMode { get; set; }
    }

    public partial class RepositoryItemButtonEdit
    {
        private readonly DevExpress.XtraEditors.Controls.EditorButtonCollection m_editorButtons = new DevExpress.XtraEditors.Controls.EditorButtonCollection();

        public DevExpress.XtraEditors.Controls.EditorButtonCollection Buttons { get { return m_editorButtons; } }
        /// <summary>
        /// Stored only; the stub reads none of these three.
        /// </summary>
        public bool AllowFocused { get; set; } = true;
        public bool AutoHeight { get; set; } = true;
        public DevExpress.XtraEditors.Controls.BorderStyles ButtonsStyle { get; set; }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum EditValueChangedFiringMode
    {
        Default,
        Buffered
    }

    public partial class EditorButton
    {
        private readonly EditorButtonImageOptions m_imageOptions = new EditorButtonImageOptions();

        /// <summary>
        /// The appearances, super tip and anchor are ignored here, unlike in the suite. The
        /// shortcut is stored, but no key presses the button.
        /// </summary>
        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft,
            EditorButtonImageOptions imageOptions, DevExpress.Utils.KeyShortcut shortcut,
            DevExpress.Utils.SerializableAppearanceObject appearance, DevExpress.Utils.SerializableAppearanceObject appearanceHovered,
            DevExpress.Utils.SerializableAppearanceObject appearancePressed, DevExpress.Utils.SerializableAppearanceObject appearanceDisabled,
            string toolTip, object tag, DevExpress.Utils.SuperToolTip superTip, DevExpress.Utils.ToolTipAnchor toolTipAnchor)
            : this(kind)
        {
            Caption = caption;
            Width = width;
            Enabled = enabled;
            Visible = visible;
            IsLeft = isLeft;
            if (imageOptions != null)
            {
                m_imageOptions = imageOptions;
            }
            Shortcut = shortcut;
            ToolTip = toolTip;
            Tag = tag;
        }

        public string Caption { get; set; }
        public int Width { get; set; }
        public bool Enabled { get; set; }
        public bool IsLeft { get; set; }
        public DevExpress.Utils.KeyShortcut Shortcut { get; set; }
        public string ToolTip { get; set; }
        public object Tag { get; set; }
        public EditorButtonImageOptions ImageOptions { get { return m_imageOptions; } }
    }

    /// <summary>The image an editor button shows.</summary>
    public class EditorButtonImageOptions
    {
        public Image Image { get; set; }
    }

    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

    public class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button)
        {
            Button = button;
        }

        public EditorButton Button { get; private set; }
    }
}

namespace DevExpress.Utils
{
    /// <summary>The keys that press a button.</summary>
    public class KeyShortcut
    {
        public KeyShortcut() : this(Keys.None) { }

        public KeyShortcut(Keys key)
        {
            Key = key;
        }

        public Keys Key { get; private set; }
    }

    public class SerializableAppearanceObject : AppearanceObject
    {
    }

    /// <summary>A tool tip of several parts; shown as its plain text.</summary>
    public class SuperToolTip
    {
    }

    public enum ToolTipAnchor
    {
        Default,
        Object,
        Cursor
    }
}
