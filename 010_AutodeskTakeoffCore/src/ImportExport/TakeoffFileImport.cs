namespace TakeoffImportExport
{
    /// <summary>
    /// The file importer's process-wide settings: the user name that imports are made under,
    /// kept in step with the preferences by UserNameFunctor.
    /// </summary>
    public static class TakeoffFileImport
    {
        private static string sUserName;

        /// <summary>
        /// The user name imported files are recorded under.
        /// </summary>
        public static string UserName
        {
            get { return sUserName; }
        }

        public static void SetUserName(string userName)
        {
            sUserName = userName;
        }
    }
}
