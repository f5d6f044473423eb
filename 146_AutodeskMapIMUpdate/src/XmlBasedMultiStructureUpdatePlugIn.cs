using Autodesk.Map.IM.Data;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update
{
	/// <summary>
	/// Base class for structure update plug-ins that load other plug-ins (e.g. the project explorer).
	/// </summary>
	public abstract class XmlBasedMultiStructureUpdatePlugIn : DocumentStructureUpdatePlugIn
	{
		/// <summary>
		/// Derive from this method instead of <see cref="DocumentStructureUpdatePlugIn.Init"/> when
		/// your plug-in needs to load Xml based update plug-ins. Note that the method is called
		/// by <see cref="DocumentStructureUpdatePlugIn.Init"/>.
		/// </summary>
		/// <param name="e">the event args that are called and used by the update plug-in handler</param>
		protected abstract void OnLoadingXmlBasedUpdatePlugIns([NotNull] LoadingXmlBasedUpdatePlugInsEventArgs e);


		#region Base class overrides

		/// <inheritdoc/>
		public override DMCodeNumber DataModelCode => null;


		/// <inheritdoc/>
		public override string DataModelCodeText => null;


		/// <inheritdoc/>
		public override void Init()
		{
			// Subscribes to a static event, so the matching unsubscribe in Dispose is needed to
			// release this instance.
			UpdatePlugInHandler.LoadingXmlBasedUpdatePlugIns += OnLoadingXmlBasedUpdatePlugIns;
		}


		/// <inheritdoc/>
		protected override void Dispose(bool disposing)
		{
			// The base Dispose is not called here. Only the static event is detached.
			if (disposing)
			{
				UpdatePlugInHandler.LoadingXmlBasedUpdatePlugIns -= OnLoadingXmlBasedUpdatePlugIns;
			}
		}

		#endregion

		#region Event Handling

		/// <summary>
		/// This adapter matches the event handler signature and forwards to the abstract method.
		/// </summary>
		private void OnLoadingXmlBasedUpdatePlugIns([CanBeNull] object sender, [NotNull] LoadingXmlBasedUpdatePlugInsEventArgs e)
		{
			OnLoadingXmlBasedUpdatePlugIns(e);
		}

		#endregion
	}
}
