using System;
using System.IO;
using Autodesk.Map.IM.TbpReader;
using Autodesk.Map.IM.Modules.Common.DataModel;
using Xunit;

namespace Autodesk.Map.IM.Modules.Common.Tests
{
    /// <summary>A module's data-model factory for one database type, registered through the tbp file beside the tests.</summary>
    public class OracleWaterFactory : ModulesDataModelFactory
    {
        protected override string DatabaseType { get { return "Oracle"; } }
        protected override string ModuleName { get { return "Water"; } }
    }

    /// <summary>The same module's factory for every other database type.</summary>
    public class CommonWaterFactory : ModulesDataModelFactory
    {
        protected override string DatabaseType { get { return CommonDatabase; } }
        protected override string ModuleName { get { return "Water"; } }
    }

    /// <summary>
    /// A module asks for its data-model factory by database type; the factories register
    /// themselves when the plug-in files are loaded.
    /// </summary>
    public class ModulesDataModelFactoryTests
    {
        static ModulesDataModelFactoryTests()
        {
            // The installation points the plug-in reader at the program folder; here that is the test's own folder.
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        [Fact]
        public void GetInstance_FindsTheFactoryRegisteredForTheDatabaseType()
        {
            Assert.IsType<OracleWaterFactory>(ModulesDataModelFactory.GetInstance("Oracle", "Water"));
            Assert.IsType<OracleWaterFactory>(ModulesDataModelFactory.GetInstance<OracleWaterFactory>("Oracle", "Water"));
        }

        [Fact]
        public void GetInstance_FallsBackToTheCommonFactory()
        {
            Assert.IsType<CommonWaterFactory>(ModulesDataModelFactory.GetInstance("SQLite", "Water"));
        }

        [Fact]
        public void GetInstance_UnknownModule_GivesNull()
        {
            Assert.Null(ModulesDataModelFactory.GetInstance("Oracle", "Gas"));
        }

        [Fact]
        public void GetInstance_EmptyDatabaseTypeOrModule_Throws()
        {
            Assert.Throws<ArgumentNullException>(() => ModulesDataModelFactory.GetInstance(string.Empty, "Water"));
            Assert.Throws<ArgumentNullException>(() => ModulesDataModelFactory.GetInstance("Oracle", null));
        }
    }
}
