using System;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Events.Calibrate;
using Autodesk.Takeoff.Common.Events.Documents;
using Autodesk.Takeoff.Common.Events.TakeoffObject;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Common.Services;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities.Parsers;
using Autodesk.Takeoff.Utilities.UOM;
using Autodesk.Takeoff.Utilities.Logger;

namespace Autodesk.Takeoff.Core.Document.Sections
{
    /// <summary>
    /// A section of a file that represents a sheet that displays a plan
    /// </summary>
    internal class TakeoffSheet : TakeoffSection, ISheetSection
    {
        /// <summary>
        /// The detected Drawing Unit (valid when TakeoffEnabled is true)
        /// </summary>
        private UnitOfMeasurement mDrawingUnit;
        /// <summary>
        /// The DisplayUnit to paint the calibration text with (valid when TakeoffEnabled is true)
        /// </summary>
        private UnitOfMeasurement mDisplayUnit;
        /// <summary>
        /// The Scale the sheet is draw in (usually 1" = x 'unit')
        /// </summary>
        private SectionScaleProperties mScale = SectionScaleProperties.NaN;

        /// <summary>
        /// Represents the type of the section
        /// </summary>
        private SectionType mSectionType = SectionType.Sheet;

        /// <summary>
        /// An interface to a functionality of the data document
        /// </summary>
        private readonly IDocumentDataProcessor mDataProcessor;

        /// <summary>
        /// Initializes a new instance of the <see cref="TakeoffSheet"/> class.
        /// </summary>
        /// <param name="notifier">An interface used for notifying document events</param>
        /// <param name="dataProcessor">An interface to a functionality of the data document</param>
        public TakeoffSheet(IEventNotifier notifier, IDocumentDataProcessor dataProcessor)
            : base(notifier)
        {
            mDataProcessor = dataProcessor;
        }

        #region ISection Members

        /// <summary>
        /// Provides the type of the section
        /// </summary>
        public override SectionType SectionType
        {
            get { return mSectionType; }
        }

        /// <summary>
        /// Request to change the type of the sheet to a raster type.
        /// </summary>
        public void ChangeToRaster()
        {
            // The field changes before the document node, so the type this sheet reports and the
            // stored type agree once the call returns. No change event is raised here.
            mSectionType = SectionType.Raster;

            //change the type on the xml level
            mDataProcessor.SetNodeValue(this, TakeoffDocumentProperties.IsPublishScale, false);
        }

        #endregion

        #region ISheetSection Members

        /// <summary>
        /// Gets or sets the drawing unit.
        /// </summary>
        public UnitOfMeasurement DrawingUnit
        {
            get { return mDrawingUnit; }
            set
            {
                // Equal values return early, so repeated assignment raises no PropertiesChanged
                // event.
                if (mDrawingUnit != value)
                {
                    UnitOfMeasurement oldValue = mDrawingUnit;
                    mDrawingUnit = value;
                    // Unlike Scale, this setter does not write the document itself. The old value
                    // travels with the event so the change can be reversed.
                    EventNotifier.Notify("PropertiesChanged",
                        new SectionPropertyChangedEventArgs(this, 
                            TakeoffDocumentProperties.DrawingUnits, oldValue, value));
                }
            }
        }

        /// <summary>
        /// Gets or sets the display unit.
        /// </summary>
        public UnitOfMeasurement DisplayUnit
        {
            get { return mDisplayUnit; }
            set
            {
                if (mDisplayUnit != value)
                {
                    UnitOfMeasurement oldValue = mDisplayUnit;
                    mDisplayUnit = value;
                    // As with DrawingUnit, only the event carries the change, with the old value
                    // kept for reversal.
                    EventNotifier.Notify("PropertiesChanged",
                        new SectionPropertyChangedEventArgs(this,
                            TakeoffDocumentProperties.DisplayUnits, oldValue, value));
                }
            }
        }

        /// <summary>
        /// Gets or sets the scale.
        /// </summary>
        /// <remarks>done like that to allow undo\redo (as editing only 1 part does not seem logical)</remarks>
        public SectionScaleProperties Scale
        {
            get { return mScale; }
            set
            {
                // CompareTo is used rather than reference equality, so setting an equal scale
                // writes nothing to the document and raises no event, which keeps the undo history
                // from gaining empty steps.
                if (mScale.CompareTo(value) != 0)
                {
                    SectionScaleProperties oldValue = mScale;
                    mScale = value;
                    // This reads the property after the field is assigned, so the document
                    // receives the new proportion, not the old one.
                    mDataProcessor.SetNodeValue(this, TakeoffDocumentProperties.Scale,
                                                Scale.ProportionScale);

                    //handle change of the IsPublished value

                    bool isPublish = false;
                    // Published is recognised by reference only, so an equal but separate scale
                    // instance is stored as not published.
                    if (ReferenceEquals(value, SectionScaleProperties.Published)) isPublish = true;

                    // The section-type node is rewritten on every scale change, so moving away
                    // from Published clears the flag again.
                    mDataProcessor.SetNodeValue(this, TakeoffDocumentProperties.IsPublishScale, isPublish);



                    // Notification comes last so that listeners reading the document see the scale
                    // and section-type nodes already updated.
                    EventNotifier.Notify("PropertiesChanged",
                        new SectionPropertyChangedEventArgs(this, 
                            TakeoffDocumentProperties.Scale, oldValue, value));
                }
            }
        }

        #endregion

        /// <summary>
        /// Gets a value indicating whether [takeoff enabled] (the sheet is fully calibrated and scaled).
        /// </summary>
        /// <value>
        /// <c>true</c> if [takeoff enabled]; otherwise, <c>false</c>.
        /// </value>
        public bool TakeoffEnabled
        {
            get
            {
                // Takeoff needs both units set: zero and -1 both count as unknown for either unit,
                // so a sheet with one unit missing stays disabled.
                return (DrawingUnit != 0 && DrawingUnit != (UnitOfMeasurement)(-1)) &&
                       (DisplayUnit != 0 && DisplayUnit != (UnitOfMeasurement)(-1));
            }
        }
    }
}
