/*
 * Represents a topic as a category node, with "Topic" as the default image; the topic is the node
 * key and supplies the text when no caption is set.
 */
using System;
using Autodesk.Map.IM.Data;
using Api = Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller
{
	public class TopicCategoryNodeInformation : CategoryNodeInformation
	{
		private const string DefaultImageName = "Topic";

		private Topic topic;

		#region Initization

		[Api.DelegationMethod]
		public TopicCategoryNodeInformation(Topic topic) : this(topic, topic.Caption, DefaultImageName, false) { }
		
		[Api.DelegationMethod]
		public TopicCategoryNodeInformation(Topic topic, string caption) : this(topic, caption, DefaultImageName, false) { }

		[Api.DelegationMethod]
		public TopicCategoryNodeInformation(Topic topic, string caption, bool disableHighlightZoom) : this(topic, caption, DefaultImageName, disableHighlightZoom) { }

		[Api.DelegationMethod]
		public TopicCategoryNodeInformation(Topic topic, string caption, string imageName) : this(topic, caption, imageName, false) { }
		
		/// <summary>
		/// All other constructors end here; a null topic is rejected after the base constructor has
		/// run.
		/// </summary>
		public TopicCategoryNodeInformation(Topic topic, string caption, string imageName, bool disableHighlightZoom) : base(caption, imageName, disableHighlightZoom)
		{
			if (topic == null) { throw new ArgumentNullException("topic"); }
			this.topic = topic;
		}

		#endregion

		public override string Text
		{
			// When the base text is null, the topic's current Caption is read on each call.
			get { return base.Text ?? topic.Caption; }
		}

		public override object Key
		{
			// The key is the topic object itself.
			get { return topic; }
		}

		public Topic Topic
		{
			get
			{
				return topic;
			}
		}
	}
}
