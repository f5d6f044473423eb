/*
 * Subclasses the SqlDialogs wizard and workbench so that each overridden help request first runs
 * the base handler and then opens the matching help topic through Tools.ShowHelp.
 */
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.My.Resources;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Forms.Desktop
{
    public class SqlRelationWizzard : Desktop.SqlDialogs.SqlRelationWizzard
    {
        public SqlRelationWizzard(Connection connection, string sourceTableName)
            : base(connection, sourceTableName)
        { }

        public override void OnRelationWizzardHelpRequested()
        {
            base.OnRelationWizzardHelpRequested();
            // The help topic opens only after the base handler has returned.
            Tools.ShowHelp(Resources.Help_SqlRelationWizzard);
        }
    }

    public class SqlWorkbench : Desktop.SqlDialogs.SqlWorkbench
    {
        public SqlWorkbench(Connection connection)
            : base(connection)
        { }

        public override void OnWorkbenchHelpRequested()
        {
            base.OnWorkbenchHelpRequested();
            Tools.ShowHelp(Resources.Help_SqlWorkbenchDialog);
        }

        /// <summary>
        /// The workbench answers relation-wizard help requests with the same topic that
        /// SqlRelationWizzard uses.
        /// </summary>
        public override void OnRelationWizzardHelpRequested()
        {
            base.OnRelationWizzardHelpRequested();
            Tools.ShowHelp(Resources.Help_SqlRelationWizzard);
        }
    }
}
