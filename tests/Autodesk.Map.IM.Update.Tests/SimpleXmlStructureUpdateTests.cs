/*
 * Checks that SimpleXmlStructureUpdate.GetLatestVersion fails with an InvalidOperationException
 * when its XML data model can't be read. A nested subclass stubs out the resource manager and
 * version storage, and only varies the embedded resource it reports as the data model.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using Autodesk.Map.IM.Update;
using Xunit;

public class SimpleXmlStructureUpdateTests
{
    /// <summary>
    /// Reports no file and at most an embedded resource name as the data model, so loading the
    /// model depends only on the resource name it is given.
    /// </summary>
    private sealed class Update : SimpleXmlStructureUpdate
    {
        private readonly string resourceName;

        public Update(string resourceName)
        {
            this.resourceName = resourceName;
        }

        protected override ResourceManager GetResourceManager(out CultureInfo resourceCulture)
        {
            resourceCulture = null;
            return null;
        }

        protected override void StoreVersionInDatabase(SimpleStructureUpdateStep updateStep)
        {
        }

        /// <summary>
        /// With a null name, both the assembly and the name are null, which gives the "has to set
        /// either" error. A name that is not embedded in this assembly gives the "Can't get a
        /// stream" error instead.
        /// </summary>
        protected override void GetReferenceToXmlDataModel(out FileInfo xmlDataModelFile,
            out Assembly assemblyContainingDataModelResource, out string fullQualifiedXmlDataModelResourceName)
        {
            xmlDataModelFile = null;
            assemblyContainingDataModelResource = resourceName == null ? null : typeof(SimpleXmlStructureUpdateTests).Assembly;
            fullQualifiedXmlDataModelResourceName = resourceName;
        }
    }

    [Theory]
    [InlineData(null, "has to set either")]
    [InlineData("No.Such.DataModel.xml", "Can't get a stream")]
    public void LatestVersionNeedsAReadableDataModel(string resourceName, string message)
    {
        // Only the start of the message is compared, so each error is told apart by its wording.
        var ex = Assert.Throws<InvalidOperationException>(() => new Update(resourceName).GetLatestVersion());
        Assert.Contains(message, ex.Message);
    }
}
