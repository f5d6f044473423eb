/*
 * Two undoable commands edit a rule list in place: one removes the rule at an index and reinserts
 * it on undo, the other inserts a rule and removes it on undo. Both reuse the stored index, so
 * Undo expects the list as Execute left it.
 */
using System;
using System.Collections;
using Autodesk.MisaLor.Studio.UI.Command;
using Rule = Autodesk.Gis.ObjectModels.LayerDefinition.Rule;

namespace Autodesk.Spatial.Studio.UI.StyleEditor
{
	/// <summary>
	/// The rule list's undoable commands (the rest of FeatureTypeStyleEditor, in
	/// FeatureTypeStyleEditor.cs, waits for the other-version symbol editors and the theming dialog).
	/// </summary>
	public partial class FeatureTypeStyleEditor
	{
		public class RemoveRuleCommand : Command
		{
			private IList collection;
			private Rule rule;
			private int index;

			public RemoveRuleCommand(IList collection, int index)
				: base(LocalizedStringsS.GetString("FeatureTypeStyleEditor.RemoveRule"))
			{
				// A list of one rule (or none) gives index -1, so Execute and Undo do nothing and
				// the last rule stays.
				if (collection.Count > 1)
				{
					this.collection = collection;
					// Kept before Execute removes it, so Undo can put the same rule back at its
					// old index.
					this.rule = collection[index] as Autodesk.Gis.ObjectModels.LayerDefinition.Rule;
					this.index = index;
				}
				else
				{
					this.index = -1;
				}
			}

			public override void Execute()
			{
				if (index >= 0)
				{
					base.Execute();
					collection.RemoveAt(index);
				}
			}

			public override void Undo()
			{
				if (index >= 0)
				{
					base.Undo();
					collection.Insert(index, rule);
				}
			}
		}

		public class InsertRuleCommand : Command
		{
			private IList collection;
			private Rule rule;
			private int index;

			public InsertRuleCommand(IList collection, int index, Rule rule)
				: base(LocalizedStringsS.GetString("FeatureTypeStyleEditor.InsertRule"))
			{
				this.collection = collection;
				this.rule = rule;
				this.index = index;
			}

			public InsertRuleCommand(IList collection, int index, Rule rule, String name)
				: base(name)
			{
				this.collection = collection;
				this.rule = rule;
				this.index = index;
			}

			public override void Execute()
			{
				base.Execute();
				collection.Insert(index, rule);
			}

			public override void Undo()
			{
				base.Undo();
				// Removes by index, not by rule: after inserting at 2, Undo removes whatever is at
				// 2.
				collection.RemoveAt(index);
			}
		}
	}
}
