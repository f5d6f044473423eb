/*
 * Holds the site connection and an unmanaged-data path that derived classes share. The path is
 * exposed unchanged as FullName, AgentPath and ClientPath, so all three always agree.
 */
using System;

namespace Autodesk.MisaLor.Studio.Site
{
    public abstract class UnmanagedDataIdentifier
    {
        #region constructors

        internal UnmanagedDataIdentifier(SiteConnection connection, string fullPath)
        {
            this.connection = connection;

            this.path = fullPath;

            // Validation runs after both fields are assigned, so an invalid or null path throws
            // ArgumentException from the constructor.
            if (!UnmanagedDataPath.IsValid (path))
                throw new ArgumentException();
        }

        #endregion

        #region public api

        public String FullName
        {
            get { return this.path; }
        }

        #endregion

        protected SiteConnection  connection;
        protected string          path;


        #region Internal Api

        internal SiteConnection  SiteConnection
        {
            get { return this.connection; }
        }


        internal String AgentPath
        {
            get { return this.path; }
        }


        internal String ClientPath
        {
            get { return this.path; }
        }

        #endregion
    }
}
