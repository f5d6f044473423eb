namespace Autodesk.Takeoff.Utilities.Controls
{
    /// <summary>
    /// The result after verify input text
    /// </summary>
    public enum InputTextValidateResult
    {
        /// <summary>
        /// The input object is not string.
        /// </summary>
        IsNotString = 0,

        /// <summary>
        /// The input string is empty.
        /// </summary>
        IsEmpty = 1,

        /// <summary>
        /// The text has invalid character.
        /// </summary>
        IsContainsInvalidChar = 2,

        /// <summary>
        /// The name is used in the database.
        /// </summary>
        IsNameConflict = 3,

        /// <summary>
        /// The text is valid.
        /// </summary>
        IsValid = 4,

        /// <summary>
        /// The name string is just another portion is used (i.e. pre-digits or post-digits conflict)
        /// </summary>
        IsJustNeedTrimed = 5,

        /// <summary>
        /// The text is too long (usually around 254 chars)
        /// </summary>
        IsTooLong = 6,

        /// <summary>
        /// The text is the same as the summary.
        /// </summary>
        IsTheSameWithSummary = 7,
    }

    /// <summary>
    /// The legend name string type
    /// </summary>
    public enum NameType
    {
        /// <summary>
        /// Invalid type
        /// </summary>
        IsNone = 0,

        /// <summary>
        /// The object is the name of a group.
        /// </summary>
        IsGroupName = 1,

        /// <summary>
        /// The object is the name of an object.
        /// </summary>
        IsObjectName = 2,

        /// <summary>
        /// The object is the name of an instance.
        /// </summary>
        IsInstanceName = 3,
    }

    /// <summary>
    /// indicate current navigation state, is prevent button pressed, or next button pressed
    /// </summary>
    public enum NavigationState
    {
        /// <summary>
        /// Indicate prevent button pressed. 
        /// </summary>
        Prev,

        /// <summary>
        /// Indicate next button pressed.
        /// </summary>
        Next
    }

    /// <summary>
    /// The status of the parse string to decimal object.
    /// </summary>
    public enum ParseStringToDecimalResult
    {
        /// <summary>
        /// The string is test ok.
        /// </summary>
        IsOK = 0,

        /// <summary>
        /// The string represents negative.
        /// </summary>
        IsNegative = 1,

        /// <summary>
        /// The string is too long.
        /// </summary>
        IsOverflow = 2,

        /// <summary>
        /// Not in range.
        /// </summary>
        IsNotInRange = 3,

        /// <summary>
        /// The string format error.
        /// </summary>
        IsFormatError = 4,

        /// <summary>
        /// The string is null or empty.
        /// </summary>
        IsNullOrEmpty = 5,
        
        /// <summary>
        /// The string format error.
        /// </summary>
        IsArgumentError = 6,

        /// <summary>
        /// The fraction must be a positive
        /// </summary>
        IsDecimalFractionError = 7
    }

    /// <summary>
    /// The status of the parse string to int object.
    /// </summary>
    public enum ParseStringToIntResult
    {
        /// <summary>
        /// The string is test ok.
        /// </summary>
        IsOK = 0,

        /// <summary>
        /// The string represents negative.
        /// </summary>
        IsNegative = 1,

        /// <summary>
        /// The string is too long.
        /// </summary>
        IsOverflow = 2,

        /// <summary>
        /// Not in range.
        /// </summary>
        IsNotInRange = 3,

        /// <summary>
        /// The string format error.
        /// </summary>
        IsFormatError = 4,

        /// <summary>
        /// The string is null or empty.
        /// </summary>
        IsNullOrEmpty = 5,

		/// <summary>
		/// The string format error.
		/// </summary>
		IsArgumentError = 6
	}

    /// <summary>
    /// How big the row with spec of the # object is.
    /// 
    /// 1*1 : 47.84572
    /// 1*2 : 72.28692
    /// 2*2 : 96.72812
    /// 1*3 : 96.72812
    /// 2*3 : 144.57252
    /// </summary>
    public enum RowSize
    {
        /// <summary>
        /// Add object to tlp, spans 1 column and 1 rows
        /// </summary>
        Small,

        /// <summary>
        /// Add object to tlp, spans 2 column and 1 rows, or span 1 column and 2 rows
        /// </summary>
        Medium,

        /// <summary>
        /// Add object to tlp, spans 2 column and 2 rows, or span 1 column and 3 rows
        /// </summary>
        Large
    }
}
