/*
 * Exercises the item-type history helper against a fake project database and the real history
 * file. The helper first fetches an object's drawing properties and finds the type-name property
 * and its value among them. Histories pair such a property value with an item type, together with
 * the objects mapped under them. They are saved to the file and then read back by a fresh helper.
 * A file with another format version yields nothing. The file is deleted before and after each
 * test, so no test sees another's history.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Core.Mapping;
using Autodesk.Takeoff.Utilities.Common;
using Xunit;

#pragma warning disable 618 // the factory is marked for builders only

namespace Autodesk.Takeoff.Core.Tests
{
    // The item-type history: which item type a drawing property's value was mapped to, and the objects
    // mapped under it, kept in the user's ObjectTypeHistory.xml and found again from an object's style
    // or type-name property.
    public class ItemTypeHistoryTests : IDisposable
    {
        /// <summary>
        /// The history file sits in the per-user application data folder and is the same path for
        /// every test here.
        /// </summary>
        private readonly string mFile = Application.LocalUserAppDataPath + @"\" + "ObjectTypeHistory.xml";
        private readonly ITakeoffInstance mInstance;
        /// <summary>
        /// Counts database reads, to show that a later style lookup reuses properties already
        /// fetched.
        /// </summary>
        private int mDbReads;

        public ItemTypeHistoryTests()
        {
            // Each test starts without a history file; Dispose removes whatever the test wrote.
            File.Delete(mFile);
            // The project database holds the drawing properties of the objects asked for.
            ITakeoffEntityDBHelper db = Fake<ITakeoffEntityDBHelper>.Of(new Dictionary<string, object>
            {
                { "GetObjectProperties", (Func<object[], object>)(a =>
                    {
                        mDbReads++;
                        Dictionary<ITakeoffObject, List<InstanceDwfProperty>> found = new Dictionary<ITakeoffObject, List<InstanceDwfProperty>>();
                        foreach (ITakeoffObject o in (IEnumerable<ITakeoffObject>)a[0])
                        {
                            // Each object gets a layer property and a type-name property built
                            // from its own name, so "Basic Wall" has the type name "Basic Wall
                            // type".
                            found[o] = new List<InstanceDwfProperty> { Property("Layer", "A-WALL"), Property("Type Name", o.Name + " type") };
                        }
                        return found;
                    }) },
            });
            Dictionary<string, object> core = new Dictionary<string, object> { { "TakeoffEntityDbHelper", db } };
            mInstance = Fake<ITakeoffInstance>.Of(new Dictionary<string, object> { { "TakeoffCore", Fake<ITakeoffCore>.Of(core) }, { "TakeoffSettings", Fake<ITakeoffSettings>.Of() } });
        }

        public void Dispose()
        {
            File.Delete(mFile);
        }

        private static InstanceDwfProperty Property(string name, string value)
        {
            // The same value fills all three value positions, so whichever one the helper reads
            // gives the same text.
            return new InstanceDwfProperty(name, value, "General", value, value, "string", string.Empty);
        }

        [Fact]
        public void HistoryWrittenIsReadBackWithItsObjectsAndFoundFromAnObjectsTypeName()
        {
            ItemTypeHistoryHelper helper = new ItemTypeHistoryHelper(mInstance);
            ITakeoffObject wall = Autodesk.Takeoff.DataModel.Entities.TakeoffEntityFactory.CreateLinearObjectEntity("Basic Wall", "guid-1");

            // The object's type name is the property a history maps.
            Assert.True(helper.GetObjectProperties(new[] { wall }));
            string type = null, value = null;
            Assert.True(helper.GetFamilyNameStyle(wall, null, ref type, ref value));
            Assert.Equal("Type Name", type);
            Assert.Equal("Basic Wall type", value);
            // The style lookup found the type name without a second database read.
            Assert.Equal(1, mDbReads);

            // The item type is stored as text; for Area the test expects "Area" back in the first
            // history read.
            HistoryItem wallHistory = new HistoryItem(type, value, helper.EntityType2String(TakeoffEntityType.Area));
            HistoryItem doorHistory = new HistoryItem("Style", "Single Door", helper.EntityType2String(TakeoffEntityType.Count));
            helper.SaveToXml(new List<HistoryItem> { wallHistory, doorHistory }, new Dictionary<HistoryItem, IList<HistoryObject>>
            {
                { wallHistory, new List<HistoryObject> { new HistoryObject("Basic Wall", "Length", "Area", "Height", "Width", "Volume", "Perimeter") } },
            });

            IDictionary<HistoryItem, IList<HistoryObject>> objects = new Dictionary<HistoryItem, IList<HistoryObject>>();
            // A new helper does the reading, so what comes back must have been written to the file
            // rather than held in memory.
            IList<HistoryItem> read = new ItemTypeHistoryHelper(mInstance).GetItemTypeHistories(ref objects);
            Assert.Equal(2, read.Count);
            Assert.Equal(new[] { "Type Name", "Basic Wall type", "Area" }, new[] { read[0].PropertyName, read[0].PropertyValue, read[0].Value });
            Assert.Equal(TakeoffEntityType.Count, helper.String2EntityType(read[1].Value));
            // Only the wall history was given objects, so exactly one entry with one mapped object
            // comes back.
            HistoryObject mapped = Assert.Single(Assert.Single(objects).Value);
            Assert.Equal(new[] { "Basic Wall", "Length", "Area", "Height", "Width", "Volume", "Perimeter" },
                new[] { mapped.Name, mapped.MapLength, mapped.MapArea, mapped.MapHeight, mapped.MapThickness, mapped.MapVolume, mapped.MapPerimeter });
        }

        [Fact]
        public void HistoryFileOfAnotherVersionIsIgnored()
        {
            // The root's version attribute is "1.0". Even though this file is well formed, it
            // gives no histories and no objects.
            File.WriteAllText(mFile, "<ObjectTypeHistory version=\"1.0\"><Object property=\"Style\" value=\"Door\" itemType=\"Count\" /></ObjectTypeHistory>");
            IDictionary<HistoryItem, IList<HistoryObject>> objects = new Dictionary<HistoryItem, IList<HistoryObject>>();
            Assert.Empty(new ItemTypeHistoryHelper(mInstance).GetItemTypeHistories(ref objects));
            Assert.Empty(objects);
        }
    }
}
