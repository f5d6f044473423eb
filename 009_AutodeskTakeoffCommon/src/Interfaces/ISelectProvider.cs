using System.Collections.Generic;
using System.Collections.ObjectModel;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Utilities.Types;

namespace Autodesk.Takeoff.Common.Interfaces
{
    /// <summary>
    /// Interface to automatically get (filtered) selected interfaces from properties parameter.
    ///
    /// This mechanism is used for filtering parameters of a ADRCommand-generated command handler.
    /// When a command is registered to the ADR, each of its parameters can be marked with a
    /// derivation of ArgumentSourceOperation. This attribute will tell the ADR where to get
    /// the value of the argument. For example, if an argument is marked as ScriptArgument, then
    /// the value for the parameter will come from ScriptArgument element in the <script>
    /// section of the ADR markup.
    /// TakeoffSelectInterfaceOperation is one of these argument source operations. The operation attribute
    /// takes a value of TakeoffSelectInterfaceOperation which will trigger the ADR to get instances of
    /// TakeoffSelectProvider and attempt to make the parameter value by calling this interface.
    ///
    /// </summary>
    public interface ISelectProvider
    {
        #region New SelectProvider method

        /// <summary>
        /// Try to get properties of an object, even it's not reference type
        /// <typeparam name="T">int, double, string and object</typeparam>
        /// </summary>
        /// <param name="source">NumberUpDown, TextBox, ListView and others.</param>
        /// <param name="target"></param>
        /// <returns>return false if select properties failed.</returns>
        bool ProvideObservable<T>(T source, ref Observable target);

        /// <summary>
        /// Try to get properties of multiple objects.
        /// <typeparam name="T">int, double, string and object</typeparam>
        /// </summary>
        /// <param name="source">NumberUpDown, TextBox, ListView and others.</param>
        /// <param name="target">List of selected properties.</param>
        /// <returns>return false if select properties failed.</returns>
        bool ProvideObservable<T>(IList<T> source, ref IList<Observable> target);

        /// <summary>Get ITakeoffEntity object from source parameter.</summary>
        /// <param name="source">List of Observable</param>
        /// <param name="target">ITakeoffEntity</param>
        /// <returns>return false if source cannot be convert to ITakeoffEntity.</returns>
        bool ProvideTakeoffEntity(Observable source, ref ITakeoffEntity target);

        /// <summary>Get list of ITakeoffEntity objects from source parameter.</summary>
        /// <param name="source">List of Observable</param>
        /// <param name="target">List of selected ITakeoffEntity.</param>
        /// <returns>return false if source cannot be convert to ITakeoffEntity.</returns>
        bool ProvideTakeoffEntity(ReadOnlyCollection<Observable> source, ref IList<ITakeoffEntity> target);

        /// <summary>
        /// Single-markup form of the ADR markup lookup; returns false when the source does not
        /// resolve to an IADRMarkup.
        /// </summary>
        bool ProvideADRMarkup(Observable source, ref IADRMarkup target);

        /// <summary>
        /// Multi-markup form; fills the target list and returns false when the source cannot be
        /// converted.
        /// </summary>
        bool ProvideADRMarkup(ReadOnlyCollection<Observable> source, ref IList<IADRMarkup> target);

        /// <summary>Get list of ITakeoffGroup from source.</summary>
        /// <param name="source">List of properties (Observable).</param>
        /// <param name="target">List of selected ITakeoffGroup.</param>
        /// <returns>return false if source cannot be convert to ITakeoffGroup.</returns>
        bool ProvideTakeoffGroup(ReadOnlyCollection<Observable> source, ref IList<ITakeoffGroup> target);

        /// <summary>Get list of ITakeoffItem from source.</summary>
        /// <param name="source">List of properties (Observable).</param>
        /// <param name="target">List of selected ITakeoffItem.</param>
        /// <returns>return false if source cannot be convert to ITakeoffItem.</returns>
        bool ProvideTakeoffItem(ReadOnlyCollection<Observable> source, ref IList<ITakeoffItem> target);

        /// <summary>Get list of ITakeoffObject from source.</summary>
        /// <param name="source">List of properties (Observable).</param>
        /// <param name="target">List of selected ITakeoffObject.</param>
        /// <returns>return false if source cannot be convert to ITakeoffObject.</returns>
        bool ProvideTakeoffObject(ReadOnlyCollection<Observable> source, ref IList<ITakeoffObject> target);
        /// <summary>
        /// Restricts the selection to objects on the section named by sectionHref, so objects on
        /// other sections are left out of the target.
        /// </summary>
        bool ProvideSelectedObjectsOnSection(ReadOnlyCollection<Observable> source, string sectionHref, ref IList<ITakeoffObject> target);

        /// <summary>
        /// Same section filter as above, but the results come back as ITakeoffEntity rather than
        /// ITakeoffObject.
        /// </summary>
        bool ProvideSelectedObjectsOnSection(ReadOnlyCollection<Observable> source, string sectionHref, ref IList<ITakeoffEntity> target);
        /// <summary>
        /// Section filter that starts from entities that are already resolved, not from Observable
        /// selection data.
        /// </summary>
        bool ProvideSelectedEntitiesOnSection(ReadOnlyCollection<ITakeoffEntity> source, string sectionHref, ref IList<ITakeoffEntity> target);
        #endregion
        /// <summary>
        /// Classifies the whole selection into one SelectionType; unlike the Provide methods above,
        /// it has no success flag.
        /// </summary>
        SelectionType ProvideSelectionType(ReadOnlyCollection<Observable> source);
    }
}
