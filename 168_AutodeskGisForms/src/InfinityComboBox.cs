/*
 * A combo box that edits a double, where the first item stands for the Infinity value and the
 * second item holds the current finite number. User edits reach ComboBox_Changed through
 * SelectedIndexChanged, Validated and the Enter key. ComboBox_Changed passes the parsed number to
 * SetValue, which stores it through Value and raises ValueChanged only when it differs from
 * lastValue. The Value setter clears reactToEvents while it changes the items, so its own
 * selection change is not handled a second time.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

namespace Autodesk.Gis.Forms
{
	/// <summary>
	/// Summary description for InfinityComboBox.
	/// </summary>
	[System.ComponentModel.ToolboxItem( false )]
	public class InfinityComboBox : ComboBox
	{
		/// <summary>
		/// Any value at or above this shows as the first item; e.g. with Infinity set to 100,
		/// setting Value to 150 selects item 0 and stores 100 as lastValue.
		/// </summary>
		private double infinity = double.PositiveInfinity;
		/// <summary>
		/// Last accepted value: SetValue compares against it to decide whether to raise
		/// ValueChanged, and Escape or unparsable text restores it.
		/// </summary>
		private double lastValue = double.PositiveInfinity;
		private bool reactToEvents = true;
		private ToolTip toolTip;
	
		public InfinityComboBox()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

		}

		[System.ComponentModel.Browsable( false )]
		[System.ComponentModel.DefaultValue( 0.0 )]
		public double Value
		{
			get
			{
				double ret = 0.0;

				if( SelectedIndex == 0 )
				{
					ret = infinity;
				}

				else
				{
					// On a parse failure TryParse leaves ret at 0, so unreadable text reads as 0.
					System.Double.TryParse( this.Text, NumberStyles.Float, NumberFormatInfo.CurrentInfo, out ret  );
				}

				return ret;
			}

			set
			{
				this.reactToEvents = false;

				if( value>= infinity )
				{
					SelectedIndex = 0;
					lastValue = infinity;
				}

				else
				{
					// Needs at least two items; the finite value overwrites the second item's
					// text.
					Items[1] = value.ToString( NumberFormatInfo.CurrentInfo );
					SelectedIndex = 1;
					lastValue = value;
				}

				this.reactToEvents = true;
			}
		}


		public void EndEditing()
		{
			// Raises Validated, which runs ComboBox_Changed and commits the typed text.
			OnValidated( EventArgs.Empty );
		}

		[System.ComponentModel.Description( "Occurs when the Value property changes." )]

		public event System.EventHandler ValueChanged;

		private void SetValue( double val )
		{
			// Taken before the Value setter overwrites lastValue.
			bool acceptedChange = val != lastValue;
			this.Value = val;

			if( acceptedChange && ValueChanged != null )
			{
				ValueChanged( this, EventArgs.Empty );
			}
		}

		[System.ComponentModel.Description( "The numerical value of infinity." )]
		[System.ComponentModel.DefaultValue( System.Double.PositiveInfinity )]
		public double Infinity
		{
			get
			{
				return infinity;
			}
			set
			{
				infinity = value;
			}
		}


		[System.ComponentModel.Description( "Specifies the tooltip that is displayed for this control" )]
		[System.ComponentModel.DefaultValue( "" )]
		public string Tooltip
		{
			get
			{
				if( toolTip == null )
				{
					toolTip = new ToolTip();
				}

				return toolTip.GetToolTip( this );
			}
			set
			{
				if( toolTip == null )
				{
					toolTip = new ToolTip();
				}

				toolTip.SetToolTip( this, value );
			}
		}

		private void ComboBox_Changed( object sender, System.EventArgs e )
		{
			if( reactToEvents )
			{
				// A case-insensitive match with the first item's text means infinity.
				if( String.Compare( Text, Items[0].ToString(), true ) == 0 )
				{
					SetValue( infinity );
				}

				else
				{
					var d = 0.0;

					if( System.Double.TryParse( this.Text, NumberStyles.Float, NumberFormatInfo.CurrentInfo, out d ) )

					{
						SetValue( d );
					}

					else
					{
						// Puts the previous value back on display; no event is raised because it
						// equals lastValue.
						SetValue( lastValue );
					}
				}
			}
		}

		private void ComboBox_KeyDown( object sender, KeyEventArgs e )
		{
			{
				if( e.KeyData == Keys.Enter )
				{
					ComboBox_Changed( sender, e );
				}

				else if( e.KeyData == Keys.Escape )
				{
					// Goes straight to the setter, so Escape never raises ValueChanged.
					Value = lastValue;
				}
			}
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( InfinityComboBox ) );
			this.SuspendLayout();
			this.Items.AddRange( new object[] { resources.GetString( "$this.Items" ), resources.GetString( "$this.Items1" ) } );
			this.Validated += new System.EventHandler( this.ComboBox_Changed );
			this.SelectedIndexChanged += new System.EventHandler( this.ComboBox_Changed );
			this.KeyDown += new KeyEventHandler( this.ComboBox_KeyDown );
			this.ResumeLayout( false );
		}
		#endregion
	}
}
