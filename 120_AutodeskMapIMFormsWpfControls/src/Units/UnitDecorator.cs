/*
 * Resolves a measuring unit from a connection and a unit type and exposes its symbol as
 * DisplayUnitCaption. A change of Connection or UnitType sets DocumentUnit through
 * Connection.GetUnit. A change of DocumentUnit in turn rewrites DisplayUnitCaption. The two inputs
 * may be set in either order, because whichever callback runs once both are present does the
 * resolution. Until DocumentUnit first changes, the caption is the Unknown unit's DefaultCaption,
 * while later updates use the unit's DefaultSymbol.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.UnitSupport;

namespace Autodesk.Map.IM.Forms.WpfControls.Units
{
  public class UnitDecorator : ContentControl
  {
    public static readonly DependencyProperty ConnectionProperty;
    public static readonly DependencyProperty UnitTypeProperty;
    public static readonly DependencyProperty DocumentUnitProperty;
    public static readonly DependencyProperty DisplayUnitCaptionProperty;

    static UnitDecorator()
    {
      ConnectionProperty = DependencyProperty.Register
        ("Connection", typeof(TBConnection), typeof(UnitDecorator), new UIPropertyMetadata(null, OnConnectionChanged));
      UnitTypeProperty = DependencyProperty.Register
        ("UnitType", typeof(MeasuringUnitType), typeof(UnitDecorator), new UIPropertyMetadata(MeasuringUnitType.Unknown, OnUnitTypeChanged));
      DocumentUnitProperty = DependencyProperty.Register
        ("DocumentUnit", typeof(MeasuringUnit), typeof(UnitDecorator), new UIPropertyMetadata(MeasuringUnit.Unknown, OnDocumentUnitChanged));
      DisplayUnitCaptionProperty = DependencyProperty.Register
        ("DisplayUnitCaption", typeof(string), typeof(UnitDecorator), new UIPropertyMetadata(UnitDefinitions.UnitDef(MeasuringUnit.Unknown).DefaultCaption));

      FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata
        (typeof(UnitDecorator), new FrameworkPropertyMetadata(typeof(UnitDecorator)));
    }

    public UnitDecorator()
    {
    }

    public UnitDecorator(TBConnection connection)
    {
      // A null, closed or disposed connection all throw the same ArgumentNullException.
      if (connection == null || connection.IsOpen == false || connection.IsDisposed == true)
      {
        throw new ArgumentNullException();
      }
      Connection = connection;
    }

    public TBConnection Connection
    {
      get { return (TBConnection)GetValue(ConnectionProperty); }
      set { SetValue(ConnectionProperty, value); }
    }

    public MeasuringUnitType UnitType
    {
      get { return (MeasuringUnitType)GetValue(UnitTypeProperty); }
      set { SetValue(UnitTypeProperty, value); }
    }

    private static void OnUnitTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
    {
      UnitDecorator ud = d as UnitDecorator;
      if (null == ud)
      {
        return;
      }

      // The unit is resolved through Connection; if it is not set yet, resolution happens when it is.
      if (null == ud.Connection)
      {
        return;
      }
      // No check for Unknown here, so setting UnitType back to Unknown still calls GetUnit with
      // it. Setting DocumentUnit re-runs the caption update only if the unit actually differs.
      ud.DocumentUnit = ud.Connection.GetUnit((MeasuringUnitType)args.NewValue);
    }

    private static void OnConnectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
    {
      UnitDecorator ud = d as UnitDecorator;
      TBConnection connection = args.NewValue as TBConnection;
      // Clearing Connection to null, or an Unknown unit type, leaves DocumentUnit and the caption
      // as they were.
      if (null == ud || null == connection || ud.UnitType == MeasuringUnitType.Unknown)
      {
        return;
      }
      ud.DocumentUnit = connection.GetUnit(ud.UnitType);
    }

    public MeasuringUnit DocumentUnit
    {
      get { return (MeasuringUnit)GetValue(DocumentUnitProperty); }
      set { SetValue(DocumentUnitProperty, value); }
    }

    private static void OnDocumentUnitChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
    {
      UnitDecorator ud = (d as UnitDecorator);
      if (null == ud)
      {
        return;
      }

      // Every new DocumentUnit, including Unknown, is mapped to its unit definition's
      // DefaultSymbol.
      ud.DisplayUnitCaption = UnitDefinitions.UnitDef((MeasuringUnit)args.NewValue).DefaultSymbol;
    }

    public string DisplayUnitCaption
    {
      get { return (string)GetValue(DisplayUnitCaptionProperty); }
      set { SetValue(DisplayUnitCaptionProperty, value); }
    }
  }
}
