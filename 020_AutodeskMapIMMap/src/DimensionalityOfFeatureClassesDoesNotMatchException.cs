using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Map
{
    /// <summary>
    /// How a caught exception is to be told to the user.
    /// </summary>
    public enum NotificationLevel
    {
        Warning
    }

    /// <summary>
    /// Thrown when a feature is to be linked to a parent feature of a class with another number of
    /// dimensions (see MapLogicImpl.DigitizeFeatures with a parent feature).
    /// </summary>
    [System.Serializable]
    public class DimensionalityOfFeatureClassesDoesNotMatchException : IndustryModelException
    {
        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="level">How the user is to be told.</param>
        /// <param name="message">The text naming both classes.</param>
        public DimensionalityOfFeatureClassesDoesNotMatchException(NotificationLevel level, string message)
            : base(message)
        {
            Level = level;
        }

        /// <summary>
        /// How the user is to be told.
        /// </summary>
        public NotificationLevel Level { get; }
    }
}
