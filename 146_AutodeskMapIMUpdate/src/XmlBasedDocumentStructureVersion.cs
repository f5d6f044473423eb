using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Update.Xml;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update
{
	/// <summary>
	/// A version step of an <see cref="XmlBasedDocumentStructureUpdatePlugIn"/> that applies one (possibly merged)
	/// version node of the XML structure definition to the document.
	/// </summary>
	public class XmlBasedDocumentStructureVersion : DocumentStructureUpdateVersionBase
	{
		[NotNull] private readonly UpdateVersionNode versionNode;
		[NotNull] private readonly XmlBasedDocumentStructureUpdatePlugIn plugIn;

		private XmlBasedDocumentStructureVersion([NotNull] UpdateVersionNode versionNode, [NotNull] XmlBasedDocumentStructureUpdatePlugIn plugIn)
		{
			this.versionNode = versionNode;
			this.plugIn = plugIn;
		}

		/// <summary>
		/// Gets the translator of the data model's texts, that of the plug-in this step belongs to.
		/// </summary>
		[NotNull]
		public ResourceTranslator DataModelResourceTranslator => plugIn.DataModelResourceTranslator;

		/// <summary>
		/// Creates the step for <paramref name="versionNode"/>, bound to the connection of <paramref name="plugIn"/>.
		/// </summary>
		[NotNull]
		public static XmlBasedDocumentStructureVersion Create([NotNull] UpdateVersionNode versionNode, [NotNull] XmlBasedDocumentStructureUpdatePlugIn plugIn)
		{
			if (versionNode == null)
			{
				throw new ArgumentNullException("versionNode");
			}
			if (plugIn == null)
			{
				throw new ArgumentNullException("plugIn");
			}

			var step = new XmlBasedDocumentStructureVersion(versionNode, plugIn);
			step.Init(plugIn);
			return step;
		}

		/// <summary>
		/// Gets the version node of the XML definition this step applies.
		/// </summary>
		[NotNull]
		public UpdateVersionNode VersionNode => versionNode;

		/// <summary>
		/// Handlers called immediately before the structure of this step is updated.
		/// </summary>
		internal EventHandler<XmlBasedStructureVersionEventArgs> BeforeStructureUpdateDelegate { get; set; }

		/// <summary>
		/// Handlers called immediately after the structure of this step was updated.
		/// </summary>
		internal EventHandler<XmlBasedStructureVersionEventArgs> AfterStructureUpdateDelegate { get; set; }

		/// <inheritdoc />
		public override VersionNumber Version => (VersionNumber)versionNode.Version;

		/// <inheritdoc />
		public override string Commentary => plugIn.DataModelResourceTranslator.GetLocalizedString(versionNode.Description);

		/// <inheritdoc />
		public override void UpdateStructure([NotNull] IStatusDisplay status)
		{
			if (status == null)
			{
				throw new ArgumentNullException("status");
			}

			var steps = new StatusDisplaySequence(status) { Maximum = 100 };
			if (BeforeStructureUpdateDelegate != null)
			{
				steps.AddTask(0.1);
			}
			steps.AddTask(0.8);
			if (AfterStructureUpdateDelegate != null)
			{
				steps.AddTask(0.1);
			}

			if (BeforeStructureUpdateDelegate != null)
			{
				steps.NextTask();
				BeforeStructureUpdateDelegate(this, new XmlBasedStructureVersionEventArgs(steps));
			}

			steps.NextTask();
			var helper = new FullXmlUpdateHelper(versionNode, TBConnection, CaptionPrefixFallback,
				plugIn.DataModelResourceTranslator, plugIn.CommonNodeHelper);
			helper.RunXmlStructureUpdate(steps);

			if (AfterStructureUpdateDelegate != null)
			{
				steps.NextTask();
				AfterStructureUpdateDelegate(this, new XmlBasedStructureVersionEventArgs(steps));
			}
			steps.Value = steps.Maximum;
		}
	}
}
