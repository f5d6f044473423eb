/*
 * Tests the column settings a property definition yields: format string, width, alignment and, for
 * system yes/no columns, a check image list. Also tests ColumnImageList. It reuses an index for a
 * known tag, replaces it only when told to, reports a failing image as -1 and keeps issued
 * repository items in step with its contents. It calls the stored image sources again on a theme
 * change until CleanUp. The last test checks that a tree configuration takes a connection's stored
 * column settings once and drops unknown columns. The theme tests call CleanUp so later theme
 * changes no longer reach these lists.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using Autodesk.DataManagement.Client.Framework.Forms.SkinUtils;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Xunit;
using DataType = Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.PropertyDefinition.PropertyDataType;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Tests
{
    /// <summary>The column settings a property definition gives, and the column image list behind them.</summary>
    public class ColumnSettingsTests
    {
        /// <summary>
        /// Builds a definition with id 7 and no entity-class associations; only the data type and
        /// the system flag vary.
        /// </summary>
        private static PropertyDefinition NewDefinition(DataType type, bool isSystem)
        {
            return new PropertyDefinition(7, new Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.PropertyDefinitionToEntityClassAssociation[0], "Prop", "Prop", type,
                isSystem, null, null, true, PropertyDefinition.EBasicSearch.Searched);
        }

        [Fact]
        public void Settings_FollowTheDefinitionsTypeAndKind()
        {
            var systemDate = new ColumnSettings(NewDefinition(DataType.DateTime, true));
            // A system date column uses "g" (date and time) and a user one "d" (short date), while
            // both get the same, explicitly set width.
            Assert.Equal("g", systemDate.FormatString);
            Assert.Equal("d", new ColumnSettings(NewDefinition(DataType.DateTime, false)).FormatString);
            Assert.Equal(systemDate.InitialWidth, new ColumnSettings(NewDefinition(DataType.DateTime, false)).InitialWidth);
            Assert.NotEqual(-1, systemDate.InitialWidth);

            // a system yes/no column shows a centred check image for true and a blank one for false
            var systemBool = new ColumnSettings(NewDefinition(DataType.Bool, true));
            Assert.Equal(ColumnSettings.HAlignment.Center, systemBool.Alignment);
            Assert.NotNull(systemBool.ImageList.GetImage(true));
            Assert.NotNull(systemBool.ImageList.GetImage(false));

            // a user yes/no column and other types keep the plain defaults
            var userBool = new ColumnSettings(NewDefinition(DataType.Bool, false));
            Assert.Null(userBool.ImageList);
            Assert.Equal(ColumnSettings.HAlignment.Left, userBool.Alignment);
            // A string column has no format string, even when it is a system column.
            Assert.Null(new ColumnSettings(NewDefinition(DataType.String, true)).FormatString);
        }

        [Fact]
        public void ImageList_KeepsTheFirstImageOfATagUnlessToldToOverwrite()
        {
            var list = new ColumnImageList();
            int calls = 0;
            // A second call with the same tag and no overwrite returns the first index and never
            // calls its image source, so calls stays 1.
            int first = list.AssignImage(() => { calls++; return new Bitmap(16, 16); }, "tag", "first", false);
            int again = list.AssignImage(() => { calls++; return new Bitmap(16, 16); }, "tag", "again", false);
            Assert.Equal(first, again);
            Assert.Equal(1, calls);

            // With overwrite set, the tag gets a new index.
            int replaced = list.AssignImage(() => new Bitmap(16, 16), "tag", "replaced", true);
            Assert.NotEqual(first, replaced);

            // a failing image source and a missing tag are reported, not thrown
            Assert.Equal(-1, list.AssignImage(() => { throw new InvalidOperationException(); }, "bad", "bad", false));
            Assert.Null(list.GetImage("bad"));
            Assert.Null(list.GetImage(null));

            // a repository issued later starts with the items so far and is given the ones added after
            var repository = list.CreateRepositoryItem();
            // The repository starts with the images present when it was created, and each image
            // added later is appended to it.
            int before = repository.Items.Count;
            list.AssignImage(() => new Bitmap(16, 16), "other", "other", false);
            Assert.Equal(before + 1, repository.Items.Count);

            // Clear empties both the list and every repository issued from it.
            list.Clear();
            Assert.Null(list.GetImage("tag"));
            Assert.Empty(repository.Items);
        }

        [Fact]
        public void ImageList_TakesItsImagesAgainWhenTheThemeChangesUntilCleanedUp()
        {
            var list = new ColumnImageList();
            int calls = 0;
            // The image source is kept, so a theme change calls it again to rebuild the image.
            list.AssignImage(() => { calls++; return new Bitmap(16, 16); }, "tag", "tag", false);
            Assert.Equal(1, calls);

            // Applying the current theme again still counts as a theme change.
            WinFormsTheme.Instance.ApplyThemeAddin(WinFormsTheme.Instance.CurrentTheme);
            Assert.Equal(2, calls);

            // After CleanUp the list no longer reacts, so the count stays at 2.
            list.CleanUp();
            WinFormsTheme.Instance.ApplyThemeAddin(WinFormsTheme.Instance.CurrentTheme);
            Assert.Equal(2, calls);
        }

        [Fact]
        public void ImageList_ForgetsTheSourcesOfClearedImagesWhenTheThemeChanges()
        {
            var list = new ColumnImageList();
            int calls = 0;
            // The source given for "old" must be dropped by Clear, or a later theme change would
            // redraw the reused index with it.
            list.AssignImage(() => { calls++; return new Bitmap(16, 16); }, "old", "old", false);
            list.Clear();
            // the new image takes the cleared one's index; the old source must not overwrite it
            list.AssignImage(new Bitmap(16, 16), "new", "new", false);

            WinFormsTheme.Instance.ApplyThemeAddin(WinFormsTheme.Instance.CurrentTheme);
            // The old source was not called again, so the count stays at 1.
            Assert.Equal(1, calls);
            list.CleanUp();
        }
    

        [Fact]
        public void AColumnConfiguration_TakesItsConnectionsStoredSettingsOnceAndIgnoresUnknownColumns()
        {
            var conn = new Connection(null, "Vault", 1, "designer", "server", AuthenticationFlags.Standard);
            var name = new PropertyDefinition(1, new List<Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.PropertyDefinitionToEntityClassAssociation>(), "Name", "Name", DataType.String);
            var size = new PropertyDefinition(2, new List<Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.PropertyDefinitionToEntityClassAssociation>(), "Size", "Size", DataType.Numeric);
            var defs = new PropertyDefinitionDictionary { name, size };
            // The stored caption goes into the library-wide store; finally clears it so no other
            // test sees it.
            Library.ColumnSettings.SetColumnSettings(conn, "Name", new ColumnSettings(name) { Caption = "Stored name" });
            try
            {
                // built as the select-folder dialog and the copy-design views build the tree's configuration
                var config = new VaultTreeControl.Configuration(conn, "key", defs);
                // Names with no property definition are dropped from both the initial columns and
                // the sort criteria.
                config.AddInitialColumn("Missing");
                config.AddInitialColumn("Name");
                config.AddInitialSortCriteria("Missing", true);
                Assert.Equal(new[] { "Name" }, config.InitialColumns);
                Assert.Empty(config.InitialSortCriteria);
                // NameProperty resolves to the "Name" definition; no thumbnail definition is
                // present, so that property is null.
                Assert.Same(name, config.NameProperty);
                Assert.Null(config.ThumbnailProperty);

                // The stored settings are read once: a change made here stays in the
                // configuration, which returns the same object, while the store keeps "Stored
                // name".
                ColumnSettings stored = config.GetColumnSettings("Name");
                Assert.Equal("Stored name", stored.Caption);
                stored.Caption = "Changed here";
                Assert.Same(stored, config.GetColumnSettings("Name"));
                Assert.Equal("Stored name", Library.ColumnSettings.GetColumnSettings(conn, "Name").Caption);

                // a column with nothing stored gets its definition's defaults; an unknown one gets none
                Assert.NotNull(config.GetColumnSettings("Size"));
                Assert.Null(config.GetColumnSettings("Missing"));
            }
            finally
            {
                Library.ColumnSettings.SetColumnSettings(conn, "Name", null);
            }
        }
    }
}
