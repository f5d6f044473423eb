using System;
using System.ComponentModel;
using System.Globalization;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.PointNumbering;
using Autodesk.Map.IM.BaseFeatureRules.PointNumbering.Layer;

namespace Autodesk.Map.IM.BaseFeatureRules.PointNumbering
{
  /// <summary>
  /// What the point numbering admin page edits: the document's <see cref="PointNumberLayer"/> and the selected point
  /// number group, with change notices for the page's controls and an example number.
  /// </summary>
  public class PointNumberManageLayer : INotifyPropertyChanged
  {
    private PointNumberGroup currentPointNumberGroup;

    public PointNumberManageLayer(TBConnection connection)
    {
      PointNumberLayer = PointNumberLayer.GetInstance(connection);
    }

    public event PropertyChangedEventHandler PropertyChanged;

    public PointNumberLayer PointNumberLayer { get; private set; }

    /// <summary>The group selected on the page.</summary>
    public PointNumberGroup CurrentPointNumberGroup
    {
      get { return currentPointNumberGroup; }
      set
      {
        currentPointNumberGroup = value;
        NotifyGroupValueChanged("GroupChanged");
      }
    }

    /// <summary>The first number the active type hands out in the selected group, for example "AB0001".</summary>
    public string ExampleNumber
    {
      get
      {
        PointNumberLayerBase layer = PointNumberLayer.ActiveLayer;
        if (layer == null) return string.Empty;
        var documentLayer = layer as PNDocumentLayer;
        string prefix = documentLayer != null ? documentLayer.Prefix : layer.ExceptionPrefix;
        long first = currentPointNumberGroup != null && currentPointNumberGroup.RangeMinimum.HasValue ? currentPointNumberGroup.RangeMinimum.Value : 1L;
        return prefix + first.ToString("D" + layer.IncrementSize.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
      }
    }

    /// <summary>Tells the page's controls that a value of the selected group changed.</summary>
    public void NotifyGroupValueChanged(string propertyName)
    {
      OnPropertyChanged(propertyName);
      OnPropertyChanged("ExampleNumber");
    }

    /// <summary>Whether the selected group's largest increment fits <paramref name="incrementSize"/> digits.</summary>
    public bool ValidateIncrementSizeRangeMax(int incrementSize)
    {
      long? rangeMaximum = currentPointNumberGroup == null ? null : currentPointNumberGroup.RangeMaximum;
      return rangeMaximum == null || Digits(rangeMaximum.Value) <= incrementSize;
    }

    /// <summary>Whether <paramref name="rangeMaximum"/> fits the active type's increment size.</summary>
    public bool ValidateIncrementSizeRangeMax(long rangeMaximum)
    {
      PointNumberLayerBase layer = PointNumberLayer.ActiveLayer;
      return layer == null || Digits(rangeMaximum) <= layer.IncrementSize;
    }

    private static int Digits(long value)
    {
      return Math.Abs(value).ToString(CultureInfo.InvariantCulture).Length;
    }

    private void OnPropertyChanged(string propertyName)
    {
      PropertyChangedEventHandler handler = PropertyChanged;
      if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
    }
  }
}
