/*
 * Windows Forms user control that draws a vertical list of wizard steps, highlights the current
 * step and grays steps not yet visited. Each row is a text label with an arrow-image label beside
 * it. DisplayItems builds the rows, CurrentIndex restyles them, and a click on a step's text
 * raises wizardNavigationClick with that step's index. Rows are matched to indexes only through
 * their control names, and they are styled only when CurrentIndex changes, so DisplayItems must be
 * set before CurrentIndex.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace Autodesk.MisaLor.Studio.UI.PublishService
{
    [Browsable(false)]
    public partial class WizardNavigation : UserControl
    {
        List<string> displayItems;
        /// <summary>
        /// Every index that has ever been current; it is never cleared, so steps stay marked
        /// visited even after DisplayItems is replaced.
        /// </summary>
        List<int> visitedIndexes = new List<int>();
        /// <summary>
        /// -1 means no step is current yet, so a first assignment of 0 still counts as a change.
        /// </summary>
        int currentIndex = -1;

        public WizardNavigation()
        {
            InitializeComponent();
        }

        [Description("The items displayed in this wizard navigation control")]
        public List<string>DisplayItems
        {
            get { return displayItems; }
            set {
                // Reference comparison: assigning the same list instance again does nothing, even
                // if its contents were changed.
                if (this.displayItems != value)
                {
                    displayItems = value;
                    //create the labels on the Control
                    this.Controls.Clear();

                    for (int i = 0; i < displayItems.Count; ++i)
                    {
                        //add label control
                        Label labelDisplay = new Label();
                        labelDisplay.Name = "labelDisplay" + i.ToString();
                        // Rows are 25 pixels apart starting at y = 10; row 2, for example, sits at
                        // y = 60.
                        labelDisplay.Location = new Point (35, 10 + i * 25);
                        labelDisplay.AutoSize = false;
                        labelDisplay.Size = new Size (200, 20);
                        labelDisplay.TextAlign = ContentAlignment.MiddleLeft;
                        labelDisplay.Text = displayItems[i];
                        // Only the text labels are clickable; the image labels get no handler.
                        labelDisplay.Click += new EventHandler(label_Click);
                        this.Controls.Add(labelDisplay);

                        //add image control
                        Label labelImage = new Label();
                        labelImage.Name = "labelImage" + i.ToString();
                        labelImage.Location = new Point (5, 10 + i * 25);
                        labelImage.AutoSize = false;
                        labelImage.Size = new Size (20, 20);
                        labelImage.ImageList = this.imageListNavigate;
                        labelImage.ImageAlign = ContentAlignment.MiddleLeft;
                        // No image is shown until CurrentIndex selects this row.
                        labelImage.ImageIndex = -1;
                        this.Controls.Add(labelImage);
                    }
                }
            }
        }

        /// <summary>
        /// Raised with the clicked row index; a click does nothing when no handler is attached.
        /// </summary>
        public event WizardNavigationClick wizardNavigationClick;

        void label_Click(Object sender, EventArgs e)
        {
            if (wizardNavigationClick != null)
            {
                Label selectedLabel = sender as Label;
                // The row index is recovered from the label name, so labelDisplay3 gives 3.
                int clickedIndex = Convert.ToInt32(selectedLabel.Name.Replace("labelDisplay", string.Empty));
                wizardNavigationClick(clickedIndex);
            }
        }

        [Description("The current location of the navigation items, start from 0")]
        public int CurrentIndex
        {
            get { return currentIndex; }
            set {
                if (this.currentIndex != value)
                {
                    currentIndex = value;
                    if (!visitedIndexes.Contains(currentIndex))
                    {
                        visitedIndexes.Add(currentIndex);
                    }

                    foreach (Control control in this.Controls)
                    {
                        Label label = control as Label;
                        if (label == null)
                            continue;

                        // Image labels show the arrow (image 0) only on the current row.
                        if (label.Name.Contains("labelImage"))
                        {
                            int i = Convert.ToInt32(label.Name.Replace("labelImage", string.Empty));
                            if (i == currentIndex)
                            {
                                label.ImageIndex = 0;
                            }
                            else
                            {
                                label.ImageIndex = -1;
                            }
                        }

                        if (label.Name.Contains("labelDisplay"))
                        {
                            int i = Convert.ToInt32(label.Name.Replace("labelDisplay", string.Empty));

                            if (i == currentIndex)
                            {
                                label.Font = new Font(this.Font, FontStyle.Bold);
                            }
                            else
                            {
                                label.Font = new Font(this.Font, FontStyle.Regular);
                            }

                            // Visited rows are black and unvisited ones dim gray; the current row
                            // always counts as visited because it was added above.
                            if (visitedIndexes.Contains(i))
                            {
                                label.ForeColor = Color.Black;
                            }
                            else
                            {
                                label.ForeColor = Color.DimGray;
                            }
                        }
                    }
                }
            }
        }
    }
}
