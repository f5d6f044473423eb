/*
 * Lets a feature dialog send its current record, or every record in its filter, to a network
 * tracing form as start, stop or end features. On InitMenu it skips the server product and
 * collects the topologies that can trace the dialog's feature class. Only when at least one is
 * found does it add a tracing submenu and bind buttons. Each click passes the matching Set…Feature
 * method as a callback to FunctionOnFeatureHelper. That method resolves features through
 * GetTracingFeatures, gets or opens a form from the document plug-in, and adds the features to the
 * form's container data. The tracableTopologies filled during InitMenu is read again later by
 * GetTracingFeatures.
 */
using System.Collections.Generic;
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls.FunctionOnFeature;

namespace Autodesk.Map.IM.NetworkTracer
{
  public sealed class DialogPlugIn : Forms.DialogPlugIn
  {
    #region private fields

    /// <summary>
    /// The menu handed over by InitMenu, kept so AddToMenu can check for and insert the tracing
    /// submenu.
    /// </summary>
    private Menu dialogMenu;
    /// <summary>
    /// Each button field stays null until AddButtons finds or creates it, so a later InitMenu does
    /// not attach a second Click handler to a button already bound.
    /// </summary>
    private Button buttonSetStart;
    private Button buttonSetStop;
    private Button buttonSetEnd;
    /// <summary>
    /// Filled on each InitMenu. Besides deciding whether the menu appears, it controls how
    /// attribute-class features are multiplied in GetTracingFeatures.
    /// </summary>
    private ICollection<Data.Doc.Topologies.Topology> tracableTopologies;

    #endregion  // private fields

    #region public fields

    /// <summary>
    /// These items are created once per plug-in instance and reused. AddToMenu subscribes their
    /// Click handlers only when the submenu is not already in the menu.
    /// </summary>
    public MenuItem menuItemTracingMain = new MenuItem();
    public MenuItem menuItemSetStart = new MenuItem();
    public MenuItem menuItemSetStop = new MenuItem();
    public MenuItem menuItemSetEnd = new MenuItem();

    #endregion  // public fields

    #region constructor
    public DialogPlugIn()
    {
      // capture when the menu is initializing
      InitMenu += new Autodesk.Map.IM.Forms.Events.MenuEventHandler(DialogPlugIn_InitMenu);
    } // constructor
    #endregion constructor

    #region dialog events

    private void DialogPlugIn_InitMenu(object sender, Autodesk.Map.IM.Forms.Events.MenuEventArgs e)
    {
      // The server product has no interactive dialog, so no menu or buttons are built there.
      if (Config.ProductInfo.CurrentlyRunning == Config.Product.Server)
      {
        return;
      }

      dialogMenu = e.Menu;

      tracableTopologies = FindTracableTopologies();
      // A dialog whose class is in no initialized logical or utility topology gets no tracing
      // entries at all.
      if (tracableTopologies.Count == 0)
      {
        return;
      }

      // somebody add these menu items in dialog menu
      AddToMenu();

      // do the same thing with buttons
      AddButtons();
    } // DialogPlugIn_InitMenu()

    /// <summary>
    /// Sets specific feature(s) and their identification as the start of a network tracing
    /// </summary>
    private void menuItemSetStart_Click(object sender, Autodesk.Map.IM.Forms.Events.MenuItemClickEventArgs e)
    {
      // The help topic is the desktop one for every product except web.
      FunctionOnFeatureHelper.ShowFormAffectedFeaturesChooserIfNecessary(Dialog, 
        Autodesk.Map.IM.NetworkTracer.Properties.Resources.MenuSetStartFeature,
        Config.ProductInfo.CurrentlyRunning != Config.Product.Web
          ? Properties.Resources.Help_NetworkTracerDesktop
          : Properties.Resources.Help_NetworkTracerWeb,
          SetStartFeature);
    }
    
    /// <summary>
    /// Sets specific feature(s) and their identification as the stop of a network tracing
    /// </summary>
    private void menuItemSetStop_Click(object sender, Autodesk.Map.IM.Forms.Events.MenuItemClickEventArgs e)
    {
      FunctionOnFeatureHelper.ShowFormAffectedFeaturesChooserIfNecessary(Dialog, 
        Autodesk.Map.IM.NetworkTracer.Properties.Resources.MenuSetStopFeature,
        Config.ProductInfo.CurrentlyRunning != Config.Product.Web?
          Properties.Resources.Help_NetworkTracerDesktop:
          Properties.Resources.Help_NetworkTracerWeb,
          SetStopFeature);
    }
    
    /// <summary>
    /// Sets specific feature(s) and their identification as the end of a network tracing
    /// </summary>
    private void menuItemSetEnd_Click(object sender, Autodesk.Map.IM.Forms.Events.MenuItemClickEventArgs e)
    {
      FunctionOnFeatureHelper.ShowFormAffectedFeaturesChooserIfNecessary(Dialog, 
        Autodesk.Map.IM.NetworkTracer.Properties.Resources.MenuSetEndFeature,
        Config.ProductInfo.CurrentlyRunning != Config.Product.Web
          ? Properties.Resources.Help_NetworkTracerDesktop
          : Properties.Resources.Help_NetworkTracerWeb,
        SetEndFeature);
    }

    /// <summary>
    /// Sets specific feature(s) and their identification as the start of a network tracing
    /// </summary>
    private void buttonSetStart_Click(object sender, EventArgs e)
    {
      FunctionOnFeatureHelper.ShowFormAffectedFeaturesChooserIfNecessary(
        Dialog,
        Autodesk.Map.IM.NetworkTracer.Properties.Resources.MenuSetStartFeature,
        Config.ProductInfo.CurrentlyRunning != Config.Product.Web ?
          Properties.Resources.Help_NetworkTracerDesktop : 
          Properties.Resources.Help_NetworkTracerWeb,
        SetStartFeature);
    } // buttonSetStart_Click()

    private void buttonSetStop_Click(object sender, EventArgs e)
    {
      FunctionOnFeatureHelper.ShowFormAffectedFeaturesChooserIfNecessary(
        Dialog, 
        Autodesk.Map.IM.NetworkTracer.Properties.Resources.MenuSetStopFeature,
        Config.ProductInfo.CurrentlyRunning != Config.Product.Web
          ? Properties.Resources.Help_NetworkTracerDesktop
          : Properties.Resources.Help_NetworkTracerWeb,
        SetStopFeature);
    }

    private void buttonSetEnd_Click(object sender, EventArgs e)
    {
      FunctionOnFeatureHelper.ShowFormAffectedFeaturesChooserIfNecessary(
        Dialog, 
        Autodesk.Map.IM.NetworkTracer.Properties.Resources.MenuSetEndFeature,
        Config.ProductInfo.CurrentlyRunning != Config.Product.Web
          ? Properties.Resources.Help_NetworkTracerDesktop
          : Properties.Resources.Help_NetworkTracerWeb,
        SetEndFeature);
    }
    #endregion  // dialog events override

    #region private helper functions

    /// <summary>
    /// Looks up the document-level plug-in by type on every access. The cast assumes it is
    /// registered for this document.
    /// </summary>
    private DocumentPlugIn DocumentPlugIn
    {
      get
      {
        PlugIn plugIn = Document.PlugIns[typeof(DocumentPlugIn)];
        return (DocumentPlugIn)plugIn.PlugInObject;
      }
    }

    private void AddToMenu()
    {
      // The submenu is found by its resource title. If it already exists, nothing is added and no
      // handlers are attached, which avoids duplicate items and double clicks.
      if (dialogMenu.MenuItems[Properties.Resources.MenuTracingMain] == null)
      {
        menuItemSetStart.Click += menuItemSetStart_Click;
        menuItemSetStop.Click += menuItemSetStop_Click;
        menuItemSetEnd.Click += menuItemSetEnd_Click;

        menuItemTracingMain.MenuItems.Add(menuItemSetStart, Properties.Resources.MenuSetStartFeature);
        menuItemTracingMain.MenuItems.Add(menuItemSetStop, Properties.Resources.MenuSetStopFeature);
        menuItemTracingMain.MenuItems.Add(menuItemSetEnd, Properties.Resources.MenuSetEndFeature);

        dialogMenu.MenuItems.Add(menuItemTracingMain, Properties.Resources.MenuTracingMain);
      }
    } // AddToMenu()

    private void AddButtons()
    {
      // find existing ControlElement($SET_TRACING_START)-Button
      // use it or create button in dialog
      if (buttonSetStart == null)
      {
        // GetButton may return null, for example when a control of that name exists but is not a
        // button. That button is then skipped and stays null, so it is tried again on the next
        // InitMenu.
        buttonSetStart = GetButton("$SET_TRACING_START");

        if (buttonSetStart != null)
        {
          this.buttonSetStart.Text = Autodesk.Map.IM.NetworkTracer.Properties.Resources.MenuSetStartFeature;
          this.buttonSetStart.Click += buttonSetStart_Click;
        }
      }

      if (buttonSetStop == null)
      {
        buttonSetStop = GetButton("$SET_TRACING_STOP");
        if (buttonSetStop != null)
        {
          this.buttonSetStop.Text = Autodesk.Map.IM.NetworkTracer.Properties.Resources.MenuSetStopFeature;
          this.buttonSetStop.Click += buttonSetStop_Click;
        }
      }

      if (buttonSetEnd == null)
      {
        buttonSetEnd = GetButton("$SET_TRACING_END");
        if (buttonSetEnd != null)
        {
          this.buttonSetEnd.Text = Autodesk.Map.IM.NetworkTracer.Properties.Resources.MenuSetEndFeature;
          this.buttonSetEnd.Click += buttonSetEnd_Click;
        }
      }
    }

    /// <summary>
    /// Finds the dialog control with the given name, or adds a new ApiControl of class Button when
    /// none exists. The result is null unless the control is an ApiControl whose inner control is a
    /// Button.
    /// </summary>
    private Button GetButton(string name)
    {
      Forms.DialogControls.ApiControl apiControl;

      // find or create the ControlElement with the given name
      if (!Dialog.Controls.Contains(name))
      {
        apiControl = new Forms.DialogControls.ApiControl
        {
          Name = name,
          ControlClassName = "Button"
        };
        Dialog.Controls.Add(apiControl);
      }
      else
      {
        // An existing control of a different kind makes the 'as' cast yield null, which leads to
        // the null return below.
        apiControl = Dialog.Controls[name] as Forms.DialogControls.ApiControl;
      }

      // check apiControl
      if (apiControl == null)
      {
        return null;
      }

      return apiControl.Control as Button;
    }

    /// <summary>
    /// Finds all initialized logical topologies and utility topologies that contain the feature class of the dialog.
    /// </summary>
    private ICollection<Data.Doc.Topologies.Topology> FindTracableTopologies()
    {
      // A set is used because the same topology can qualify both as a logical topology and as a
      // utility's topology; the second Put must not produce a duplicate.
      var topologies = new Autodesk.Map.IM.Collections.Generic.HashSet<Data.Doc.Topologies.Topology>();
      Data.FeatureClass mainFeatureClass = Dialog.FeatureClass;
      if (mainFeatureClass == null)
      {
        // A dialog without a feature class yields an empty set, so DialogPlugIn_InitMenu adds
        // nothing.
        return topologies;
      }

      // topology based on a single feature class
      foreach (Data.Doc.Topologies.Topology topology in Document.Connection.Topologies)
      {
        // Only initialized logical topologies are considered. Their base classes must include the
        // dialog's class.
        if (topology.Type != TopologyType.Logical
            || !topology.Initialized)
        {
          continue;
        }

        var logicalTopology = (Data.Doc.Topologies.LogicalTopology)topology;
        if (logicalTopology.BaseClasses.Contains(mainFeatureClass))
        {
          topologies.Put(logicalTopology);
        }
      }

      // utility network
      foreach (Data.Utility utility in Document.Connection.Utilities)
      {
        Data.Doc.Topologies.LogicalTopology logicalTopology = utility.Topology;
        // A utility topology already added above, or not initialized, is skipped.
        if (topologies.Contains(logicalTopology) || !logicalTopology.Initialized)
        {
          continue;
        }

        // The dialog's class qualifies if the utility dictionary lists it among either its
        // line-string or its point feature classes.
        if (utility.Dictionary.GetFeatureClasses(FeatureClassType.LineString).Contains(mainFeatureClass) ||
            utility.Dictionary.GetFeatureClasses(FeatureClassType.Point).Contains(mainFeatureClass))
        {
          topologies.Put(logicalTopology);
        }
      }

      return topologies;
    } // FindTracableTopologies()

    /// <summary>
    /// Returns the features for tracing depending on the dialog, the dialog functionality and the option for the assignment.
    /// </summary>
    private IList<Feature> GetTracingFeatures([JetBrains.Annotations.NotNull] Forms.Dialog dialog, bool allFeaturesInFilter)
    {
      // A record that is missing or deleted in the current job yields null, which every caller
      // treats as nothing to add.
      if (!dialog.Record.Available || dialog.Record.IsDeletedInJob)
      {
        return null;
      }

      List<long> fids = new List<long>();
      if (allFeaturesInFilter)
      {
        // With the filter option, every fid of the record set is used; otherwise only the current
        // record's fid is used.
        fids.AddRange(dialog.Record.Fids);
      }
      else
      {
        fids.Add(dialog.Record.Fid());
      }

      FeatureList features = dialog.FeatureClass.GetFeatures(false, fids);
      if (features == null || features.Count == 0)
      {
        // Null or an empty list means no feature could be loaded, so callers stop without opening
        // a form.
        return null;
      }

      List<Feature> tracingFeatures = new List<Feature>();
      // Attribute classes carry no geometry of their own. When a utility feature class exists,
      // each record is replaced by the geometric features of its utility features, and those
      // without geometry are dropped.
      if (dialog.FeatureClassType == FeatureClassType.Attribute)
      {
        var utilityFeatureClass = Autodesk.Map.IM.Utilities.UtilityFeatureClassFactory.GetInstance(dialog.FeatureClass);
        if (utilityFeatureClass != null)
        {
          foreach (Feature feature in features)
          {
            foreach (Autodesk.Map.IM.Utilities.UtilityFeature utilityFeature in utilityFeatureClass.GetUtilityFeatures(feature))
            {
              if (utilityFeature.GeomFeature != null)
                tracingFeatures.Add(utilityFeature.GeomFeature);
            }
          }
        }
        else
        {
          // Without a utility class, the loaded features are added once for each traceable logical
          // topology whose base classes contain the dialog class. With two such topologies, every
          // feature appears twice.
          foreach (var topology in tracableTopologies)
          {
            if (!(topology is Data.Doc.Topologies.LogicalTopology logicalTopology)
              || !logicalTopology.BaseClasses.Contains(dialog.FeatureClass))
              continue;

            tracingFeatures.AddRange(features);
          }
        }
      }
      else
      {
        // Geometric classes are passed on unchanged.
        tracingFeatures.AddRange(features);
      }

      return tracingFeatures;
    }

    /// <summary>
    /// Adds the features of the provided dialog to the start features of the tracing.
    /// </summary>
    /// <exception cref="ArgumentNullException">Thrown if <paramref name="dialog"/> is null.</exception>
    private void SetStartFeature([JetBrains.Annotations.NotNull] Forms.Dialog dialog, string moduleName, bool allFeaturesInFilter)
    {
      // The callback can be reached with a null dialog, so the argument is checked before Record
      // is read.
      if (dialog == null)
      {
        throw new ArgumentNullException(nameof(dialog));
      }

      // Make sure we have a currently selected record.
      if (!dialog.Record.Available)
      {
        // Without a current record, the user is warned under the module name, and no form is
        // opened.
        FunctionOnFeatureHelper.ShowNoRecordWarning(dialog.ApplicationObject, moduleName);
        return;
      }
      // This checks again for availability and also for deletion in the job, so a deleted record
      // ends here silently.
      IList<Feature> tracingFeatures = GetTracingFeatures(dialog, allFeaturesInFilter);
      if (tracingFeatures == null || tracingFeatures.Count == 0)
      {
        return;
      }

      // In case the network tracer dialog is not yet open, it is opened
      if (DocumentPlugIn.TryGetNetworkTracerForm(tracingFeatures[0], out Forms.UserControls.Tracing.ITracingForm tracingForm))
      {
        // Only the first feature decides which form is used or opened. The whole list is then
        // added, whatever the topology of the other features. When the form has no controller or
        // container data, the features are dropped.
        if (tracingForm.AbstractTracingController != null && tracingForm.AbstractTracingController.TracingContainerData != null)
        {
          tracingForm.AbstractTracingController.TracingContainerData.AddStartFeatures(tracingFeatures);
        }
      }
    } // SetStartFeature()
    /// <summary>
    /// Mirrors SetStartFeature, except that the features are added as stop features.
    /// </summary>
    private void SetStopFeature([JetBrains.Annotations.NotNull] Forms.Dialog dialog, string moduleName, bool allFeaturesInFilter)
    {
      if (dialog == null)
      {
        throw new ArgumentNullException(nameof(dialog));
      }

      if (!dialog.Record.Available)
      {
        FunctionOnFeatureHelper.ShowNoRecordWarning(dialog.ApplicationObject, moduleName);
        return;
      }

      IList<Feature> tracingFeatures = GetTracingFeatures(dialog, allFeaturesInFilter);
      if (tracingFeatures == null || tracingFeatures.Count == 0)
      {
        return;
      }

      // The first feature again chooses or opens the form. If no topology can trace it, nothing
      // happens.
      if (DocumentPlugIn.TryGetNetworkTracerForm(tracingFeatures[0], out Forms.UserControls.Tracing.ITracingForm tracingForm))
      {
        if (tracingForm.AbstractTracingController != null && tracingForm.AbstractTracingController.TracingContainerData != null)
        {
          tracingForm.AbstractTracingController.TracingContainerData.AddStopFeatures(tracingFeatures);
        }
      }
    }

    /// <summary>
    /// Sets specific feature(s) and their identification as the end of a network tracing.
    /// </summary>
    private void SetEndFeature([JetBrains.Annotations.NotNull] Forms.Dialog dialog, string moduleName, bool allFeaturesInFilter)
    {
      // Mirrors SetStartFeature, except that the features are added as end features of the trace.
      if (dialog == null)
      {
        throw new ArgumentNullException(nameof(dialog));
      }

      if (!dialog.Record.Available)
      {
        FunctionOnFeatureHelper.ShowNoRecordWarning(dialog.ApplicationObject, moduleName);
        return;
      }

      IList<Feature> tracingFeatures = GetTracingFeatures(dialog, allFeaturesInFilter);

      // Null covers a missing, deleted or unloadable record. An empty list can come from attribute
      // features with no geometric counterparts, or from no matching topology.
      if (tracingFeatures == null || tracingFeatures.Count == 0)
      {
        return;
      }

      // When no tracer form is open, this may open one for the first logical topology in
      // connection order that can trace the feature.
      if (DocumentPlugIn.TryGetNetworkTracerForm(tracingFeatures[0],
          out Forms.UserControls.Tracing.ITracingForm tracingForm))
      {
        if (tracingForm.AbstractTracingController != null && tracingForm.AbstractTracingController.TracingContainerData != null)
        {
          // The features are added only when the returned form has a controller and container
          // data.
          tracingForm.AbstractTracingController.TracingContainerData.AddEndFeatures(tracingFeatures);
        }
      }
    } // SetEndFeature()
    #endregion private helper functions
  }
}
