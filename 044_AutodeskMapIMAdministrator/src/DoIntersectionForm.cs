/*
 * Shows a borderless popup that lists the feature classes which may be intersected with a given
 * primary feature class. Double-clicking one creates an intersection, computes it for the selected
 * job, and then deletes the intersection's record again. The _executed flag links the two event
 * handlers: Deactivate closes the popup when it loses focus, but only until a run has started.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Map.IM.Administrator.Properties;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Administrator
{
    public partial class DoIntersectionForm : Form
    {
        public DoIntersectionForm(FeatureClass primaryFC, TBConnection conn)
        {
            InitializeComponent();

            _primaryFC = primaryFC;
            _conn = conn;
            _executed = false;

            // The single column is 20 pixels narrower than the list, leaving room for a vertical
            // scroll bar.
            listView1.Columns.Add(Resources.FeatureClassColumnName, listView1.Width - 20, HorizontalAlignment.Left);

            ICollection<FeatureClassType> fcTypes= Intersection.GetAllowedSecondaryClassTypes(_primaryFC.Type);

            // The intersection has to be done with all other feature classes that can be intersected according to the feature class type.
            foreach (FeatureClass fc in _conn.FeatureClasses)
            {
                // The primary class is skipped by ID, and a class is listed only if its type is
                // among those allowed for the primary class's type.
                if (fc.ID != _primaryFC.ID && fcTypes.Contains(fc.Type) )
                {
                    // The caption is what the user sees, and the Tag carries the FeatureClass that
                    // the double-click handler reads back.
                    ListViewItem item = listView1.Items.Add(fc.Caption);
                    item.Tag = fc;
                }
            }
        }

        private void listView1_DoubleClick(object sender, EventArgs e)
        {
            if (listView1.SelectedItems.Count > 0)
            {
                FeatureClass fc = listView1.SelectedItems[0].Tag as FeatureClass;
                if (fc != null)
                {
                    // perform intersect function with selected fc
                    Intersection intersection = null;
                    try
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        // The flag must be set before Hide, because hiding raises Deactivate, and
                        // without it that handler would close the form mid-run.
                        _executed = true;
                        Hide();

                        string message;

                        intersection = Intersection.Create(_conn, string.Empty, string.Empty, _primaryFC.Name, fc.Name, string.Empty, string.Empty, string.Empty, string.Empty, false, 0.0, string.Empty, 1L, 1L, true, null, string.Empty, string.Empty, 0, out message);

                        if (intersection == null)
                        {
                            MessageBox.Show( message, ProductInfo.CurrentProductName);
                            return;
                        }

                        // A negative result from Add means the intersection was not added. The
                        // message then names the intersection that the two class names map to.
                        if (_conn.Intersections.Add(intersection) < 0)
                        {
                            MessageBox.Show(string.Format(Resources.IntersectionOperationFailedExistingTopic,
                                                          Intersection.FindIntersectionName(_primaryFC.Name, fc.Name)) +
                                            System.Environment.NewLine + System.Environment.NewLine +
                                            Resources.DefineIntersection, ProductInfo.CurrentProductName,
                                            MessageBoxButtons.OK, MessageBoxIcon.Error);

                            return;
                        }

                        // Only the main result class's read-only flag is checked, but both result
                        // classes are made writable so the calculation can write into them.
                        // Afterwards both are set read-only again, whatever their earlier state.
                        if (intersection.IntersectionFeatureClass.ReadOnly)
                        {
                            intersection.IntersectionFeatureClass.ReadOnly = false;
                            intersection.IntersectionFeatureClass.Update();

                            intersection.IntersectionErrorFeatureClass.ReadOnly = false;
                            intersection.IntersectionErrorFeatureClass.Update();
                        }


                        // The calculation uses the copy held in the connection's collection,
                        // looked up by ID, and the job currently selected.
                        _conn.CalculateIntersections(_conn.Intersections[intersection.ID], _conn.Jobs.Selected);

                        intersection.IntersectionFeatureClass.ReadOnly = true;
                        intersection.IntersectionFeatureClass.Update();

                        intersection.IntersectionErrorFeatureClass.ReadOnly = true;
                        intersection.IntersectionErrorFeatureClass.Update();
                    }
                    catch (IndustryModelException exc)
                    {
                        // Only IndustryModelException is caught here, and any other exception
                        // still passes through the finally block.
                        MessageBox.Show(exc.Message, ProductInfo.CurrentProductName, MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);
                    }
                    finally
                    {
                        // clean up intersection record
                        if (intersection != null)
                        {
                            // This runs on every path once Create returned an object, including
                            // the early returns after a failed Add. The TB_INTERSECTION row is
                            // deleted by ID, and the collection is then reset.
                            DBTable intersectionTable = new DBTable( _conn, "TB_INTERSECTION");
                            intersectionTable.DeleteRow("ID = " + intersection.ID.ToString());
                            
                            _conn.Intersections.Reset();
                        }

                        Cursor.Current = Cursors.Default;
                        // Closing in finally means a double-click on a feature class always ends
                        // the popup.
                        Close();
                    }
                }
            }
        }

        private void DoIntersectionForm_Deactivate(object sender, EventArgs e)
        {
            if (!_executed)
                Close();
        }
    }
}
