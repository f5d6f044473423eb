using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml.Linq;

using Autodesk.Map.IM.Data.Doc.Lrs;

using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml.DataModels.LRS
{
    /// <summary>
    /// The data model of one linear reference system. Its version graph is read from the LRS
    /// data-model XML (<see cref="DataModelFileName"/>) beside this assembly, whose names and texts
    /// hold the placeholders {NAME}, {PREFIX}, {CAPTION} and {OFFSETSYSTEM}; they are filled with the
    /// values of this linear reference system.
    /// </summary>
    public class LrsDataModel : ILrsDescription
    {
        public const string DataModelFileName = "LrsDataModel.genx";

        private const string resourceBaseName = "Autodesk.Map.IM.Update.Xml.DataModels.LRS.LrsDataModelResources";

        private static readonly Regex placeholder = new Regex(@"\{(NAME|PREFIX|CAPTION|OFFSETSYSTEM)\}", RegexOptions.IgnoreCase);

        public LrsDataModel([NotNull] string name, [NotNull] string prefix, [CanBeNull] string caption, OffsetSystem offsetSystem)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentNullException(nameof(name));
            if (string.IsNullOrEmpty(prefix)) throw new ArgumentNullException(nameof(prefix));

            Name = name;
            Prefix = prefix;
            Caption = caption;
            OffsetSystem = offsetSystem;
        }

        public string Name { get; private set; }

        public string Prefix { get; private set; }

        public string Caption { get; private set; }

        public OffsetSystem OffsetSystem { get; private set; }

        /// <summary>
        /// Raised by <see cref="GetVersionGraph"/> with the graph it read, before the graph is handed
        /// on to create or delete the structure.
        /// </summary>
        public event EventHandler<StructureEventArgs> BeforeCreateStructure;

        /// <summary>
        /// Reads the version graph of this linear reference system from the LRS data-model XML.
        /// </summary>
        /// <exception cref="FileNotFoundException">The LRS data-model XML is missing.</exception>
        [NotNull]
        public VersionGraph GetVersionGraph()
        {
            var file = Path.Combine(Path.GetDirectoryName(typeof(LrsDataModel).Assembly.Location) ?? string.Empty, DataModelFileName);
            if (!File.Exists(file))
                throw new FileNotFoundException("The LRS data model cannot be found.", file);

            var text = File.ReadAllText(file);
            string replaced;
            if (ReplacePlaceHolders(text, this, out replaced))
                text = replaced;

            var graph = VersionGraph.Load(XDocument.Parse(text));
            BeforeCreateStructure?.Invoke(this, new StructureEventArgs(graph));
            return graph;
        }

        /// <summary>
        /// Gets the resource manager of the LRS data model texts; its placeholder function must be
        /// set before a text is read.
        /// </summary>
        [NotNull]
        public static TagReplaceResourceManager GetResourceManager()
        {
            return new TagReplaceResourceManager(resourceBaseName, typeof(LrsDataModel).Assembly);
        }

        /// <summary>
        /// Fills the placeholders of <paramref name="text"/> with the values of <paramref name="lrs"/>.
        /// </summary>
        /// <returns><c>true</c> if the text held a placeholder.</returns>
        public static bool ReplacePlaceHolders([CanBeNull] string text, [NotNull] ILrsDescription lrs, out string result)
        {
            if (lrs == null) throw new ArgumentNullException(nameof(lrs));

            result = text;
            if (string.IsNullOrEmpty(text) || !placeholder.IsMatch(text))
                return false;

            result = placeholder.Replace(text, m =>
            {
                switch (m.Groups[1].Value.ToUpperInvariant())
                {
                    case "NAME":
                        return lrs.Name;
                    case "PREFIX":
                        return lrs.Prefix;
                    case "CAPTION":
                        return lrs.Caption ?? lrs.Name;
                    default:
                        return lrs.OffsetSystem.ToString();
                }
            });
            return true;
        }
    }
}
