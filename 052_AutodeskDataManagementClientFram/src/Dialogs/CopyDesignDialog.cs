/*
 * Part of the copy design dialog: it logs telemetry for commands and for each file extension in a
 * set of copied entities, reacts to the rule set combo box by applying the chosen rule set or
 * refreshing its menu items, and disposes designer components.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using static Autodesk.DataManagement.Client.Framework.Forms.Library;
using Autodesk.DataManagement.Client.Framework.Forms.SkinUtils;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using DevExpress.XtraEditors;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Dialogs
{
	internal partial class CopyDesignDialog : ThemedXtraForm
	{
		private void RecordCopiedTypes(IEnumerable<IEntity> entities)
		{
			if (entities == null)
			{
				return;
			}
			// Only file iterations count, keyed by lowercased extension, so "a.IPT" and "b.ipt"
			// both become ".ipt" and give one waypoint with count 2.
			string[] array = entities.Where((IEntity e) => e is FileIteration).Select((IEntity fe) => Path.GetExtension(fe.EntityName).ToLower()).ToArray();
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			foreach (KeyValuePair<string, int> item in array.GroupBy((string ex) => ex).ToDictionary((IGrouping<string, string> group) => group.Key, (IGrouping<string, string> group) => group.Count()))
			{
				dictionary.Add("CDAEW.EI.Type", item.Key);
				dictionary.Add("CDAEW.EI.Count", item.Value.ToString());
				ApplicationConfiguration.CustomLogger?.RecordWaypoint("CopyDesignApplyResultsWaypoint", dictionary, "CDAEW.ExtensionInfo");
				// The dictionary is reused per extension, so clearing it is required; otherwise
				// the next Add would throw on a duplicate key.
				dictionary.Clear();
			}
		}

		private void RecordCommand(string commandName)
		{
			ApplicationConfiguration.CustomLogger?.RecordCommand(commandName);
		}

		private void m_repositoryItemCBoxRuleSets_SelectedValueChanged(object sender, EventArgs e)
		{
			RecordCommand("CopyDesign.Toolbar.SelectRuleSet");
			// A sender that is not a ComboBoxEdit, or a selected item that is not a RuleSet,
			// passes null to SetRuleset.
			Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign.RuleSet ruleset = (sender as ComboBoxEdit)?.SelectedItem as Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign.RuleSet;
			SetRuleset(ruleset);
		}

		private void m_repositoryItemCBoxRuleSets_BeforePopup(object sender, EventArgs e)
		{
			UpdateRulesetMenuItems(sender);
		}

		private void OnSelectedRuleSetChange(bool savePref)
		{
			// The persisted selection is copied to the active one before saving, so preferences
			// and menu items reflect it.
			m_selectedRulesetActual = m_selectedRulesetPersist;
			if (savePref)
			{
				savePreferences();
			}
			UpdateRulesetMenuItems(null);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
