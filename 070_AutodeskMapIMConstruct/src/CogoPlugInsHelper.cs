using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Events;
using JetBrains.Annotations;
using Autodesk.Map.IM.Construct.DataModel;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Construct
{
    /// <summary>
    /// This class is a central reference and bookkeeping implementation for all Cogo plug ins since the beginning of Cogo.
    /// </summary>
    internal class CogoPlugInsHelper
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CogoPlugInsHelper"/> class.
        /// </summary>
        /// <param name="connection"> The connection. </param>
        private CogoPlugInsHelper([NotNull] TBConnection connection)
        {
            this.connection = connection;
            connection.JobDeleted += Connection_JobDeleted;
            if ( connection.FeatureClasses != null )
            {
                connection.FeatureClasses.JobEnableStateChanging += FeatureClasses_JobEnableStateChanging;
            }
        }
        /// <summary>
        /// Setups the singleton and references for a given <see cref="TBConnection"/>
        /// </summary>
        /// <param name="connection">The connection; <see langword="null"/> will do nothing.</param>
        internal static void Setup([CanBeNull] TBConnection connection)
        {
            if ( connection == null ) return;
            if ( !connection.TryGetAttachedData( typeof(CogoPlugInsHelper), out object data ) )
            {
                data = new CogoPlugInsHelper( connection );
                if ( !connection.AttachData( data.GetType(), data, false ) )
                {
                    ((CogoPlugInsHelper)data).UnSet();
                }
                if ( !connection.TryGetAttachedData( typeof(CogoPlugInsHelper), out data ) ) return;
            }
            ((CogoPlugInsHelper)data).References++;
        }

        /// <summary>
        /// Releases the singleton and references for a given <see cref="TBConnection"/>
        /// </summary>
        /// <param name="connection">The connection; <see langword="null"/> will do nothing.</param>
        internal static void Release([CanBeNull] TBConnection connection)
        {
            if ( connection == null ) return;
            if ( !connection.TryGetAttachedData( typeof(CogoPlugInsHelper), out object data ) ) return;
            ((CogoPlugInsHelper)data).References--;
        }


        /// <summary>
        /// Gets or sets the references, last reference will drop this singleton for the <see cref="connection"/>.
        /// </summary>
        private int References
        {
            get { return references; }
            set
            {
                references = value;
                // Uses <= rather than ==, so extra Release calls unhook again, which removes
                // nothing further.
                if ( references <= 0 )
                {
                    UnSet();
                }
                else if ( unset )
                {
                    unset = false;
                    connection.JobDeleted += Connection_JobDeleted;
                    if ( connection.FeatureClasses != null )
                    {
                        connection.FeatureClasses.JobEnableStateChanging += FeatureClasses_JobEnableStateChanging;
                    }
                }
            }
        }

        /// <summary>
        /// Un-sets this singleton, removing events etc.
        /// </summary>
        private void UnSet()
        {
            unset = true;
            if ( connection.FeatureClasses != null )
            {
                connection.FeatureClasses.JobEnableStateChanging -= FeatureClasses_JobEnableStateChanging;
            }
            connection.JobDeleted -= Connection_JobDeleted;
        }

        #region Event handling

        private void Connection_JobDeleted(object sender, JobEventArgs e)
        {
            if ( connection == null ) return;
            using ( var cmd =
                new Command( $@"delete from TB_REPORT_CONSTRUC where JOB_ID = {e.Job.ID}", connection ) )
            {
                cmd.ExecuteNonQuery();
            }
        }

        private void FeatureClasses_JobEnableStateChanging(object sender, FeatureClassJobEnableStateChangeEventArgs e)
        {
            // Cancels the change only when a CoGo feature class is being job-enabled. Disabling is
            // never blocked.
            if ( e.JobEnableFc && CogoUpdatePlugIn.IsCoGoFeatureClass( e.FeatureClass ) )
            {
                e.Cancel = true;
            }
        }

        #endregion

        private readonly TBConnection connection;
        private int references;
        private bool unset;
    }
}
