/*
 * Installs the profile data model into a new SQLite document, stores a profile feature and reads
 * it back through the profile list. It also saves a definition detail and checks that an attribute
 * removed before an update stays removed after the reload.
 */
using System;
using System.IO;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Profile.DataModel;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Profile.Tests
{
    /// <summary>
    /// The profiles' data model, which the New dialog offers on Oracle only, installed into a new document by the
    /// structure update, and the profile list read from the profile class it makes.
    /// </summary>
    public class ProfileDataModelTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own new document, which
        /// Dispose releases.
        /// </summary>
        private readonly NewDocument document;

        static ProfileDataModelTests()
        {
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public ProfileDataModelTests()
        {
            document = new NewDocument();
        }

        public void Dispose() => document.Dispose();

        [Fact]
        public void TheModelInstallsAndTheProfileListReadsItsProfileClass()
        {
            var plugIn = document.Install<ProfileUpdatePlugIn>();
            // The module does not count as available on the new local document, even after
            // installation.
            Assert.False(plugIn.IsModuleAvailable(document.Connection.Identifier));
            TBConnection connection = document.Connection;

            FeatureClass profiles = connection.FeatureClasses["TB_PROFILE"];
            Feature feature = profiles.CreateFeature();
            feature.Attributes["PROFILE_TITLE"].Value = "Main street";
            // The feature is passed by ref, so the insert can hand back a different feature
            // object.
            profiles.InsertFeature(ref feature);

            // Single also checks that the new class held no profile before this insert.
            API.Profile profile = Assert.Single(API.Profile.GetAllProfiles(connection));
            Assert.Equal("Main street", profile.Title);
            // The install also creates the axis class with its link to the profile.
            Assert.NotNull(connection.FeatureClasses["TB_PROFILE_AXIS"].Attributes["FID_PROFILE"]);
        }

        [Fact]
        public void AnAttributeRemovedFromADetailStaysRemovedAfterSaving()
        {
            document.Install<ProfileUpdatePlugIn>();
            var dao = new API.DefinitionDao<API.DefinitionDetail>(document.Connection);
            API.DefinitionDetail detail = dao.CreateOne();
            // The next free ID from the dao is stored as a string; it is kept in id so the detail
            // can be reloaded.
            detail.ID = dao.NextID().ToString();
            string id = detail.ID;
            detail.Attributes = new System.Collections.Generic.List<API.Definition.Attribute>
            {
                new API.Definition.Attribute("NAME", "a"), new API.Definition.Attribute("OWNER", "b")
            };
            // The first save stores two attributes.
            dao.Save(detail);

            detail = dao.LoadByID(id);
            detail.Attributes = new System.Collections.Generic.List<API.Definition.Attribute> { new API.Definition.Attribute("NAME", "a") };
            // The update comes from a detail reloaded by ID, so it changes a stored row rather
            // than the object just saved.
            dao.Update(detail);

            // The reload holds only NAME; OWNER is not brought back from the first save.
            Assert.Equal("NAME", Assert.Single(dao.LoadByID(id).Attributes).Name);
        }
    }
}
