/*
 * UniversalAction describes a toolbar and context-menu command: a key, a caption, a tooltip, an
 * image, enabled and visible flags, and two callbacks. Adapt and Execute call those callbacks with
 * the controller and the action itself, and do nothing when a callback is null.
 * UniversalActionGroup only holds a text that actions can point to. NodeInformation is the
 * abstract base of the tree nodes: text, image, key, children and FcFidPair lists. Its default
 * counting methods collect the pairs and classify how many there are.
 */
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller
{
	#region UniversalAction

	public class UniversalAction
	{
		/// <summary>
		/// Key strings for the built-in actions.
		/// </summary>
		public const string OpenGeneric = "TB_ACT_OPEN_GENERIC";
		public const string Highlight = "TB_ACT_HIGHLIGHT";
		public const string HighlightAll = "TB_ACT_HIGHLIGHT_ALL";
		public const string Unhighlight = "TB_ACT_UNHIGHLIGHT";
		public const string ZoomTo = "TB_ACT_ZOOM_TO";
		public const string Delete = "TB_ACT_DELETE";

		/// <summary>
		/// Key shared by all separator actions made by CreateSeparator.
		/// </summary>
		public const string Separator = "|";

		public const string OpenGenericImage = "Attributes";
		public const string HighlightImage = "HighlightFeature";
		public const string HighlightAllImage = "HighlightAll";
		public const string UnHighlightAllImage = "UnHighlightAll";
		public const string ZoomToImage = "ZoomInSelected";
		public const string DeleteImage = "DeleteFeature";

		private readonly string key;
		private string contextMenuCaption;
		private string tooltipText;
		private string toolbarImageName;
		private bool enabled;
		private bool visible;
		/// <summary>
		/// Called by Adapt with the controller and this action; the callback may change the
		/// action's own properties.
		/// </summary>
		private GenericDelegate<UniversalController, UniversalAction> adaptActionToSelection;
		/// <summary>
		/// Called by Execute with the controller and this action.
		/// </summary>
		private GenericDelegate<UniversalController, UniversalAction> executeAction;

		private UniversalActionGroup group = null;

		public UniversalAction(string key, string contextMenuCaption, string tooltipText, string toolbarImageName, bool enabled, GenericDelegate<UniversalController, UniversalAction> adaptActionToSelection, GenericDelegate<UniversalController, UniversalAction> executeAction)
			: this(key, contextMenuCaption, tooltipText, toolbarImageName, enabled, true, adaptActionToSelection, executeAction)
		{
		}

		public UniversalAction(string key, string contextMenuCaption, string tooltipText, string toolbarImageName, bool enabled, bool visible, GenericDelegate<UniversalController, UniversalAction> adaptActionToSelection, GenericDelegate<UniversalController, UniversalAction> executeAction)
		{
			this.key = key;
			this.contextMenuCaption = contextMenuCaption;
			this.tooltipText = tooltipText;
			this.toolbarImageName = toolbarImageName;
			this.enabled = enabled;
			this.visible = visible;
			this.adaptActionToSelection = adaptActionToSelection;
			this.executeAction = executeAction;
		}

		public string Key
		{
			get
			{
				return key;
			}
		}

		[CanBeNull]
		public string ContextMenuCaption
		{
			get
			{
				return contextMenuCaption;
			}
			set
			{
				contextMenuCaption = value;
			}
		}

		public string TooltipText
		{
			get
			{
				return tooltipText;
			}
			set
			{
				tooltipText = value;
			}
		}

		[CanBeNull]
		public string ToolbarImageName
		{
			get
			{
				return toolbarImageName;
			}
			set
			{
				toolbarImageName = value;
			}
		}

		public bool Enabled
		{
			get
			{
				return enabled;
			}
			set
			{
				enabled = value;
			}
		}

		public bool Visible
		{
			get
			{
				return visible;
			}
			set
			{
				visible = value;
			}
		}

		public GenericDelegate<UniversalController, UniversalAction> AdaptActionToSelection
		{
			get
			{
				return adaptActionToSelection;
			}
			set
			{
				adaptActionToSelection = value;
			}
		}

		public GenericDelegate<UniversalController, UniversalAction> ExecuteAction
		{
			get
			{
				return executeAction;
			}
			set
			{
				executeAction = value;
			}
		}

		internal void Adapt(UniversalController controller)
		{
			// A null callback makes adapting a no-op.
			if (adaptActionToSelection != null)
			{
				adaptActionToSelection(controller, this);
			}
		}

		internal void Execute(UniversalController controller)
		{
			if (executeAction != null)
			{
				// A null callback makes execution a no-op.
				executeAction(controller, this);
			}
		}

		public UniversalActionGroup Group
		{
			get
			{
				return group;
			}
			set
			{
				group = value;
			}
		}

		public static UniversalAction CreateSeparator()
		{
			// A separator is enabled and visible (the seven-argument constructor passes true), has
			// empty texts and no callbacks, so Adapt and Execute do nothing for it.
			return new UniversalAction(Separator, string.Empty, string.Empty, string.Empty, true, null, null);
		}
	}

	#endregion

	#region UniversalActionGroup

	public class UniversalActionGroup
    {
        private readonly string text;

        public UniversalActionGroup(string text)
        {
            this.text = text;
        }

        public string Text
        {
            get { return text; }
        }
    }

	#endregion

	#region NodeInformation

	/// <summary>
	/// <b>NOTE:</b>
	/// <para>Creating your own custom implementation of Information isn't recommended.</para> 
	/// Use one of the given implementations if possible:
	/// <list type="bullet">
	/// 	<item>FeatureNodeInformation</item>
	/// 	<item>FeatureClassCategoryNodeInformation</item>
	/// 	<item>TopicNodeInformation</item>
	/// </list>
	/// if this is not possible you should implement you own node information by extending the NodeInformation Information class.
	/// </summary>
	public abstract class NodeInformation : INodeInformation
	{
		public abstract string ImageName { get; }
		public abstract string Text { get; }
		public abstract object Key { get; }
		public abstract bool HasSubnodes { get; }

		public abstract IList<INodeInformation> GetSubnodes();

		public virtual string ToolTipText
		{
			get
			{
				// By default there is no tooltip.
				return null;
			}
		}

		public abstract void GetFcFidPairs(IList<FcFidPair> list);

		/// <summary>
		/// Builds the full pair list just to count it; for example, 3 pairs give MultipleFeatures.
		/// Subclasses with a cheaper count override this.
		/// </summary>
		public virtual Amount GetAmountOfFeatures()
		{
			var list = new List<FcFidPair>();
			GetFcFidPairs(list);
			switch (list.Count)
			{
				case 0: return Amount.NoFeatures;
				case 1: return Amount.OneFeature;
				default: return Amount.MultipleFeatures;
			}
		}

		public abstract void GetFcFidPairsForHighlightOrZoom(IList<FcFidPair> list);

		/// <summary>
		/// Same counting as GetAmountOfFeatures, but over the pairs eligible for highlight or zoom.
		/// </summary>
		public virtual Amount GetAmountOfFeaturesForHighlightOrZoom()
		{
			var list = new List<FcFidPair>();
			GetFcFidPairsForHighlightOrZoom(list);
			switch (list.Count)
			{
				case 0: return Amount.NoFeatures;
				case 1: return Amount.OneFeature;
				default: return Amount.MultipleFeatures;
			}
		}

		/// <summary>
		/// Try to adapt the action to this node.
		/// Use action.Enabled = ... and action.Visible= ... to adapt the action's properties.
		/// </summary>
		/// <param name="controller"></param>
		/// <param name="action"></param>
		/// <returns>True if the action was adapted to this node and should be drawn</returns>
		/// <requires>
		/// <argumentNotNull name="controller"/>
		/// <argumentNotNull name="action"/>
		/// </requires>
		public virtual bool TryAdaptAction(UniversalController controller, UniversalAction action)
		{
			// By default a node adapts no action.
			return false;
		}

		/// <summary>
		/// A convinience method for avoiding NullPointerExceptions
		/// </summary>
		/// <param name="parameter"></param>
		/// <typeparam name="TParam"></typeparam>
		[NotNull]
		protected static TParam VerifyNotNull<TParam>([NotNull] TParam parameter) where TParam : class
		{
			// Useful in constructor initializers, where no statement can run before the base call.
			// The exception names "parameter", not the caller's argument.
			if (parameter == null)
			{
				throw new System.ArgumentNullException("parameter");
			}
			return parameter;
		}

		/// <summary>
		/// A coarse count: none, exactly one, or more than one.
		/// </summary>
		public enum Amount
		{
			NoFeatures,
			OneFeature,
			MultipleFeatures
		}
	}

	#endregion
}
