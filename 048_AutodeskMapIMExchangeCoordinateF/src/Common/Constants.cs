using System;
using Autodesk.Map.IM.Exchange.CoordinateFiles.Properties;

namespace Autodesk.Map.IM.Exchange.CoordinateFiles.Common
{
    /// <summary>
    /// class, that holds all constants that are used in the ParseLib
    /// </summary>
    class Constants
    {
        //constants for the names of the system attributes. Do not change!!!
        internal const string SYSTEMATTRIBUTE_GEOM = "GEOM";
        /// <summary>
        /// These names must match the system attribute names stored in the data model. Renaming one
        /// breaks the match with existing attributes.
        /// </summary>
        internal const string SYSTEMATTRIBUTE_Z = "Z";
        internal const string SYSTEMATTRIBUTE_POINTNUMBER = "TB_POINTNUMBER";
        internal const string SYSTEMATTRIBUTE_ACCURACY_POSITION = "TB_ACCURACY_POSITION";
        internal const string SYSTEMATTRIBUTE_RELIABILITY_POSITION = "TB_RELIABILITY_POSITION";
        internal const string SYSTEMATTRIBUTE_POSITION_RELIABLE = "TB_POSITION_RELIABLE";
        internal const string SYSTEMATTRIBUTE_ACCURACY_HEIGHT = "TB_ACCURACY_HEIGHT";
        internal const string SYSTEMATTRIBUTE_RELIABILITY_HEIGHT = "TB_RELIABILITY_HEIGHT";
        internal const string SYSTEMATTRIBUTE_HEIGHT_RELIABLE = "TB_HEIGHT_RELIABLE";
    }

    public class ParseException : Autodesk.Map.IM.Exception.IndustryModelException, System.Runtime.Serialization.ISerializable
    {
        private System.IO.FileInfo file;
        private Nullable<System.Int32> lineNumber;

        public ParseException(string message, System.Exception innerException)
            : base(message, innerException)
        { }

        /// <summary>
        /// Gets or sets the the file path being currently parsed
        /// </summary>
        public System.IO.FileInfo File
        {
            get { return file; }
            set { file = value; }
        }
        /// <summary>
        /// Gets or sets the the currently parsed line number while exception is thrown.
        /// Can be null, if no lines are relevant
        /// </summary>
        public Nullable<System.Int32> LineNumber 
        { 
            get { return lineNumber; }
            set { lineNumber = value; }
        }
        /// <summary>
        /// Gets the message for parsing exception. Also provides the FileName and LineNumber information
        /// </summary>
        public override string Message
        {
            get 
            {
                // A missing file or line number turns into an empty string, so the format string
                // always gets all three arguments.
                string fileName = this.File != null ? this.File.Name : string.Empty;
                // The line number is formatted with the current culture, through the nullable's
                // ToString.
                string lineNumber = this.lineNumber.HasValue ? this.lineNumber.ToString() : string.Empty;

                // The resource format gets the base message, file name and line number as
                // arguments 0, 1 and 2, in that order.
                return string.Format(System.Globalization.CultureInfo.CurrentCulture, Resources.ParsingExceptionMessage, base.Message, fileName, lineNumber);
            }
        }

    }

    public class ParseDefinitionException : ParseException
    {
        internal ParseDefinitionException(string message, System.Exception innerException)
            : base(message, innerException) { }
    }

    public class ParseValueException : ParseException
    {
        internal ParseValueException(string message, System.Exception innerException)
            : base(message, innerException) { }

        /// <summary>
        /// This holds the raw text that failed to parse. It can only be set inside this assembly.
        /// </summary>
        public string ValueToParse { get; internal set; }
    }

    internal class NullValueException : Autodesk.Map.IM.Exception.IndustryModelException
    {
        internal NullValueException(string message) : base(message) { }
    }
}
