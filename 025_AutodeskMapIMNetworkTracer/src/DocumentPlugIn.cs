using System;
using System.Globalization;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls.Tracing;

namespace Autodesk.Map.IM.NetworkTracer
{
  /// <summary>
  /// Document-level plug-in that holds at most one tracing form at a time. Dialog plug-ins reach it
  /// through TryGetNetworkTracerForm.
  /// </summary>
  public sealed class DocumentPlugIn : Forms.DocumentPlugIn, IDisposable
  {
    #region private fields

    private ITracingForm networkTracingForm;
    private AbstractTracingController abstractTracingController;  
    private Forms.UserControls.Tracing.TracingSettingsData tracingSettingsData;
    // Avg User Setting: share per designated thema
    private readonly string SettingsThema = typeof(DocumentPlugIn).Namespace;
    #endregion private fields

    #region public fields

    public MenuItem miNetTopology = new MenuItem();

    #endregion public fields

    #region constructor

    public DocumentPlugIn()
    {
      // capture when the menu is initializing.
      InitMenus += DocumentPlugIn_InitMenus;
    }

    ~DocumentPlugIn()
    {
      Dispose();
    }

    /// <summary>
    /// Clearing the field makes a second call a no-op for the form.
    /// </summary>
    public void Dispose()
    {
      if (networkTracingForm != null)
      {
        ((IDisposable)networkTracingForm).Dispose();
        networkTracingForm = null;
      }

      GC.SuppressFinalize(this);
    }

    #endregion constructor

    #region DocumentPlugIn events
    private void DocumentPlugIn_InitMenus(object sender, Autodesk.Map.IM.Forms.Events.MenusEventArgs e)
    {
      if (Config.ProductInfo.CurrentlyRunning == Config.Product.Server)
      {
        return;
      }

      // The item goes only into the logical-network topology menu.
      Menu menuTopologies = e.Menus[TopologyType.Logical];
      menuTopologies.MenuItems.Add(miNetTopology, Properties.Resources.MenuItemNetworkTracer);

      miNetTopology.Click += miNetTopology_Click;
    }

    private void miNetTopology_Click(object sender, Autodesk.Map.IM.Forms.Events.MenuItemClickEventArgs e)
    {
        if (!Document.IsAdminPreview)
        {
          // topology can be selected in AO and/or ND
          Data.Doc.Topologies.Topology currentTopology = GetSelectedTopology();
          if (currentTopology == null)
          {
            return;
          }

          // Only logical networks open a tracer; other topology types are ignored.
          switch (currentTopology.Type)
          {
              case TopologyType.Logical:
                  if (!currentTopology.Initialized)
                  {
                      Application.MessageBox(Properties.Resources.ErrorTopologyNotInitialized,
                        Properties.Resources.MessageBoxTitle);
                      break;
                  }

                  CreateNetworkTracerForm(currentTopology);
                  break;
          }
      }
      else
      {
        Application.MessageBox(Properties.Resources.NoRealFunctionAvailabeInAdminPrevew,
              Properties.Resources.MessageBoxTitle);
      }
    }

    private void NetworkTracingForm_Confirmed(object sender, Autodesk.Map.IM.Forms.Events.ConfirmedEventArgs e)
    {
      // A trace runs only when the form is confirmed with OK.
      if (networkTracingForm != null && networkTracingForm.AbstractTracingController != null && e.Result == System.Windows.Forms.DialogResult.OK)
      {
        networkTracingForm.AbstractTracingController.Trace();
      }
    }

    /// <summary>
    /// Closing releases the form, so the next request creates a new one.
    /// </summary>
    private void NetworkTracerForm_Closed(object sender, EventArgs e)
    {
      if (networkTracingForm != null)
      {
        ((IDisposable)networkTracingForm).Dispose();
        networkTracingForm = null;
      }
    }

    #endregion DocumentPlugIn events

    #region helper functions

    /// <summary>
    /// Returns the network tracer form that can trace the given feature; creates the form if none is open yet.
    /// </summary>
    internal bool TryGetNetworkTracerForm(Data.Feature feature, out ITracingForm form)
    {
      // With no form open, this opens one for the first topology, in connection order, that can
      // trace the feature.
      if (networkTracingForm == null)
      {
        // configures first network tracer form
        foreach (Data.Doc.Topologies.Topology topology in Document.Connection.Topologies)
        {
          if (CanTrace(topology, feature))
          {
            CreateNetworkTracerForm(topology);
            form = networkTracingForm;
            // CreateNetworkTracerForm can return without creating a form, for example when the map
            // is not connected.
            return (form != null);
          }
        }
      }
      else if (CanTrace(networkTracingForm.AbstractTracingController.Topology, feature))
      {
        form = networkTracingForm;
        return true;
      }

      form = null;
      return false;
    }

    private void CreateNetworkTracerForm(Data.Doc.Topologies.Topology topology)
    {
      if (!Document.Map.IsConnected(true))
      {
        return;
      }

      // Only one form exists at a time. A desktop form for the same topology is brought to front;
      // any other form is closed and disposed before a new one is made.
      if (networkTracingForm != null)
      {
#if WEB_CONTROLS
        TracingFormWeb webForm = networkTracingForm as TracingFormWeb;
#else
        // 171's tracing web halves (TracingFormWeb, DefaultTracingControllerWeb) wait for Tracing.WebControls, Autodesk.MisaLor.UI and Data.QueryFilters, which no part holds
        object webForm = null;
#endif
        if (webForm == null)
        {
          if (networkTracingForm.AbstractTracingController.Topology.ID == topology.ID)
          {
            networkTracingForm.BringToFront();
            return;
          }

          // Handlers are removed first so that closing does not run NetworkTracerForm_Closed
          // during the replacement.
          networkTracingForm.Confirmed -= NetworkTracingForm_Confirmed;
          networkTracingForm.Closed -= NetworkTracerForm_Closed;
          ((TracingFormDesktop)networkTracingForm).Close();
          ((IDisposable)networkTracingForm).Dispose();
          networkTracingForm = null;
        }
        else
        {
#if WEB_CONTROLS
          if (webForm.Visible)
          {
            webForm.Closed -= NetworkTracerForm_Closed;
            webForm.Close();
          }

          // Close may already have disposed the form.
          if (!webForm.IsDisposed)
          {
            webForm.Dispose();
          }

#endif
          networkTracingForm = null;
        }
      }

      // Created once and shared by later forms, so settings survive a change of topology.
      if (tracingSettingsData == null)
      {
        // Avg User Setting: share per designated thema
        tracingSettingsData = new TracingSettingsData(SettingsThema);
      }

      #region Trace in ArcMap gives JIO error
      // tracing depends on interface of controller => only different dialogs needed 
      if (Config.ProductInfo.CurrentlyRunning != Config.Product.Web)
      {
        networkTracingForm = new TracingFormDesktop(Document);
        abstractTracingController = new DefaultTracingControllerDesktop(Document, topology, networkTracingForm.TracingContainer, tracingSettingsData);
      }
      else
      {
#if WEB_CONTROLS
        networkTracingForm = new TracingFormWeb(Document);
        abstractTracingController = new DefaultTracingControllerWeb(Document, topology, networkTracingForm.TracingContainer, tracingSettingsData);
#else
        throw new NotSupportedException("The web tracing form is not part of this build.");
#endif
      }

      // The controller is attached before Initialize. On failure, the form is disposed and the
      // field cleared.
      networkTracingForm.AbstractTracingController = abstractTracingController;

      if (!abstractTracingController.Initialize())
      {
        ((IDisposable)networkTracingForm).Dispose();
        networkTracingForm = null;
        return;
      } 
      #endregion

      networkTracingForm.Confirmed += NetworkTracingForm_Confirmed;
      networkTracingForm.Closed += NetworkTracerForm_Closed;
      networkTracingForm.Show();
    }

    private Data.Doc.Topologies.Topology GetSelectedTopology()
    {
      var treeItem = Document.SelectedTreeItem as Data.Explorer.TreeItem;
      if (treeItem == null)
      {
        return null;
      }

      try
      {
        // The tree item key is taken as the topology ID. An InvalidCastException from the
        // conversion yields null.
        long id = Convert.ToInt64(treeItem.Key, CultureInfo.CurrentCulture);
        Data.Doc.Topologies.Topology topology = Document.Connection.Topologies[id];
        return topology;
      }
      catch (InvalidCastException)
      {
        return null;
      }
    }

    /// <summary>
    /// Test whether the given feature may start or stop a network tracing.
    /// </summary>
    private bool CanTrace(Data.Doc.Topologies.Topology topology, Data.Feature feature)
    {
      TopologyType topologyType = topology.Type;
      // True only for a logical network whose defining classes include the feature's class.
      return topologyType == TopologyType.Logical && topology.DefiningFeatureClasses.Contains(feature.FeatureClass);
    }
    #endregion  // helper functions
  }
}
