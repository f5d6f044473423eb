namespace Autodesk.Map.IM.Exchange.CoordinateFiles.Import.Generic {
    #region Using Directives

    using System.Collections.Generic;
    using System.IO;
    using Autodesk.Map.IM.Exchange.CoordinateFiles.Common;
    using Autodesk.Map.IM.Exchange.CoordinateFiles.Common.Generic;

    #endregion

    /// <summary>
    /// Generic points file format parser
    /// </summary>
    public class GenericFileParser : FileParser {
        #region Fields

        /// <summary>
        /// Definition of the format generic points file format
        /// </summary>
        private readonly FormatDefinition formatDef;

        #endregion

        #region Constructors and Destructors



        /// <summary>
        /// Initializes a new instance of the <see cref="GenericFileParser"/> class.
        /// </summary>
        /// <param name="coordinateFile">The coordinate file.</param>
        /// <param name="formatDef">The format def.</param>
        public GenericFileParser(FileInfo coordinateFile, FormatDefinition formatDef) : base(coordinateFile) { 
            // Parse reads the comment and coordinate markers from the definition on every line, so
            // it must not be null.
            if (formatDef == null) {
                throw new System.ArgumentNullException("formatDef");
            }

            this.formatDef = formatDef;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the name of the parser
        /// </summary>
        public override string Name {
            get { 
                return Properties.Resources.GenericFileParserName;
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Parses the file described by <see cref="FileParser.File"/> and returns the points
        /// </summary>
        /// <returns> A <see cref="List{Point}"/> of points </returns>
        public override List<Point> Parse() {
            List<Point> points = new List<Point>();
            // Line numbers count from 1 and include blank and skipped lines, so a reported number
            // matches the line in the file.
            int lineNumber = 1;

            try {
                string line;
                using (StreamReader stream = this.File.OpenText()) {
                    // Until we have read all the lines loop
                    while ((line = stream.ReadLine()) != null) {
                        // Skip empty lines
                        if (!string.IsNullOrEmpty(line) && !string.IsNullOrEmpty(line.Trim()))
                        {
                            // Two filtering modes: drop lines starting with the comment marker, or
                            // keep only lines starting with the coordinate marker. In either mode
                            // an empty marker keeps every line.
                            if (this.formatDef.ExcludeCommentLinesMode)
                            {
                                // The prefix match is ordinal and case-sensitive, and leading
                                // spaces are not trimmed, so " #x" is not taken as a comment when
                                // the marker is "#".
                                if (string.IsNullOrEmpty(this.formatDef.CommentLines) ||
                                    !line.StartsWith(this.formatDef.CommentLines, System.StringComparison.Ordinal))
                                {
                                    Point point = this.formatDef.ParseLine(line);
                                    points.Add(point);
                                }
                            }
                            else
                            {
                                // Only lines starting with the coordinate line marker are converted
                                if (string.IsNullOrEmpty(this.formatDef.CoordinateLines) ||
                                    line.StartsWith(this.formatDef.CoordinateLines, System.StringComparison.Ordinal))
                                {
                                    Point point = this.formatDef.ParseLine(line);
                                    points.Add(point);
                                }
                            }
                        }
                        
                        // The counter advances after the line is handled, so a ParseException
                        // thrown while parsing the line sees that line's number.
                        lineNumber++;
                    }
                }
            } catch (ParseException ex) {
                // The file and line are attached here because ParseLine only sees the text, then
                // the original exception is rethrown. Points parsed so far are dropped.
                ex.File = this.File;
                ex.LineNumber = lineNumber;
                throw;
            }

            return points;
        }

        #endregion
    }
}
