/*
 * Holds a caption and a message string, both fixed by the internal constructor and exposed only
 * through read-only properties, so the pair cannot change after creation.
 */
namespace Autodesk.Takeoff.Core.Framework
{
    class ProgressThreadParams
    {
        private string mCaption;
        private string mMessage;

        internal ProgressThreadParams(string caption, string message)
        {
            mCaption = caption;
            mMessage = message;
        }

        internal string Caption
        {
            get
            {
                return this.mCaption;
            }
        }

        internal string Message
        {
            get
            {
                return this.mMessage;
            }
        }
    }
}
