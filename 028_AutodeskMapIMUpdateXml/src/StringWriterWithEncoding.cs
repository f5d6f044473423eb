using System.IO;
using System.Text;

namespace Autodesk.Map.IM.Tools.Streams
{
	/// <summary>
	/// A <see cref="StringWriter"/> that reports the given encoding, so an XML writer on it declares that encoding.
	/// </summary>
	public class StringWriterWithEncoding : StringWriter
	{
		private readonly Encoding encoding;

		public StringWriterWithEncoding(Encoding encoding)
		{
			this.encoding = encoding;
		}

		public override Encoding Encoding
		{
			get { return encoding; }
		}
	}
}
