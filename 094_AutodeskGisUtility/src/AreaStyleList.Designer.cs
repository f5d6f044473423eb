namespace Autodesk.Gis.Utility {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class AreaStyleList {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AreaStyleList() {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Autodesk.Gis.Utility.AreaStyleList", typeof(AreaStyleList).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string ACAD_ISO02W100 {
            get {
                return ResourceManager.GetString("ACAD_ISO02W100", resourceCulture);
            }
        }

        internal static string ACAD_ISO03W100 {
            get {
                return ResourceManager.GetString("ACAD_ISO03W100", resourceCulture);
            }
        }

        internal static string ACAD_ISO04W100 {
            get {
                return ResourceManager.GetString("ACAD_ISO04W100", resourceCulture);
            }
        }

        internal static string ACAD_ISO05W100 {
            get {
                return ResourceManager.GetString("ACAD_ISO05W100", resourceCulture);
            }
        }

        internal static string ACAD_ISO06W100 {
            get {
                return ResourceManager.GetString("ACAD_ISO06W100", resourceCulture);
            }
        }

        internal static string ACAD_ISO07W100 {
            get {
                return ResourceManager.GetString("ACAD_ISO07W100", resourceCulture);
            }
        }

        internal static string ACAD_ISO08W100 {
            get {
                return ResourceManager.GetString("ACAD_ISO08W100", resourceCulture);
            }
        }

        internal static string ACAD_ISO09W100 {
            get {
                return ResourceManager.GetString("ACAD_ISO09W100", resourceCulture);
            }
        }

        internal static string ACAD_ISO10W100 {
            get {
                return ResourceManager.GetString("ACAD_ISO10W100", resourceCulture);
            }
        }

        internal static string ACAD_ISO11W100 {
            get {
                return ResourceManager.GetString("ACAD_ISO11W100", resourceCulture);
            }
        }

        internal static string ACAD_ISO12W100 {
            get {
                return ResourceManager.GetString("ACAD_ISO12W100", resourceCulture);
            }
        }

        internal static string ACAD_ISO13W100 {
            get {
                return ResourceManager.GetString("ACAD_ISO13W100", resourceCulture);
            }
        }

        internal static string ACAD_ISO14W100 {
            get {
                return ResourceManager.GetString("ACAD_ISO14W100", resourceCulture);
            }
        }

        internal static string ACAD_ISO15W100 {
            get {
                return ResourceManager.GetString("ACAD_ISO15W100", resourceCulture);
            }
        }

        internal static string ANGLE {
            get {
                return ResourceManager.GetString("ANGLE", resourceCulture);
            }
        }

        internal static string ANSI31 {
            get {
                return ResourceManager.GetString("ANSI31", resourceCulture);
            }
        }

        internal static string ANSI32 {
            get {
                return ResourceManager.GetString("ANSI32", resourceCulture);
            }
        }

        internal static string ANSI33 {
            get {
                return ResourceManager.GetString("ANSI33", resourceCulture);
            }
        }

        internal static string ANSI34 {
            get {
                return ResourceManager.GetString("ANSI34", resourceCulture);
            }
        }

        internal static string ANSI35 {
            get {
                return ResourceManager.GetString("ANSI35", resourceCulture);
            }
        }

        internal static string ANSI36 {
            get {
                return ResourceManager.GetString("ANSI36", resourceCulture);
            }
        }

        internal static string ANSI37 {
            get {
                return ResourceManager.GetString("ANSI37", resourceCulture);
            }
        }

        internal static string ANSI38 {
            get {
                return ResourceManager.GetString("ANSI38", resourceCulture);
            }
        }

        internal static string AR_B816 {
            get {
                return ResourceManager.GetString("AR_B816", resourceCulture);
            }
        }

        internal static string AR_B816C {
            get {
                return ResourceManager.GetString("AR_B816C", resourceCulture);
            }
        }

        internal static string AR_B88 {
            get {
                return ResourceManager.GetString("AR_B88", resourceCulture);
            }
        }

        internal static string AR_BRELM {
            get {
                return ResourceManager.GetString("AR_BRELM", resourceCulture);
            }
        }

        internal static string AR_BRSTD {
            get {
                return ResourceManager.GetString("AR_BRSTD", resourceCulture);
            }
        }

        internal static string AR_CONC {
            get {
                return ResourceManager.GetString("AR_CONC", resourceCulture);
            }
        }

        internal static string AR_HBONE {
            get {
                return ResourceManager.GetString("AR_HBONE", resourceCulture);
            }
        }

        internal static string AR_PARQ1 {
            get {
                return ResourceManager.GetString("AR_PARQ1", resourceCulture);
            }
        }

        internal static string AR_RROOF {
            get {
                return ResourceManager.GetString("AR_RROOF", resourceCulture);
            }
        }

        internal static string AR_RROOF_90 {
            get {
                return ResourceManager.GetString("AR_RROOF_90", resourceCulture);
            }
        }

        internal static string AR_RSHKE {
            get {
                return ResourceManager.GetString("AR_RSHKE", resourceCulture);
            }
        }

        internal static string AR_RSHKE_180 {
            get {
                return ResourceManager.GetString("AR_RSHKE_180", resourceCulture);
            }
        }

        internal static string AR_RSHKE_270 {
            get {
                return ResourceManager.GetString("AR_RSHKE_270", resourceCulture);
            }
        }

        internal static string AR_RSHKE_90 {
            get {
                return ResourceManager.GetString("AR_RSHKE_90", resourceCulture);
            }
        }

        internal static string AR_SAND {
            get {
                return ResourceManager.GetString("AR_SAND", resourceCulture);
            }
        }

        internal static string BOX {
            get {
                return ResourceManager.GetString("BOX", resourceCulture);
            }
        }

        internal static string BRASS {
            get {
                return ResourceManager.GetString("BRASS", resourceCulture);
            }
        }

        internal static string BRICK {
            get {
                return ResourceManager.GetString("BRICK", resourceCulture);
            }
        }

        internal static string BRSTONE {
            get {
                return ResourceManager.GetString("BRSTONE", resourceCulture);
            }
        }

        internal static string CLAY {
            get {
                return ResourceManager.GetString("CLAY", resourceCulture);
            }
        }

        internal static string CORK {
            get {
                return ResourceManager.GetString("CORK", resourceCulture);
            }
        }

        internal static string CROSS {
            get {
                return ResourceManager.GetString("CROSS", resourceCulture);
            }
        }

        internal static string DASH {
            get {
                return ResourceManager.GetString("DASH", resourceCulture);
            }
        }

        internal static string DOLMIT {
            get {
                return ResourceManager.GetString("DOLMIT", resourceCulture);
            }
        }

        internal static string DOTS {
            get {
                return ResourceManager.GetString("DOTS", resourceCulture);
            }
        }

        internal static string EARTH {
            get {
                return ResourceManager.GetString("EARTH", resourceCulture);
            }
        }

        internal static string ESCHER {
            get {
                return ResourceManager.GetString("ESCHER", resourceCulture);
            }
        }

        internal static string FLEX {
            get {
                return ResourceManager.GetString("FLEX", resourceCulture);
            }
        }

        internal static string GOST_GLASS {
            get {
                return ResourceManager.GetString("GOST_GLASS", resourceCulture);
            }
        }

        internal static string GOST_GROUND {
            get {
                return ResourceManager.GetString("GOST_GROUND", resourceCulture);
            }
        }

        internal static string GOST_WOOD {
            get {
                return ResourceManager.GetString("GOST_WOOD", resourceCulture);
            }
        }

        internal static string GRASS {
            get {
                return ResourceManager.GetString("GRASS", resourceCulture);
            }
        }

        internal static string GRATE {
            get {
                return ResourceManager.GetString("GRATE", resourceCulture);
            }
        }

        internal static string GRAVEL {
            get {
                return ResourceManager.GetString("GRAVEL", resourceCulture);
            }
        }

        internal static string HEX {
            get {
                return ResourceManager.GetString("HEX", resourceCulture);
            }
        }

        internal static string HONEY {
            get {
                return ResourceManager.GetString("HONEY", resourceCulture);
            }
        }

        internal static string HOUND {
            get {
                return ResourceManager.GetString("HOUND", resourceCulture);
            }
        }

        internal static string INSUL {
            get {
                return ResourceManager.GetString("INSUL", resourceCulture);
            }
        }

        internal static string LINE {
            get {
                return ResourceManager.GetString("LINE", resourceCulture);
            }
        }

        internal static string LINE_135 {
            get {
                return ResourceManager.GetString("LINE_135", resourceCulture);
            }
        }

        internal static string LINE_45 {
            get {
                return ResourceManager.GetString("LINE_45", resourceCulture);
            }
        }

        internal static string LINE_90 {
            get {
                return ResourceManager.GetString("LINE_90", resourceCulture);
            }
        }

        internal static string MUDST {
            get {
                return ResourceManager.GetString("MUDST", resourceCulture);
            }
        }

        internal static string NET {
            get {
                return ResourceManager.GetString("NET", resourceCulture);
            }
        }

        internal static string NET_45 {
            get {
                return ResourceManager.GetString("NET_45", resourceCulture);
            }
        }

        internal static string NET3 {
            get {
                return ResourceManager.GetString("NET3", resourceCulture);
            }
        }

        internal static string PLAST {
            get {
                return ResourceManager.GetString("PLAST", resourceCulture);
            }
        }

        internal static string PLASTI {
            get {
                return ResourceManager.GetString("PLASTI", resourceCulture);
            }
        }

        internal static string SACNCR {
            get {
                return ResourceManager.GetString("SACNCR", resourceCulture);
            }
        }

        internal static string SHAPEFILL12 {
            get {
                return ResourceManager.GetString("SHAPEFILL12", resourceCulture);
            }
        }

        internal static string SHAPEFILL13 {
            get {
                return ResourceManager.GetString("SHAPEFILL13", resourceCulture);
            }
        }

        internal static string SHAPEFILL14 {
            get {
                return ResourceManager.GetString("SHAPEFILL14", resourceCulture);
            }
        }

        internal static string SHAPEFILL15 {
            get {
                return ResourceManager.GetString("SHAPEFILL15", resourceCulture);
            }
        }

        internal static string SHAPEFILL16 {
            get {
                return ResourceManager.GetString("SHAPEFILL16", resourceCulture);
            }
        }

        internal static string SHAPEFILL17 {
            get {
                return ResourceManager.GetString("SHAPEFILL17", resourceCulture);
            }
        }

        internal static string SHAPEFILL18 {
            get {
                return ResourceManager.GetString("SHAPEFILL18", resourceCulture);
            }
        }

        internal static string SHAPEFILL19 {
            get {
                return ResourceManager.GetString("SHAPEFILL19", resourceCulture);
            }
        }

        internal static string SHAPEFILL20 {
            get {
                return ResourceManager.GetString("SHAPEFILL20", resourceCulture);
            }
        }

        internal static string SHAPEFILL21 {
            get {
                return ResourceManager.GetString("SHAPEFILL21", resourceCulture);
            }
        }

        internal static string SHAPEFILL22 {
            get {
                return ResourceManager.GetString("SHAPEFILL22", resourceCulture);
            }
        }

        internal static string SHAPEFILL23 {
            get {
                return ResourceManager.GetString("SHAPEFILL23", resourceCulture);
            }
        }

        internal static string SHAPEFILL24 {
            get {
                return ResourceManager.GetString("SHAPEFILL24", resourceCulture);
            }
        }

        internal static string SHAPEFILL25 {
            get {
                return ResourceManager.GetString("SHAPEFILL25", resourceCulture);
            }
        }

        internal static string SHAPEFILL26 {
            get {
                return ResourceManager.GetString("SHAPEFILL26", resourceCulture);
            }
        }

        internal static string SHAPEFILL27 {
            get {
                return ResourceManager.GetString("SHAPEFILL27", resourceCulture);
            }
        }

        internal static string SHAPEFILL28 {
            get {
                return ResourceManager.GetString("SHAPEFILL28", resourceCulture);
            }
        }

        internal static string SHAPEFILL29 {
            get {
                return ResourceManager.GetString("SHAPEFILL29", resourceCulture);
            }
        }

        internal static string SHAPEFILL30 {
            get {
                return ResourceManager.GetString("SHAPEFILL30", resourceCulture);
            }
        }

        internal static string SHAPEFILL31 {
            get {
                return ResourceManager.GetString("SHAPEFILL31", resourceCulture);
            }
        }

        internal static string SHAPEFILL32 {
            get {
                return ResourceManager.GetString("SHAPEFILL32", resourceCulture);
            }
        }

        internal static string SHAPEFILL33 {
            get {
                return ResourceManager.GetString("SHAPEFILL33", resourceCulture);
            }
        }

        internal static string SHAPEFILL34 {
            get {
                return ResourceManager.GetString("SHAPEFILL34", resourceCulture);
            }
        }

        internal static string SHAPEFILL35 {
            get {
                return ResourceManager.GetString("SHAPEFILL35", resourceCulture);
            }
        }

        internal static string SHAPEFILL36 {
            get {
                return ResourceManager.GetString("SHAPEFILL36", resourceCulture);
            }
        }

        internal static string SHAPEFILL37 {
            get {
                return ResourceManager.GetString("SHAPEFILL37", resourceCulture);
            }
        }

        internal static string SHAPEFILL38 {
            get {
                return ResourceManager.GetString("SHAPEFILL38", resourceCulture);
            }
        }

        internal static string SHAPEFILL39 {
            get {
                return ResourceManager.GetString("SHAPEFILL39", resourceCulture);
            }
        }

        internal static string SHAPEFILL40 {
            get {
                return ResourceManager.GetString("SHAPEFILL40", resourceCulture);
            }
        }

        internal static string SHAPEFILL41 {
            get {
                return ResourceManager.GetString("SHAPEFILL41", resourceCulture);
            }
        }

        internal static string SHAPEFILL42 {
            get {
                return ResourceManager.GetString("SHAPEFILL42", resourceCulture);
            }
        }

        internal static string SHAPEFILL43 {
            get {
                return ResourceManager.GetString("SHAPEFILL43", resourceCulture);
            }
        }

        internal static string SHAPEFILL44 {
            get {
                return ResourceManager.GetString("SHAPEFILL44", resourceCulture);
            }
        }

        internal static string SHAPEFILL45 {
            get {
                return ResourceManager.GetString("SHAPEFILL45", resourceCulture);
            }
        }

        internal static string SHAPEFILL46 {
            get {
                return ResourceManager.GetString("SHAPEFILL46", resourceCulture);
            }
        }

        internal static string SHAPEFILL47 {
            get {
                return ResourceManager.GetString("SHAPEFILL47", resourceCulture);
            }
        }

        internal static string SHAPEFILL48 {
            get {
                return ResourceManager.GetString("SHAPEFILL48", resourceCulture);
            }
        }

        internal static string SHAPEFILL49 {
            get {
                return ResourceManager.GetString("SHAPEFILL49", resourceCulture);
            }
        }

        internal static string SHAPEFILL50 {
            get {
                return ResourceManager.GetString("SHAPEFILL50", resourceCulture);
            }
        }

        internal static string SHAPEFILL51 {
            get {
                return ResourceManager.GetString("SHAPEFILL51", resourceCulture);
            }
        }

        internal static string SHAPEFILL52 {
            get {
                return ResourceManager.GetString("SHAPEFILL52", resourceCulture);
            }
        }

        internal static string SHAPEFILL53 {
            get {
                return ResourceManager.GetString("SHAPEFILL53", resourceCulture);
            }
        }

        internal static string SHAPEFILL54 {
            get {
                return ResourceManager.GetString("SHAPEFILL54", resourceCulture);
            }
        }

        internal static string SHAPEFILL55 {
            get {
                return ResourceManager.GetString("SHAPEFILL55", resourceCulture);
            }
        }

        internal static string SHAPEFILL56 {
            get {
                return ResourceManager.GetString("SHAPEFILL56", resourceCulture);
            }
        }

        internal static string SHAPEFILL57 {
            get {
                return ResourceManager.GetString("SHAPEFILL57", resourceCulture);
            }
        }

        internal static string SHAPEFILL58 {
            get {
                return ResourceManager.GetString("SHAPEFILL58", resourceCulture);
            }
        }

        internal static string SHAPEFILL59 {
            get {
                return ResourceManager.GetString("SHAPEFILL59", resourceCulture);
            }
        }

        internal static string SHAPEFILL60 {
            get {
                return ResourceManager.GetString("SHAPEFILL60", resourceCulture);
            }
        }

        internal static string SHAPEFILL61 {
            get {
                return ResourceManager.GetString("SHAPEFILL61", resourceCulture);
            }
        }

        internal static string SHAPEFILL62 {
            get {
                return ResourceManager.GetString("SHAPEFILL62", resourceCulture);
            }
        }

        internal static string SHAPEFILL63 {
            get {
                return ResourceManager.GetString("SHAPEFILL63", resourceCulture);
            }
        }

        internal static string SHAPEFILL64 {
            get {
                return ResourceManager.GetString("SHAPEFILL64", resourceCulture);
            }
        }

        internal static string SHAPEFILL65 {
            get {
                return ResourceManager.GetString("SHAPEFILL65", resourceCulture);
            }
        }

        internal static string SHAPEFILL66 {
            get {
                return ResourceManager.GetString("SHAPEFILL66", resourceCulture);
            }
        }

        internal static string SHAPEFILL67 {
            get {
                return ResourceManager.GetString("SHAPEFILL67", resourceCulture);
            }
        }

        internal static string SHAPEFILL68 {
            get {
                return ResourceManager.GetString("SHAPEFILL68", resourceCulture);
            }
        }

        internal static string SHAPEFILL69 {
            get {
                return ResourceManager.GetString("SHAPEFILL69", resourceCulture);
            }
        }

        internal static string SHAPEFILL70 {
            get {
                return ResourceManager.GetString("SHAPEFILL70", resourceCulture);
            }
        }

        internal static string SHAPEFILL71 {
            get {
                return ResourceManager.GetString("SHAPEFILL71", resourceCulture);
            }
        }

        internal static string SOLID {
            get {
                return ResourceManager.GetString("SOLID", resourceCulture);
            }
        }

        internal static string SQUARE {
            get {
                return ResourceManager.GetString("SQUARE", resourceCulture);
            }
        }

        internal static string STARS {
            get {
                return ResourceManager.GetString("STARS", resourceCulture);
            }
        }

        internal static string STEEL {
            get {
                return ResourceManager.GetString("STEEL", resourceCulture);
            }
        }

        internal static string SWAMP {
            get {
                return ResourceManager.GetString("SWAMP", resourceCulture);
            }
        }

        internal static string TRANS {
            get {
                return ResourceManager.GetString("TRANS", resourceCulture);
            }
        }

        internal static string TRIANG {
            get {
                return ResourceManager.GetString("TRIANG", resourceCulture);
            }
        }

        internal static string ZIGZAG {
            get {
                return ResourceManager.GetString("ZIGZAG", resourceCulture);
            }
        }
    }
}
