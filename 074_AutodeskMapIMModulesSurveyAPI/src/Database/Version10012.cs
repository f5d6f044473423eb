/*
 * Defines delete rules that keep the survey tables consistent. Deleting a measure or session
 * removes its field point, deleting sessions removes files no session still refers to, and
 * deleting a main field point clears the FID_MAIN_POINT link of its children. Each method looks up
 * a rule definition by ID; on an Oracle connection it replaces that definition with a new one
 * holding PL/SQL trigger text. It then binds the definition to the given feature class through a
 * RuleBase. The two-part cleanups pair a row trigger that records keys in TB_TMP_FEATURE with a
 * statement trigger that reads, acts on and then empties that table.
 */
using System;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Modules.Survey.API.Database
{
	/*
	 * Version 1.0.1.1.0
	 * Changes:
	 * Rule for deleting fieldppoints of measure when measure is deleted
	 * Rule for deleting fieldppoints of session when session is deleted
	 * Rule for deleting unused files in the TB_SUR_FILE table
	 */

	public class Version10012
	{

		#region Trigger Rules

		/// <summary>
		/// Attaches rule 1221 to fc. After each deleted row, the TB_SUR_FIELD_POINT row whose fid
		/// equals that row's FID_FIELD_POINT is deleted; a null FID_FIELD_POINT matches no row, so
		/// nothing is removed.
		/// </summary>
		internal static void addFeatureRuleFCTB_SUR_MEASURE(TBConnection tbConnection, FeatureClass fc)
		{
			if (null == tbConnection)
			{
				throw new ArgumentNullException("tbConnection");
			}

			// The lookup happens before the database check, so on non-Oracle connections the
			// existing definition with this ID is bound unchanged below.
			RuleDef ruleDef = tbConnection.RuleDefs[1221L];
			// Only Oracle connections get a rebuilt definition, and the old one is removed first
			// so the new definition can take its ID.
			if (string.Equals(tbConnection.Identifier.DatabaseType, "Oracle", StringComparison.OrdinalIgnoreCase))
			{
				if (ruleDef != null)
				{
					tbConnection.RuleDefs.Remove(ruleDef);
				}

				ruleDef = new RuleDef(tbConnection, false, false);

				ruleDef.ID = 1221;
				ruleDef.AfterDelete = true;
				ruleDef.DefaultPriority = 132;
				ruleDef.Description = "Survey: Delete fieldpoint corresponding to deleted measure.";
				ruleDef.Name = "Survey Delete Measure Fieldpoint";
				ruleDef.IsSystemRule = true;
				ruleDef.IsRowTrigger = true;

				// :old gives the values of the row just deleted, which the after-delete row
				// trigger can still read.
				ruleDef.TriggerText = string.Concat(
					"declare\r\n",
					"                    begin\r\n",
					"                      delete from TB_SUR_FIELD_POINT where fid = :old.FID_FIELD_POINT;\r\n",
					"                    end;");

				tbConnection.RuleDefs.Add(ruleDef);
			}

			// Runs for every database type and binds whichever definition ruleDef holds at this
			// point.
			RuleBase ruleBase = new RuleBase(tbConnection, ruleDef, fc);

			tbConnection.RuleBases.Add(ruleBase, true);
		}

		/// <summary>
		/// Attaches three rules to fc. Rule 1222 deletes the session's field point in the same way
		/// as rule 1221 does for measures, and rules 1223 and 1224 together delete TB_SUR_FILE rows
		/// once no TB_SUR_SESSION row refers to them.
		/// </summary>
		internal static void addFeatureRuleFCTB_SUR_SESSION(TBConnection tbConnection, FeatureClass fc)
		{
			if (null == tbConnection)
			{
				throw new ArgumentNullException("tbConnection");
			}

			RuleDef ruleDef = tbConnection.RuleDefs[1222L];
			if (string.Equals(tbConnection.Identifier.DatabaseType, "Oracle", StringComparison.OrdinalIgnoreCase))
			{
				if (ruleDef != null)
				{
					tbConnection.RuleDefs.Remove(ruleDef);
				}

				ruleDef = new RuleDef(tbConnection, false, false);

				ruleDef.ID = 1222;
				ruleDef.AfterDelete = true;
				ruleDef.DefaultPriority = 133;
				ruleDef.Description = "Survey: Delete fieldpoint corresponding to deleted session.";
				ruleDef.Name = "Survey Delete Session Fieldpoint";
				ruleDef.IsSystemRule = true;
				ruleDef.IsRowTrigger = true;

				ruleDef.TriggerText = string.Concat(
					"declare\r\n",
					"                    begin\r\n",
					"                      delete from TB_SUR_FIELD_POINT where fid = :old.FID_FIELD_POINT;\r\n",
					"                    end;");

				tbConnection.RuleDefs.Add(ruleDef);
			}

			RuleBase ruleBase = new RuleBase(tbConnection, ruleDef, fc);

			tbConnection.RuleBases.Add(ruleBase, true);

			//RuleDef 1223 = Row, 1224 = Stm
			RuleDef ruleDefRow = tbConnection.RuleDefs[1223L];
			// Group 1223 holds both parts of the file cleanup. It is created on any database type
			// if it is missing, but definitions are added to it only when they are rebuilt on
			// Oracle.
			RuleGroup ruleGroup = tbConnection.RuleGroups[1223L];

			if (ruleGroup == null)
			{
				ruleGroup = new RuleGroup(tbConnection, 1223, "Survey Delete Session File");
				tbConnection.RuleGroups.Add(ruleGroup);
			}

			if (string.Equals(tbConnection.Identifier.DatabaseType, "Oracle", StringComparison.OrdinalIgnoreCase))
			{
				if (ruleDefRow != null)
				{
					tbConnection.RuleDefs.Remove(ruleDefRow);
				}

				ruleDefRow = new RuleDef(tbConnection, false, false);

				ruleDefRow.ID = 1223;
				ruleDefRow.AfterDelete = true;
				ruleDefRow.DefaultPriority = 134;
				ruleDefRow.Description = "Survey: Delete parent items in TB_SUR_FILE when no childs exists anymore.\r\n                        Part 1: Add file fid to temp table.";
				ruleDefRow.Name = "Survey Delete Session File Row";
				ruleDefRow.IsSystemRule = true;
				ruleDefRow.IsRowTrigger = true;

				// The file key is recorded only when it is set and non-zero, so a session without
				// a file never leads to a TB_SUR_FILE lookup. The deleted row's ROWID fills the id
				// column.
				ruleDefRow.TriggerText = string.Concat(
					"FEATURE.SET_CURRENT_RULE(1223);\r\n",
					"                        declare\r\n",
					"                        begin\r\n",
					"                          IF :old.FID_FILE IS NOT NULL AND :old.FID_FILE <> 0 THEN\r\n",
					"                            INSERT INTO TB_TMP_FEATURE (id, fid_parent) VALUES (:old.ROWID, :old.FID_FILE);\r\n",
					"                          END IF;\r\n",
					"                        end;");

				tbConnection.RuleDefs.Add(ruleDefRow);

				ruleGroup.AddRuleDef(ruleDefRow);
			}

			RuleBase ruleBaseRow = new RuleBase(tbConnection, ruleDefRow, fc);

			tbConnection.RuleBases.Add(ruleBaseRow, true);

			RuleDef ruleDefStm = tbConnection.RuleDefs[1224L];
			if (string.Equals(tbConnection.Identifier.DatabaseType, "Oracle", StringComparison.OrdinalIgnoreCase))
			{
				if (ruleDefStm != null)
				{
					tbConnection.RuleDefs.Remove(ruleDefStm);
				}

				ruleDefStm = new RuleDef(tbConnection, false, false);

				ruleDefStm.ID = 1224;
				ruleDefStm.AfterDelete = true;
				ruleDefStm.DefaultPriority = 135;
				ruleDefStm.Description = string.Concat(
						"Survey: Delete parent items in TB_SUR_FILE when no childs exists anymore.\r\n",
						"                    Part 2: Check with fid from temp table if childs exist. When no childs exists delete file item.");
				ruleDefStm.Name = "Survey Delete Session File Stm";
				ruleDefStm.IsSystemRule = true;
				// The count must run in this statement-level part, because Oracle row triggers
				// cannot query the table they fire on. A statement trigger fires once per DELETE,
				// after all of its rows are gone.
				ruleDefStm.IsRowTrigger = false;

				// Example: one DELETE removes sessions A and B, both with FID_FILE 7, and no other
				// session uses 7. The row part writes two rows with fid_parent 7. The first loop
				// pass counts 0 and deletes file 7; the second pass also counts 0, and its delete
				// matches nothing. If a session C still had FID_FILE 7, the count would be 1 and
				// the file would stay.
				ruleDefStm.TriggerText = string.Concat(
					"FEATURE.SET_CURRENT_RULE(1223);\r\n",
					"                    declare\r\n",
					"                      session_same_file number;\r\n",
					"                      CURSOR cAllRows IS SELECT fid_parent FROM TB_TMP_FEATURE;\r\n",
					"                      lFIDParent NUMBER;\r\n",
					"                    begin\r\n",
					"                      OPEN cAllRows;\r\n",
					"                      LOOP\r\n",
					"                        FETCH cAllRows INTO lFIDParent;\r\n",
					"                        EXIT WHEN cAllRows%NOTFOUND;\r\n",
					"                          select count(FID) into session_same_file from TB_SUR_SESSION where FID_FILE = lFIDParent;\r\n",
					"                          IF session_same_file = 0 THEN\r\n",
					"                            delete from TB_SUR_FILE where fid = lFIDParent;\r\n",
					"                          END IF;\r\n",
					"                      END LOOP;\r\n",
					"                      CLOSE cAllRows;\r\n",
					"                      FEATURE.SET_CURRENT_RULE(1223); --Set rule again due recursive delete (Rule ID 10)\r\n",
					"                      DELETE FROM TB_TMP_FEATURE;\r\n",
					"                    end;");

				tbConnection.RuleDefs.Add(ruleDefStm);

				ruleGroup.AddRuleDef(ruleDefStm);
			}

			// As in the other rules, this binding is added whatever the database type.
			RuleBase ruleBaseStm = new RuleBase(tbConnection, ruleDefStm, fc);

			tbConnection.RuleBases.Add(ruleBaseStm, true);
		}

		/// <summary>
		/// Attaches rules 1225 and 1226 to fc. When a field point with no FID_MAIN_POINT is
		/// deleted, every field point whose FID_MAIN_POINT equals its FID has that link set to
		/// null.
		/// </summary>
		internal static void addFeatureRuleFCTB_SUR_FIELD_POINT(TBConnection tbConnection, FeatureClass fc)
		{
			//RuleDef 1225 = Row, 1226 = Stm
			RuleGroup ruleGroup = tbConnection.RuleGroups[1225L];

			// Group 1225 is set up before either definition so that both the row and statement
			// parts can be added to it.
			if (ruleGroup == null)
			{
				ruleGroup = new RuleGroup(tbConnection, 1225, "Survey Del Main FieldPoint");
				tbConnection.RuleGroups.Add(ruleGroup);
			}

			RuleDef ruleDef = tbConnection.RuleDefs[1225L];
			if (string.Equals(tbConnection.Identifier.DatabaseType, "Oracle", StringComparison.OrdinalIgnoreCase))
			{
				if (ruleDef != null)
				{
					tbConnection.RuleDefs.Remove(ruleDef);
				}

				ruleDef = new RuleDef(tbConnection, false, false);

				ruleDef.ID = 1225;
				ruleDef.AfterDelete = true;
				ruleDef.DefaultPriority = 136;
				ruleDef.Description = "Survey: Update child items in TB_SUR_FIELD_POINT when parent item(in same table) not exists anymore.\r\n                    Part : Add fid of main point to temp table.";
				ruleDef.Name = "Survey Del Main FieldPoint Row";
				ruleDef.IsSystemRule = true;
				ruleDef.IsRowTrigger = true;

				// Only deleted points whose FID_MAIN_POINT is null are recorded, and each one's
				// own FID goes into fid_parent. Points that had a main point are not collected, so
				// links pointing to them are left as they are.
				ruleDef.TriggerText = string.Concat(
					"FEATURE.SET_CURRENT_RULE(1225);\r\n",
					"                    declare\r\n",
					"                    begin\r\n",
					"                      IF :old.FID_MAIN_POINT IS NULL THEN\r\n",
					"                        INSERT INTO TB_TMP_FEATURE (id, fid_parent) VALUES (:old.ROWID, :old.FID);\r\n",
					"                      END IF;\r\n",
					"                    end;");

				tbConnection.RuleDefs.Add(ruleDef);

				ruleGroup.AddRuleDef(ruleDef);
			}

			RuleBase ruleBase = new RuleBase(tbConnection, ruleDef, fc);

			tbConnection.RuleBases.Add(ruleBase, true);

			RuleDef ruleDef1226 = tbConnection.RuleDefs[1226L];
			if (string.Equals(tbConnection.Identifier.DatabaseType, "Oracle", StringComparison.OrdinalIgnoreCase))
			{
				if (ruleDef1226 != null)
				{
					tbConnection.RuleDefs.Remove(ruleDef1226);
				}

				ruleDef1226 = new RuleDef(tbConnection, false, false);

				ruleDef1226.ID = 1226;
				ruleDef1226.AfterDelete = true;
				ruleDef1226.DefaultPriority = 137;
				ruleDef1226.Description = string.Concat(
						"Survey: Update child items in TB_SUR_FIELD_POINT when parent item(in same table) not exists anymore.\r\n",
						"                    Part 2: Check with fid from temp table for childs to update.");
				ruleDef1226.Name = "Survey Del Main FieldPoint Stm";
				ruleDef1226.IsSystemRule = true;
				ruleDef1226.IsRowTrigger = false;

				// Example: deleting main point 40 while points 41 and 42 have FID_MAIN_POINT 40
				// records 40, and the loop's UPDATE sets both of their links to null. Because that
				// UPDATE changes TB_SUR_FIELD_POINT itself, it runs here once per statement rather
				// than in the row part.
				ruleDef1226.TriggerText = string.Concat(
					"FEATURE.SET_CURRENT_RULE(1225);\r\n",
					"                    declare\r\n",
					"                      session_same_file number;\r\n",
					"                      CURSOR cAllRows IS SELECT fid_parent FROM TB_TMP_FEATURE;\r\n",
					"                      lFIDParent NUMBER;\r\n",
					"                    begin\r\n",
					"                      OPEN cAllRows;\r\n",
					"                      LOOP\r\n",
					"                        FETCH cAllRows INTO lFIDParent;\r\n",
					"                        EXIT WHEN cAllRows%NOTFOUND;\r\n",
					"                        UPDATE TB_SUR_FIELD_POINT SET FID_MAIN_POINT = null WHERE FID_MAIN_POINT  = lFIDParent;\r\n",
					"                      END LOOP;\r\n",
					"                      CLOSE cAllRows;\r\n",
					"                      FEATURE.SET_CURRENT_RULE(1225);--Set rule again due recursive update\r\n",
					"                      DELETE FROM TB_TMP_FEATURE;\r\n",
					"                    end;");

				tbConnection.RuleDefs.Add(ruleDef1226);

				ruleGroup.AddRuleDef(ruleDef1226);
			}

			// As with the other rules, this binding is added on every database type.
			RuleBase ruleBase1226 = new RuleBase(tbConnection, ruleDef1226, fc);

			tbConnection.RuleBases.Add(ruleBase1226, true);
		}

		#endregion

	}
}
