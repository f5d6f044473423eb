namespace Autodesk.Map.IM.Data.DAL
{
    using System;

    /// <summary>
    /// This interface defines the methods which are used by CS Map to access the Topobase server side mechanism
    /// which holds currently locked features for undo/redo purposes.
    /// </summary>
    /// <remarks>
    /// TOPOBASE STANDARD GENERAL DATABASE TABLE USAGE:
    /// The table is part of TBSYS and contains the locking information for currently locked features.
    /// It also contains information about previously locked features for undo/redo purposes.
    /// Its contents is sticky. The logic of IM::Lock relies on this fact in order to deal with exceptional situation such as operating system crash and reboot.
    /// This table is written inside transactions which allows recovery in case of storage media crash.
    /// </remarks>
    public interface IUFID
    {
        /// <summary>
        /// Gets the current database server time.
        /// </summary>
        DateTime DatabaseTime { get; }

        /// <summary>
        /// This method retrieves all information from the locking table contained in the TBSYS database of the
        /// TopoBase System. Furthermore the relational database time on the server is retrieved and the timestamp is
        /// calculated to be the time needed on the client side corresponding to the relational database time.
        /// In detail, the method performs a "select FID,TID from TB_UFID where F_CLASS_ID = FClassID and
        /// TIMESTAMP > LastAccess", converts each string into a FID and a TID element of FidTidArray and converts
        /// the timestamp into a variable of typeDateTime.
        /// </summary>
        /// <param name="lastAccess">A Database timestamp in unix GMT time.</param>
        ///
        /// <returns>Array of FidTidArray.FidTidArrayEntry.</returns>
        FidTidArray GetFidTids(ref DateTime lastAccess);

        /// <summary>
        /// This method retrieves all information from the locking table contained in the TBSYS database of the
        /// TopoBase System. Furthermore the relational database time on the server is retrieved and the timestamp is
        /// calculated to be the time needed on the client side corresponding to the relational database time.
        /// In detail, the method performs a "select FID,TID,JOB_ID from TB_UFID where F_CLASS_ID = FClassID and
        /// TIMESTAMP > LastAccess", converts each string into a FID and a TID element of FidTidArray and converts
        /// the timestamp into a variable of typeDateTime.
        /// Jobs are limited to job ID passed as parameter. If <code>jobId == -1</code> then only data added/modified
        /// outside of job (direct edits) are selected.
        /// </summary>
        /// <param name="lastAccess">A Database timestamp in unix GMT time.</param>
        /// <param name="jobId">A regular job id or <code>-1</code> meaning direct edits.</param>
        ///
        /// <returns>Array of FidTidArray.FidTidArrayEntry.</returns>
        FidTidArray GetFidTids(ref DateTime lastAccess, long jobId);

        /// <summary>
        /// Gets number of features in table UFID belonging to given FC. This is useful for predicting response time,
        /// as the number of fids in table is the number of features to be retrieved via this.GetFidTids(...).
        /// </summary>
        /// <param name="fc">Feature class.</param>
        /// <returns>Number of features belonging to this.</returns>
        long GetFeatureCount(FeatureClass fc);

        ///<summary>
        /// This method deletes all entries in the UFID table that do not belong to a fature class.
        ///</summary>
        ///<returns>
        /// The number of orphaned entries in the UFID table.
        /// </returns>
        int Cleanup();


        /// <summary>
        /// This method inserts parameter fClass (corresponding to a deleted Feature Class) into Deleted Feature 
        /// Classes Table. In addition to the Feature Class, the current time and the user name under which the Feature
        /// Class was deleted are inserted. This allows TB Locking Service to detect the deletion.
        /// </summary>
        /// <param name="fClass">FIM::FeatureClass object identifying the deleted FeatureClassType in the Server DB</param>
        /// <returns>Number of features that were restored into UFID db table</returns>
        int Restore(FeatureClass fClass);
    }
}
