using System;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update
{
	/// <summary>
	/// Wraps events that are called during the structure update aof a version. The events have to be attached
	/// via <see cref="XmlBasedDocumentStructureUpdatePlugIn.AttachVersionEvents"/>. 
	/// </summary>
	public class XmlBasedStructureVersionEvents
	{
		/// <summary>
		/// The internal constructor means only this assembly creates holders. Subclasses only
		/// attach handlers to them.
		/// </summary>
		internal XmlBasedStructureVersionEvents()
		{
		}

		/// <summary>
		/// This event is called immediately before updating the specific version.
		/// </summary>
		public event EventHandler<XmlBasedStructureVersionEventArgs> BeforeStructureUpdate;



		/// <summary>
		/// This event is called immediately after updating the specific version.
		/// </summary>
		public event EventHandler<XmlBasedStructureVersionEventArgs> AfterStructureUpdate;

		/// <summary>
		/// An event field can be read only inside its own class. These properties expose the
		/// current handler chain, which is null when nothing is attached.
		/// </summary>
		internal EventHandler<XmlBasedStructureVersionEventArgs> BeforeStructureUpdateDelegate => BeforeStructureUpdate;


		internal EventHandler<XmlBasedStructureVersionEventArgs> AfterStructureUpdateDelegate => AfterStructureUpdate;
	}


	/// <summary>
	/// Structure update events take this argument type.
	/// </summary>
	public class XmlBasedStructureVersionEventArgs : EventArgs
	{
		/// <summary>
		/// C'tor
		/// </summary>
		/// <param name="status">the service area status method caller</param>
		public XmlBasedStructureVersionEventArgs([NotNull] Autodesk.Map.IM.Data.Util.IStatusDisplay status)
		{
			// Handlers receive a status display that is guaranteed not to be null.
			if (status == null)
			{
				throw new ArgumentNullException("status");
			}

			Status = status;
		}


		/// <summary>
		/// Gets the status argument related to this updating instance.
		/// </summary>
		[NotNull]
		public Autodesk.Map.IM.Data.Util.IStatusDisplay Status { get; private set; }
	}
}
