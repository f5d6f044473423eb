/*
 * Metadata entry for one row with an ID column and a name column. The kind is derived by casting
 * the ID to PerimeterType, so the stored ID values decide the kinds.
 */
using System;
using System.Diagnostics;
using Autodesk.Map.IM.Data.MetaData;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Jobs3
{
    /// <summary>
    /// A kind of job perimeter (default or buffered), with its name.
    /// </summary>
    [DebuggerDisplay("ID = {ID}, Name = {Name}")]
    [Field(ATTR_ID, typeof(long), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field(ATTR_NAME, typeof(string))]
    public class JobPerimeterType : MetaDataEntry
    {
        public const string ATTR_ID = "ID";
        public const string ATTR_NAME = "NAME";

        private readonly TBConnection connection;

        /// <summary>
        /// A null connection throws at construction.
        /// </summary>
        public JobPerimeterType([NotNull] TBConnection connection)
        {
            if (connection == null) throw new ArgumentNullException("connection");
            this.connection = connection;
        }

        public long ID
        {
            // The ID is -1 until the row has a value.
            get { return GetValueType(ATTR_ID, -1L); }
        }

        /// <summary>The kind, which is the ID of the row.</summary>
        public PerimeterType Type
        {
            // The cast succeeds for any long, so an ID of -1 or one with no matching enum member
            // gives an undefined PerimeterType value.
            get { return (PerimeterType)ID; }
        }

        public string Name
        {
            get { return GetObject<string>(ATTR_NAME); }
            set { this[ATTR_NAME] = value; }
        }
    }
}
