/*
 * Pairs an internal quantity name with the text a combo box shows; ToString returns the display
 * text, while callers read QuantityName.
 */
namespace Autodesk.Takeoff.Core.Entities.UI
{
	internal class QuantityComboBoxItem
	{
		protected string mQuantityName;
		protected string mDisplayName;

		public QuantityComboBoxItem(string quantityName, string displayName)
		{
			this.mQuantityName = quantityName;
			this.mDisplayName = displayName;
		}

		public string QuantityName
		{
			get
			{
				return this.mQuantityName;
			}
		}

		public override string ToString()
		{
			return this.mDisplayName;
		}
	}
}
