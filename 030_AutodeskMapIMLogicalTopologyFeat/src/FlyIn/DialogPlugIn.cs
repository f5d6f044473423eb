/*
 * Adds connectivity actions to feature dialogs whose feature class is a base class of at least one
 * logical topology. The constructor subscribes to the toolbar and menu events. The toolbar handler
 * adds one button that opens the connectivity fly-in for the dialog's current record. The menu
 * handler labels one dialog button per topology, named "$CONN_" plus the topology name, and
 * records it in buttonsToTopology. button_Click reads that map to open the topology's connectivity
 * class dialog, filtered to the record's FID. Desktop and web products each reach their own fly-in
 * through the document's plug-in list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.DialogControls;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Logging;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;
using Autodesk.Map.IM.LogicalTopology.FeatureRules.Properties;
using JetBrains.Annotations;
using Button=Autodesk.Map.IM.Forms.Button;
using ToolBarButton=Autodesk.Map.IM.Forms.ToolBarButton;
namespace Autodesk.Map.IM.LogicalTopology.FeatureRules.FlyIn
{
  using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;

  /// <summary>
  /// DialogPlugIn implements how DO might (optionally) decide to provide a list of
  /// buttons on a per-dialog basis, and an option to start the fly-in from
  /// within a dialog.
  /// </summary>
  public class DialogPlugIn : Autodesk.Map.IM.Forms.DialogPlugIn
  {
    
    public DialogPlugIn()
    {
      buttonsToTopology = new HashMap<Button, LogicalTopology>();
      this.InitToolbar += DialogPlugIn_InitToolBar;
      this.InitMenu += DialogPlugIn_InitMenu;
    }
    
	public ToolBarButton DialogToolbarButton = new ToolBarButton();
    
	private void DialogPlugIn_InitToolBar(object sender, ToolBarEventArgs e)
	{		
		if (Dialog.FeatureClass == null) 
		{
			return;
		}
		// Outside the web product the desktop fly-in must be available. In the web product
		// IsBaseAvailable is checked instead, since the web fly-in's own IsAvailable stays false
		// until it shows a feature.
		if (Config.ProductInfo.CurrentlyRunning != Config.Product.Web)
		{
			if (FlyInDesktop == null || !FlyInDesktop.IsAvailable) {
				return;
			}
		}
		else
		{
			if (FlyInWeb == null || !FlyInWeb.IsBaseAvailable) {
				return;
			}
		}
		long fcId = Dialog.FeatureClass.ID;
		// The button is added only when at least one logical topology has this feature class as a
		// base class.
		if (GetTopologiesForFc(fcId).Count > 0) 
		{
			e.ToolBar.Buttons.Add(DialogToolbarButton, manageConnectivityIcon, Resources.ConnectivityExplorer);
        	DialogToolbarButton.Click += DialogToolbarButton_Click;
		}
	}
	
    private void DialogPlugIn_InitMenu(object sender, MenuEventArgs e)
    {
	    if (Dialog.FeatureClass == null) {
	    	return;
	    }
	    long fcId = Dialog.FeatureClass.ID;   
        foreach (LogicalTopology logical in GetTopologiesForFc(fcId)) 
        {
        	string cname = logical.Name;
		            // On Oracle connections the name goes through ConvertToIdentifier first, e.g.
		            // "Water Net" gives the button name "$CONN_Water_Net".
		            if (Document.Connection.Identifier is ConnectionIdentifier.Oracle) {
	          	cname = ConvertToIdentifier(logical.Name);
	        	}
          	string buttonName =  String.Format(CultureInfo.InvariantCulture, "$CONN_{0}", cname);
          	// GetButton creates the control when the dialog lacks it; a null result skips this
          	// topology without labelling or mapping anything.
          	Button button = GetButton(buttonName);
          	if (button != null)
          	{
            	button.Text = String.Format(CultureInfo.CurrentCulture, Resources.DialogPluginButton, logical.Caption);
            	buttonsToTopology.Add(button, logical);
            	button.Click += button_Click;
          	}
        }	
    }
    
    private void button_Click(object sender, EventArgs e)
    {
		Button button = sender as Button;
      	LogicalTopology topology;
      	if (button != null && buttonsToTopology.TryGetValue(button, out topology)) {
          	if (!Dialog.Record.Available) {
            	return;
          	}
          	
          	Autodesk.Map.IM.Forms.Dialog dialog = Application.Dialogs.Item(topology.ConnectivityClass);
          	long fid = Dialog.Record.Fid();
          	if (dialog != null) {
            	// For FID 42 the filter is " FID_FROM = 42 or FID_TO = 42 ", so the dialog lists
            	// connections that start or end at the current record.
            	dialog.Show(  String.Format(CultureInfo.InvariantCulture, " FID_FROM = {0} or FID_TO = {0} ", fid)  );
          	}
      	}
    }
    
    private void DialogToolbarButton_Click(object sender, EventArgs e)
    {
	    // Nothing happens for an unavailable record, a record deleted in the current job, or a FID
	    // the feature class no longer returns.
	    if (!Dialog.Record.Available || Dialog.Record.IsDeletedInJob) {
	    	return;
	    }

      	long fid = Dialog.Record.Fid();
      	Feature f = Dialog.FeatureClass.GetFeature(fid);
      	if (f == null) {
       		return;
      	}
		if (Config.ProductInfo.CurrentlyRunning != Config.Product.Web)
		{
			ConnectivityFlyInDesktop flyIn = FlyInDesktop;
			if (flyIn != null) {
        		// The desktop fly-in is shown through BeginInvoke, which queues the call on the
        		// fly-in's thread instead of running it inside this click handler; the web fly-in
        		// is called directly.
        		flyIn.BeginInvoke(new GenericDelegate(() =>
				{
          			flyIn.ShowFlyIn(f);
				}));
	      	}
		}
		else
		{
			ConnectivityFlyInWeb flyIn = FlyInWeb;
			if (flyIn != null) {
				flyIn.ShowFlyIn(f);
	      	}
		}
    }
  
  	private ConnectivityFlyInDesktop FlyInDesktop
  	{
  		get
  		{
      		// Null when the document has no such plug-in or its object is of another type.
      		PlugIn plugIn = this.Document.PlugIns.Item(typeof(ConnectivityFlyInDesktop));
      		if (plugIn == null) {
        		return null;
      		}

      		return plugIn.PlugInObject as ConnectivityFlyInDesktop;
      	}
    }
    
  	private ConnectivityFlyInWeb FlyInWeb
  	{
  		get
  		{
      		PlugIn plugIn = this.Document.PlugIns.Item(typeof(ConnectivityFlyInWeb));
      		if (plugIn == null) {
        		return null;
      		}

      		return plugIn.PlugInObject as ConnectivityFlyInWeb;
      	}
    }
    
    private ICollection<LogicalTopology> GetTopologiesForFc(long fcId)
    {
      	// Each logical topology is added at most once, in connection order, when any of its base
      	// classes has the given ID.
      	List<LogicalTopology> topologies = new List<LogicalTopology>();
      	foreach (Autodesk.Map.IM.Data.Doc.Topologies.Topology topology in Document.Connection.Topologies) {
        	if (topology.Type == TopologyType.Logical) {
          		LogicalTopology logicalTpl = (LogicalTopology) topology;
          		foreach (FeatureClass fc in logicalTpl.BaseClasses) {
            		if (fc.ID == fcId) {
              			topologies.Add(logicalTpl);
              			break;
            		}
          		}
        	}
      	}
      	return topologies;
    }
    
    private Button GetButton(string name) 
    {
      	ApiControl control;
      	if (!Dialog.Controls.Contains(name)) {
        	control = new ApiControl();
        	control.Name = name;
        	// New controls are added with class name Button; if the stored control is not an
        	// ApiControl or its Control is not a Button, null is returned.
        	control.ControlClassName = "Button";
        	Dialog.Controls.Add(control);
      	}
      	else 
      	{
        	control = Dialog.Controls.Item(name) as ApiControl;
      	}
	      if (control == null)
	      {return null;}
      
      return control.Control as Button;
    }
          
    [NotNull]
    private string ConvertToIdentifier([NotNull] string s)
    {
	    if (s == null)
      {
        throw new ArgumentNullException("s");
      }
      
      StringBuilder result = new StringBuilder(MaxIdentifierLength);
      string value = s.Trim();

      // Characters other than letters, digits, '_', '$' and '#' become '_', and copying stops once
      // 30 characters are reached.
      foreach (var c in value)
      {
        if (IsValidIdentifierChar(c)) {
            result.Append(c);
        }
        else {
            result.Append("_");
        }
        if (result.Length == MaxIdentifierLength) {
          break;
        }
      }

      // A result that is empty or does not start with a letter gets an "A" prefix, dropping the
      // last character first when already at 30; e.g. " 2 Pipes " trims to "2 Pipes", becomes
      // "2_Pipes", then "A2_Pipes".
      if (result.Length == 0 || !IsValidIdentifierStartChar(result[0])) {
        if (result.Length == MaxIdentifierLength) {
          result.Length--;
        }
        result.Insert(0, "A");
      }

      return result.ToString();
    }
    
    private static bool IsValidIdentifierChar(char c)
    {
      if (!Char.IsLetterOrDigit(c) && c != '_' && c != '$' && c != '#') {
        return false;
      }

      return true;
    }

    private static bool IsValidIdentifierStartChar(char c)
    {
      if (!Char.IsLetter(c))
      {
        return false;
      }

      return true;
    }
    /// <summary>
    /// Converted identifiers never exceed this length, the added prefix included.
    /// </summary>
    private const int MaxIdentifierLength = 30;
    private static string manageConnectivityIcon = "ValidateConnectivity";
    /// <summary>
    /// Filled by the menu handler and read by button_Click to find the topology of the clicked
    /// button.
    /// </summary>
    private HashMap<Button, LogicalTopology> buttonsToTopology;
  }
}
