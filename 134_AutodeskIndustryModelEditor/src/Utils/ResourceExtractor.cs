using System;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using Autodesk.Map.IM.Collections;
using JetBrains.Annotations;
using Autodesk.Map.IM.Update.Xml;

namespace Autodesk.IndustryModelEditor.Utils
{
    /// <summary>This class uses reflection the get all <see cref="ResourceElement"/> from the given <see cref="ResourceExtractor.Source"/></summary>
    internal class ResourceExtractor
    {
        private readonly object source;
        private readonly List<ResourceElement> resources = new List<ResourceElement>();

        /// <summary>Creates a new ResourceExtractor instance</summary>
        public ResourceExtractor([NotNull] object source)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            this.source = source;
        }

        /// <summary>Gets the resources extracted from the source</summary>
        [NotNull]
        public List<ResourceElement> Resources
        {
            get { return resources; }
        }

        /// <summary>Gets the source</summary>
        [NotNull]
        public object Source
        {
            get { return source; }
        }

        /// <summary>This method uses reflection the get all <see cref="ResourceElement"/> from the the <see cref="Source"/></summary>
        /// <remarks><b>WARNING!!</b> After run this method the old <see cref="Resources"/> will be removed</remarks>
        public void ExtractAllResources()
        {
            Resources.Clear();

            // Walks Source and passes every ResourceElement found to the callback. Clearing first
            // keeps repeated runs from piling up.
            RecursiveHelper.EnumerateOverItem<ResourceElement>(Source, ResourceFoundCallback, null);
        }

        /// <summary>Internal resource found callback. <see cref="RecursiveHelper.EnumerateOverItem{T}"/></summary>
        private void ResourceFoundCallback([NotNull] ResourceElement item, [CanBeNull] params object[] parameters)
        {
            // Elements with no key or no text are not collected.
            if (string.IsNullOrEmpty(item.Key) || string.IsNullOrEmpty(item.Text))
                return;

            Resources.Add(item);
        }

        /// <summary>Validates whether all resources without a key are right. Also searches for duplicated keys</summary>
        /// <returns>A collection with problematic duplications. If empty all resources are valid</returns>
        [NotNull]
        internal ICollection<string> ValidateResources()
        {
            // Keys compare case-insensitively, so Name and NAME clash. The first element for a key
            // is kept, and a later one reports the key only when it is not Equal to it, so exact
            // repeats pass. Each problem key is listed once.
            var keyElements = new Dictionary<string, ResourceElement>(Resources.Count, StringComparer.OrdinalIgnoreCase);
            var problems = new Autodesk.Map.IM.Collections.Generic.HashSet<string>(keyElements.Comparer);

            foreach (ResourceElement item in Resources)
            {
                if (string.IsNullOrEmpty(item.Key))
                    continue;

                if (keyElements.ContainsKey(item.Key))
                {
                    if (!keyElements[item.Key].Equals(item))
                        problems.Put(item.Key);
                }
                else
                {
                    keyElements.Add(item.Key, item);
                }
            }

            return problems;
        }

        /// <summary>Saves all extracted resources to the given <see cref="ResXResourceWriter"/></summary>
        public void SaveToResourceFile([NotNull] HashSet excludeKeys, [NotNull] ResXResourceWriter resourceWriter)
        {
            if (excludeKeys == null)
                throw new ArgumentNullException("excludeKeys");
            if (resourceWriter == null)
                throw new ArgumentNullException("resourceWriter");

            //Sort the resources
            Resources.Sort(ResourceElementComparer.Instance);

            foreach (ResourceElement element in Resources)
            {
                // An element is written only when Put on excludeKeys succeeds for its key. The
                // string overload counts the set's growth as the number written.
                if (string.IsNullOrEmpty(element.Key) || !excludeKeys.Put(element.Key))
                    continue;

                // Elements added to Resources directly may lack text, so null is written as empty.
                var dataNode = new ResXDataNode(element.Key, (element.Text ?? string.Empty));
                if (!string.IsNullOrEmpty(element.Comment))
                {
                    dataNode.Comment = element.Comment;
                }

                resourceWriter.AddResource(dataNode);
            }
        }

        /// <summary>Saves all extracted resources to the given file</summary>
        /// <param name="resxFile">Resource file name to write to</param>
        public int SaveToResourceFile([NotNull] string resxFile)
        {
            if (resxFile == null)
                throw new ArgumentNullException("resxFile");

            var excludeKeys = new HashSet();

            // Get count of written resources before write
            int written = excludeKeys.Count;

            // Overwrites the file in UTF-8. Generate writes the collected data before the writers
            // are disposed.
            using (TextWriter writer = new StreamWriter(resxFile, false, System.Text.Encoding.UTF8))
            {
                using (var resourceWriter = new ResXResourceWriter(writer))
                {
                    this.SaveToResourceFile(excludeKeys, resourceWriter);
                    resourceWriter.Generate();
                }
            }

            // Return count of written resources after write
            return excludeKeys.Count - written;
        }

        /// <summary>Compares two resourceElements by Key and Text</summary>
        private class ResourceElementComparer : IComparer<ResourceElement>
        {
            private static ResourceElementComparer singletonInstance;

            [NotNull]
            public static ResourceElementComparer Instance
            {
                get
                {
                    if (singletonInstance == null)
                    {
                        singletonInstance = new ResourceElementComparer();
                    }

                    return singletonInstance;
                }
            }

            #region IComparer<ResourceElement> Members

            public int Compare([CanBeNull] ResourceElement x, [CanBeNull] ResourceElement y)
            {
                // Nulls sort after all elements.
                if (ReferenceEquals(x, y))
                    return 0;
                if (x == null)
                    return 1;
                if (y == null)
                    return -1;

                int result = string.Compare(x.Key, y.Key, StringComparison.Ordinal);
                if (result == 0)
                {
                    result = string.Compare(x.Text, y.Text, StringComparison.Ordinal);
                }

                return result;
            }

            #endregion
        }
    }
}
