namespace Autodesk.Map.IM.Data.Sys
{
    /// <summary>
    /// Results of comparing the structure version of the system database with the program's,
    /// besides the comparison value itself (below zero: the database is newer).
    /// </summary>
    public enum StructureVersionNumberError
    {
        /// <summary>The version could not be read.</summary>
        Undefined = int.MinValue,

        /// <summary>Program and database have the same version.</summary>
        NoUpdate = 0,

        /// <summary>The database must be updated to the program's version.</summary>
        RequiredUpdate = 1
    }
}
