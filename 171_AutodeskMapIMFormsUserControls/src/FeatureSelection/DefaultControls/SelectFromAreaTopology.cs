using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Map;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureSelection.DefaultControls
{
    using ComboBox = System.Windows.Forms.ComboBox;
    /// <summary>
    /// Lists area topologies sorted by caption and selects every feature inside the topology
    /// polygons the user picks on the map.
    /// </summary>
    public class SelectFromAreaTopology : BaseExpandablePanelControl
    {
		/// <summary>
		/// Constructor for theme aware UI
		/// </summary>
		public SelectFromAreaTopology(bool isThemeSupportable)
			: base(isThemeSupportable) { }

		/// <summary>
		/// Constructor for non theme aware UI.
		/// </summary>
		public SelectFromAreaTopology()
			:this(false) {}

        #region Member Variables

        private List<KeyValuePair<long, string>> areaTopologies = null;

        #endregion

		/// <summary>
		/// Loads the combo box with the area topologies in the loaded
		/// document.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// This getter also fills areaTopologies on its first successful call, so the list is
			// built before it is bound below.
			if (IsAtLeastOneAreaTopologyAvailable)
			{
				//we pass these two fields because the default in 
				//BaseExpandablePanelControl is Key and Value, and we
				//must do this because areaTopologies is List
				//KeyValuePair<long,string>, not Dictionary.  They are are the same
				//underneath, but we can't assume it will always be a dictionary.
				SetComboBoxDataSource("Value", "Key", areaTopologies);
				
				Title = Properties.Resources.FSSelectFromAreaTopology;
				ButtonText = Properties.Resources.FSButtonTextSelect;
				// With exactly one topology there is no choice to make, so the panel opens
				// expanded.
				if (areaTopologies.Count == 1)
				{
					//initially the panel should be expanded if it is the 
					//only area topology in the document.
					IsExpandablePanelExpanded = true;
				}
			}
		}

		/// <summary>
		/// Implements the draw item to draw the display text.  The reason
		/// for the override is that the <see cref="SelectFromAreaTopology"/>
		/// is List<Keyvaluepair<long, string>>, while the <see cref="BaseExpandablePanelControl"/>
		/// implements the draw control for Dictionary<long, string>.  Since KeyValuePair is 
		/// a struct, we cannot cast, rather we must use the Nullable<KeyValue<long, string>>
		/// to access those properties.
		/// </summary>
		/// <param name="cmb">Combo box in the case.</param>
		/// <param name="e"></param>
		/// <param name="brush"></param>
		protected override void DrawComboItemText(ComboBox cmb, DrawItemEventArgs e, Brush brush)
		{
			// KeyValuePair is a struct, so the item is unboxed through a nullable; any other item
			// type gives null and nothing is drawn.
			KeyValuePair<long, string>? data = cmb.Items[e.Index] as KeyValuePair<long, string>?;
			if(data != null)
			{
				e.Graphics.DrawString(data.Value.Value, e.Font, brush, e.Bounds.X, e.Bounds.Y);
			}
		}

        /// <summary>
		/// Loads the list of available area topologies from the current document.  It is important
		/// to ensure that this method is called on Load only, because the document cannot be changed
		/// while the UI selection controller is shown.  Therefore, calling on construction should
		/// be secured.
		/// </summary>
		private void LoadAreaTopology()
		{
			// The list is built once; later calls keep the first result, even an empty one, while
			// a missing controller or document leaves it null so a later call can retry.
			if (FeatureSelectionController != null && FeatureSelectionController.Document != null && this.areaTopologies == null)
			{
				this.areaTopologies = new List<KeyValuePair<long, string>>();
				foreach (Topology top in FeatureSelectionController.Document.Connection.Topologies)
				{
					if (top.Type == TopologyType.Area)
					{
						this.areaTopologies.Add(new KeyValuePair<long, string>(top.ID, top.Caption));
					}
				}
				if (this.areaTopologies.Count > 0)
				{
					this.areaTopologies.Sort(delegate(KeyValuePair<long, string> x, KeyValuePair<long, string> y)
					{
						// Ordinal comparison sorts by character codes, so upper-case captions come
						// before lower-case ones regardless of culture.
						return string.Compare(x.Value, y.Value, StringComparison.Ordinal);
					});
				}
			}
		}

        /// <summary>
        /// Loads the featureset from the parameter set, given the polygons stored in the collection.  Presumably,
        /// the featuresets are polyline featuresets.
        /// </summary>
        /// <param name="form">The status display used to check whether the user requested cancelling.</param>
        /// <param name="parameters">An array of <see cref="object"/>s that contains the generic delegate to allow for
        /// cancelling at the login form level, the collection of <see cref="Feature"/>s with known geometries that
        /// you wish to search with and the return string result.</param>
        /// <remarks>
        /// This method is to be used when <see cref="StatusForm"/> is in continuous mode.
        /// </remarks>
        private void LoadFeaturesWithGeometryPerimeter(IStatusDisplay form, params object[] parameters)
        {
            // Parameters are, in order: the cancel-disabling delegate, the picked features, and a
            // slot for the result message written at the end.
            FeatureList features = (FeatureList)parameters[1];                                                                       //Set the feature collection    
            FeatureList loadedFeatures = new FeatureList();
            MultiPolygon combinedGeom = new MultiPolygon();
            string statusSummary;

            foreach (Feature feat in features)                                                                                                          //Go through each feature and add their geom to the combined geometry multipolygon
            {
                if (form.CancelRequested)                                                                                                               //CancelRequest is generally tied to a global bool, which we can check at any time.
                {
                    // Cancelling returns before parameters[2] is written, so the caller sees the
                    // null it put there and shows no message.
                    return;
                }

                // Every picked feature must carry a Polygon geometry; any other geometry makes the
                // cast throw.
                combinedGeom.Add((Polygon)feat.Geometry);
            }

            foreach (FeatureClass fc in this.FeatureSelectionController.AvailableLoadFeatureClasses())                                                  //Go through each LFC
            {
                // Attribute tables have no geometry and cannot be queried spatially.
                if (!fc.IsAttributeTable)
                {
                    loadedFeatures.AddRange(fc.GetFeatures(this.FeatureSelectionController.LoadFeatureGeometrie,   
                                                           Spatial_Mask.GetStruct(fc.SpatialMask),                                              //Maintain the spatial mask of current FC, so we only search within those geometry
                                                           combinedGeom));                                                                      //Combined Geometry provides the boundary for the feature query
                }
            }

            // Null means no message to the caller, for example when selection succeeded without a
            // summary.
            statusSummary = null;                                                                                                                   //By default, no status summary.

            if (loadedFeatures.Count > 0)                                                                                                           //Check to see if any features found from current perimeter
            {
                string cFeaturesMessage;

                // The delegate lets the controller disable the Cancel button once adding begins.
                this.FeatureSelectionController.AddSelectedFeatures(loadedFeatures, out cFeaturesMessage, parameters[0] as GenericDelegate);          //Add features from featureselectioncontroller

                if (!string.IsNullOrEmpty(cFeaturesMessage))                                                                                        //If the message we obtained was indeed not empty or null
                {
                    statusSummary = cFeaturesMessage;                                                                                               //Set it as the status summary
                }
            }
            else //If there were no features that were found in that perimeter
            {
                statusSummary = Properties.Resources.FSNoFeaturesFoundInPerimeter;                                                                  //No features found in perimeter
            }

            parameters[2] = statusSummary;
        }

        /// <summary>
        /// Indicates whether there is at least one area topology defined.
        /// </summary>
        public bool IsAtLeastOneAreaTopologyAvailable
        {
            get
            {
				LoadAreaTopology();
                // An empty list and a list that could not be built both count as unavailable.
                if (this.areaTopologies == null || this.areaTopologies.Count == 0)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// PerimeterColor
        /// </summary>
        private int PerimeterColor
        {
            get
            {
                return ((MapSettings)this.FeatureSelectionController.Document.Map.DocumentSettings).ERPerimeterColorIndex;
            }
        }

		/// <summary>
		/// Provides the Dispaly manager a pattern when polygons are creatd.
		/// </summary>
		internal string PerimeterPatternName
		{
			get
			{
				return ((MapSettings)this.FeatureSelectionController.Document.Map.DocumentSettings).ERPerimeterPatternName;
			}
		}

        /// <summary>
        /// PerimeterPatternSpace
        /// </summary>
        private double PerimeterPatternSpace
        {
            get
            {
                return ((MapSettings)this.FeatureSelectionController.Document.Map.DocumentSettings).ERPerimeterPatternSpace;
            }
        }

        #region IFeatureSelectionControl Implementation

        /// <summary>
        /// Returns whether this control is presentable.  We override this property to
        /// indicate that we are presentable as long as the controller is set, the expected
        /// product is running and we don't have an empty area topology.
        /// </summary>
		public override bool IsSelectionControlPresentable
		{
			get
			{
				// Evaluated left to right, so the topology lookup only runs when a controller
				// exists and the product matches.
				return this.FeatureSelectionController != null &&
							   ProductInfo.CurrentlyRunning == Product.AutoCAD &&
							   IsAtLeastOneAreaTopologyAvailable;
			}
		}

        /// <summary>
        /// Implements the Execute method for <see cref="IFeatureSelectionControl"/>.
        /// Tries to select the polygon from the areaTopologies supportable geometry
        /// feature class.
        /// </summary>
        public override void Execute()
        {
			if (FeatureSelectionController != null && FeatureSelectionController.Document != null)
			{
				if (FeatureSelectionController.Document.Map.IsConnected(true))
				{
					// A null SelectedValue converts to 0, not -1, so only an explicit -1 reaches
					// the prompt below.
					long selectedAreaTopologyID = Convert.ToInt64(SelectedValue);
					if (selectedAreaTopologyID != -1)
					{
						AreaTopology areaTopology =
							FeatureSelectionController.Document.Connection.Topologies[selectedAreaTopologyID] as AreaTopology;

						if (areaTopology != null)
						{
							//we need only search within the geometries from Supportables class
							FeatureClass fc = areaTopology.PolygonClass;
							if (fc != null)//must have geometry to search within
							{
								FeatureList features = FeatureSelectionController.Document.Map.GetGeometricRelatedFeatures(fc,
									PerimeterColor, PerimeterPatternName, PerimeterPatternSpace, PerimeterPatternSpace);
								if (features != null && features.Count > 0)
								{
									// The load runs under a modal status form, so Execute does not
									// return until it finishes or is cancelled.
									StatusForm<object> perimeterLoadStatus = StatusForm<object>.CreateContinuousForm(LoadFeaturesWithGeometryPerimeter);
									perimeterLoadStatus.Status = Properties.Resources.FSStatusFormLoadFeatures;
									perimeterLoadStatus.CancelButtonEnabled = true;
									// Cancellation is cooperative: the worker checks
									// CancelRequested between polygons and returns early.
									perimeterLoadStatus.AbortThreadOnCancel = false; //We don't want to abourt on cancel - leave it up to the backgroundjobs' timing
									perimeterLoadStatus.SetParameters(new object[] { new GenericDelegate(() => AbstractFeatureSelectionController.DisableCancelOnStatusForm(perimeterLoadStatus)), features, null });
									perimeterLoadStatus.ShowDialog();

									// Slot 2 is filled by LoadFeaturesWithGeometryPerimeter; it
									// stays null on cancel or when no message was produced.
									string message = (string)perimeterLoadStatus.Parameters[2];
									if (!(string.IsNullOrEmpty(message)))
									{
										this.FeatureSelectionController.Document.Map.WriteMessage(message);
									}
								}
							}
						}
					}
					else
					{
						MessageBox.Show(this, Properties.Resources.FSSelectAreaTopology,
							Properties.Resources.FSMessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
				}
			}
        }

        #endregion
    }
}
