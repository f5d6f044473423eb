/*
 * Defines the kinds of document node, where a paste lands relative to its target, and the element
 * contract that folders and sections extend.
 */
using System;

namespace Autodesk.Takeoff.Common.Interfaces.Documents
{
    public enum SectionType 
    { 
        /// <summary>
        /// None comes first, so its value 0 is what default(SectionType) yields.
        /// </summary>
        None, 
        Folder, 
        Sheet, 
        Report, 
        Model, 
        Raster 
    };

    public enum PasteStyle
    {
        /// <summary>
        /// AsChild is fixed at 0, so default(PasteStyle) pastes as a child.
        /// </summary>
        AsChild = 0,
        AsBrother
    }

    public interface IDocumentElement
    {
        string Title
        {
            get;
            set;
        }

        string Description
        {
            get;
            set;
        }

        DateTime DateCreated
        {
            get;
        }

        DateTime DateModified
        {
            get;
        }

        string Path
        {
            get;
        }

        SectionType SectionType
        {
            get;
        }
        
        IDocumentElement Parent
        {
            get;
            set;
        }

        void UpdateDateModified();
    }
}
