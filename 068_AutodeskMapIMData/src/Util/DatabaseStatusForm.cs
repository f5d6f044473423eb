using System;
using System.Windows.Forms;
using Autodesk.Map.IM.Data.Provider;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Security;

namespace Autodesk.Map.IM.Data.Util
{
    /// <summary>
    /// Extends StatusForm to also show the database progress
    /// </summary>
    class DatabaseStatusForm<T> : StatusForm<T>, IDisposable
    {
        #region fields
        Connection conn;
        Timer timer;
        long serverProgressId;
        TBConnection connectionTemplate;
        #endregion

        #region ctor
        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="job"></param>
        public DatabaseStatusForm(TBConnection conn, BackgroundJob<T> job)
            : base(job)
        {
            connectionTemplate = conn;
            Init();
        }
        #endregion

        #region finalize
        /// <summary>
        /// finalizer
        /// </summary>
        ~DatabaseStatusForm()
        {
            CleanUp();
        }
        #endregion

        #region properties
        /// <summary>
        /// get the id which needs to be passed to the database proc to update the progress
        /// </summary>
        public long ServerProgressId
        {
            get { return serverProgressId; }
        }

        #endregion

        #region overrides
        // If disposing equels true, dispose all managed
        // and unmanaged resources.
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            CleanUp();
            // SuppressFinalize runs only on explicit disposal, so the finalizer's CleanUp is
            // skipped once cleanup has been done.
            if (disposing)
                GC.SuppressFinalize(this);
        }

        protected override IStatusDisplay CreateStatusDisplay()
        {
            return new DatabaseStatusDisplay(this);
        }

        protected override void OnLoad(EventArgs e)
        {
            // The progress record must exist before the base load runs and before the first tick,
            // so ServerProgressId is valid for the job and UpdateProgress finds a row.
            InitDataBase();
            base.OnLoad(e);
            timer = new Timer();
            // Polls the server-side percentage every 2000 ms, i.e. every two seconds.
            timer.Interval = 2000;
            timer.Tick += TimerTickHandler;
            timer.Start();

        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
            CleanUp();
        }

        #endregion

        #region private

        #region private function
        void Init()
        {
            this.Type = TopobaseProgressBarType.ProgressBarWithPercent;
            this.Maximum = 100;
            this.CancelClicked += CancelButtonHandler;
        }

        void InitDataBase()
        {
            // A separate connection built from the template's identifier keeps progress polling
            // apart from the connection the job itself uses.
            this.conn = new Connection(this.connectionTemplate.Identifier, false);
            this.conn.Open();

            //Get next sequence number
            string cmd = "select tb_server_prog_s.nextval from dual";
            using (Command comm = new Command(cmd, this.conn))
            {
                using (DataReader reader = comm.ExecuteReader())
                {
                    // If the sequence returns no row, serverProgressId stays 0 and the insert
                    // below uses id 0.
                    if (reader.Read())
                    {
                        this.serverProgressId = reader.GetInt64(0);
                    }
                }
            }

            // Insert the temporary record
            cmd = "insert into tb_server_prog (id, percent, cancel) values (" + this.serverProgressId.ToString(CultureInfo.InvariantCulture) + ", 0, 0)";
            using (Command comm = new Command(cmd, this.conn))
            {
                comm.ExecuteNonQuery();
            }
        }

        void TimerTickHandler(object sender, EventArgs e)
        {
            // A tick can still arrive after the form is disposed; reading the database then is
            // skipped.
            if (this.IsDisposed)
            {
                return;
            }

            this.UpdateProgress();
        }

        /// <summary>
        /// update the progress bar by reading the value from the database
        /// </summary>
        void UpdateProgress()
        {
            // Before OnLoad opens the connection, or after CleanUp closes it, there is nothing to
            // poll.
            if (this.conn == null || !this.conn.IsOpen)
            {
                return;
            }

            // Read percentage from database
            string cmd = "select percent from tb_server_prog where id = " + this.serverProgressId.ToString(CultureInfo.InvariantCulture);
            using (Command comm = new Command(cmd, this.conn))
            {
                using (DataReader reader = comm.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        // The stored percent goes straight into Value, which Init bounds at
                        // Maximum 100.
                        this.Value = reader.GetInt32(0);
                    }
                }
            }
        }

        /// <summary>
        /// update database to notify the process to cancel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        void CancelButtonHandler(object sender, EventArgs e)
        {
            // A cancel click before load or after cleanup leaves the database untouched.
            if (this.conn == null || !this.conn.IsOpen)
            {
                return;
            }
            //update database to notify the process to cancel
            string cmd = "update tb_server_prog set cancel = 1 where id = " + this.serverProgressId.ToString(CultureInfo.InvariantCulture);
            using (Command comm = new Command(cmd, this.conn))
            {
                comm.ExecuteNonQuery();
            }
        }


        /// <summary>
        /// clean up all meory booking resources
        /// </summary>
        void CleanUp()
        {
            // Disposing only an enabled timer leaves a stopped timer undisposed; CleanUp runs from
            // OnClosing, Dispose and the finalizer, so it can be reached several times.
            if (this.timer != null && this.timer.Enabled)
            {
                this.timer.Dispose();
            }

            // A closed or missing connection means the record was never inserted or was already
            // deleted, so a repeated CleanUp does nothing further.
            if (this.conn == null || !this.conn.IsOpen)
            {
                return;
            }

            try
            {
                string cmd = "delete from tb_server_prog where id = " + this.serverProgressId.ToString(CultureInfo.InvariantCulture);
                using (Command comm = new Command(cmd, this.conn))
                {
                    comm.ExecuteNonQuery();
                }
            }
            finally
            {
                // The connection is disposed even when the delete throws, so a failed delete never
                // leaves it open.
                this.conn.Dispose();
            }

        }
        #endregion

        #region private class DatabaseStatusDisplay
        /// <summary>
        /// A standard implementation of the StatusDisplay but also adds support for the database updates
        /// </summary>
        class DatabaseStatusDisplay : StatusForm<T>.StatusDisplay, IDatabaseStatusDisplay
        {
            private DatabaseStatusForm<T> form;

            /// <summary>
            /// default ctor
            /// </summary>
            /// <param name="form"></param>
            public DatabaseStatusDisplay(DatabaseStatusForm<T> form)
                : base(form)
            {
                this.form = form;
            }

            /// <summary>
            /// get the id which needs to be passed to the database proc to update the progress
            /// </summary>
            public long ServerProgressId
            {
                // Delegates to the form so the job can pass the same id to the database procedure.
                get
                {
                    return this.form.ServerProgressId;
                }
            }

        }
        #endregion
        #endregion
    }

}
