using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Forms.UserControls.DataBinding;
using Autodesk.Map.IM.Forms.UserControls.GridView;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureContainer
{
    /// <summary>
    /// A feature container as its users see it, on the desktop (FeatureContainer) and on the web
    /// (FeatureContainerWeb): a titled list of features of some feature classes, with a history.
    /// </summary>
    public interface IFeatureContainer
    {
        string Name { get; set; }
        int Width { get; set; }
        int Height { get; set; }
        bool Visible { get; set; }
        string Title { get; set; }
        bool Expanded { get; set; }
        bool Enabled { get; set; }
        bool IconVisible { get; set; }
        int DisplayIndex { get; set; }
        int HistoryMaxCount { get; set; }
        string SecurityKey { get; set; }
        Document Document { get; set; }
        FeatureClass[] FeatureClasses { get; set; }
        FeaturePropertyItemBindingList Items { get; }
        ICollection<DynamicPropertyItem> SelectedItems { get; }
        DynamicPropertyItem[] SupportedDynamicPropertyItems { get; set; }
        ITBGridView TBGridView { get; }

        event EventHandler SelectionChanged;
        event EventHandler ShowOptionDialog;
        event HistoryFeatureContainerFunction HistoryClicked;

        FeatureList GetSelectedFeatures();
        void ShowSelectedFeaturesInDialog();
        void AddHistory(Feature feature);
        void ExtendMenu(object component, string featureContainerKey);
        void Clear();
    }

    /// <summary>
    /// Called when an entry of a container's history is clicked.
    /// </summary>
    public delegate void HistoryFeatureContainerFunction(IFeatureContainer featureContainer, Feature historyFeature);

    public delegate void FeatureContainerItemAddedEventHandler(object sender, FeatureContainerItemAddedEventArgs e);

    /// <summary>
    /// A row added to a container's list.
    /// </summary>
    public class FeatureContainerItemAddedEventArgs : EventArgs, IDisposable
    {
        public FeatureContainerItemAddedEventArgs(DynamicPropertyItem item)
        {
            Item = item;
        }

        public DynamicPropertyItem Item { get; private set; }

        public void Dispose()
        {
            Item = null;
        }
    }

    /// <summary>
    /// A menu item attribute that a feature container takes (its key names the container).
    /// </summary>
    public interface IFeatureContainerMenuItem
    {
        string FeatureContainerKey { get; }
        bool HideIfMapNotAvailable { get; set; }
    }
}
