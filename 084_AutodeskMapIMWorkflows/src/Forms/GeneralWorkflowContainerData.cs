/*
 * Describes the buttons of a general workflow container and records which one closed it. A
 * container is built either from a ContainerButtons preset, which creates an OK/Cancel pair or a
 * single Close button, or from a caller-supplied list whose keys must be unique ignoring case. The
 * desktop and web containers named in the attribute read ButtonDataList to build their buttons.
 * They set ClickedButton when a button is pressed or the container closes another way, and
 * DialogResult is then read back from that button. Captions can be changed afterwards through the
 * text properties, which find entries by key via TryGetButton.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Workflows.Properties;
using HashSet = Autodesk.Map.IM.Collections.Generic.HashSet<string>;

namespace Autodesk.Map.IM.Workflows.Forms
{
    [WorkflowContainer(typeof(GeneralWorkflowContainerDesktop), typeof(GeneralWorkflowContainerWeb))]
    public class GeneralWorkflowContainerData : WorkflowContainerData
    {
        #region Class ButtonData

        /// <summary>
        /// One container button. Key identifies it for lookups and Caption is its text.
        /// IsDataDependant marks a button that the containers enable only while every enabled user
        /// control reports complete data, and that saves their settings when clicked.
        /// </summary>
        public class ButtonData
        {
            public const string OkButtonKey = "OK";
            public const string CancelButtonKey = "CANCEL";

            public string Key { get; set; }
            public string Caption { get; set; }
            public bool IsDataDependant { get; set; }

            private DialogResult dialogResult;

            /// <summary>
            /// The setter is internal, so only code in this assembly can assign it. A ButtonData
            /// created elsewhere keeps the default DialogResult.None.
            /// </summary>
            internal DialogResult DialogResult
            {
                get { return dialogResult; }
                set { dialogResult = value; }
            }
        }

        #endregion

        private readonly ICollection<ButtonData> buttonDataList;
        /// <summary>
        /// Nullable because only the preset constructors set it. The list constructor leaves it
        /// null, which makes the ContainerButtons property throw.
        /// </summary>
        private readonly ContainerButtons? containerButtons;
        /// <summary>
        /// Read by the containers' FireClosed to decide whether to hide the fly-in's user controls
        /// before closing.
        /// </summary>
        private readonly bool autoDeactivate;

        public GeneralWorkflowContainerData(WorkflowSupport workflowSupport, ContainerButtons containerButtons)
           : this(workflowSupport, containerButtons, false)
        {
        }

        /// <summary>
        /// Internal overload that also sets autoDeactivate; the public preset constructor passes
        /// false.
        /// </summary>
        internal GeneralWorkflowContainerData(WorkflowSupport workflowSupport, ContainerButtons containerButtons, bool autoDeactivate)
            : base(workflowSupport)
        {
            this.autoDeactivate = autoDeactivate;
            this.containerButtons = containerButtons;
            switch (containerButtons)
            {
                case ContainerButtons.OkCancel:
                    // OK is data dependent and yields DialogResult.OK. Cancel stays enabled
                    // whatever the data and yields Cancel.
                    this.buttonDataList = new ButtonData[] { new ButtonData() { Caption = Resources.WorkflowButtonOk, Key = ButtonData.OkButtonKey, DialogResult = System.Windows.Forms.DialogResult.OK, IsDataDependant = true },
                                                        new ButtonData() { Caption =  Resources.WorkflowButtonCancel, Key = ButtonData.CancelButtonKey, DialogResult = System.Windows.Forms.DialogResult.Cancel, IsDataDependant=false } };
                    break;
                case ContainerButtons.Close:
                    // The Close button reuses the OK key and DialogResult.OK, so TryContinue,
                    // OkButtonText and CloseButtonText all find it, while a lookup for the CANCEL
                    // key returns null.
                    this.buttonDataList = new ButtonData[] { new ButtonData() { Caption = Resources.WorkflowButtonClose, Key = ButtonData.OkButtonKey, DialogResult = System.Windows.Forms.DialogResult.OK, IsDataDependant = false } };
                    break;
                default:
                    // Any other ContainerButtons value is rejected.
                    throw new NotImplementedException();
            }
        }

        public GeneralWorkflowContainerData(WorkflowSupport workflowSupport, ICollection<ButtonData> buttonDataList)
            : base(workflowSupport)
        {
            if (buttonDataList == null)
            {
                throw new ArgumentNullException("buttonDataList");
            }
            if (buttonDataList.Count == 0)
            {
                throw new ArgumentException("At least one button has to be defined.", "buttonDataList");
            }

            // Keys are compared ignoring case, matching TryGetButton, so "Ok" and "OK" count as
            // duplicates. A false result from Put is taken to mean the key was already present.
            HashSet buttonKeys = new HashSet(buttonDataList.Count, StringComparer.OrdinalIgnoreCase);
            foreach (ButtonData button in buttonDataList)
            {
                if (!buttonKeys.Put(button.Key))
                {
                    throw new ArgumentException("Duplicate key in the list.", "buttonDataList");
                }
            }

            // The given collection itself is stored; the uniqueness check above runs only here, at
            // construction.
            this.buttonDataList = buttonDataList;
        }

        public ICollection<ButtonData> ButtonDataList
        {
            get { return buttonDataList; }
        }

        public ContainerButtons ContainerButtons
        {
            get
            {
                if (!this.containerButtons.HasValue)
                {
                    throw new InvalidOperationException("ContainerButtons property can only be accessed when it is set by the constructor before.");
                }

                return this.containerButtons.Value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether to automatically deactivate the active operation when the container is closed.
        /// </summary>
        public bool AutoDeactivate
        {
            get { return this.autoDeactivate; }
        }

        /// <summary>
        /// Gets the ButtonData of the clicked button.
        /// </summary>
        public ButtonData ClickedButton { get; internal set; }

        /// <summary>
        /// Gets the DialogResult of the clicked button.
        /// </summary>
        public DialogResult DialogResult
        {
            get
            {
                // ClickedButton stays null until a button click, Escape or a successful
                // TryContinue sets it, and it can also be set to null when the looked-up key is
                // absent; both cases read as None.
                if (ClickedButton == null)
                {
                    return System.Windows.Forms.DialogResult.None;
                }
                return ClickedButton.DialogResult;
            }
        }

        /// <summary>
        /// Gets or sets the "OK" button text.
        /// </summary>
        /// <remarks>
        /// Needs "OK" button on the container.
        /// Otherwise this property always returns null.
        /// </remarks>
        public string OkButtonText
        {
            get
            {
                var buttonData = TryGetButton(ButtonData.OkButtonKey);
                return buttonData != null ? buttonData.Caption : null;
            }
            set
            {
                var buttonData = TryGetButton(ButtonData.OkButtonKey);
                if (buttonData != null)
                {
                    buttonData.Caption = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the "CANCEL" button text.
        /// </summary>
        /// <remarks>
        /// Needs "CANCEL" button on the container.
        /// Otherwise this property always returns null.
        /// </remarks>
        public string CancelButtonText
        {
            get
            {
                var buttonData = TryGetButton(ButtonData.CancelButtonKey);
                return buttonData != null ? buttonData.Caption : null;
            }
            set
            {
                var buttonData = TryGetButton(ButtonData.CancelButtonKey);
                if (buttonData != null)
                {
                    buttonData.Caption = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the "CLOSE" button text.
        /// </summary>
        /// <remarks>
        /// Needs "Close" button on the container.
        /// Otherwise this property always returns null.
        /// </remarks>
        public string CloseButtonText
        {
            get
            {
                // Reads the OK key because the Close preset stores its button under that key; on
                // an OK/Cancel container this returns the OK caption.
                var buttonData = TryGetButton(ButtonData.OkButtonKey);
                return buttonData != null ? buttonData.Caption : null;
            }
            set
            {
                var buttonData = TryGetButton(ButtonData.OkButtonKey);
                if (buttonData != null)
                {
                    buttonData.Caption = value;
                }
            }
        }

        /// <summary>
        /// Returns a ButtonData searched by the button key.
        /// </summary>
        public ButtonData TryGetButton(string key)
        {
            // Linear scan with a case-insensitive comparison that returns the first match, or null
            // when no button has the key.
            foreach (ButtonData buttonData in buttonDataList)
            {
                if (String.Equals(key, buttonData.Key, StringComparison.OrdinalIgnoreCase))
                {
                    return buttonData;
                }
            }

            // Not found
            return null;
        }
    }
}
