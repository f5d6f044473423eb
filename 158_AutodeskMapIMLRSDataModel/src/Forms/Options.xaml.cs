using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Autodesk.Map.IM.LRS.DataModel.Forms
{
	/// <summary>
	/// Interaction logic for Options.xaml
	/// </summary>
	public partial class Options : Window
	{
		/// <summary>
		/// This window holds only an empty layout grid.
		/// </summary>
		public Options()
		{
			InitializeComponent();
		}
	}
}
