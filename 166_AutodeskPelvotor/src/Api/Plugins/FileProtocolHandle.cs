using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api.Plugins
{
   /// <summary>
   /// Abstract base class which represents a protocol-specific handle to an open Navisworks file.
   /// Concrete instances of FileProtocolHandle are returned by the <see cref="FileProtocolPlugin.OpenFile"/>
   /// method, and are subsequently passed to the Read, Write and Close methods.
   /// </summary>
   public abstract class FileProtocolHandle
   {
      /// <summary>
      /// Method called by Navisworks when data (for a handle obtained by opening an uri in read-only mode) is to be read from the file. 
      /// The data array will always be of at least as great a length as count.
      /// </summary>
      /// <param name="data">The array of bytes to be read. Length will be equal to at least length of count.</param>
      /// <param name="offset">The offset from the start of the data array to read from.</param>
      /// <param name="count">The number of bytes to read from the file.</param>
      /// <returns>true if the data could be sucessfully read; otherwise false.</returns>
      [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "0#")]
      [return: MarshalAs(UnmanagedType.U1)]
      abstract public bool Read([In(), Out()] byte[] data, ulong offset, ulong count);

      /// <summary>
      /// Method called by Navisworks when data (for a handle opened in create mode) is to be written to the file.
      /// The data array will always be of at least as great a length as count.
      /// </summary>
      /// <param name="data">The array of bytes to be read. Length will be equal to at least length of count.</param>
      /// <param name="offset">The offset from the start of the data array to write to.</param>
      /// <param name="count">The number of bytes to write from the file.</param>
      /// <returns>true if the data could be sucessfully written; otherwise false.</returns>
      [return: MarshalAs(UnmanagedType.U1)]
      abstract public bool Write(byte[] data, ulong offset, ulong count);

      /// <summary>
      /// Method called by Navisworks to close this file handle.
      /// </summary>
      /// <returns>true if the file was closed successfully; otherwise false.</returns>
      [return: MarshalAs(UnmanagedType.U1)]
      abstract public bool Close();
   }
}
