using System;

namespace Autodesk.Pelvotor.Api
{
    public static partial class Application
    {
        /// <summary>
        /// A file reference is about to be resolved without asking the user.
        /// </summary>
        public static event EventHandler<FileResolvingEventArgs> FileResolving;

        /// <summary>
        /// A file reference was resolved (raised when the resolver's flags ask for it).
        /// </summary>
        public static event EventHandler<FileResolvedEventArgs> FileResolved;

        /// <summary>
        /// A file reference is about to be resolved by asking the user.
        /// </summary>
        public static event EventHandler<FileInteractiveResolvingEventArgs> FileInteractiveResolving;

        /// <summary>
        /// A file reference was resolved by asking the user.
        /// </summary>
        public static event EventHandler<FileInteractiveResolvedEventArgs> FileInteractiveResolved;

        internal static void RaiseFileResolving(FileResolvingEventArgs e)
        {
            EventHandler<FileResolvingEventArgs> handler = FileResolving;
            if (handler != null)
            {
                handler(null, e);
            }
        }

        internal static void RaiseFileResolved(FileResolvedEventArgs e)
        {
            EventHandler<FileResolvedEventArgs> handler = FileResolved;
            if (handler != null)
            {
                handler(null, e);
            }
        }

        internal static void RaiseFileInteractiveResolving(FileInteractiveResolvingEventArgs e)
        {
            EventHandler<FileInteractiveResolvingEventArgs> handler = FileInteractiveResolving;
            if (handler != null)
            {
                handler(null, e);
            }
        }

        internal static void RaiseFileInteractiveResolved(FileInteractiveResolvedEventArgs e)
        {
            EventHandler<FileInteractiveResolvedEventArgs> handler = FileInteractiveResolved;
            if (handler != null)
            {
                handler(null, e);
            }
        }
    }
}
