/*
 * Checks several vault utilities: folder path helpers, relationship gathering settings and their
 * change events, invariant-culture value conversion, and the XML form of the working folder list.
 * Vault paths start at $ and use forward slashes; the helpers split them into parent, name and the
 * chain of ancestors.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;
using Autodesk.DataManagement.Client.Framework.Vault.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Services.Connection.Implementation;
using Autodesk.DataManagement.Client.Framework.Vault.Settings;
using Autodesk.DataManagement.Client.Framework.Vault.Utils;
using Xunit;

namespace Autodesk.DataManagement.Client.Framework.Vault.Tests
{
    public class VaultFolderPathTests
    {
        [Fact]
        public void PathsToRootRunFromTheFolderUpToTheVaultRoot()
        {
            // The chain starts with the folder itself and ends at the root $.
            Assert.Equal(new[] { "$/Designs/Pumps", "$/Designs", "$" }, VaultFolderUtil.CalculatePathsToRoot("$/Designs/Pumps"));
            Assert.Equal("$/Designs", VaultFolderUtil.GetParentFolderPath("$/Designs/Pumps"));
            Assert.Equal("Pumps", VaultFolderUtil.GetName("$/Designs/Pumps"));
        }

        /// <summary>
        /// A deeper child is below with case ignored, a path is below itself, a parent isn't below
        /// its child, a shared prefix without a slash (DesignsOld) isn't below, and a null or empty
        /// path on either side gives false.
        /// </summary>
        [Theory]
        [InlineData("$/Designs/Pumps", "$/designs", true)]
        [InlineData("$/Designs", "$/Designs", true)]
        [InlineData("$/Designs", "$/Designs/Pumps", false)]
        [InlineData("$/DesignsOld", "$/Designs", false)]
        [InlineData(null, "$/Designs", false)]
        [InlineData("$/Designs", "", false)]
        public void PathBelowIgnoresCaseAndNeedsBothPaths(string child, string parent, bool below)
        {
            Assert.Equal(below, VaultFolderUtil.IsPathBelow(child, parent));
        }
    }

    public class RelationshipGatheringSettingsTests
    {
        [Fact]
        public void ReleaseAndDateBiasExcludeEachOther()
        {
            var settings = new FileRelationshipGatheringSettings();
            var changed = new List<string>();
            settings.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            // Turning on ReleaseBiased while DateBiased is on clears DateBiased, raising a second
            // DateBiased change before the ReleaseBiased one, hence the expected order.
            settings.DateBiased = true;
            settings.ReleaseBiased = true;

            Assert.True(settings.ReleaseBiased);
            Assert.False(settings.DateBiased);
            Assert.Equal(new[] { "DateBiased", "DateBiased", "ReleaseBiased" }, changed);
        }

        [Fact]
        public void SettingTheSameValueAgainRaisesNoChange()
        {
            // The initializer runs before the handler is attached, so only the repeated assignment
            // could be counted.
            var settings = new FileRelationshipGatheringSettings { IncludeChildren = true };
            int count = 0;
            settings.PropertyChanged += (s, e) => count++;

            settings.IncludeChildren = true;

            Assert.Equal(0, count);
        }

        [Fact]
        public void CopiedSettingsKeepTheValuesAndStandAlone()
        {
            var original = new RelationshipGatheringSettings();
            original.FileRelationshipSettings.IncludeParents = true;
            original.FileRelationshipSettings.VersionGatheringOption = VersionGatheringOption.Latest;

            var copy = new RelationshipGatheringSettings(original);
            // Changing the original after copying leaves the copy alone, so the copy constructor
            // copies the file settings rather than sharing them.
            original.FileRelationshipSettings.IncludeParents = false;

            Assert.True(copy.FileRelationshipSettings.IncludeParents);
            Assert.Equal(VersionGatheringOption.Latest, copy.FileRelationshipSettings.VersionGatheringOption);
        }
    }

    public class ConversionUtilsTests
    {
        [Fact]
        public void DateWrittenInvariantReadsBackAsTheSameInstant()
        {
            // Comparing in UTC checks the same instant survives even if the value read back has
            // another DateTimeKind.
            var local = new DateTime(2024, 3, 5, 14, 30, 0, DateTimeKind.Local);

            string text = ConversionUtils.ConvertValueToInvariantString(local);
            var back = (DateTime)ConversionUtils.GetValueFromInvariantCultureString(text, typeof(DateTime));

            Assert.Equal(local.ToUniversalTime(), back.ToUniversalTime());
        }

        /// <summary>
        /// Text that doesn't parse as the asked type, or is empty, gives null instead of throwing.
        /// </summary>
        [Theory]
        [InlineData("12", typeof(int), 12)]
        [InlineData("true", typeof(bool), true)]
        [InlineData("abc", typeof(int), null)]
        [InlineData("", typeof(bool), null)]
        public void TextIsReadAsTheAskedTypeOrNull(string text, Type type, object expected)
        {
            Assert.Equal(expected, ConversionUtils.GetValueFromInvariantCultureString(text, type));
        }
    }

    public class WorkingFoldersSerializerTests
    {
        [Fact]
        public void WorkingFoldersRoundTripAsFolderElementsUnderTheRoot()
        {
            var list = new WorkingFoldersSerializer();
            list.Folders.Add(new WorkingFoldersSerializer.WorkingFolder("$/Designs", @"C:\Work\Designs"));
            var serializer = new XmlSerializer(typeof(WorkingFoldersSerializer));
            var writer = new StringWriter();

            // Each folder is written as a Folder element under the root, and both paths come back
            // through Deserialize.
            serializer.Serialize(writer, list);
            var back = (WorkingFoldersSerializer)serializer.Deserialize(new StringReader(writer.ToString()));

            Assert.Contains("<Folder>", writer.ToString());
            Assert.Equal("$/Designs", back.Folders[0].VirtualPath);
            Assert.Equal(@"C:\Work\Designs", back.Folders[0].PhysicalPath);
        }
    }
}
