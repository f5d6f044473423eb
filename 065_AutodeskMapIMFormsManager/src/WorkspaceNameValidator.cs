/*
 * Holds the workspace name typed in the dialog and validates it through the base class: each
 * assignment to WorkspaceNameProperty calls NotifyAndValidate, which applies the rules given by
 * the property's attributes. One rule follows the Name of the Workspace type. The other,
 * WorkspaceExistenceValidationAttribute, builds a delegate that reads this instance's Connection
 * and Application and rejects names already in TB_WORKSPACE, ignoring case. A name equal to the
 * current workspace's name is accepted.
 */
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Tools.DataValidation;
using Autodesk.Map.IM.Tools.DataValidation.Reflection;
using JetBrains.Annotations;
using System;
using System.Data;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Manager
{
    internal class WorkspaceNameValidator : ValidationBaseNotify, Data.IExposeConnection
    {
        internal WorkspaceNameValidator([NotNull] Application application)
        {
            mWorkspaceName = "";
            mWorkspaceName = string.Empty;
            if (application is null)
            {
                throw new ArgumentNullException(nameof(application));
            }
            this.mapplication = application;
            mConnection = application.Connection;
        }

        [UnderlyingLayerValidationRuleAttribute(typeof(Workspace), nameof(Workspace.Name))]
        [WorkspaceExistenceValidation()]
        public string WorkspaceNameProperty
        {
            get
            {
                return mWorkspaceName;
            }
            set
            {
                mWorkspaceName = value;
                NotifyAndValidate("WorkspaceNameProperty");
            }
        }

        public Connection Connection
        {
            get
            {
                return mConnection;
            }
        }

        internal Application Application
        {
            get
            {
                return mapplication;
            }
        }

        private string mWorkspaceName;
        private Connection mConnection;
        private Application mapplication;
    }

    internal class WorkspaceExistenceValidationAttribute : DelegateCreatorValidationRuleAttribute, IPropertyValidationRuleWithTargetAttribute
    {
        public WeakReference TargetInstance { get; set; }

        public WorkspaceExistenceValidationAttribute() : base()
        {
            // Rules are not cached because each delegate is bound to one validator instance taken
            // from TargetInstance.
            CanValidationRulesBeCached = false;
        }

        protected override Action<object, CustomValidationEventArgs> CreateValidationDelegate(PropertyDescriptor propertyDescriptor, System.Resources.ResourceManager resourceManager)
        {
            // The validator is resolved once, when the delegate is built, so the delegate keeps
            // using that instance's connection and application.
            WorkspaceNameValidator validator = TargetInstance.Target as WorkspaceNameValidator;
            Action<object, CustomValidationEventArgs> validatorDelegate = (sender, e) =>
            {
                SysConnection conn = (SysConnection)validator.Connection;
                Application application = validator.Application;
                // The value is valid by default, so a disposed connection or null Workspaces skips
                // the lookup and the name passes.
                e.IsValid = true;

                //No change from the current workspace
                if (application.Workspace != null && Equals(application.Workspace.Name, e.TargetValue))
                {
                    return;
                }

                if (!conn.IsDisposed && conn.Workspaces != null)
                {
                    //Case insensitive
                    DataParameter[] parameters = { new DataParameter("workspaceName", Data.Provider.DbDataType.String, ((string)e.TargetValue).ToUpper(), ParameterDirection.Input) };
                    Data.DBTable table = new Data.DBTable(conn, "TB_WORKSPACE");
                    var rows = table.GetRows(false, "UPPER(NAME) = :workspaceName", parameters);
                    // Any matching row is enough: the first hit sets the resource message and
                    // marks the value invalid.
                    if (rows.Count > 0)
                    {
                        e.ErrorMessage = Forms.Manager.My.Resources.Resources.WorkspaceAlreadyExists;
                        e.IsValid = false;
                        return;
                    }
                }
            };
            return validatorDelegate;
        }
    }
}
