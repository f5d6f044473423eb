using System;

using Autodesk.Takeoff.Common.Data;

namespace Autodesk.Takeoff.Common.Interfaces.Data
{
    /// <summary>
    /// Markups implement IComparable so collections of them can be sorted.
    /// </summary>
    public interface IMarkup : IComparable
    {
        /// <summary>
        /// the RDF.About property of the markup
        /// </summary>
        string URI
        {
            get;
            set;
        }

        /// <summary>
        /// The takeoff entity id in the section file it associated with.
        /// This should not be corelated to MARKUP_NODE.NODE_ID, which is "Linkage to node in Manifest/Outline."
        /// </summary>
        int NodeID
        {
            get;
            set;
        }

        /// <summary>
        /// Indicate whether it's the markup of auto takeoff
        /// </summary>
        bool IsAutoTakeoff
        {
            get;
            set;
        }

        /// <summary>
        /// the RID.about property of the markup
        /// </summary>
        MarkupProperty Property
        {
            get;
        }

        /// <summary>
        /// type of the markup
        /// </summary>
        MarkupType MarkupType
        {
            get;
        }

        LabelData LabelData
        {
            get;
        }

        /// <summary>
        /// Indicate whether it's a zone on model 
        /// </summary>
        bool IsOnModelSection
        {
            get;
            set;
        }

        /// <summary>
        /// The primary key from the database
        /// </summary>
        int DataBaseId { get; set; }
    }
}
