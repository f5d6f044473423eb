/*
 * Checks how the design view's tree builder turns file links into children of a root file. A
 * helper builds an assembly linked to a part as a dependency and to a PDF as an attachment. It
 * then asks for the roots with dependents and attachments each switched on or off. Dependents must
 * become regular children and attachments must become attachment children, and a kind that is
 * switched off must be left out.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal;
using Xunit;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Tests
{
    /// <summary>The design view's relationship tree: which links of a root file become its children.</summary>
    public class DesignViewTreeTests
    {
        private static IEnumerable<EntityRelationshipTreeNode> Build(bool dependents, bool attachments)
        {
            // No connection is needed; the Id of each file becomes the EntityIterationId that the
            // asserts compare.
            var assembly = new FileIteration(null, new File { Id = 1, Name = "A.iam" });
            var part = new FileIteration(null, new File { Id = 2, Name = "B.ipt" });
            var sheet = new FileIteration(null, new File { Id = 3, Name = "C.pdf" });
            // Lets the builder resolve the parent and child ids of each link to an entity.
            var byId = new Dictionary<long, IEntity> { { 1, assembly }, { 2, part }, { 3, sheet } };
            var links = new[]
            {
                new FileAssocLite { ParFileId = 1, CldFileId = 2, Typ = AssociationType.Dependency },
                new FileAssocLite { ParFileId = 1, CldFileId = 3, Typ = AssociationType.Attachment },
            };
            // Only the assembly is passed as a root, so with either setting it must come back as
            // the single root.
            return DesignViewRelationshipTreeNodeCreator.CreateTreeNodesAndReturnRoots(
                false, false, false, dependents, attachments, new IEntity[] { assembly }, byId, links);
        }

        [Fact]
        public void Tree_SplitsDependentsFromAttachmentsAndDropsWhatIsTurnedOff()
        {
            EntityRelationshipTreeNode root = Build(true, true).Single();
            Assert.Equal(1, root.Entity.EntityIterationId);
            Assert.Equal(new long[] { 2 }, root.RegularChildren.Select(n => n.Entity.EntityIterationId).ToArray());
            Assert.Equal(new long[] { 3 }, root.AttachmentChildren.Select(n => n.Entity.EntityIterationId).ToArray());

            root = Build(true, false).Single();
            // With attachments off, the part must be the only child, and the PDF must appear in no
            // child list.
            Assert.Equal(new long[] { 2 }, root.AllChildren.Select(n => n.Entity.EntityIterationId).ToArray());

            root = Build(false, true).Single();
            Assert.Equal(new long[] { 3 }, root.AllChildren.Select(n => n.Entity.EntityIterationId).ToArray());
        }
    }
}
