using System;
using System.Collections.Generic;
using System.Globalization;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.DialogControls;
using Autodesk.Map.IM.Forms.Events;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.AreaTopology.FeatureRules
{
    /// <summary>
    /// This plugin add some additional functionality to the attribute form of Area Topology centroid features
    /// </summary>
    public class DialogPlugIn : Forms.DialogPlugIn
    {
        /// <summary>
        /// Create and initialize a new instance for this type of dialog plugin
        /// </summary>
        public DialogPlugIn()
        {
            // The labels are synchronised every time the menu is initialised. This lets them
            // follow area topologies that were added or deleted since the form was last opened.
            InitMenu += DialogPlugIn_InitMenu;
        }

        private void DialogPlugIn_InitMenu(object sender, MenuEventArgs e)
        {
            if (Dialog.FeatureClass == null)
                return;

            var fcId = Dialog.FeatureClass.ID;

            CreateOrRemoveAreaSqlLabel(fcId);
        }

        private ICollection<Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology> GetTopologiesForCentroidFc(long fcId)
        {
            List<Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology> topologies = new List<Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology>();
            foreach (var t in Document.Connection.Topologies)
            {
                // The cast below relies on this type check. Only area topologies have a centroid
                // class.
                if (t.Type == TopologyType.Area)
                {
                    var atopo = (Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology)t;
                    if (fcId == atopo.CentroidClass.ID)
                    {
                        topologies.Add(atopo);
                    }
                }
            }

            return topologies;
        }

        private void CreateOrRemoveAreaSqlLabel(long fcId)
        {
            // Forms of other feature class types are left untouched, including any "$AREA_EXACT_"
            // labels they already hold.
            if (Dialog.FeatureClass.Type != FeatureClassType.Centroid)
                return;

            var labelNames = new HashSet<string>(StringComparer.Ordinal);

            // Create required labels
            foreach (var areaTopology in GetTopologiesForCentroidFc(fcId))
            {
                string topologyName = areaTopology.Name;
                // Check if Identifer is Oracle.
                if (Document.Connection.Identifier is ConnectionIdentifier.Oracle)
                {
                    // Convert the topology name to Oracle Identifer format, if the Identifier is the Oracle.
                    topologyName = ConvertToIdentifier(areaTopology.Name);
                }
                // On Oracle, "My Area" becomes "$AREA_EXACT_My_Area". Names are cut at 30
                // characters, so two topologies that share the first 30 characters map to one
                // control name and get only one label.
                string name = string.Format(CultureInfo.InvariantCulture, "$AREA_EXACT_{0}", topologyName);

                // A label that already exists is kept as it is, so its SQL and caption are not
                // rebuilt here.
                if (!Dialog.Controls.Contains(name))
                {
                    var label = new SqlLabel();
                    label.Name = name;
                    // "{FID}" is inserted literally as a placeholder for the fid of the shown
                    // centroid. The query goes from the centroid to its polygon through the
                    // mapping class.
                    label.Sql = string.Format(CultureInfo.InvariantCulture, "select EXACT_AREA from {0} where FID = (select FID_TSUR from {1} where FID_CENTROID = {2})", areaTopology.PolygonClass.Name, areaTopology.CentroidMappingClass.Name, "{FID}");
                    label.Caption = string.Format(CultureInfo.CurrentCulture, Properties.Resources.SqlLabelCaption, areaTopology.Name);
                    Dialog.Controls.Add(label);
                }

                // The name is recorded even when the label already existed, so the removal pass
                // below keeps it.
                labelNames.Add(name);
            }

            // When there are labels that reference topologies that has been deleted, remove those
            var labelsToRemove = new List<string>();
            // Names are collected first and removed afterwards, so Dialog.Controls is not changed
            // while it is being enumerated.
            foreach (var control in Dialog.Controls)
            {
                var label = control as SqlLabel;
                // A label named exactly "$AREA_EXACT_" is never removed.
                if (label != null
                    && label.Name.StartsWith("$AREA_EXACT_", StringComparison.Ordinal)
                    && label.Name.Length > "$AREA_EXACT_".Length
                    && !labelNames.Contains(label.Name))
                {
                    labelsToRemove.Add(label.Name);
                }
            }

            foreach (var controlName in labelsToRemove)
            {
                Dialog.Controls.Remove(controlName);
            }
        }
        
        /// <summary>
        /// Converts the specified string to an identifier.
        /// </summary>
        /// <param name="s">The string to convert.</param>
        /// <returns>An identifier describing the string.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="s"/> is <c>null</c>.</exception>
        [NotNull]
        private string ConvertToIdentifier([NotNull] string s)
        {
            if (s == null)
                throw new ArgumentNullException("s");

            // The capacity matches the 30-character limit applied below.
            System.Text.StringBuilder str = new System.Text.StringBuilder(30);

            // Remove all leading and trailing whitespace:
            s = s.Trim();

            // Convert bad character. 
            foreach (var c in s)
            {
                // Each invalid character becomes '_', and copying stops at 30 characters. Example:
                // "Zone-1 North" becomes "Zone_1_North".
                if (IsValidIdentifierChar(c))
                    str.Append(c);
                else 
                    str.Append("_");
                
                // Truncate if too long:
                if (str.Length == 30)
                    break;
            }
                       
            // If the first character is not valid as a first character of a c# identifier,
            // When add a 'A' in front of identifier
            if (str.Length == 0 || !IsValidIdentifierStartChar(str[0]))
            {
                // When the result is already at 30 characters, the last one is dropped to make
                // room for the prefix, so the result never exceeds 30. An empty or all-whitespace
                // name yields "A", and "1st" yields "A1st".
                if (str.Length == 30)
                    str.Length--;

                str.Insert(0, "A");
            }

            return str.ToString();
        }

        /// <summary>
        /// To determine whetherthe specifier character is a valid identified character or not.
        /// </summary>
        /// <param name="c">Character.</param>
        /// <returns><c>True</c> if character is a letter, decimal digit, connecting or formatting; <c>False</c> otherwise.</returns>        
        private static bool IsValidIdentifierChar(char c)
        {
            // Char.IsLetterOrDigit accepts Unicode letters and digits, so non-ASCII letters are
            // kept too.
            if (!Char.IsLetterOrDigit(c) && c != '_' && c != '$' && c != '#')
                return false;

            return true;
        }

        /// <summary>
        /// To determine whether the specifier character is a valid identified start character or not.
        /// </summary>
        /// <param name="c">Character.</param>
        /// <returns><c>True</c> when character is a letter; <c>False</c> otherwise.</returns>
        private static bool IsValidIdentifierStartChar(char c)
        {
            // A leading digit, '_', '$' or '#' fails this test and causes the "A" prefix.
            if (!Char.IsLetter(c))
                return false;

            return true;
        }
    }
}
