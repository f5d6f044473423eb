namespace Autodesk.Gis.UI.ExpressionEditor
{
	/// <summary>
	/// Summary description for FontDescriptor.
	/// </summary>
	sealed class FontDescriptor
	{
		/// <summary>
		/// Zero height or an empty name both make the descriptor count as empty.
		/// </summary>
		private float fontHeight;
		private string fontName = "";

		public FontDescriptor()
		{
		}

		/// <summary>
		/// Initializes a new instance of the FontDescriptor with the name and height
		/// specified.
		/// </summary>
		/// <param name="fontName">The specified font name.</param>
		/// <param name="fontHeight">The sepcified font height.</param>
		public FontDescriptor(string fontName, float fontHeight)
		{
			this.fontName = fontName;
			this.fontHeight = fontHeight;
		}

		/// <summary>
		/// Returns a value indicating whether this instance of the FontDescriptor
		/// contains neither font name nor correct font height.
		/// </summary>
		public bool IsEmpty
		{
			get
			{
				// The equality test covers only an exact zero; a negative height still counts as
				// not empty.
				return ( ( fontHeight == 0 ) 
					|| ( fontName.Length == 0 ) );
			}
		}

		/// <summary>
		/// Gets the font name in FontDescriptor.
		/// </summary>
		public string FontName
		{
			get
			{
				return fontName;
			}
		}

		/// <summary>
		/// Gets the font height in FontDescriptor.
		/// </summary>
		public float FontHeight
		{
			get
			{
				return fontHeight;
			}
		}
	}
}
