/*
 * Exposes entries of the embedded resource set Autodesk.Gis.Utility.LineStyleList as static string
 * properties. Every property passes its own name as the key to one shared ResourceManager, built
 * on first use and then reused. Each lookup also passes an optional culture override held in a
 * static field. Setting Culture changes the lookup for every later read in the process; leaving it
 * null lets the ResourceManager use the current thread's UI culture. The class keeps no instance
 * state.
 */
namespace Autodesk.Gis.Utility
{
    /// <summary>
    /// DebuggerNonUserCode makes the debugger step over these members by default; none of the
    /// attributes change how strings are looked up.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class LineStyleList
    {

        /// <summary>
        /// Cached manager; null until the ResourceManager property is first read, and never reset
        /// afterwards.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Culture override shared by every getter; null by default, in which case GetString uses
        /// the current thread's UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        /// <summary>
        /// EditorBrowsable Advanced hides the member from default IntelliSense lists; the
        /// constructor does nothing because every member is static.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal LineStyleList()
        {
        }

        /// <summary>
        /// Other code in the assembly can use this to look up keys that have no property here,
        /// through the same cached manager.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // The manager is built on the first read only. There is no lock, so concurrent
                // first reads may each build one; the last assignment is kept, and later reads
                // reuse it.
                if ((resourceMan == null))
                {
                    // The base name must match the embedded resource's name in this assembly. If
                    // it does not, construction still succeeds, but GetString throws
                    // MissingManifestResourceException when no resources can be found.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Autodesk.Gis.Utility.LineStyleList", typeof(LineStyleList).Assembly);
                    // Building into a local first means resourceMan is only ever seen as null or
                    // as a fully constructed manager.
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Culture applies to every property in this class at once, not to a single call.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                // Returns null unless a culture has been set, even though lookups then use the
                // thread's UI culture.
                return resourceCulture;
            }
            // Assigning null restores the default of the thread's UI culture. A culture with no
            // satellite resources falls back through its parent cultures to the neutral resources.
            set
            {
                resourceCulture = value;
            }
        }

        /// <summary>
        /// Each getter passes its own property name as the key. If a property is renamed but its
        /// resource entry is not, the getter returns null, because GetString returns null for a
        /// missing key.
        /// </summary>
        internal static string ACAD_ISO02W100
        {
            get
            {
                return ResourceManager.GetString("ACAD_ISO02W100", resourceCulture);
            }
        }

        internal static string ACAD_ISO03W100
        {
            get
            {
                return ResourceManager.GetString("ACAD_ISO03W100", resourceCulture);
            }
        }

        internal static string ACAD_ISO04W100
        {
            get
            {
                return ResourceManager.GetString("ACAD_ISO04W100", resourceCulture);
            }
        }

        /// <summary>
        /// ACAD_ISO04W100_old reads its own key, separate from ACAD_ISO04W100. The two entries are
        /// stored and changed separately, and neither falls back to the other.
        /// </summary>
        internal static string ACAD_ISO04W100_old
        {
            get
            {
                return ResourceManager.GetString("ACAD_ISO04W100_old", resourceCulture);
            }
        }

        internal static string ACAD_ISO05W100
        {
            get
            {
                return ResourceManager.GetString("ACAD_ISO05W100", resourceCulture);
            }
        }

        internal static string ACAD_ISO05W100_old
        {
            get
            {
                return ResourceManager.GetString("ACAD_ISO05W100_old", resourceCulture);
            }
        }

        internal static string ACAD_ISO06W100
        {
            get
            {
                return ResourceManager.GetString("ACAD_ISO06W100", resourceCulture);
            }
        }

        internal static string ACAD_ISO06W100_old
        {
            get
            {
                return ResourceManager.GetString("ACAD_ISO06W100_old", resourceCulture);
            }
        }

        internal static string ACAD_ISO07W100
        {
            get
            {
                return ResourceManager.GetString("ACAD_ISO07W100", resourceCulture);
            }
        }

        internal static string ACAD_ISO07W100_old
        {
            get
            {
                return ResourceManager.GetString("ACAD_ISO07W100_old", resourceCulture);
            }
        }

        internal static string ACAD_ISO08W100
        {
            get
            {
                return ResourceManager.GetString("ACAD_ISO08W100", resourceCulture);
            }
        }

        internal static string ACAD_ISO09W100
        {
            get
            {
                return ResourceManager.GetString("ACAD_ISO09W100", resourceCulture);
            }
        }

        internal static string ACAD_ISO10W100
        {
            get
            {
                return ResourceManager.GetString("ACAD_ISO10W100", resourceCulture);
            }
        }

        internal static string ACAD_ISO10W100_old
        {
            get
            {
                return ResourceManager.GetString("ACAD_ISO10W100_old", resourceCulture);
            }
        }

        internal static string ACAD_ISO11W100
        {
            get
            {
                return ResourceManager.GetString("ACAD_ISO11W100", resourceCulture);
            }
        }

        internal static string ACAD_ISO11W100_old
        {
            get
            {
                return ResourceManager.GetString("ACAD_ISO11W100_old", resourceCulture);
            }
        }

        internal static string ACAD_ISO12W100
        {
            get
            {
                return ResourceManager.GetString("ACAD_ISO12W100", resourceCulture);
            }
        }

        internal static string ACAD_ISO12W100_old
        {
            get
            {
                return ResourceManager.GetString("ACAD_ISO12W100_old", resourceCulture);
            }
        }

        internal static string ACAD_ISO13W100
        {
            get
            {
                return ResourceManager.GetString("ACAD_ISO13W100", resourceCulture);
            }
        }

        internal static string ACAD_ISO13W100_old
        {
            get
            {
                return ResourceManager.GetString("ACAD_ISO13W100_old", resourceCulture);
            }
        }

        internal static string ACAD_ISO14W100
        {
            get
            {
                return ResourceManager.GetString("ACAD_ISO14W100", resourceCulture);
            }
        }

        internal static string ACAD_ISO14W100_old
        {
            get
            {
                return ResourceManager.GetString("ACAD_ISO14W100_old", resourceCulture);
            }
        }

        internal static string ACAD_ISO15W100
        {
            get
            {
                return ResourceManager.GetString("ACAD_ISO15W100", resourceCulture);
            }
        }

        internal static string ACAD_ISO15W100_old
        {
            get
            {
                return ResourceManager.GetString("ACAD_ISO15W100_old", resourceCulture);
            }
        }

        /// <summary>
        /// ResourceManager matches keys case-sensitively by default, so the casing of this name
        /// must match the resource entry exactly.
        /// </summary>
        internal static string BATTING
        {
            get
            {
                return ResourceManager.GetString("BATTING", resourceCulture);
            }
        }

        internal static string BORDER
        {
            get
            {
                return ResourceManager.GetString("BORDER", resourceCulture);
            }
        }

        internal static string BORDER_old
        {
            get
            {
                return ResourceManager.GetString("BORDER_old", resourceCulture);
            }
        }

        internal static string BORDER2
        {
            get
            {
                return ResourceManager.GetString("BORDER2", resourceCulture);
            }
        }

        internal static string BORDER2_old
        {
            get
            {
                return ResourceManager.GetString("BORDER2_old", resourceCulture);
            }
        }

        internal static string BORDERX2
        {
            get
            {
                return ResourceManager.GetString("BORDERX2", resourceCulture);
            }
        }

        internal static string BORDERX2_old
        {
            get
            {
                return ResourceManager.GetString("BORDERX2_old", resourceCulture);
            }
        }

        /// <summary>
        /// CENTER, CENTER2 and CENTERX2 are three separate keys. The suffix is part of the key, and
        /// each getter reads only its own entry.
        /// </summary>
        internal static string CENTER
        {
            get
            {
                return ResourceManager.GetString("CENTER", resourceCulture);
            }
        }

        internal static string CENTER2
        {
            get
            {
                return ResourceManager.GetString("CENTER2", resourceCulture);
            }
        }

        internal static string CENTERX2
        {
            get
            {
                return ResourceManager.GetString("CENTERX2", resourceCulture);
            }
        }

        internal static string DASH
        {
            get
            {
                return ResourceManager.GetString("DASH", resourceCulture);
            }
        }

        internal static string DASHDOT
        {
            get
            {
                return ResourceManager.GetString("DASHDOT", resourceCulture);
            }
        }

        internal static string DASHDOT_old
        {
            get
            {
                return ResourceManager.GetString("DASHDOT_old", resourceCulture);
            }
        }

        internal static string DASHDOT2
        {
            get
            {
                return ResourceManager.GetString("DASHDOT2", resourceCulture);
            }
        }

        internal static string DASHDOT3
        {
            get
            {
                return ResourceManager.GetString("DASHDOT3", resourceCulture);
            }
        }

        internal static string DASHDOTDOT
        {
            get
            {
                return ResourceManager.GetString("DASHDOTDOT", resourceCulture);
            }
        }

        internal static string DASHDOTX2
        {
            get
            {
                return ResourceManager.GetString("DASHDOTX2", resourceCulture);
            }
        }

        /// <summary>
        /// DASHED is a separate key from DASH; no prefix matching takes place, so each name must
        /// exist exactly as written.
        /// </summary>
        internal static string DASHED
        {
            get
            {
                return ResourceManager.GetString("DASHED", resourceCulture);
            }
        }

        internal static string DASHED2
        {
            get
            {
                return ResourceManager.GetString("DASHED2", resourceCulture);
            }
        }

        internal static string DASHEDX2
        {
            get
            {
                return ResourceManager.GetString("DASHEDX2", resourceCulture);
            }
        }

        internal static string DIVIDE
        {
            get
            {
                return ResourceManager.GetString("DIVIDE", resourceCulture);
            }
        }

        internal static string DIVIDE_old
        {
            get
            {
                return ResourceManager.GetString("DIVIDE_old", resourceCulture);
            }
        }

        internal static string DIVIDE2
        {
            get
            {
                return ResourceManager.GetString("DIVIDE2", resourceCulture);
            }
        }

        internal static string DIVIDE2_old
        {
            get
            {
                return ResourceManager.GetString("DIVIDE2_old", resourceCulture);
            }
        }

        internal static string DIVIDEX2
        {
            get
            {
                return ResourceManager.GetString("DIVIDEX2", resourceCulture);
            }
        }

        /// <summary>
        /// Each read calls GetString again and nothing is cached here, so a change to Culture takes
        /// effect on the next read.
        /// </summary>
        internal static string DOT
        {
            get
            {
                return ResourceManager.GetString("DOT", resourceCulture);
            }
        }

        internal static string DOT_old
        {
            get
            {
                return ResourceManager.GetString("DOT_old", resourceCulture);
            }
        }

        internal static string DOT2
        {
            get
            {
                return ResourceManager.GetString("DOT2", resourceCulture);
            }
        }

        internal static string DOT2_old
        {
            get
            {
                return ResourceManager.GetString("DOT2_old", resourceCulture);
            }
        }

        internal static string DOT3
        {
            get
            {
                return ResourceManager.GetString("DOT3", resourceCulture);
            }
        }

        internal static string DOT3_old
        {
            get
            {
                return ResourceManager.GetString("DOT3_old", resourceCulture);
            }
        }

        internal static string DOTX2
        {
            get
            {
                return ResourceManager.GetString("DOTX2", resourceCulture);
            }
        }

        internal static string DOTX2_old
        {
            get
            {
                return ResourceManager.GetString("DOTX2_old", resourceCulture);
            }
        }

        internal static string FENCELINE1
        {
            get
            {
                return ResourceManager.GetString("FENCELINE1", resourceCulture);
            }
        }

        internal static string FENCELINE2
        {
            get
            {
                return ResourceManager.GetString("FENCELINE2", resourceCulture);
            }
        }

        internal static string GAS_LINE
        {
            get
            {
                return ResourceManager.GetString("GAS_LINE", resourceCulture);
            }
        }

        internal static string HIDDEN
        {
            get
            {
                return ResourceManager.GetString("HIDDEN", resourceCulture);
            }
        }

        internal static string HIDDEN2
        {
            get
            {
                return ResourceManager.GetString("HIDDEN2", resourceCulture);
            }
        }

        internal static string HIDDENX2
        {
            get
            {
                return ResourceManager.GetString("HIDDENX2", resourceCulture);
            }
        }

        internal static string HOT_WATER_SUPPLY
        {
            get
            {
                return ResourceManager.GetString("HOT_WATER_SUPPLY", resourceCulture);
            }
        }

        /// <summary>
        /// The numbered keys run from LINE03 to LINE25 with two digits each, and each getter reads
        /// only its own key.
        /// </summary>
        internal static string LINE03
        {
            get
            {
                return ResourceManager.GetString("LINE03", resourceCulture);
            }
        }

        internal static string LINE04
        {
            get
            {
                return ResourceManager.GetString("LINE04", resourceCulture);
            }
        }

        internal static string LINE05
        {
            get
            {
                return ResourceManager.GetString("LINE05", resourceCulture);
            }
        }

        internal static string LINE06
        {
            get
            {
                return ResourceManager.GetString("LINE06", resourceCulture);
            }
        }

        internal static string LINE07
        {
            get
            {
                return ResourceManager.GetString("LINE07", resourceCulture);
            }
        }

        internal static string LINE08
        {
            get
            {
                return ResourceManager.GetString("LINE08", resourceCulture);
            }
        }

        internal static string LINE09
        {
            get
            {
                return ResourceManager.GetString("LINE09", resourceCulture);
            }
        }

        internal static string LINE10
        {
            get
            {
                return ResourceManager.GetString("LINE10", resourceCulture);
            }
        }

        internal static string LINE11
        {
            get
            {
                return ResourceManager.GetString("LINE11", resourceCulture);
            }
        }

        internal static string LINE12
        {
            get
            {
                return ResourceManager.GetString("LINE12", resourceCulture);
            }
        }

        internal static string LINE13
        {
            get
            {
                return ResourceManager.GetString("LINE13", resourceCulture);
            }
        }

        internal static string LINE14
        {
            get
            {
                return ResourceManager.GetString("LINE14", resourceCulture);
            }
        }

        internal static string LINE15
        {
            get
            {
                return ResourceManager.GetString("LINE15", resourceCulture);
            }
        }

        internal static string LINE16
        {
            get
            {
                return ResourceManager.GetString("LINE16", resourceCulture);
            }
        }

        internal static string LINE17
        {
            get
            {
                return ResourceManager.GetString("LINE17", resourceCulture);
            }
        }

        internal static string LINE18
        {
            get
            {
                return ResourceManager.GetString("LINE18", resourceCulture);
            }
        }

        internal static string LINE19
        {
            get
            {
                return ResourceManager.GetString("LINE19", resourceCulture);
            }
        }

        internal static string LINE20
        {
            get
            {
                return ResourceManager.GetString("LINE20", resourceCulture);
            }
        }

        internal static string LINE21
        {
            get
            {
                return ResourceManager.GetString("LINE21", resourceCulture);
            }
        }

        internal static string LINE22
        {
            get
            {
                return ResourceManager.GetString("LINE22", resourceCulture);
            }
        }

        internal static string LINE23
        {
            get
            {
                return ResourceManager.GetString("LINE23", resourceCulture);
            }
        }

        internal static string LINE24
        {
            get
            {
                return ResourceManager.GetString("LINE24", resourceCulture);
            }
        }

        internal static string LINE25
        {
            get
            {
                return ResourceManager.GetString("LINE25", resourceCulture);
            }
        }

        internal static string PHANTOM
        {
            get
            {
                return ResourceManager.GetString("PHANTOM", resourceCulture);
            }
        }

        internal static string PHANTOM2
        {
            get
            {
                return ResourceManager.GetString("PHANTOM2", resourceCulture);
            }
        }

        internal static string PHANTOMX2
        {
            get
            {
                return ResourceManager.GetString("PHANTOMX2", resourceCulture);
            }
        }

        internal static string RAIL
        {
            get
            {
                return ResourceManager.GetString("RAIL", resourceCulture);
            }
        }

        /// <summary>
        /// Like every getter here, SOLID returns null if its entry is missing from both the chosen
        /// culture and the neutral resources.
        /// </summary>
        internal static string SOLID
        {
            get
            {
                return ResourceManager.GetString("SOLID", resourceCulture);
            }
        }

        internal static string TRACKS
        {
            get
            {
                return ResourceManager.GetString("TRACKS", resourceCulture);
            }
        }

        internal static string ZIGZAG
        {
            get
            {
                // Reading any getter first in a process, this one included, also creates the
                // shared ResourceManager.
                return ResourceManager.GetString("ZIGZAG", resourceCulture);
            }
        }
    }
}
