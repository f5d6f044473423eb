/*
 * Base visitor for template tree nodes, using double dispatch: each node's Accept calls the Visit
 * overload for its own type. Every typed overload falls back to the empty Visit(TemplateTreeNode),
 * so subclasses override only the node types they handle.
 */
using System.Collections.Generic;

namespace Autodesk.Map.IM.Templates.Forms
{
    public abstract class TemplateTreeVisitor
    {
        /// <summary>
        /// This base class never fills the list. It is available to derived visitors.
        /// </summary>
        protected List<TemplateTreeNode> nodes = new List<TemplateTreeNode>();

        public virtual void Visit(TemplateTreeNode templateTreeNode)
        {
            return;
        }

        public virtual void Visit(DocumentNode documentNode)
        {
            Visit((TemplateTreeNode)documentNode);
        }

        public virtual void Visit(FeatureClassNode featureClassNode)
        {
            Visit((TemplateTreeNode)featureClassNode);
        }

        public virtual void Visit(TemplateNode templateNode)
        {
            Visit((TemplateTreeNode)templateNode);
        }

        public virtual void Visit(TemporaryNewTemplateNode tempTemplateNode)
        {
            Visit((TemplateTreeNode)tempTemplateNode);
        }
    }
}
