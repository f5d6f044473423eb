namespace Autodesk.Map.IM.Exchange.CoordinateFiles.Import.Generic {
    #region Using Directives

    using System.Collections.Generic;
    using System.IO;
    using Autodesk.Map.IM.Exchange.CoordinateFiles.Common;

    #endregion

    /// <summary>
    /// Abstract class that represents a basic file parser
    /// </summary>
    public abstract class FileParser {
        #region Fields

        /// <summary>
        /// File that will be parsed
        /// </summary>
        private readonly FileInfo file;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the file being parsed
        /// </summary>
        public FileInfo File {
            get { 
                return this.file;
            }
        }


        /// <summary>
        /// Gets the name of the parser
        /// </summary>
        public abstract string Name { get; }

        #endregion

        #region Constructors and Destructors



        /// <summary>
        /// Initializes a new instance of the <see cref="FileParser"/> class.
        /// </summary>
        /// <param name="file"> The file to parse. </param>
        protected FileParser(FileInfo file) {
            // Parse opens this file with no further checks, so a parser must always carry a file.
            if (file == null) {
                throw new System.ArgumentNullException("file");
            }

            // The file is fixed for the parser's lifetime; parsing another file needs a new
            // instance.
            this.file = file;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Parses the file described by <see cref="File"/> and returns the points
        /// </summary>
        /// <returns> A <see cref="List{Point}"/> of points </returns>
        public abstract List<Point> Parse();

        #endregion
    }
}
