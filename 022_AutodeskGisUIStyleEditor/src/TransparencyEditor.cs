using System.ComponentModel;
using System.Windows.Forms;

namespace Autodesk.Gis.UI.StyleEditor
{
	/// <summary>
	/// Hosts a TrackBar as a toolstrip item for transparency from 0 to 100.
	/// </summary>
	public class TransparencyEditor: ToolStripControlHost
    {
        private TrackBar bar;
		
        private System.ComponentModel.Container components = null;

		public TransparencyEditor() : base(new TrackBar())
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
            // The hosted control is the TrackBar passed to the base constructor, so the cast
            // holds.
            this.bar = (TrackBar)this.Control;
            bar.TickStyle = TickStyle.Both;
            // Frequency 50 on a 0 to 100 range gives ticks at 0, 50 and 100.
            bar.TickFrequency = 50;
            bar.SetRange(0, 100);
		}

        public int Value
        {
            get
            {
                return bar.Value;
            }
            set
            {
                // TrackBar rejects values outside 0 to 100 with an exception.
                bar.Value = value;
            }
        }

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            
		}
		#endregion
    }
}
