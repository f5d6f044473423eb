using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Plot.Data;

namespace Autodesk.Map.IM.Plot.Components.PlotLibrary.Command
{
    /// <summary>
    /// Base of the plot library commands: a command is created for a <see cref="PltPlotLibrary"/>,
    /// checks the prerequisites its attributes declare, runs and reports to the library that it
    /// has finished.
    /// </summary>
    public abstract class PltCommand : IPltCommand
    {
        private readonly PltPlotLibrary plotLibrary;
        private readonly string commandText;

        protected PltCommand(PltPlotLibrary plotLibrary, string commandText)
        {
            if (plotLibrary == null) throw new ArgumentNullException("plotLibrary");
            this.plotLibrary = plotLibrary;
            this.commandText = commandText;
            Succeeded = true;
        }

        public PltPlotLibrary PlotLibrary
        {
            get { return plotLibrary; }
        }

        public string CommandText
        {
            get { return commandText; }
        }

        public string CommandKey
        {
            get { return GetDefaultCommandKey(GetType()); }
        }

        public bool Succeeded { get; set; }

        /// <summary>
        /// The key of a command type: the one its <see cref="PltCommandKeyAttribute"/> names, else
        /// the type's name.
        /// </summary>
        public static string GetDefaultCommandKey(Type commandType)
        {
            if (commandType == null) throw new ArgumentNullException("commandType");
            var attrs = (PltCommandKeyAttribute[])commandType.GetCustomAttributes(typeof(PltCommandKeyAttribute), false);
            if (attrs.Length > 0 && !string.IsNullOrEmpty(attrs[0].CommandKey))
            {
                return attrs[0].CommandKey;
            }
            return commandType.Name;
        }

        public void Execute()
        {
            Succeeded = true;
            if (!PltTools.VerifyRunningOperations(GetType()) || !PltTools.VerifyPrerequisites(GetType(), plotLibrary, true))
            {
                Succeeded = false;
                return;
            }
            ExecuteCommand();
            plotLibrary.IPltCommandExecuted(this);
        }

        protected abstract void ExecuteCommand();

        protected PltTreeNode GetFirstTreeNode(ICollection<PltTreeNode> nodes)
        {
            foreach (PltTreeNode node in nodes)
            {
                return node;
            }
            return null;
        }

        protected IPlotLibraryItem GetFirstItem(ICollection<PltTreeNode> nodes)
        {
            PltTreeNode node = GetFirstTreeNode(nodes);
            return node == null ? null : node.PlotLibraryItem;
        }

        /// <summary>
        /// The first node's item if it is a group; with <paramref name="parentOfItem"/> a plot or
        /// template gives its parent group.
        /// </summary>
        protected IPlotLibraryGroup GetFirstGroup(ICollection<PltTreeNode> nodes, bool parentOfItem)
        {
            IPlotLibraryItem item = GetFirstItem(nodes);
            if (item == null) return null;
            IPlotLibraryGroup group = item as IPlotLibraryGroup;
            if (group == null && parentOfItem)
            {
                group = item.Parent as IPlotLibraryGroup;
            }
            return group;
        }

        /// <summary>
        /// The group a new item goes into for the given node: the node's group, or the group that
        /// holds the node's plot or template.
        /// </summary>
        protected IPlotLibraryGroup GetGroup(PltTreeNode treeNode)
        {
            if (treeNode == null) return null;
            IPlotLibraryItem item = treeNode.PlotLibraryItem;
            return item as IPlotLibraryGroup ?? (item == null ? null : item.Parent as IPlotLibraryGroup);
        }

        protected bool AllNodesAreOfSameType(ICollection<PltTreeNode> nodes)
        {
            Type first = null;
            foreach (PltTreeNode node in nodes)
            {
                IPlotLibraryItem item = node.PlotLibraryItem;
                Type type = item == null ? null : item.GetType();
                if (first == null)
                {
                    first = type;
                }
                else if (first != type)
                {
                    return false;
                }
            }
            return true;
        }

        protected ICollection<PltTreeNode> CloneCollection(ICollection<PltTreeNode> nodes)
        {
            return new List<PltTreeNode>(nodes);
        }
    }
}
