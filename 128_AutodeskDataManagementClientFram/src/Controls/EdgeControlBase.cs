using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace Autodesk.DataManagement.Client.Framework.Forms.Controls
{
	/// <summary>
	/// Abstract and hidden from the designer and IntelliSense. Derived rule controls start with tab
	/// stops off.
	/// </summary>
	[Description("Base class for rule controls (like HorizRule and VertRule).")]
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Browsable(false)]
	public abstract class EdgeControlBase : System.Windows.Forms.Control
	{
    /// <summary>
    /// Win32 style bit values for etched static lines and for visible child windows.
    /// </summary>
    internal class User 
    {
      /// <summary>The control is an etched horizontal line.</summary>
      public const int SS_ETCHEDHORZ = 16;

      /// <summary>The control is an etched vertical line.</summary>
      public const int SS_ETCHEDVERT = 17;

      /// <summary>The window is a child window. A child window cannot have a menu bar. This style cannot be used with the WS_POPUP style.</summary>
      public const int WS_CHILD = 0x40000000;

      /// <summary>The window is initially visible.</summary>
      /// <remarks>This style can be turned on and off by using the ShowWindow or SetWindowPos function.</remarks>
      public const int WS_VISIBLE = 0x10000000;

    }

    public EdgeControlBase()
		{
      // Rule lines take no keyboard focus.
      this.TabStop = false;
    }

    #region Hide Non-Implemented Properties

    /// <summary>
    /// Each property below is redeclared with new only to hide it from the Properties window while
    /// still serializing it. Code that holds the control as Control reaches the base member
    /// directly.
    /// </summary>
    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public new string Text
    {
      get { return base.Text; }
      set { base.Text = value; }
    }
    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public new bool TabStop
    {
      get { return base.TabStop; }
      set { base.TabStop = value; }
    }
    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public new Color BackColor
    {
      get { return base.BackColor; }
      set { base.BackColor = value; }
    }
    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public new Image BackgroundImage
    {
      get { return base.BackgroundImage; }
      set { base.BackgroundImage = value; }
    }
    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public new RightToLeft RightToLeft
    {
      get { return base.RightToLeft; }
      set { base.RightToLeft = value; }
    }
    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public new bool Enabled
    {
      get { return base.Enabled; }
      set { base.Enabled = value; }
    }
    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public new ImeMode ImeMode
    {
      get { return base.ImeMode; }
      set { base.ImeMode = value; }
    }

    #endregion
  }
}
