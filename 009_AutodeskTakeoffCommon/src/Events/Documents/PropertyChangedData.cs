/*
 * Records one property change on a document element: which element, which
 * TakeoffDocumentProperties value names the change, and the old and new values.
 * SectionPropertyChangedEventArgs carries a list of these, one per change.
 */
namespace Autodesk.Takeoff.Common.Events.Documents
{
    using Autodesk.Takeoff.Common.Interfaces.Documents;
    using Autodesk.Takeoff.Utilities.Common;
    using System;

    public class PropertyChangedData
    {
        private TakeoffDocumentProperties mChangeType;
        private IDocumentElement mElement;
        /// <summary>
        /// Values are held as object, so value types arrive boxed and readers must cast to the type
        /// the property kind implies.
        /// </summary>
        private object mNewValue;
        private object mOldValue;

        public PropertyChangedData(IDocumentElement element, TakeoffDocumentProperties type, object oldValue, object newValue)
        {
            this.mElement = element;
            this.mChangeType = type;
            this.mOldValue = oldValue;
            this.mNewValue = newValue;
        }

        public IDocumentElement Element
        {
            get
            {
                return this.mElement;
            }
        }

        public TakeoffDocumentProperties Type
        {
            get
            {
                return this.mChangeType;
            }
        }

        public object OldValue
        {
            get
            {
                return this.mOldValue;
            }
        }

        public object NewValue
        {
            get
            {
                return this.mNewValue;
            }
        }
    }
}
