namespace Autodesk.Windows.Forms.RichTextEditor
{
    /// <summary>
    /// Defines the list of error code.
    /// </summary>
    public enum ParseError
    {
        /// <summary>
        /// No error.
        /// </summary>
        pe_Ok = 0,

        /// <summary>
        /// Unknown error.
        /// </summary>
        pe_UndefinedError = 1,

        /// <summary>
        /// Unsupported opecode.
        /// </summary>
        pe_Unsupported_Opcode = 2,

        /// <summary>
        /// Unexpected input.
        /// </summary>
        pe_InvalidInput = 3,

        /// <summary>
        /// Invalid number following a \C, \H or \T opecode.
        /// </summary>
        pe_InvalidNumber = 4,

        /// <summary>
        /// Invalid font, somewhere in MText. 
        /// </summary>
        pe_InvalidFont = 5,

        /// <summary>
        /// The MText does not end with the correct opecode.
        /// </summary>
        pe_UndefinedEndOfOpcode = 6,
    }
}
