/*
 * Event arguments carrying one file name, set once at construction and read-only afterwards; null
 * or empty values are stored unchecked.
 */
namespace Autodesk.Map.IM.Map.StyleTemplate
{
    using System;

    public class GeneratorCompletedEventArgs : EventArgs
    {
        private string fileName;

        public GeneratorCompletedEventArgs(string theFileName)
        {
            this.fileName = theFileName;
        }

        public string FileName { get { return this.fileName; } }

    }
}
