/*
 * Hooks a UserNameFunctor into a core assembled from dictionaries of member answers. The event
 * handlers it subscribes are captured, then fired by hand. The static TakeoffFileImport.UserName
 * is read after each firing. The handlers must be captured by ApplyTo before either is invoked.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Events.CoreEvents;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.ProjectFunctors;
using TakeoffImportExport;
using Xunit;

namespace Autodesk.Takeoff.Core.Tests
{
    // The importer's user name follows the settings: set once the core is initialized, again on each
    // preference change.
    public class UserNameFunctorTests
    {
        [Fact]
        public void ImporterTakesTheSettingsUserNameOnInitAndOnPreferenceChange()
        {
            // The settings answer below reads this local on every call, so reassigning it changes
            // what the next preference-change handler sees.
            string userName = "jane";
            // Both stay null until the code under test subscribes through the add_ accessors;
            // invoking either before ApplyTo would throw a NullReferenceException.
            EventHandler initialized = null;
            EventHandler<EventArgs> preferenceChanged = null;
            ITakeoffSettings settings = Fake<ITakeoffSettings>.Of(new Dictionary<string, object> { { "UserName", (Func<object[], object>)(a => userName) } });
            ICoreEventManager events = Fake<ICoreEventManager>.Of(new Dictionary<string, object>
            {
                { "add_PreferenceChanged", (Func<object[], object>)(a => { preferenceChanged = (EventHandler<EventArgs>)a[0]; return null; }) },
            });
            ITakeoffCore core = Fake<ITakeoffCore>.Of(new Dictionary<string, object>
            {
                { "TakeoffInstance", Fake<ITakeoffInstance>.Of(new Dictionary<string, object> { { "TakeoffSettings", settings } }) },
                { "CoreEventManager", events },
                { "add_TakeoffCoreInitialized", (Func<object[], object>)(a => { initialized = (EventHandler)a[0]; return null; }) },
            });

            // ApplyTo must come first: it is what passes the handlers to the add_ entries that
            // fill initialized and preferenceChanged.
            new UserNameFunctor().ApplyTo(core);
            initialized(core, EventArgs.Empty);
            // UserName is read through the type, so it is static state that outlives this test.
            Assert.Equal("jane", TakeoffFileImport.UserName);

            userName = "joe";
            // The handler runs with the event manager as sender; passing it "joe" shows the
            // settings are read again on each change, not cached from the first one.
            preferenceChanged(events, EventArgs.Empty);
            Assert.Equal("joe", TakeoffFileImport.UserName);
        }
    }
}
