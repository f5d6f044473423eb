using System;

using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Workflows.Forms;

namespace Autodesk.Map.IM.Exchange.CoordinateFiles.Export.UI
{
    /// <summary>
    /// UI of the Coordinates Export.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public partial class CoordinateExportControlDesktop : WorkflowUserControlDesktop
    {
        #region members

        private CoordinateExportData data;

        private object lockObject=new object();

        #endregion

        #region ctors

        /// <summary>
        /// Only for designer support.
        /// </summary>
        [Obsolete("This constructor is only for the designer.", true)]
        protected CoordinateExportControlDesktop()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="workflowData">Data of the Coordinates Export.</param>
        public CoordinateExportControlDesktop(CoordinateExportData workflowData)
            : base(workflowData)
        {
            InitializeComponent();

            //retrieve settings from disk and set as member values
            workflowData.RetrieveSettings();

            // InitUI must run before the DataChanged subscription below, because it assigns the
            // data field that the subscription dereferences.
            InitUI(workflowData);

            data.DataChanged += data_DataChanged;

            // RetrieveSettings raises DataChanged before the handler is attached, so the UI is
            // refreshed here once by hand.
            UpdateUI();
        }


        #endregion

        /// <summary>
        /// Initialize the user interface.
        /// </summary>
        /// <param name="data">Data.</param>
        public void InitUI(CoordinateExportData data)
        {
            this.data = data;

            generateReportRadioButton.InitUI(this.data);



            exportIntoFileRadioButton.InitUI(this.data);


        }

        /// <summary>
        /// Update the data in the UI.
        /// </summary>
        private void UpdateUI()
        {
            // Child UpdateUI calls may set data properties that raise DataChanged again; the lock
            // keeps those refreshes from interleaving on another thread, while on the same thread
            // the monitor is reentrant.
            lock (lockObject)
            {


                generateReportRadioButton.UpdateUI();


                exportIntoFileRadioButton.UpdateUI();
            }
        }
        
        private void Parent_ClientSizeChanged(Object sender, EventArgs e)
        {
            if (Parent != sender)
            {
                ((System.Windows.Forms.Control)sender).ClientSizeChanged -= Parent_ClientSizeChanged;
                return;
            }
            // Only the width follows the parent; the height stays as laid out.
            base.ClientSize = new Size(Parent.ClientSize.Width, ClientSize.Height);
        }



        private void data_DataChanged(WorkflowData data, EventArgs e)
        {
            UpdateUI();
        }

        /// <summary>
        /// GetPreferredSize
        /// </summary>
        /// <param name="proposedSize">size</param>
        /// <returns>size</returns>
        public override Size GetPreferredSize(Size proposedSize)
        {
            Size preferredSize = base.GetPreferredSize(proposedSize);

            // When the parent width differs, the control stretches to the parent's client width
            // and then tracks later parent resizes.
            if (Parent != null && Parent.Width != preferredSize.Width)
            {
                preferredSize.Width = Parent.ClientSize.Width;
                // Any earlier subscription is removed first, so the handler is attached once per parent.
                Parent.ClientSizeChanged -= Parent_ClientSizeChanged;
                Parent.ClientSizeChanged += Parent_ClientSizeChanged;
            }

            return preferredSize;
        }
    }
}
