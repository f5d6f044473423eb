using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Utilities.Types;

namespace Autodesk.Takeoff.Common.Interfaces
{
    /// <summary>
    /// This interface is for taking off geometries on a specified file instance.  
    /// </summary>
    public interface ITakeoffInstanceEditor
    {
        /// <summary>
        /// Property that is currently filled by the TakeoffWebViewer as it moves across
        /// sections, the main viewer control also sets this property when it loads a section.
        /// </summary>
        string CurrentSectionHref { get; }

        /// <summary>
        /// Overload that takes a Markup object already built.
        /// </summary>
        bool AddMarkup(ITakeoffObject takeoffObject, Markup markup);

        /// <summary>
        ///  Add an ITakoffObject to the current entity using an markup object;
        /// </summary>
        /// <param name="takeoffObject">The takeoff object to be added </param>
        /// <param name="markup">A Markup Object</param>
        /// <returns>bool value to represent whether this object is added to a legal entity</returns>
        bool AddMarkup(ITakeoffObject takeoffObject, string href, int MarkupNodeId, long objectNodeID);
        
        /// <summary>
        /// Create a ITakeoffObject object.
        /// </summary>
        /// <param name="takeoffObject">Takeoff Object</param>
        /// <param name="href">Section Href</param>
        /// <param name="markupNodeId">Id of markup node</param>
        /// <param name="objectNodeID">Id of object node</param>
        /// <returns>A Takeoff object from these parameters</returns>
        Markup CreateMarkup(ITakeoffObject takeoffObject, string href, int MarkupNodeId, long objectNodeID);

        /// <summary>
        /// Clear the prepicked markups  
        /// </summary>
        void ClearPickList();

        /// <summary>
        /// Adds a markup definition to the current pick which builds the takeoffObject when doing so.
        /// </summary>
        /// <param name="markup"></param>
        void AddMarkupToPickList(Markup markup);

        /// <summary>
        /// Adds the current prepicked markups into a takeoff Object
        /// </summary>
        void Pick();
        
        /// <summary>
        /// Returns the markup view for the given section, node and GUID.
        /// </summary>
        string GetInstanceMarkupView(String href, int nodeID, string GUID);

        /// <summary>
        /// Get the title for a section
        /// </summary>
        /// <param name="href">section href</param>
        /// <returns>title of the section</returns>
        string GetSectionTitleByHref(String href);

        /// <summary>
        /// This method will navigate to the section to which the takeoff entity is assigned on the model and pick first two markups from the object.
        /// </summary>
        /// <param name="entity">an TakeoffEntity</param>
        void NavigateAndPick(ITakeoffEntity entity, string href);

        #region Set Markup CreationSetting

            /// <summary>
            /// Sets the creation line width and update the prepicked markup if needed
            /// </summary>
            /// <param name="lineWidth"></param>
            void SetLineWidth(double lineWidth);

            /// <summary>
            /// Sets the creation line color and update the prepicked markup if needed
            /// </summary>
            /// <param name="color"></param>
            void SetLineColor(Color color);
            /// <summary>
            /// Sets the creation line color (with alpha) and update the prepicked markup if needed
            /// </summary>
            /// <param name="color"></param>
            void SetLineColorWithAlpha(Color color);

            /// <summary>
            /// Sets the creation fill color (with alpha) and update the prepicked markup if needed
            /// </summary>
            /// <param name="color"></param>
            void SetFillColorWithAlpha(Color color);

            /// <summary>
            /// Sets the new symbol index  and update the prepicked markup if needed.
            /// </summary>
            /// <param name="symbolIndex">The new symbol font index</param>
            void SetCountSymbol(int symbolIndex);

            /// <summary>
            /// Sets the new symbol size  and update the prepicked markup if needed.
            /// </summary>
            /// <param name="symbolSymbolize">The new symbol font size</param>
            void SetCountSymbolSize(int symbolSize);

            /// <summary>
            /// Sets pipeline  to line mode and updates linear measurements to represent linear segments
            /// </summary>
            /// <param name="bLineMode">whether the pipeline is linear</param>
            void SetLineMode(bool bLineMode);

            /// <summary>
            /// Sets segment mode and updates area and volumetric measurements to represent segments of a shape
            /// </summary>
            /// <param name="bSegmentMode"></param>
            void SetSegmentMode(bool bSegmentMode);

        #endregion
        /// <summary>
        /// When the hot keys are being replaced and we save all new hot key info to the database
        /// We need to update the actual Menu item in the TakeoffForm, so fire this method
        /// which will take care of doing that.
        /// </summary>
        /// <param name="CommandIdentifer"></param>
        /// <param name="bEnable"></param>
        void EnableCommand(string CommandIdentifer, bool bEnable);

        /// <summary>
        /// Hatch settings for creating markups; the data string uses the ToADRString form.
        /// </summary>
        void SetHatchData(string hatchData);
        /// <summary>
        /// Scale of the creation hatch.
        /// </summary>
        void SetHatchScale(double hatchScale);
        /// <summary>
        /// Angle of the creation hatch.
        /// </summary>
        void SetHatchAngle(double hatchAngle);

        /// <summary>
        /// Get all TakeoffToolDatas of all markups in current section.
        /// </summary>
        /// <returns>An IEnumerable of TakeoffToolData objects</returns>
        IEnumerable<TakeoffToolData> GetMarkupsInCurrentSection();

        /// <summary>
        /// Defines the properties used to format markups.
        /// This property is passed in the TkStampFormat command.
        /// Note the command does have some knowledge of what properties
        /// are actually getting passed and applied via the IMarkup.SetAppearance call
        /// but this is also passed through deeper into ADR.
        /// See the ADRSample xml in The Takeoff ADR on information about how
        /// this format works. Do NOT create this object and set it manually to your takeoff object
        /// unless that is actually your intent. This is typically only used
        /// by inductors that wish to format one markups properties to another in bulk.
        /// See The Duct Takeoff command for such an example.
        /// </summary>
        /// <param name="nodeId">Id of the Takeoff Object with formatted markups</param>
        /// <returns>The properties of the format propertiesused to format all markups of a takeoff object</returns>
        MarkupFormatProperties GetFormatProperties(int nodeId);

    }
}
