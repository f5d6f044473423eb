/*
 * Holds process-wide tooltip resources in static fields: a shared resource manager, default colors
 * and a default font. InitializeResourceProvider creates the manager on its first call, and
 * GetImage returns null for most names until then. LastDefaultFont keeps the first font it derives
 * from the system, while ActiveDefaultFont queries the system again on every read.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Gis.UI.ExpressionEditor
{
	internal sealed class TootipsResourceProvider
	{
		private static TootipResourceManager ResManager;
		private static FontDescriptor LastFontDescriptor;

		private TootipsResourceProvider() 
		{
		}

		public static void InitializeResourceProvider(object sender)
		{
			// Later calls keep the existing manager, including one assigned through
			// ResourceManager.
			if (ResManager == null)
			{
				ResManager = new TootipResourceManager("Autodesk.Gis.UI.ExpressionEditor.Tooltips", "tooltips.xaml");

				ProgressivePanelDefinition pd = ResManager["eb_range_selection"];
			}
		}

		public static TootipResourceManager ResourceManager
		{
			get { return ResManager; }
			set { ResManager = value; }
		}

		public static Color DefaultBackground
		{
			get { return System.Windows.Forms.Control.DefaultBackColor; }
		}

		public static System.Drawing.Color DefaultForeground
		{
			get { return Color.FromArgb(0x4C, 0x4C, 0x4C); }
		}

		public static FontDescriptor LastDefaultFont
		{
			get
			{
				// After the first read the font is cached, so later system font changes are not
				// picked up unless it is set again.
				if (LastFontDescriptor == null)
					LastFontDescriptor = ActiveDefaultFont;

				return LastFontDescriptor;
			}

			set
			{
				LastFontDescriptor = value;
			}
		}

		/// <summary>
		/// Gets the activeDefaultFont.
		/// </summary>
		public static FontDescriptor ActiveDefaultFont
		{
			get
			{
				NONCLIENTMETRICS metrics = UnsafeNativeMethods.GetNonClientMetrics();

				// A zero height falls back to a default descriptor; a nonzero height is negated,
				// so -12 becomes 12.
				if (metrics.lfStatusFont.lfHeight != 0)
				{
					return new FontDescriptor(
						metrics.lfStatusFont.lfFaceName,
						-metrics.lfStatusFont.lfHeight);
				}

				return new FontDescriptor();
			}
		}

		public static Image GetImage(string imageName)
		{
			// This name is served from embedded resources even before the manager exists.
			if (imageName == "d000000")
				return Autodesk.Gis.UI.ExpressionEditor.Properties.Resources.helpicon;

			return ResManager == null ? null : ResManager.GetImage(imageName);
		}
	}
}
