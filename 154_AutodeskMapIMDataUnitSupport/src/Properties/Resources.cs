/*
 * Exposes localized display strings for units of measure, and for the quantity kinds they belong
 * to, from the embedded resource set named Autodesk.Map.IM.Data.UnitSupport.Properties.Resources.
 * Every string property goes through one shared ResourceManager, created lazily, and passes the
 * shared culture override. A value assigned to Culture therefore changes what all later reads
 * return, on every thread. Most units appear as a pair of keys, a full name and a ShortCut
 * abbreviation, while quantity kinds such as Length or Area have a single key. The nested KeyNames
 * class repeats each key as a constant string, so code can name a resource without looking it up.
 */
using Autodesk.Map.IM.Data.UnitSupport.Properties;
using JetBrains.Annotations;
namespace Autodesk.Map.IM.Data.UnitSupport.Properties
{
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Autodesk.Map.IM.ResXFileCodeGenerator.IMResXFileCodeGenerator", "1.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources
    {
        /// <summary>
        /// The manager cached for every property below. It stays null until the first read of
        /// ResourceManager, and the first read of any string property triggers that read. Nothing
        /// in this class sets it back to null afterwards.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// The culture override passed to every GetString call. While it is null, the
        /// ResourceManager uses the calling thread's CurrentUICulture. Because the field is static,
        /// one assignment changes lookups on all threads, not only on the thread that made it.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        /// <summary>
        /// The class keeps all its fields and properties static and has no instance state, so the
        /// constructor does nothing. The suppression attribute only silences the analyzer rule
        /// about private code that is never called.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [NotNull]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            // Creation is lazy and takes no lock, so two threads reading at the same moment can
            // each build a manager. The later assignment wins, and both instances were built from
            // the same base name and assembly, so they look up the same strings.
            get
            {
                // A null test is the only guard, so the manager is created on first use instead of
                // when the type loads. Code that never reads a string never opens the resources.
                if ((resourceMan == null))
                {
                    // The base name must equal the manifest name of the embedded .resources file.
                    // If the namespace or the .resx file is renamed without changing this literal,
                    // the first string lookup throws MissingManifestResourceException. Passing
                    // this type's assembly makes satellite assemblies for other cultures be
                    // searched relative to it.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Autodesk.Map.IM.Data.UnitSupport.Properties.Resources", typeof(Resources).Assembly);
                    // The manager is built in a local first and then stored with a single
                    // reference write. Another thread reading resourceMan therefore sees either
                    // null or a fully constructed manager, never one still being set up.
                    resourceMan = temp;
                }
                // Later calls return the same cached instance. That instance keeps the per-culture
                // resource sets it has already loaded, so repeated property reads do not reload
                // satellite resources.
                return resourceMan;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [NotNull]
        internal static global::System.Globalization.CultureInfo Culture
        {
            // Returns the override exactly as stored, which is null until something assigns it. A
            // null here means lookups follow the thread's CurrentUICulture instead of one fixed
            // culture.
            get
            {
                return resourceCulture;
            }
            // Takes effect on the next property read, because every getter passes resourceCulture
            // at call time and this class keeps no copies of the strings. Assigning null restores
            // the thread-culture behaviour. Example: after Culture is set to de-DE, Meter is
            // searched in de-DE, then de, then the neutral resources.
            set
            {
                // No validation or change notification happens here. Strings that callers have
                // already read stay in the old language until they read the property again.
                resourceCulture = value;
            }
        }
        /// <summary>
        /// The full display name for the key Acre. Its abbreviation is read separately through
        /// AcreShortCut. The getter keeps no copy, so each read asks the ResourceManager again and
        /// reflects whatever Culture is current at that moment.
        /// </summary>
        [NotNull]
        internal static string Acre
        {
            // The getter reads the ResourceManager property before anything else, so the first
            // access to any string in the class is the one that creates the shared manager.
            get
            {
                // Trace: Culture is null and the thread's UI culture is fr-CA. GetString looks for
                // Acre in the fr-CA satellite, then in fr, then in the neutral resources of this
                // assembly, and returns the first match it finds.
                return ResourceManager.GetString("Acre", resourceCulture);
            }
        }
        /// <summary>
        /// The key is one compound word, AcreFoot. It is a separate resource from Acre and from
        /// Foot, so its wording is set on its own and is not built from the two shorter names.
        /// </summary>
        [NotNull]
        internal static string AcreFoot
        {
            get
            {
                return ResourceManager.GetString("AcreFoot", resourceCulture);
            }
        }
        /// <summary>
        /// This abbreviation key is the full-name key plus the literal suffix ShortCut, so AcreFoot
        /// pairs with AcreFootShortCut. Most unit pairs in this class follow that rule, with the
        /// exceptions noted further down.
        /// </summary>
        [NotNull]
        internal static string AcreFootShortCut
        {
            get
            {
                return ResourceManager.GetString("AcreFootShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// Sits after AcreFootShortCut because entries are placed by key text, and AcreFoot sorts
        /// before AcreShortCut. Lookups use only the key string, so where a property sits in the
        /// class has no effect on what it returns.
        /// </summary>
        [NotNull]
        internal static string AcreShortCut
        {
            get
            {
                return ResourceManager.GetString("AcreShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The base current unit. The prefixed forms KiloAmpere and MilliAmpere each have their own
        /// full-name and ShortCut keys. No key in this class is assembled at run time from a prefix
        /// and a base name.
        /// </summary>
        [NotNull]
        internal static string Ampere
        {
            get
            {
                return ResourceManager.GetString("Ampere", resourceCulture);
            }
        }
        /// <summary>
        /// The charge unit based on the hour is a separate key, not Ampere combined with Hour. Its
        /// translation and abbreviation are therefore set independently of both.
        /// </summary>
        [NotNull]
        internal static string AmpereHour
        {
            get
            {
                return ResourceManager.GetString("AmpereHour", resourceCulture);
            }
        }
        /// <summary>
        /// Like every ShortCut property, it returns only the text the resource set holds for that
        /// key. No number, spacing or formatting is added by this class.
        /// </summary>
        [NotNull]
        internal static string AmpereHourShortCut {
            get {
                return ResourceManager.GetString("AmpereHourShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// Referring to this key through the property or through KeyNames.AmpereShortCut lets the
        /// compiler catch a renamed key. A string literal passed to GetString would not be caught.
        /// </summary>
        [NotNull]
        internal static string AmpereShortCut
        {
            get
            {
                return ResourceManager.GetString("AmpereShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// A quantity-kind key with no ShortCut partner. It names the dimension; the angle units
        /// themselves are the Degree, Gon and Radian keys, each split by direction of rotation.
        /// </summary>
        [NotNull]
        internal static string Angle
        {
            // The quantity-kind getters work the same way as the unit getters. The only difference
            // is that no abbreviation key accompanies them.
            get
            {
                return ResourceManager.GetString("Angle", resourceCulture);
            }
        }
        /// <summary>
        /// The key is spelled Angstroem, with oe in place of the ring letter. The ResourceManager
        /// matches key text exactly, so the .resx entry must use this same ASCII spelling or the
        /// lookup finds nothing.
        /// </summary>
        [NotNull]
        internal static string Angstroem
        {
            get
            {
                return ResourceManager.GetString("Angstroem", resourceCulture);
            }
        }
        /// <summary>
        /// The abbreviation is stored as a resource of its own, so the symbol shown can vary by
        /// culture like any other string.
        /// </summary>
        [NotNull]
        internal static string AngstroemShortCut
        {
            get
            {
                return ResourceManager.GetString("AngstroemShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// Are, like Hectare, has no ShortCut key in this class, so there is no abbreviation
        /// property to pair with this full name.
        /// </summary>
        [NotNull]
        internal static string Are
        {
            get
            {
                return ResourceManager.GetString("Are", resourceCulture);
            }
        }
        /// <summary>
        /// The quantity-kind label for area units. Like Length, Volume and the other dimension
        /// keys, it has no ShortCut companion.
        /// </summary>
        [NotNull]
        internal static string Area
        {
            get
            {
                return ResourceManager.GetString("Area", resourceCulture);
            }
        }
        /// <summary>
        /// Very large length scales such as AstronomicalUnit, Lightyear, Parsec and Gigameter each
        /// have a linear pair and a Square pair, built the same way as everyday lengths.
        /// </summary>
        [NotNull]
        internal static string AstronomicalUnit
        {
            get
            {
                return ResourceManager.GetString("AstronomicalUnit", resourceCulture);
            }
        }
        /// <summary>
        /// The abbreviation for the astronomical length key. Its text comes entirely from the
        /// resource set, so a culture can supply its own symbol.
        /// </summary>
        [NotNull]
        internal static string AstronomicalUnitShortCut
        {
            get
            {
                return ResourceManager.GetString("AstronomicalUnitShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// Pressure keys in this class are Bar, Pascal, Hectopascal, Kilopascal, Psi, Psf, Torr,
        /// InchMercury, StandardAtmosphere and TechnicalAtmosphere. No code here links them to the
        /// Pressure key, which is only another string.
        /// </summary>
        [NotNull]
        internal static string Bar
        {
            get
            {
                return ResourceManager.GetString("Bar", resourceCulture);
            }
        }
        /// <summary>
        /// Returns the abbreviation for Bar. When the current culture's satellite lacks this one
        /// key, fallback moves to the parent culture for this key alone, so a display can mix
        /// languages.
        /// </summary>
        [NotNull]
        internal static string BarShortCut
        {
            get
            {
                return ResourceManager.GetString("BarShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The Benoit family has Chain, Foot, Link, Mile and Yard keys, each with a ShortCut, plus
        /// a matching Square family of ten more keys. The Clarke, Indian, Sears, Survey and
        /// ModifiedAmerican families have the same shape.
        /// </summary>
        [NotNull]
        internal static string BenoitChain
        {
            get
            {
                return ResourceManager.GetString("BenoitChain", resourceCulture);
            }
        }
        /// <summary>
        /// The abbreviation key for the Benoit chain. It follows the full-name-plus-ShortCut rule
        /// exactly.
        /// </summary>
        [NotNull]
        internal static string BenoitChainShortCut
        {
            get
            {
                return ResourceManager.GetString("BenoitChainShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// No conversion factor is stored here. These properties return only strings, so the size
        /// of this foot relative to other feet is not part of this class.
        /// </summary>
        [NotNull]
        internal static string BenoitFoot
        {
            get
            {
                return ResourceManager.GetString("BenoitFoot", resourceCulture);
            }
        }
        /// <summary>
        /// The abbreviations of the surveyed families may read alike once translated, but each one
        /// is read from its own key. A culture can therefore tell them apart or let them match.
        /// </summary>
        [NotNull]
        internal static string BenoitFootShortCut
        {
            get
            {
                return ResourceManager.GetString("BenoitFootShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The link is the smallest unit in each surveyed family. Its keys follow the family
        /// prefix, as BenoitLink and BenoitLinkShortCut do here.
        /// </summary>
        [NotNull]
        internal static string BenoitLink
        {
            get
            {
                return ResourceManager.GetString("BenoitLink", resourceCulture);
            }
        }
        [NotNull]
        internal static string BenoitLinkShortCut
        {
            get
            {
                return ResourceManager.GetString("BenoitLinkShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The family prefix comes first in the key, so all Benoit entries sit together in the
        /// class, just as the Clarke, Indian and Sears entries do.
        /// </summary>
        [NotNull]
        internal static string BenoitMile
        {
            get
            {
                return ResourceManager.GetString("BenoitMile", resourceCulture);
            }
        }
        [NotNull]
        internal static string BenoitMileShortCut
        {
            get
            {
                return ResourceManager.GetString("BenoitMileShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The last Benoit linear unit. The Benoit area keys appear much later, under the Square
        /// prefix, because placement follows the key text.
        /// </summary>
        [NotNull]
        internal static string BenoitYard
        {
            get
            {
                return ResourceManager.GetString("BenoitYard", resourceCulture);
            }
        }
        [NotNull]
        internal static string BenoitYardShortCut
        {
            get
            {
                return ResourceManager.GetString("BenoitYardShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The digits are part of the key: BritishThermalUnit59DegreeFahrenheit and its ShortCut
        /// are different resources from the InternationalTable variant. The same 59DegreeFahrenheit
        /// and InternationalTable split recurs for Therm and TonOfRefrigeration.
        /// </summary>
        [NotNull]
        internal static string BritishThermalUnit59DegreeFahrenheit
        {
            get
            {
                return ResourceManager.GetString("BritishThermalUnit59DegreeFahrenheit", resourceCulture);
            }
        }
        /// <summary>
        /// The abbreviation for the 59-degree variant. The key keeps the full qualifier, so it
        /// cannot be confused with the InternationalTable abbreviation.
        /// </summary>
        [NotNull]
        internal static string BritishThermalUnit59DegreeFahrenheitShortCut
        {
            get
            {
                return ResourceManager.GetString("BritishThermalUnit59DegreeFahrenheitShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The InternationalTable variant of the same energy unit. The two share no resource entry,
        /// so each culture can distinguish them in its text.
        /// </summary>
        [NotNull]
        internal static string BritishThermalUnitInternationalTable
        {
            get
            {
                return ResourceManager.GetString("BritishThermalUnitInternationalTable", resourceCulture);
            }
        }
        [NotNull]
        internal static string BritishThermalUnitInternationalTableShortCut
        {
            get
            {
                return ResourceManager.GetString("BritishThermalUnitInternationalTableShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The quantity key for the farad units: Farad, MilliFarad, MicroFarad, NanoFarad and
        /// PicoFarad. None of those names is built from this string.
        /// </summary>
        [NotNull]
        internal static string Capacitance
        {
            get
            {
                return ResourceManager.GetString("Capacitance", resourceCulture);
            }
        }
        /// <summary>
        /// The temperature units here are Celsius, Fahrenheit, Kelvin and Rankine, each with a
        /// ShortCut. Abbreviations are returned as stored, so any degree sign is part of the
        /// resource value, not something this code adds.
        /// </summary>
        [NotNull]
        internal static string Celsius
        {
            get
            {
                return ResourceManager.GetString("Celsius", resourceCulture);
            }
        }
        /// <summary>
        /// The Celsius abbreviation comes back exactly as the resource holds it, whatever symbols
        /// or spacing it contains.
        /// </summary>
        [NotNull]
        internal static string CelsiusShortCut
        {
            get
            {
                return ResourceManager.GetString("CelsiusShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// Metric length prefixes run from Nanometer to Gigameter, each as a separate key pair.
        /// Centimeter also has Square and Cubic forms.
        /// </summary>
        [NotNull]
        internal static string Centimeter
        {
            get
            {
                return ResourceManager.GetString("Centimeter", resourceCulture);
            }
        }
        [NotNull]
        internal static string CentimeterShortCut
        {
            get
            {
                return ResourceManager.GetString("CentimeterShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The unqualified Chain, Link, Foot, Mile and Yard exist alongside the surveyed variants.
        /// Their area forms are SquareChain, SquareLink, SquareFoot, SquareMile and SquareYard.
        /// </summary>
        [NotNull]
        internal static string Chain
        {
            get
            {
                return ResourceManager.GetString("Chain", resourceCulture);
            }
        }
        /// <summary>
        /// The abbreviation for the plain chain. It is a different key from every family-prefixed
        /// chain abbreviation, even if some cultures give them the same text.
        /// </summary>
        [NotNull]
        internal static string ChainShortCut
        {
            get
            {
                return ResourceManager.GetString("ChainShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The quantity key for charge. Charge units in this class include Coulomb, KiloCoulomb,
        /// MilliCoulomb, AmpereHour and MilliAmpereHour.
        /// </summary>
        [NotNull]
        internal static string Charge
        {
            get
            {
                return ResourceManager.GetString("Charge", resourceCulture);
            }
        }
        /// <summary>
        /// The Clarke family has the same five linear keys and five Square keys as Benoit. Adding
        /// one more family means adding twenty properties and twenty constants to keep that shape.
        /// </summary>
        [NotNull]
        internal static string ClarkeChain
        {
            get
            {
                return ResourceManager.GetString("ClarkeChain", resourceCulture);
            }
        }
        [NotNull]
        internal static string ClarkeChainShortCut
        {
            get
            {
                return ResourceManager.GetString("ClarkeChainShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The Clarke foot key. Its abbreviation is ClarkeFootShortCut, directly below, and the
        /// area form is SquareClarkeFoot.
        /// </summary>
        [NotNull]
        internal static string ClarkeFoot
        {
            get
            {
                return ResourceManager.GetString("ClarkeFoot", resourceCulture);
            }
        }
        [NotNull]
        internal static string ClarkeFootShortCut
        {
            get
            {
                return ResourceManager.GetString("ClarkeFootShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string ClarkeLink
        {
            get
            {
                return ResourceManager.GetString("ClarkeLink", resourceCulture);
            }
        }
        [NotNull]
        internal static string ClarkeLinkShortCut
        {
            get
            {
                return ResourceManager.GetString("ClarkeLinkShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The family mile key. Like the other surveyed miles, it has both a ShortCut and a Square
        /// pair.
        /// </summary>
        [NotNull]
        internal static string ClarkeMile
        {
            get
            {
                return ResourceManager.GetString("ClarkeMile", resourceCulture);
            }
        }
        [NotNull]
        internal static string ClarkeMileShortCut
        {
            get
            {
                return ResourceManager.GetString("ClarkeMileShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string ClarkeYard
        {
            get
            {
                return ResourceManager.GetString("ClarkeYard", resourceCulture);
            }
        }
        [NotNull]
        internal static string ClarkeYardShortCut
        {
            get
            {
                return ResourceManager.GetString("ClarkeYardShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The quantity key for Siemens, KiloSiemens and MilliSiemens.
        /// </summary>
        [NotNull]
        internal static string Conductivity
        {
            get
            {
                return ResourceManager.GetString("Conductivity", resourceCulture);
            }
        }
        /// <summary>
        /// The base charge unit. Its kilo and milli forms are separate keys further down, each with
        /// its own abbreviation.
        /// </summary>
        [NotNull]
        internal static string Coulomb
        {
            get
            {
                return ResourceManager.GetString("Coulomb", resourceCulture);
            }
        }
        [NotNull]
        internal static string CoulombShortCut
        {
            get
            {
                return ResourceManager.GetString("CoulombShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// Cubic keys put Cubic in front of the linear name, mirroring the Square prefix used for
        /// areas. Only CubicCentimeter, CubicFoot, CubicInch, CubicMeter and CubicYard exist, so
        /// many lengths have no volume form here.
        /// </summary>
        [NotNull]
        internal static string CubicCentimeter
        {
            get
            {
                return ResourceManager.GetString("CubicCentimeter", resourceCulture);
            }
        }
        [NotNull]
        internal static string CubicCentimeterShortCut
        {
            get
            {
                return ResourceManager.GetString("CubicCentimeterShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// Volume keys come from several naming styles: the Cubic prefix, Litre, the GallonUK and
        /// GallonUS suffixes, and the compound AcreFoot.
        /// </summary>
        [NotNull]
        internal static string CubicFoot
        {
            get
            {
                return ResourceManager.GetString("CubicFoot", resourceCulture);
            }
        }
        [NotNull]
        internal static string CubicFootShortCut
        {
            get
            {
                return ResourceManager.GetString("CubicFootShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string CubicInch
        {
            get
            {
                return ResourceManager.GetString("CubicInch", resourceCulture);
            }
        }
        [NotNull]
        internal static string CubicInchShortCut
        {
            get
            {
                return ResourceManager.GetString("CubicInchShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The metric cubic unit. Its abbreviation key is CubicMeterShortCut, which follows the
        /// suffix rule.
        /// </summary>
        [NotNull]
        internal static string CubicMeter
        {
            get
            {
                return ResourceManager.GetString("CubicMeter", resourceCulture);
            }
        }
        [NotNull]
        internal static string CubicMeterShortCut
        {
            get
            {
                return ResourceManager.GetString("CubicMeterShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string CubicYard
        {
            get
            {
                return ResourceManager.GetString("CubicYard", resourceCulture);
            }
        }
        [NotNull]
        internal static string CubicYardShortCut
        {
            get
            {
                return ResourceManager.GetString("CubicYardShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The quantity key for electric current, with the Ampere, KiloAmpere and MilliAmpere pairs
        /// as its units.
        /// </summary>
        [NotNull]
        internal static string Current
        {
            get
            {
                return ResourceManager.GetString("Current", resourceCulture);
            }
        }
        /// <summary>
        /// The time units here are Nanosecond, Microsecond, Millisecond, Second, Minute, Hour, Day
        /// and JulianYear, each with an abbreviation key.
        /// </summary>
        [NotNull]
        internal static string Day
        {
            get
            {
                return ResourceManager.GetString("Day", resourceCulture);
            }
        }
        [NotNull]
        internal static string DayShortCut
        {
            get
            {
                return ResourceManager.GetString("DayShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// Decameter and Decimeter differ by one letter in the key. A typo between them in a string
        /// literal still compiles, while a typo in this property name or the KeyNames constant does
        /// not.
        /// </summary>
        [NotNull]
        internal static string Decameter
        {
            get
            {
                return ResourceManager.GetString("Decameter", resourceCulture);
            }
        }
        [NotNull]
        internal static string DecameterShortCut
        {
            get
            {
                return ResourceManager.GetString("DecameterShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The tenth-of-a-metre key. It has a Square form and no Cubic form in this class.
        /// </summary>
        [NotNull]
        internal static string Decimeter
        {
            get
            {
                return ResourceManager.GetString("Decimeter", resourceCulture);
            }
        }
        [NotNull]
        internal static string DecimeterShortCut
        {
            get
            {
                return ResourceManager.GetString("DecimeterShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The direction of rotation is part of the key, so DegreeClockwise and
        /// DegreeCounterClockwise are independent strings. Gon and Radian are split the same way,
        /// giving six angle keys, each with a ShortCut.
        /// </summary>
        [NotNull]
        internal static string DegreeClockwise
        {
            get
            {
                return ResourceManager.GetString("DegreeClockwise", resourceCulture);
            }
        }
        /// <summary>
        /// The clockwise degree abbreviation. A culture can mark the direction in the symbol,
        /// because it is separate from the counter-clockwise abbreviation.
        /// </summary>
        [NotNull]
        internal static string DegreeClockwiseShortCut
        {
            get
            {
                return ResourceManager.GetString("DegreeClockwiseShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The counter-clockwise twin of DegreeClockwise. The key names the direction in full, with
        /// no abbreviation of the word.
        /// </summary>
        [NotNull]
        internal static string DegreeCounterClockwise
        {
            get
            {
                return ResourceManager.GetString("DegreeCounterClockwise", resourceCulture);
            }
        }
        [NotNull]
        internal static string DegreeCounterClockwiseShortCut
        {
            get
            {
                return ResourceManager.GetString("DegreeCounterClockwiseShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// A small mass unit. Its abbreviation key is DramShortCut.
        /// </summary>
        [NotNull]
        internal static string Dram
        {
            get
            {
                return ResourceManager.GetString("Dram", resourceCulture);
            }
        }
        [NotNull]
        internal static string DramShortCut
        {
            get
            {
                return ResourceManager.GetString("DramShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The force units here are Newton, Dyne, Kilopond, Poundal and PoundForce, each with a
        /// ShortCut.
        /// </summary>
        [NotNull]
        internal static string Dyne
        {
            get
            {
                return ResourceManager.GetString("Dyne", resourceCulture);
            }
        }
        [NotNull]
        internal static string DyneShortCut
        {
            get
            {
                return ResourceManager.GetString("DyneShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The quantity key for energy. Energy units in this class include Joule and its prefixed
        /// forms, the watt-hour keys, the two British thermal unit keys and the two Therm keys.
        /// </summary>
        [NotNull]
        internal static string Energy
        {
            get
            {
                return ResourceManager.GetString("Energy", resourceCulture);
            }
        }
        /// <summary>
        /// Temperature keys have no prefixed forms in this class, only the four scales, each with
        /// an abbreviation.
        /// </summary>
        [NotNull]
        internal static string Fahrenheit
        {
            get
            {
                return ResourceManager.GetString("Fahrenheit", resourceCulture);
            }
        }
        [NotNull]
        internal static string FahrenheitShortCut
        {
            get
            {
                return ResourceManager.GetString("FahrenheitShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The base capacitance unit. The prefixed farads below each capitalise Farad after the
        /// prefix, as in MicroFarad.
        /// </summary>
        [NotNull]
        internal static string Farad
        {
            get
            {
                return ResourceManager.GetString("Farad", resourceCulture);
            }
        }
        [NotNull]
        internal static string FaradShortCut
        {
            get
            {
                return ResourceManager.GetString("FaradShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// Fathom also has SquareFathom. There is no cubic fathom key.
        /// </summary>
        [NotNull]
        internal static string Fathom
        {
            get
            {
                return ResourceManager.GetString("Fathom", resourceCulture);
            }
        }
        [NotNull]
        internal static string FathomShortCut
        {
            get
            {
                return ResourceManager.GetString("FathomShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// Foot is followed by FootPoundForce and FootPoundForceShortCut before FootShortCut
        /// appears. A unit's abbreviation is therefore not always the next property; search by
        /// name, not by position.
        /// </summary>
        [NotNull]
        internal static string Foot
        {
            get
            {
                return ResourceManager.GetString("Foot", resourceCulture);
            }
        }
        /// <summary>
        /// The torque keys are NewtonMeter, FootPoundForce, InchPoundForce and KilogramForceMeter.
        /// The Torque quantity key is a separate entry.
        /// </summary>
        [NotNull]
        internal static string FootPoundForce
        {
            get
            {
                return ResourceManager.GetString("FootPoundForce", resourceCulture);
            }
        }
        [NotNull]
        internal static string FootPoundForceShortCut
        {
            get
            {
                return ResourceManager.GetString("FootPoundForceShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The abbreviation for Foot. It stands apart from the surveyed feet, which have
        /// family-prefixed abbreviation keys of their own.
        /// </summary>
        [NotNull]
        internal static string FootShortCut
        {
            get
            {
                return ResourceManager.GetString("FootShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The quantity key for force, a single entry with no abbreviation.
        /// </summary>
        [NotNull]
        internal static string Force
        {
            get
            {
                return ResourceManager.GetString("Force", resourceCulture);
            }
        }
        /// <summary>
        /// The quantity key for the NewtonPer and PoundForcePer keys. The name joins two
        /// quantities, but to the ResourceManager it is one key.
        /// </summary>
        [NotNull]
        internal static string ForcePerLength
        {
            get
            {
                return ResourceManager.GetString("ForcePerLength", resourceCulture);
            }
        }
        /// <summary>
        /// An imperial length with linear and Square pairs and no Cubic form.
        /// </summary>
        [NotNull]
        internal static string Furlong
        {
            get
            {
                return ResourceManager.GetString("Furlong", resourceCulture);
            }
        }
        [NotNull]
        internal static string FurlongShortCut
        {
            get
            {
                return ResourceManager.GetString("FurlongShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The country suffix is part of the key: GallonUK and GallonUS are different resources.
        /// NauticalMileUK uses the same suffix style.
        /// </summary>
        [NotNull]
        internal static string GallonUK
        {
            get
            {
                return ResourceManager.GetString("GallonUK", resourceCulture);
            }
        }
        [NotNull]
        internal static string GallonUKShortCut
        {
            get
            {
                return ResourceManager.GetString("GallonUKShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The US gallon. Its abbreviation key places ShortCut after the country suffix, giving
        /// GallonUSShortCut.
        /// </summary>
        [NotNull]
        internal static string GallonUS
        {
            get
            {
                return ResourceManager.GetString("GallonUS", resourceCulture);
            }
        }
        [NotNull]
        internal static string GallonUSShortCut
        {
            get
            {
                return ResourceManager.GetString("GallonUSShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// Prefixed units mix capitalisation: GigaJoule, GigaOhm and GigaWatt capitalise the base
        /// word, while Gigameter does not. Keys are matched as written, so each spelling must agree
        /// with the .resx exactly.
        /// </summary>
        [NotNull]
        internal static string GigaJoule
        {
            get
            {
                return ResourceManager.GetString("GigaJoule", resourceCulture);
            }
        }
        [NotNull]
        internal static string GigaJouleShortCut
        {
            get
            {
                return ResourceManager.GetString("GigaJouleShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The lower-case m in Gigameter matches Kilometer and Millimeter, and differs from the
        /// Giga prefixes on energy and electrical units.
        /// </summary>
        [NotNull]
        internal static string Gigameter
        {
            get
            {
                return ResourceManager.GetString("Gigameter", resourceCulture);
            }
        }
        [NotNull]
        internal static string GigameterShortCut
        {
            get
            {
                return ResourceManager.GetString("GigameterShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The largest resistance prefix here. MilliOhm, KiloOhm and MegaOhm complete the set, each
        /// with an abbreviation.
        /// </summary>
        [NotNull]
        internal static string GigaOhm
        {
            get
            {
                return ResourceManager.GetString("GigaOhm", resourceCulture);
            }
        }
        [NotNull]
        internal static string GigaOhmShortCut
        {
            get
            {
                return ResourceManager.GetString("GigaOhmShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// Power keys have a separate Hour form for energy. GigaWatt and GigaWattHour are unrelated
        /// entries to the ResourceManager, even though one name extends the other.
        /// </summary>
        [NotNull]
        internal static string GigaWatt
        {
            get
            {
                return ResourceManager.GetString("GigaWatt", resourceCulture);
            }
        }
        /// <summary>
        /// The energy counterpart of GigaWatt. It sits between GigaWatt and GigaWattShortCut
        /// because of key ordering.
        /// </summary>
        [NotNull]
        internal static string GigaWattHour
        {
            get
            {
                return ResourceManager.GetString("GigaWattHour", resourceCulture);
            }
        }
        [NotNull]
        internal static string GigaWattHourShortCut
        {
            get
            {
                return ResourceManager.GetString("GigaWattHourShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string GigaWattShortCut
        {
            get
            {
                return ResourceManager.GetString("GigaWattShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The gon has a clockwise and a counter-clockwise key, like the degree and the radian, and
        /// four keys in all with their abbreviations.
        /// </summary>
        [NotNull]
        internal static string GonClockwise
        {
            get
            {
                return ResourceManager.GetString("GonClockwise", resourceCulture);
            }
        }
        [NotNull]
        internal static string GonClockwiseShortCut
        {
            get
            {
                return ResourceManager.GetString("GonClockwiseShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string GonCounterClockwise
        {
            get
            {
                return ResourceManager.GetString("GonCounterClockwise", resourceCulture);
            }
        }
        [NotNull]
        internal static string GonCounterClockwiseShortCut
        {
            get
            {
                return ResourceManager.GetString("GonCounterClockwiseShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The smallest imperial mass unit here. Mass keys span metric units (Gram, Kilogram,
        /// Tonne) and imperial ones (Grain, Dram, Ounce, Pound, Stone, the hundredweights and the
        /// tons).
        /// </summary>
        [NotNull]
        internal static string Grain
        {
            get
            {
                return ResourceManager.GetString("Grain", resourceCulture);
            }
        }
        [NotNull]
        internal static string GrainShortCut
        {
            get
            {
                return ResourceManager.GetString("GrainShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The metric base for the mass entries. Kilogram is a separate key, not Gram with a prefix
        /// applied by code.
        /// </summary>
        [NotNull]
        internal static string Gram
        {
            get
            {
                return ResourceManager.GetString("Gram", resourceCulture);
            }
        }
        [NotNull]
        internal static string GramShortCut
        {
            get
            {
                return ResourceManager.GetString("GramShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// Unlike most units, Hectare has no HectareShortCut in this class.
        /// </summary>
        [NotNull]
        internal static string Hectare
        {
            get
            {
                return ResourceManager.GetString("Hectare", resourceCulture);
            }
        }
        /// <summary>
        /// One of the metric length prefixes. It has a Square pair but no Cubic pair.
        /// </summary>
        [NotNull]
        internal static string Hectometer
        {
            get
            {
                return ResourceManager.GetString("Hectometer", resourceCulture);
            }
        }
        [NotNull]
        internal static string HectometerShortCut
        {
            get
            {
                return ResourceManager.GetString("HectometerShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// Pressure also uses metric prefixes: Hectopascal and Kilopascal are keys of their own
        /// beside Pascal.
        /// </summary>
        [NotNull]
        internal static string Hectopascal
        {
            get
            {
                return ResourceManager.GetString("Hectopascal", resourceCulture);
            }
        }
        [NotNull]
        internal static string HectopascalShortCut
        {
            get
            {
                return ResourceManager.GetString("HectopascalShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The inductance units are Henry, MilliHenry, MicroHenry and NanoHenry, each with an
        /// abbreviation.
        /// </summary>
        [NotNull]
        internal static string Henry
        {
            get
            {
                return ResourceManager.GetString("Henry", resourceCulture);
            }
        }
        [NotNull]
        internal static string HenryShortCut
        {
            get
            {
                return ResourceManager.GetString("HenryShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The two horsepower variants, Electrical and Metric, are separate keys. The qualifier
        /// follows the word Horsepower in the key name.
        /// </summary>
        [NotNull]
        internal static string HorsepowerElectrical
        {
            get
            {
                return ResourceManager.GetString("HorsepowerElectrical", resourceCulture);
            }
        }
        [NotNull]
        internal static string HorsepowerElectricalShortCut
        {
            get
            {
                return ResourceManager.GetString("HorsepowerElectricalShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The metric horsepower. Its abbreviation comes from HorsepowerMetricShortCut, not from
        /// anything shared with the electrical variant.
        /// </summary>
        [NotNull]
        internal static string HorsepowerMetric
        {
            get
            {
                return ResourceManager.GetString("HorsepowerMetric", resourceCulture);
            }
        }
        [NotNull]
        internal static string HorsepowerMetricShortCut
        {
            get
            {
                return ResourceManager.GetString("HorsepowerMetricShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// A time unit between Minute and Day. Its abbreviation key is HourShortCut.
        /// </summary>
        [NotNull]
        internal static string Hour
        {
            get
            {
                return ResourceManager.GetString("Hour", resourceCulture);
            }
        }
        [NotNull]
        internal static string HourShortCut
        {
            get
            {
                return ResourceManager.GetString("HourShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The inch key. InchMercury, InchPoundForce and their abbreviations sit between it and
        /// InchShortCut.
        /// </summary>
        [NotNull]
        internal static string Inch
        {
            get
            {
                return ResourceManager.GetString("Inch", resourceCulture);
            }
        }
        /// <summary>
        /// A pressure unit despite starting with Inch. It sits among the length entries because
        /// placement follows the key text, not the quantity.
        /// </summary>
        [NotNull]
        internal static string InchMercury
        {
            get
            {
                return ResourceManager.GetString("InchMercury", resourceCulture);
            }
        }
        [NotNull]
        internal static string InchMercuryShortCut
        {
            get
            {
                return ResourceManager.GetString("InchMercuryShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The inch-based torque unit, matching FootPoundForce in form.
        /// </summary>
        [NotNull]
        internal static string InchPoundForce
        {
            get
            {
                return ResourceManager.GetString("InchPoundForce", resourceCulture);
            }
        }
        [NotNull]
        internal static string InchPoundForceShortCut
        {
            get
            {
                return ResourceManager.GetString("InchPoundForceShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string InchShortCut
        {
            get
            {
                return ResourceManager.GetString("InchShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The Indian family has the same five-unit shape as the other surveyed families, with
        /// Square forms further down.
        /// </summary>
        [NotNull]
        internal static string IndianChain
        {
            get
            {
                return ResourceManager.GetString("IndianChain", resourceCulture);
            }
        }
        [NotNull]
        internal static string IndianChainShortCut
        {
            get
            {
                return ResourceManager.GetString("IndianChainShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The Indian foot key. Its area twin is SquareIndianFoot, with its own abbreviation.
        /// </summary>
        [NotNull]
        internal static string IndianFoot
        {
            get
            {
                return ResourceManager.GetString("IndianFoot", resourceCulture);
            }
        }
        [NotNull]
        internal static string IndianFootShortCut
        {
            get
            {
                return ResourceManager.GetString("IndianFootShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string IndianLink
        {
            get
            {
                return ResourceManager.GetString("IndianLink", resourceCulture);
            }
        }
        [NotNull]
        internal static string IndianLinkShortCut
        {
            get
            {
                return ResourceManager.GetString("IndianLinkShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string IndianMile
        {
            get
            {
                return ResourceManager.GetString("IndianMile", resourceCulture);
            }
        }
        [NotNull]
        internal static string IndianMileShortCut
        {
            get
            {
                return ResourceManager.GetString("IndianMileShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string IndianYard
        {
            get
            {
                return ResourceManager.GetString("IndianYard", resourceCulture);
            }
        }
        [NotNull]
        internal static string IndianYardShortCut
        {
            get
            {
                return ResourceManager.GetString("IndianYardShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The quantity key for the henry units. It has no abbreviation key.
        /// </summary>
        [NotNull]
        internal static string Inductance
        {
            get
            {
                return ResourceManager.GetString("Inductance", resourceCulture);
            }
        }
        /// <summary>
        /// The base energy unit. MilliJoule, KiloJoule, MegaJoule and GigaJoule are separate keys.
        /// </summary>
        [NotNull]
        internal static string Joule
        {
            get
            {
                return ResourceManager.GetString("Joule", resourceCulture);
            }
        }
        [NotNull]
        internal static string JouleShortCut
        {
            get
            {
                return ResourceManager.GetString("JouleShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The only year key here is the Julian year. It has a ShortCut like the shorter time
        /// units.
        /// </summary>
        [NotNull]
        internal static string JulianYear
        {
            get
            {
                return ResourceManager.GetString("JulianYear", resourceCulture);
            }
        }
        [NotNull]
        internal static string JulianYearShortCut
        {
            get
            {
                return ResourceManager.GetString("JulianYearShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// An absolute temperature scale. Like the other temperature keys, it has a single
        /// abbreviation.
        /// </summary>
        [NotNull]
        internal static string Kelvin
        {
            get
            {
                return ResourceManager.GetString("Kelvin", resourceCulture);
            }
        }
        [NotNull]
        internal static string KelvinShortCut
        {
            get
            {
                return ResourceManager.GetString("KelvinShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// Prefixed amperes capitalise Ampere after the prefix, as KiloAmpere and MilliAmpere both
        /// do.
        /// </summary>
        [NotNull]
        internal static string KiloAmpere
        {
            get
            {
                return ResourceManager.GetString("KiloAmpere", resourceCulture);
            }
        }
        [NotNull]
        internal static string KiloAmpereShortCut
        {
            get
            {
                return ResourceManager.GetString("KiloAmpereShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// A charge unit with the kilo prefix. Its abbreviation key is KiloCoulombShortCut.
        /// </summary>
        [NotNull]
        internal static string KiloCoulomb
        {
            get
            {
                return ResourceManager.GetString("KiloCoulomb", resourceCulture);
            }
        }
        [NotNull]
        internal static string KiloCoulombShortCut
        {
            get
            {
                return ResourceManager.GetString("KiloCoulombShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// Kilogram is followed by KilogramForceMeter and the KilogramPer keys before
        /// KilogramShortCut appears. Six entries of other quantities lie between a unit and its
        /// abbreviation.
        /// </summary>
        [NotNull]
        internal static string Kilogram
        {
            get
            {
                return ResourceManager.GetString("Kilogram", resourceCulture);
            }
        }
        /// <summary>
        /// A torque key. The name joins kilogram, force and meter into one word and has an
        /// abbreviation of its own.
        /// </summary>
        [NotNull]
        internal static string KilogramForceMeter
        {
            get
            {
                return ResourceManager.GetString("KilogramForceMeter", resourceCulture);
            }
        }
        [NotNull]
        internal static string KilogramForceMeterShortCut
        {
            get
            {
                return ResourceManager.GetString("KilogramForceMeterShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// Mass-per-length keys join two units with Per: KilogramPerMeter, KilogramPerKilometer,
        /// PoundPerFoot, PoundPerMile and the PoundPer1000 keys.
        /// </summary>
        [NotNull]
        internal static string KilogramPerKilometer
        {
            get
            {
                return ResourceManager.GetString("KilogramPerKilometer", resourceCulture);
            }
        }
        [NotNull]
        internal static string KilogramPerKilometerShortCut
        {
            get
            {
                return ResourceManager.GetString("KilogramPerKilometerShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The per-metre variant. Its abbreviation key, KilogramPerMeterShortCut, follows directly.
        /// </summary>
        [NotNull]
        internal static string KilogramPerMeter
        {
            get
            {
                return ResourceManager.GetString("KilogramPerMeter", resourceCulture);
            }
        }
        [NotNull]
        internal static string KilogramPerMeterShortCut
        {
            get
            {
                return ResourceManager.GetString("KilogramPerMeterShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string KilogramShortCut
        {
            get
            {
                return ResourceManager.GetString("KilogramShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The kilo energy prefix. It capitalises Joule after Kilo, as the other prefixed joules
        /// do.
        /// </summary>
        [NotNull]
        internal static string KiloJoule
        {
            get
            {
                return ResourceManager.GetString("KiloJoule", resourceCulture);
            }
        }
        [NotNull]
        internal static string KiloJouleShortCut
        {
            get
            {
                return ResourceManager.GetString("KiloJouleShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The metric kilo length. Its area form is SquareKilometer, and there is no cubic
        /// kilometre key.
        /// </summary>
        [NotNull]
        internal static string Kilometer
        {
            get
            {
                return ResourceManager.GetString("Kilometer", resourceCulture);
            }
        }
        [NotNull]
        internal static string KilometerShortCut
        {
            get
            {
                return ResourceManager.GetString("KilometerShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The kilo resistance key. Its abbreviation is read from KiloOhmShortCut.
        /// </summary>
        [NotNull]
        internal static string KiloOhm
        {
            get
            {
                return ResourceManager.GetString("KiloOhm", resourceCulture);
            }
        }
        [NotNull]
        internal static string KiloOhmShortCut
        {
            get
            {
                return ResourceManager.GetString("KiloOhmShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The kilo pressure key. Pascal, Hectopascal and Kilopascal are all separate keys.
        /// </summary>
        [NotNull]
        internal static string Kilopascal
        {
            get
            {
                return ResourceManager.GetString("Kilopascal", resourceCulture);
            }
        }
        [NotNull]
        internal static string KilopascalShortCut
        {
            get
            {
                return ResourceManager.GetString("KilopascalShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// A force unit. It sits among the kilo entries because of its spelling, not because code
        /// treats it as a prefixed unit.
        /// </summary>
        [NotNull]
        internal static string Kilopond
        {
            get
            {
                return ResourceManager.GetString("Kilopond", resourceCulture);
            }
        }
        [NotNull]
        internal static string KilopondShortCut
        {
            get
            {
                return ResourceManager.GetString("KilopondShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The kilo conductance key. Siemens and MilliSiemens complete the set.
        /// </summary>
        [NotNull]
        internal static string KiloSiemens
        {
            get
            {
                return ResourceManager.GetString("KiloSiemens", resourceCulture);
            }
        }
        [NotNull]
        internal static string KiloSiemensShortCut
        {
            get
            {
                return ResourceManager.GetString("KiloSiemensShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// Kilovolt uses a lower-case v, while KiloVoltAmpere and KiloVoltAmpereReactive use an
        /// upper-case V. The two spellings are distinct keys, and each must match its resource
        /// entry.
        /// </summary>
        [NotNull]
        internal static string Kilovolt
        {
            get
            {
                return ResourceManager.GetString("Kilovolt", resourceCulture);
            }
        }
        /// <summary>
        /// The apparent and reactive power keys are VoltAmpere and VoltAmpereReactive, with kilo
        /// forms. They are separate from the Watt keys.
        /// </summary>
        [NotNull]
        internal static string KiloVoltAmpere
        {
            get
            {
                return ResourceManager.GetString("KiloVoltAmpere", resourceCulture);
            }
        }
        /// <summary>
        /// The reactive variant adds Reactive to the key. Its abbreviation key adds ShortCut after
        /// that, giving KiloVoltAmpereReactiveShortCut.
        /// </summary>
        [NotNull]
        internal static string KiloVoltAmpereReactive
        {
            get
            {
                return ResourceManager.GetString("KiloVoltAmpereReactive", resourceCulture);
            }
        }
        [NotNull]
        internal static string KiloVoltAmpereReactiveShortCut
        {
            get
            {
                return ResourceManager.GetString("KiloVoltAmpereReactiveShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string KiloVoltAmpereShortCut
        {
            get
            {
                return ResourceManager.GetString("KiloVoltAmpereShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The abbreviation for Kilovolt. It keeps the lower-case v, unlike the KiloVoltAmpere keys
        /// placed just above it.
        /// </summary>
        [NotNull]
        internal static string KilovoltShortCut
        {
            get
            {
                return ResourceManager.GetString("KilovoltShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The kilo power key. KiloWattHour, placed next, is the matching energy key.
        /// </summary>
        [NotNull]
        internal static string KiloWatt
        {
            get
            {
                return ResourceManager.GetString("KiloWatt", resourceCulture);
            }
        }
        /// <summary>
        /// An energy key built on the power name. Watt, KiloWatt, MegaWatt and GigaWatt each have a
        /// matching Hour key.
        /// </summary>
        [NotNull]
        internal static string KiloWattHour
        {
            get
            {
                return ResourceManager.GetString("KiloWattHour", resourceCulture);
            }
        }
        [NotNull]
        internal static string KiloWattHourShortCut
        {
            get
            {
                return ResourceManager.GetString("KiloWattHourShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string KiloWattShortCut
        {
            get
            {
                return ResourceManager.GetString("KiloWattShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The quantity key for every linear unit, including the surveyed family variants. Like
        /// Area, it is a single key.
        /// </summary>
        [NotNull]
        internal static string Length
        {
            get
            {
                return ResourceManager.GetString("Length", resourceCulture);
            }
        }
        /// <summary>
        /// The key is one word, Lightyear. SquareLightyear is its area form.
        /// </summary>
        [NotNull]
        internal static string Lightyear
        {
            get
            {
                return ResourceManager.GetString("Lightyear", resourceCulture);
            }
        }
        [NotNull]
        internal static string LightyearShortCut
        {
            get
            {
                return ResourceManager.GetString("LightyearShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The unprefixed link. SquareLink is its area form.
        /// </summary>
        [NotNull]
        internal static string Link
        {
            get
            {
                return ResourceManager.GetString("Link", resourceCulture);
            }
        }
        [NotNull]
        internal static string LinkShortCut
        {
            get
            {
                return ResourceManager.GetString("LinkShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// Spelled Litre, while the metre-based keys use Meter. Each must be used exactly as
        /// written when passed as a key.
        /// </summary>
        [NotNull]
        internal static string Litre
        {
            get
            {
                return ResourceManager.GetString("Litre", resourceCulture);
            }
        }
        [NotNull]
        internal static string LitreShortCut
        {
            get
            {
                return ResourceManager.GetString("LitreShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The Long and Short variants of the hundredweight and the ton are separate keys, with the
        /// qualifier first. Tonne is a third, distinct key.
        /// </summary>
        [NotNull]
        internal static string LongHundredweight
        {
            get
            {
                return ResourceManager.GetString("LongHundredweight", resourceCulture);
            }
        }
        [NotNull]
        internal static string LongHundredweightShortCut
        {
            get
            {
                return ResourceManager.GetString("LongHundredweightShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The long ton. It has no link to ShortTon or Tonne beyond a similar name.
        /// </summary>
        [NotNull]
        internal static string LongTon
        {
            get
            {
                return ResourceManager.GetString("LongTon", resourceCulture);
            }
        }
        [NotNull]
        internal static string LongTonShortCut
        {
            get
            {
                return ResourceManager.GetString("LongTonShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The quantity key for the mass units, a single entry with no abbreviation.
        /// </summary>
        [NotNull]
        internal static string Mass
        {
            get
            {
                return ResourceManager.GetString("Mass", resourceCulture);
            }
        }
        /// <summary>
        /// The quantity key for the Kilogram-per and Pound-per keys.
        /// </summary>
        [NotNull]
        internal static string MassPerLength
        {
            get
            {
                return ResourceManager.GetString("MassPerLength", resourceCulture);
            }
        }
        /// <summary>
        /// The mega energy key. Its abbreviation key is MegaJouleShortCut.
        /// </summary>
        [NotNull]
        internal static string MegaJoule
        {
            get
            {
                return ResourceManager.GetString("MegaJoule", resourceCulture);
            }
        }
        [NotNull]
        internal static string MegaJouleShortCut
        {
            get
            {
                return ResourceManager.GetString("MegaJouleShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The mega resistance key. It capitalises Ohm after the prefix.
        /// </summary>
        [NotNull]
        internal static string MegaOhm
        {
            get
            {
                return ResourceManager.GetString("MegaOhm", resourceCulture);
            }
        }
        [NotNull]
        internal static string MegaOhmShortCut
        {
            get
            {
                return ResourceManager.GetString("MegaOhmShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The mega power key. MegaWattHour, placed next, is its energy counterpart.
        /// </summary>
        [NotNull]
        internal static string MegaWatt
        {
            get
            {
                return ResourceManager.GetString("MegaWatt", resourceCulture);
            }
        }
        [NotNull]
        internal static string MegaWattHour
        {
            get
            {
                return ResourceManager.GetString("MegaWattHour", resourceCulture);
            }
        }
        [NotNull]
        internal static string MegaWattHourShortCut
        {
            get
            {
                return ResourceManager.GetString("MegaWattHourShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string MegaWattShortCut
        {
            get
            {
                return ResourceManager.GetString("MegaWattShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// Trace: Culture is unset, the thread's UI culture is en-US, and no en-US or en satellite
        /// is deployed. GetString("Meter", null) then falls back to the neutral strings compiled
        /// into this assembly.
        /// </summary>
        [NotNull]
        internal static string Meter
        {
            get
            {
                return ResourceManager.GetString("Meter", resourceCulture);
            }
        }
        /// <summary>
        /// The abbreviation for Meter. The Square and Cubic meter keys have their own abbreviation
        /// entries, so none of them derives its symbol from this one.
        /// </summary>
        [NotNull]
        internal static string MeterShortCut
        {
            get
            {
                return ResourceManager.GetString("MeterShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The micro capacitance key, with an upper-case F after Micro.
        /// </summary>
        [NotNull]
        internal static string MicroFarad
        {
            get
            {
                return ResourceManager.GetString("MicroFarad", resourceCulture);
            }
        }
        [NotNull]
        internal static string MicroFaradShortCut
        {
            get
            {
                return ResourceManager.GetString("MicroFaradShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// Microfoot and Millifoot are small imperial lengths written with a lower-case f, unlike
        /// MicroFarad. Both also have Square forms.
        /// </summary>
        [NotNull]
        internal static string Microfoot
        {
            get
            {
                return ResourceManager.GetString("Microfoot", resourceCulture);
            }
        }
        [NotNull]
        internal static string MicrofootShortCut
        {
            get
            {
                return ResourceManager.GetString("MicrofootShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The micro inductance key. MilliHenry and NanoHenry complete the prefixed henries.
        /// </summary>
        [NotNull]
        internal static string MicroHenry
        {
            get
            {
                return ResourceManager.GetString("MicroHenry", resourceCulture);
            }
        }
        [NotNull]
        internal static string MicroHenryShortCut
        {
            get
            {
                return ResourceManager.GetString("MicroHenryShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The micro length key, with Square forms and no Cubic form in this class.
        /// </summary>
        [NotNull]
        internal static string Micrometer
        {
            get
            {
                return ResourceManager.GetString("Micrometer", resourceCulture);
            }
        }
        [NotNull]
        internal static string MicrometerShortCut
        {
            get
            {
                return ResourceManager.GetString("MicrometerShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The full-name key is Microsecond, but the abbreviation key is MicroSecondShortCut with
        /// an upper-case S. Here the abbreviation key is not simply the full key plus ShortCut;
        /// Millisecond and Nanosecond follow the same pattern.
        /// </summary>
        [NotNull]
        internal static string Microsecond
        {
            get
            {
                return ResourceManager.GetString("Microsecond", resourceCulture);
            }
        }
        /// <summary>
        /// This getter passes MicroSecondShortCut with the capital S, and
        /// KeyNames.MicroSecondShortCut holds the same text. The resource entry must use that
        /// casing too.
        /// </summary>
        [NotNull]
        internal static string MicroSecondShortCut
        {
            get
            {
                return ResourceManager.GetString("MicroSecondShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The statute mile key. It is separate from NauticalMile, NauticalMileUK and every
        /// family-prefixed mile.
        /// </summary>
        [NotNull]
        internal static string Mile
        {
            get
            {
                return ResourceManager.GetString("Mile", resourceCulture);
            }
        }
        [NotNull]
        internal static string MileShortCut
        {
            get
            {
                return ResourceManager.GetString("MileShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The milli current key. MilliAmpereHour, placed next, is a charge unit, not a current
        /// unit.
        /// </summary>
        [NotNull]
        internal static string MilliAmpere
        {
            get
            {
                return ResourceManager.GetString("MilliAmpere", resourceCulture);
            }
        }
        /// <summary>
        /// The milli form of AmpereHour, a separate key with its own abbreviation.
        /// </summary>
        [NotNull]
        internal static string MilliAmpereHour
        {
            get
            {
                return ResourceManager.GetString("MilliAmpereHour", resourceCulture);
            }
        }
        [NotNull]
        internal static string MilliAmpereHourShortCut
        {
            get
            {
                return ResourceManager.GetString("MilliAmpereHourShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string MilliAmpereShortCut
        {
            get
            {
                return ResourceManager.GetString("MilliAmpereShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The milli charge key. It capitalises Coulomb after the prefix, as KiloCoulomb does.
        /// </summary>
        [NotNull]
        internal static string MilliCoulomb
        {
            get
            {
                return ResourceManager.GetString("MilliCoulomb", resourceCulture);
            }
        }
        [NotNull]
        internal static string MilliCoulombShortCut
        {
            get
            {
                return ResourceManager.GetString("MilliCoulombShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The milli capacitance key, placed among the other Milli entries by key text.
        /// </summary>
        [NotNull]
        internal static string MilliFarad
        {
            get
            {
                return ResourceManager.GetString("MilliFarad", resourceCulture);
            }
        }
        [NotNull]
        internal static string MilliFaradShortCut
        {
            get
            {
                return ResourceManager.GetString("MilliFaradShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// A small imperial length with a lower-case f. SquareMillifoot is its area form.
        /// </summary>
        [NotNull]
        internal static string Millifoot
        {
            get
            {
                return ResourceManager.GetString("Millifoot", resourceCulture);
            }
        }
        [NotNull]
        internal static string MillifootShortCut
        {
            get
            {
                return ResourceManager.GetString("MillifootShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The milli inductance key. Its abbreviation is read from MilliHenryShortCut.
        /// </summary>
        [NotNull]
        internal static string MilliHenry
        {
            get
            {
                return ResourceManager.GetString("MilliHenry", resourceCulture);
            }
        }
        [NotNull]
        internal static string MilliHenryShortCut
        {
            get
            {
                return ResourceManager.GetString("MilliHenryShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The milli energy key. It capitalises Joule after the prefix.
        /// </summary>
        [NotNull]
        internal static string MilliJoule
        {
            get
            {
                return ResourceManager.GetString("MilliJoule", resourceCulture);
            }
        }
        [NotNull]
        internal static string MilliJouleShortCut
        {
            get
            {
                return ResourceManager.GetString("MilliJouleShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The milli length key. SquareMillimeter exists, and there is no cubic millimetre key.
        /// </summary>
        [NotNull]
        internal static string Millimeter
        {
            get
            {
                return ResourceManager.GetString("Millimeter", resourceCulture);
            }
        }
        [NotNull]
        internal static string MillimeterShortCut
        {
            get
            {
                return ResourceManager.GetString("MillimeterShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The milli resistance key. It capitalises Ohm after the prefix, unlike Millivolt, which
        /// keeps a lower-case v.
        /// </summary>
        [NotNull]
        internal static string MilliOhm
        {
            get
            {
                return ResourceManager.GetString("MilliOhm", resourceCulture);
            }
        }
        [NotNull]
        internal static string MilliOhmShortCut
        {
            get
            {
                return ResourceManager.GetString("MilliOhmShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// Like Microsecond, this full-name key has a lower-case s, while MilliSecondShortCut uses
        /// an upper-case S.
        /// </summary>
        [NotNull]
        internal static string Millisecond
        {
            get
            {
                return ResourceManager.GetString("Millisecond", resourceCulture);
            }
        }
        [NotNull]
        internal static string MilliSecondShortCut
        {
            get
            {
                return ResourceManager.GetString("MilliSecondShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The milli conductance key, with an upper-case S after the prefix.
        /// </summary>
        [NotNull]
        internal static string MilliSiemens
        {
            get
            {
                return ResourceManager.GetString("MilliSiemens", resourceCulture);
            }
        }
        [NotNull]
        internal static string MilliSiemensShortCut
        {
            get
            {
                return ResourceManager.GetString("MilliSiemensShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// Millivolt uses a lower-case v, matching Kilovolt rather than the KiloVoltAmpere style.
        /// </summary>
        [NotNull]
        internal static string Millivolt
        {
            get
            {
                return ResourceManager.GetString("Millivolt", resourceCulture);
            }
        }
        [NotNull]
        internal static string MillivoltShortCut
        {
            get
            {
                return ResourceManager.GetString("MillivoltShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The milli power key. Unlike the kilo, mega and giga power keys, it has no Hour form
        /// here.
        /// </summary>
        [NotNull]
        internal static string MilliWatt
        {
            get
            {
                return ResourceManager.GetString("MilliWatt", resourceCulture);
            }
        }
        [NotNull]
        internal static string MilliWattShortCut
        {
            get
            {
                return ResourceManager.GetString("MilliWattShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The minute key. Its abbreviation key is MinuteShortCut.
        /// </summary>
        [NotNull]
        internal static string Minute
        {
            get
            {
                return ResourceManager.GetString("Minute", resourceCulture);
            }
        }
        [NotNull]
        internal static string MinuteShortCut
        {
            get
            {
                return ResourceManager.GetString("MinuteShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The ModifiedAmerican family has the same five linear and five Square keys as the other
        /// surveyed families. The long prefix makes these among the longest key names here.
        /// </summary>
        [NotNull]
        internal static string ModifiedAmericanChain
        {
            get
            {
                return ResourceManager.GetString("ModifiedAmericanChain", resourceCulture);
            }
        }
        [NotNull]
        internal static string ModifiedAmericanChainShortCut
        {
            get
            {
                return ResourceManager.GetString("ModifiedAmericanChainShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The ModifiedAmerican foot key. Its area form is SquareModifiedAmericanFoot.
        /// </summary>
        [NotNull]
        internal static string ModifiedAmericanFoot
        {
            get
            {
                return ResourceManager.GetString("ModifiedAmericanFoot", resourceCulture);
            }
        }
        [NotNull]
        internal static string ModifiedAmericanFootShortCut
        {
            get
            {
                return ResourceManager.GetString("ModifiedAmericanFootShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string ModifiedAmericanLink
        {
            get
            {
                return ResourceManager.GetString("ModifiedAmericanLink", resourceCulture);
            }
        }
        [NotNull]
        internal static string ModifiedAmericanLinkShortCut
        {
            get
            {
                return ResourceManager.GetString("ModifiedAmericanLinkShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The mile in the same family. Its abbreviation key adds ShortCut at the end.
        /// </summary>
        [NotNull]
        internal static string ModifiedAmericanMile
        {
            get
            {
                return ResourceManager.GetString("ModifiedAmericanMile", resourceCulture);
            }
        }
        [NotNull]
        internal static string ModifiedAmericanMileShortCut
        {
            get
            {
                return ResourceManager.GetString("ModifiedAmericanMileShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string ModifiedAmericanYard
        {
            get
            {
                return ResourceManager.GetString("ModifiedAmericanYard", resourceCulture);
            }
        }
        [NotNull]
        internal static string ModifiedAmericanYardShortCut
        {
            get
            {
                return ResourceManager.GetString("ModifiedAmericanYardShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The nano capacitance key. It sits between MilliWatt-era entries and NanoHenry because of
        /// key ordering.
        /// </summary>
        [NotNull]
        internal static string NanoFarad
        {
            get
            {
                return ResourceManager.GetString("NanoFarad", resourceCulture);
            }
        }
        [NotNull]
        internal static string NanoFaradShortCut
        {
            get
            {
                return ResourceManager.GetString("NanoFaradShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The nano inductance key, the smallest henry here.
        /// </summary>
        [NotNull]
        internal static string NanoHenry
        {
            get
            {
                return ResourceManager.GetString("NanoHenry", resourceCulture);
            }
        }
        [NotNull]
        internal static string NanoHenryShortCut
        {
            get
            {
                return ResourceManager.GetString("NanoHenryShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The nano length key, with a Square pair.
        /// </summary>
        [NotNull]
        internal static string Nanometer
        {
            get
            {
                return ResourceManager.GetString("Nanometer", resourceCulture);
            }
        }
        [NotNull]
        internal static string NanometerShortCut
        {
            get
            {
                return ResourceManager.GetString("NanometerShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// Same casing split as Microsecond: Nanosecond here, NanoSecondShortCut for the
        /// abbreviation.
        /// </summary>
        [NotNull]
        internal static string Nanosecond
        {
            get
            {
                return ResourceManager.GetString("Nanosecond", resourceCulture);
            }
        }
        [NotNull]
        internal static string NanoSecondShortCut
        {
            get
            {
                return ResourceManager.GetString("NanoSecondShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// NauticalMile and NauticalMileUK are different keys. The unsuffixed key carries no
        /// country tag.
        /// </summary>
        [NotNull]
        internal static string NauticalMile
        {
            get
            {
                return ResourceManager.GetString("NauticalMile", resourceCulture);
            }
        }
        [NotNull]
        internal static string NauticalMileShortCut
        {
            get
            {
                return ResourceManager.GetString("NauticalMileShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The UK variant. ShortCut follows the country suffix in its abbreviation key, as it does
        /// for the gallons.
        /// </summary>
        [NotNull]
        internal static string NauticalMileUK
        {
            get
            {
                return ResourceManager.GetString("NauticalMileUK", resourceCulture);
            }
        }
        [NotNull]
        internal static string NauticalMileUKShortCut
        {
            get
            {
                return ResourceManager.GetString("NauticalMileUKShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The base force unit. NewtonMeter and the NewtonPer keys come before NewtonShortCut in
        /// the class.
        /// </summary>
        [NotNull]
        internal static string Newton
        {
            get
            {
                return ResourceManager.GetString("Newton", resourceCulture);
            }
        }
        /// <summary>
        /// A torque key built from two unit names. It is its own resource, not a pairing of Newton
        /// and Meter.
        /// </summary>
        [NotNull]
        internal static string NewtonMeter
        {
            get
            {
                return ResourceManager.GetString("NewtonMeter", resourceCulture);
            }
        }
        [NotNull]
        internal static string NewtonMeterShortCut
        {
            get
            {
                return ResourceManager.GetString("NewtonMeterShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// A force-per-length key. The per-kilometre and per-metre forms each have an abbreviation.
        /// </summary>
        [NotNull]
        internal static string NewtonPerKilometer
        {
            get
            {
                return ResourceManager.GetString("NewtonPerKilometer", resourceCulture);
            }
        }
        [NotNull]
        internal static string NewtonPerKilometerShortCut
        {
            get
            {
                return ResourceManager.GetString("NewtonPerKilometerShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string NewtonPerMeter
        {
            get
            {
                return ResourceManager.GetString("NewtonPerMeter", resourceCulture);
            }
        }
        [NotNull]
        internal static string NewtonPerMeterShortCut
        {
            get
            {
                return ResourceManager.GetString("NewtonPerMeterShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string NewtonShortCut
        {
            get
            {
                return ResourceManager.GetString("NewtonShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// Not a unit. None, and Unknown further down, are plain entries without ShortCut keys.
        /// </summary>
        [NotNull]
        internal static string None
        {
            get
            {
                return ResourceManager.GetString("None", resourceCulture);
            }
        }
        /// <summary>
        /// The base resistance unit. Its per-length forms follow directly because they share the
        /// prefix Ohm.
        /// </summary>
        [NotNull]
        internal static string Ohm
        {
            get
            {
                return ResourceManager.GetString("Ohm", resourceCulture);
            }
        }
        /// <summary>
        /// The resistance-per-length keys write the count in digits: OhmPer1000Foot and
        /// OhmPer1000Yard sit beside OhmPerFoot, OhmPerKilometer, OhmPerMeter and OhmPerMile.
        /// </summary>
        [NotNull]
        internal static string OhmPer1000Foot
        {
            get
            {
                return ResourceManager.GetString("OhmPer1000Foot", resourceCulture);
            }
        }
        [NotNull]
        internal static string OhmPer1000FootShortCut
        {
            get
            {
                return ResourceManager.GetString("OhmPer1000FootShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The per-thousand-yards key. The digits in the name are plain key text, with no number
        /// parsed from them.
        /// </summary>
        [NotNull]
        internal static string OhmPer1000Yard
        {
            get
            {
                return ResourceManager.GetString("OhmPer1000Yard", resourceCulture);
            }
        }
        [NotNull]
        internal static string OhmPer1000YardShortCut
        {
            get
            {
                return ResourceManager.GetString("OhmPer1000YardShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string OhmPerFoot
        {
            get
            {
                return ResourceManager.GetString("OhmPerFoot", resourceCulture);
            }
        }
        [NotNull]
        internal static string OhmPerFootShortCut
        {
            get
            {
                return ResourceManager.GetString("OhmPerFootShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string OhmPerKilometer
        {
            get
            {
                return ResourceManager.GetString("OhmPerKilometer", resourceCulture);
            }
        }
        [NotNull]
        internal static string OhmPerKilometerShortCut
        {
            get
            {
                return ResourceManager.GetString("OhmPerKilometerShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The metric per-metre resistance key. Its abbreviation is OhmPerMeterShortCut.
        /// </summary>
        [NotNull]
        internal static string OhmPerMeter
        {
            get
            {
                return ResourceManager.GetString("OhmPerMeter", resourceCulture);
            }
        }
        [NotNull]
        internal static string OhmPerMeterShortCut
        {
            get
            {
                return ResourceManager.GetString("OhmPerMeterShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string OhmPerMile
        {
            get
            {
                return ResourceManager.GetString("OhmPerMile", resourceCulture);
            }
        }
        [NotNull]
        internal static string OhmPerMileShortCut
        {
            get
            {
                return ResourceManager.GetString("OhmPerMileShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The abbreviation for Ohm. It appears only after the six OhmPer pairs, because of key
        /// ordering.
        /// </summary>
        [NotNull]
        internal static string OhmShortCut
        {
            get
            {
                return ResourceManager.GetString("OhmShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// An imperial mass key. Its abbreviation key is OunceShortCut.
        /// </summary>
        [NotNull]
        internal static string Ounce
        {
            get
            {
                return ResourceManager.GetString("Ounce", resourceCulture);
            }
        }
        [NotNull]
        internal static string OunceShortCut
        {
            get
            {
                return ResourceManager.GetString("OunceShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// An astronomical length with a Square form, SquareParsec.
        /// </summary>
        [NotNull]
        internal static string Parsec
        {
            get
            {
                return ResourceManager.GetString("Parsec", resourceCulture);
            }
        }
        [NotNull]
        internal static string ParsecShortCut
        {
            get
            {
                return ResourceManager.GetString("ParsecShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The base pressure unit. Its hecto and kilo forms are separate keys.
        /// </summary>
        [NotNull]
        internal static string Pascal
        {
            get
            {
                return ResourceManager.GetString("Pascal", resourceCulture);
            }
        }
        [NotNull]
        internal static string PascalShortCut
        {
            get
            {
                return ResourceManager.GetString("PascalShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The smallest capacitance prefix here, written PicoFarad with an upper-case F.
        /// </summary>
        [NotNull]
        internal static string PicoFarad
        {
            get
            {
                return ResourceManager.GetString("PicoFarad", resourceCulture);
            }
        }
        [NotNull]
        internal static string PicoFaradShortCut
        {
            get
            {
                return ResourceManager.GetString("PicoFaradShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// Pound is a mass unit, PoundForce a force unit and Poundal another force unit. All three
        /// are separate keys despite the shared prefix.
        /// </summary>
        [NotNull]
        internal static string Pound
        {
            get
            {
                return ResourceManager.GetString("Pound", resourceCulture);
            }
        }
        /// <summary>
        /// A force unit whose key extends Pound by two letters. The ResourceManager treats the two
        /// as unrelated.
        /// </summary>
        [NotNull]
        internal static string Poundal
        {
            get
            {
                return ResourceManager.GetString("Poundal", resourceCulture);
            }
        }
        [NotNull]
        internal static string PoundalShortCut
        {
            get
            {
                return ResourceManager.GetString("PoundalShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The force counterpart of Pound. Its per-length forms are the PoundForcePer keys that
        /// follow.
        /// </summary>
        [NotNull]
        internal static string PoundForce
        {
            get
            {
                return ResourceManager.GetString("PoundForce", resourceCulture);
            }
        }
        /// <summary>
        /// The digit form 1000 appears here as in the Ohm keys. PoundForcePer1000Foot and
        /// PoundForcePer1000Yard each have an abbreviation.
        /// </summary>
        [NotNull]
        internal static string PoundForcePer1000Foot
        {
            get
            {
                return ResourceManager.GetString("PoundForcePer1000Foot", resourceCulture);
            }
        }
        [NotNull]
        internal static string PoundForcePer1000FootShortCut
        {
            get
            {
                return ResourceManager.GetString("PoundForcePer1000FootShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string PoundForcePer1000Yard
        {
            get
            {
                return ResourceManager.GetString("PoundForcePer1000Yard", resourceCulture);
            }
        }
        [NotNull]
        internal static string PoundForcePer1000YardShortCut
        {
            get
            {
                return ResourceManager.GetString("PoundForcePer1000YardShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string PoundForcePerFoot
        {
            get
            {
                return ResourceManager.GetString("PoundForcePerFoot", resourceCulture);
            }
        }
        [NotNull]
        internal static string PoundForcePerFootShortCut
        {
            get
            {
                return ResourceManager.GetString("PoundForcePerFootShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The per-mile force key, the last of the PoundForcePer entries.
        /// </summary>
        [NotNull]
        internal static string PoundForcePerMile
        {
            get
            {
                return ResourceManager.GetString("PoundForcePerMile", resourceCulture);
            }
        }
        [NotNull]
        internal static string PoundForcePerMileShortCut
        {
            get
            {
                return ResourceManager.GetString("PoundForcePerMileShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The abbreviation for PoundForce. It follows all eight PoundForcePer entries.
        /// </summary>
        [NotNull]
        internal static string PoundForceShortCut
        {
            get
            {
                return ResourceManager.GetString("PoundForceShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The mass-per-length counterpart of PoundForcePer1000Foot. The same getter pattern
        /// applies, only laid out with braces on the declaration line.
        /// </summary>
        [NotNull]
        internal static string PoundPer1000Foot {
            get {
                return ResourceManager.GetString("PoundPer1000Foot", resourceCulture);
            }
        }
        [NotNull]
        internal static string PoundPer1000FootShortCut
        {
            get
            {
                return ResourceManager.GetString("PoundPer1000FootShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The per-thousand-yards mass key. Its abbreviation key is PoundPer1000YardShortCut.
        /// </summary>
        [NotNull]
        internal static string PoundPer1000Yard {
            get {
                return ResourceManager.GetString("PoundPer1000Yard", resourceCulture);
            }
        }
        [NotNull]
        internal static string PoundPer1000YardShortCut {
            get {
                return ResourceManager.GetString("PoundPer1000YardShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string PoundPerFoot
        {
            get
            {
                return ResourceManager.GetString("PoundPerFoot", resourceCulture);
            }
        }
        [NotNull]
        internal static string PoundPerFootShortCut
        {
            get
            {
                return ResourceManager.GetString("PoundPerFootShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The per-mile mass key. Together with PoundPerFoot, it completes the imperial
        /// mass-per-length set.
        /// </summary>
        [NotNull]
        internal static string PoundPerMile
        {
            get
            {
                return ResourceManager.GetString("PoundPerMile", resourceCulture);
            }
        }
        [NotNull]
        internal static string PoundPerMileShortCut
        {
            get
            {
                return ResourceManager.GetString("PoundPerMileShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The abbreviation for Pound. It is read from its own key, after every PoundPer entry.
        /// </summary>
        [NotNull]
        internal static string PoundShortCut
        {
            get
            {
                return ResourceManager.GetString("PoundShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The quantity key for power. Power units in this class include Watt and its prefixed
        /// forms, the two horsepower keys, the VoltAmpere keys and the two TonOfRefrigeration keys.
        /// </summary>
        [NotNull]
        internal static string Power
        {
            get
            {
                return ResourceManager.GetString("Power", resourceCulture);
            }
        }
        /// <summary>
        /// The quantity key for the pressure units, a single entry.
        /// </summary>
        [NotNull]
        internal static string Pressure
        {
            get
            {
                return ResourceManager.GetString("Pressure", resourceCulture);
            }
        }
        /// <summary>
        /// Psi is placed before Psf, out of alphabetical order. Placement has no effect, because
        /// each getter names its key explicitly.
        /// </summary>
        [NotNull]
        internal static string Psi
        {
            get
            {
                return ResourceManager.GetString("Psi", resourceCulture);
            }
        }
        [NotNull]
        internal static string PsiShortCut
        {
            get
            {
                return ResourceManager.GetString("PsiShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// A pressure key of the same kind as Psi. Its abbreviation key is PsfShortCut.
        /// </summary>
        [NotNull]
        internal static string Psf
        {
            get
            {
                return ResourceManager.GetString("Psf", resourceCulture);
            }
        }
        [NotNull]
        internal static string PsfShortCut
        {
            get
            {
                return ResourceManager.GetString("PsfShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The radian, like the degree and the gon, has clockwise and counter-clockwise keys, each
        /// with a ShortCut.
        /// </summary>
        [NotNull]
        internal static string RadianClockwise
        {
            get
            {
                return ResourceManager.GetString("RadianClockwise", resourceCulture);
            }
        }
        [NotNull]
        internal static string RadianClockwiseShortCut
        {
            get
            {
                return ResourceManager.GetString("RadianClockwiseShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string RadianCounterClockwise
        {
            get
            {
                return ResourceManager.GetString("RadianCounterClockwise", resourceCulture);
            }
        }
        [NotNull]
        internal static string RadianCounterClockwiseShortCut
        {
            get
            {
                return ResourceManager.GetString("RadianCounterClockwiseShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// An absolute temperature scale. Its abbreviation key is RankineShortCut.
        /// </summary>
        [NotNull]
        internal static string Rankine
        {
            get
            {
                return ResourceManager.GetString("Rankine", resourceCulture);
            }
        }
        [NotNull]
        internal static string RankineShortCut
        {
            get
            {
                return ResourceManager.GetString("RankineShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The quantity key for the Ohm units.
        /// </summary>
        [NotNull]
        internal static string Resistance
        {
            get
            {
                return ResourceManager.GetString("Resistance", resourceCulture);
            }
        }
        /// <summary>
        /// The quantity key for the OhmPer keys. It has no abbreviation, like the other quantity
        /// kinds.
        /// </summary>
        [NotNull]
        internal static string ResistancePerLength {
            get {
                return ResourceManager.GetString("ResistancePerLength", resourceCulture);
            }
        }
        /// <summary>
        /// An imperial length with a Square form, SquareRod.
        /// </summary>
        [NotNull]
        internal static string Rod
        {
            get
            {
                return ResourceManager.GetString("Rod", resourceCulture);
            }
        }
        [NotNull]
        internal static string RodShortCut
        {
            get
            {
                return ResourceManager.GetString("RodShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The Sears family has the same five linear keys, with abbreviations, and five Square
        /// keys.
        /// </summary>
        [NotNull]
        internal static string SearsChain
        {
            get
            {
                return ResourceManager.GetString("SearsChain", resourceCulture);
            }
        }
        [NotNull]
        internal static string SearsChainShortCut
        {
            get
            {
                return ResourceManager.GetString("SearsChainShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string SearsFoot
        {
            get
            {
                return ResourceManager.GetString("SearsFoot", resourceCulture);
            }
        }
        [NotNull]
        internal static string SearsFootShortCut
        {
            get
            {
                return ResourceManager.GetString("SearsFootShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string SearsLink
        {
            get
            {
                return ResourceManager.GetString("SearsLink", resourceCulture);
            }
        }
        [NotNull]
        internal static string SearsLinkShortCut
        {
            get
            {
                return ResourceManager.GetString("SearsLinkShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string SearsMile
        {
            get
            {
                return ResourceManager.GetString("SearsMile", resourceCulture);
            }
        }
        [NotNull]
        internal static string SearsMileShortCut
        {
            get
            {
                return ResourceManager.GetString("SearsMileShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string SearsYard
        {
            get
            {
                return ResourceManager.GetString("SearsYard", resourceCulture);
            }
        }
        [NotNull]
        internal static string SearsYardShortCut
        {
            get
            {
                return ResourceManager.GetString("SearsYardShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The base time unit. It is the only second key without a prefix, and its abbreviation key
        /// uses the same capital-S spelling as the prefixed ones.
        /// </summary>
        [NotNull]
        internal static string Second
        {
            get
            {
                return ResourceManager.GetString("Second", resourceCulture);
            }
        }
        [NotNull]
        internal static string SecondShortCut
        {
            get
            {
                return ResourceManager.GetString("SecondShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The short hundredweight, the counterpart of LongHundredweight, with the qualifier placed
        /// first.
        /// </summary>
        [NotNull]
        internal static string ShortHundredweight
        {
            get
            {
                return ResourceManager.GetString("ShortHundredweight", resourceCulture);
            }
        }
        [NotNull]
        internal static string ShortHundredweightShortCut
        {
            get
            {
                return ResourceManager.GetString("ShortHundredweightShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The short ton. It sits near ShortHundredweight because keys beginning with Short are
        /// grouped by ordering.
        /// </summary>
        [NotNull]
        internal static string ShortTon
        {
            get
            {
                return ResourceManager.GetString("ShortTon", resourceCulture);
            }
        }
        [NotNull]
        internal static string ShortTonShortCut
        {
            get
            {
                return ResourceManager.GetString("ShortTonShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The base conductance unit. Its abbreviation key is SiemensShortCut.
        /// </summary>
        [NotNull]
        internal static string Siemens
        {
            get
            {
                return ResourceManager.GetString("Siemens", resourceCulture);
            }
        }
        [NotNull]
        internal static string SiemensShortCut
        {
            get
            {
                return ResourceManager.GetString("SiemensShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The Square block repeats many length keys, one for one: Square plus the linear key, and
        /// Square plus the linear key plus ShortCut for the abbreviation.
        /// </summary>
        [NotNull]
        internal static string SquareAngstroem
        {
            get
            {
                return ResourceManager.GetString("SquareAngstroem", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareAngstroemShortCut
        {
            get
            {
                return ResourceManager.GetString("SquareAngstroemShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The astronomical unit squared. Its keys mirror AstronomicalUnit with the Square prefix.
        /// </summary>
        [NotNull]
        internal static string SquareAstronomicalUnit
        {
            get
            {
                return ResourceManager.GetString("SquareAstronomicalUnit", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareAstronomicalUnitShortCut
        {
            get
            {
                return ResourceManager.GetString("SquareAstronomicalUnitShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The Benoit area keys. A change to the set of Benoit linear units means the same change
        /// is needed here to keep the linear and Square sets matching.
        /// </summary>
        [NotNull]
        internal static string SquareBenoitChain
        {
            get
            {
                return ResourceManager.GetString("SquareBenoitChain", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareBenoitChainShortCut
        {
            get
            {
                return ResourceManager.GetString("SquareBenoitChainShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareBenoitFoot
        {
            get
            {
                return ResourceManager.GetString("SquareBenoitFoot", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareBenoitFootShortCut
        {
            get
            {
                return ResourceManager.GetString("SquareBenoitFootShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareBenoitLink
        {
            get
            {
                return ResourceManager.GetString("SquareBenoitLink", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareBenoitLinkShortCut
        {
            get
            {
                return ResourceManager.GetString("SquareBenoitLinkShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareBenoitMile
        {
            get
            {
                return ResourceManager.GetString("SquareBenoitMile", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareBenoitMileShortCut
        {
            get
            {
                return ResourceManager.GetString("SquareBenoitMileShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareBenoitYard
        {
            get
            {
                return ResourceManager.GetString("SquareBenoitYard", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareBenoitYardShortCut
        {
            get
            {
                return ResourceManager.GetString("SquareBenoitYardShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The metric area key for centimetres. Its abbreviation comes from its own resource, not
        /// from CentimeterShortCut with anything added.
        /// </summary>
        [NotNull]
        internal static string SquareCentimeter
        {
            get
            {
                return ResourceManager.GetString("SquareCentimeter", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareCentimeterShortCut
        {
            get
            {
                return ResourceManager.GetString("SquareCentimeterShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The area form of the unprefixed chain, with its own abbreviation key.
        /// </summary>
        [NotNull]
        internal static string SquareChain
        {
            get
            {
                return ResourceManager.GetString("SquareChain", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareChainShortCut
        {
            get
            {
                return ResourceManager.GetString("SquareChainShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The Clarke area keys follow the same order as the linear Clarke keys: Chain, Foot, Link,
        /// Mile, Yard.
        /// </summary>
        [NotNull]
        internal static string SquareClarkeChain
        {
            get
            {
                return ResourceManager.GetString("SquareClarkeChain", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareClarkeChainShortCut
        {
            get
            {
                return ResourceManager.GetString("SquareClarkeChainShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareClarkeFoot
        {
            get
            {
                return ResourceManager.GetString("SquareClarkeFoot", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareClarkeFootShortCut
        {
            get
            {
                return ResourceManager.GetString("SquareClarkeFootShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareClarkeLink
        {
            get
            {
                return ResourceManager.GetString("SquareClarkeLink", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareClarkeLinkShortCut
        {
            get
            {
                return ResourceManager.GetString("SquareClarkeLinkShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareClarkeMile
        {
            get
            {
                return ResourceManager.GetString("SquareClarkeMile", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareClarkeMileShortCut
        {
            get
            {
                return ResourceManager.GetString("SquareClarkeMileShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareClarkeYard
        {
            get
            {
                return ResourceManager.GetString("SquareClarkeYard", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareClarkeYardShortCut
        {
            get
            {
                return ResourceManager.GetString("SquareClarkeYardShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The square decametre. The one-letter difference from SquareDecimeter carries over from
        /// the linear keys.
        /// </summary>
        [NotNull]
        internal static string SquareDecameter
        {
            get
            {
                return ResourceManager.GetString("SquareDecameter", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareDecameterShortCut
        {
            get
            {
                return ResourceManager.GetString("SquareDecameterShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareDecimeter
        {
            get
            {
                return ResourceManager.GetString("SquareDecimeter", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareDecimeterShortCut
        {
            get
            {
                return ResourceManager.GetString("SquareDecimeterShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The only other fathom key besides the linear pair.
        /// </summary>
        [NotNull]
        internal static string SquareFathom
        {
            get
            {
                return ResourceManager.GetString("SquareFathom", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareFathomShortCut
        {
            get
            {
                return ResourceManager.GetString("SquareFathomShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The square foot. It sits before SquareFurlong by key text, and is separate from every
        /// family-prefixed square foot.
        /// </summary>
        [NotNull]
        internal static string SquareFoot
        {
            get
            {
                return ResourceManager.GetString("SquareFoot", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareFootShortCut
        {
            get
            {
                return ResourceManager.GetString("SquareFootShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The square furlong, the area form of Furlong.
        /// </summary>
        [NotNull]
        internal static string SquareFurlong
        {
            get
            {
                return ResourceManager.GetString("SquareFurlong", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareFurlongShortCut
        {
            get
            {
                return ResourceManager.GetString("SquareFurlongShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The largest metric area key here. It keeps the lower-case m of Gigameter.
        /// </summary>
        [NotNull]
        internal static string SquareGigameter
        {
            get
            {
                return ResourceManager.GetString("SquareGigameter", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareGigameterShortCut
        {
            get
            {
                return ResourceManager.GetString("SquareGigameterShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The square hectometre. Hectare remains a separate key with no abbreviation.
        /// </summary>
        [NotNull]
        internal static string SquareHectometer
        {
            get
            {
                return ResourceManager.GetString("SquareHectometer", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareHectometerShortCut
        {
            get
            {
                return ResourceManager.GetString("SquareHectometerShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The square inch, with an abbreviation key of its own.
        /// </summary>
        [NotNull]
        internal static string SquareInch
        {
            get
            {
                return ResourceManager.GetString("SquareInch", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareInchShortCut
        {
            get
            {
                return ResourceManager.GetString("SquareInchShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The Indian area keys, five pairs matching the linear Indian keys.
        /// </summary>
        [NotNull]
        internal static string SquareIndianChain
        {
            get
            {
                return ResourceManager.GetString("SquareIndianChain", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareIndianChainShortCut
        {
            get
            {
                return ResourceManager.GetString("SquareIndianChainShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareIndianFoot
        {
            get
            {
                return ResourceManager.GetString("SquareIndianFoot", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareIndianFootShortCut
        {
            get
            {
                return ResourceManager.GetString("SquareIndianFootShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareIndianLink
        {
            get
            {
                return ResourceManager.GetString("SquareIndianLink", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareIndianLinkShortCut
        {
            get
            {
                return ResourceManager.GetString("SquareIndianLinkShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareIndianMile
        {
            get
            {
                return ResourceManager.GetString("SquareIndianMile", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareIndianMileShortCut
        {
            get
            {
                return ResourceManager.GetString("SquareIndianMileShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareIndianYard
        {
            get
            {
                return ResourceManager.GetString("SquareIndianYard", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareIndianYardShortCut
        {
            get
            {
                return ResourceManager.GetString("SquareIndianYardShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The square kilometre, the largest everyday metric area key.
        /// </summary>
        [NotNull]
        internal static string SquareKilometer
        {
            get
            {
                return ResourceManager.GetString("SquareKilometer", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareKilometerShortCut
        {
            get
            {
                return ResourceManager.GetString("SquareKilometerShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The area form of Lightyear. It has an abbreviation like the linear key.
        /// </summary>
        [NotNull]
        internal static string SquareLightyear
        {
            get
            {
                return ResourceManager.GetString("SquareLightyear", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareLightyearShortCut
        {
            get
            {
                return ResourceManager.GetString("SquareLightyearShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The area form of the unprefixed link.
        /// </summary>
        [NotNull]
        internal static string SquareLink
        {
            get
            {
                return ResourceManager.GetString("SquareLink", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareLinkShortCut
        {
            get
            {
                return ResourceManager.GetString("SquareLinkShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The metric base area key. As with the other compact getters, layout does not affect the
        /// lookup.
        /// </summary>
        [NotNull]
        internal static string SquareMeter {
            get {
                return ResourceManager.GetString("SquareMeter", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareMeterShortCut {
            get {
                return ResourceManager.GetString("SquareMeterShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// Keeps the lower-case f of Microfoot. SquareMillifoot is spelled the same way.
        /// </summary>
        [NotNull]
        internal static string SquareMicrofoot {
            get {
                return ResourceManager.GetString("SquareMicrofoot", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareMicrofootShortCut {
            get {
                return ResourceManager.GetString("SquareMicrofootShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The square micrometre. Its abbreviation is SquareMicrometerShortCut.
        /// </summary>
        [NotNull]
        internal static string SquareMicrometer {
            get {
                return ResourceManager.GetString("SquareMicrometer", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareMicrometerShortCut {
            get {
                return ResourceManager.GetString("SquareMicrometerShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The square statute mile. It is separate from SquareNauticalMile and every
        /// family-prefixed square mile.
        /// </summary>
        [NotNull]
        internal static string SquareMile {
            get {
                return ResourceManager.GetString("SquareMile", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareMileShortCut {
            get {
                return ResourceManager.GetString("SquareMileShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The area form of Millifoot.
        /// </summary>
        [NotNull]
        internal static string SquareMillifoot {
            get {
                return ResourceManager.GetString("SquareMillifoot", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareMillifootShortCut {
            get {
                return ResourceManager.GetString("SquareMillifootShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The square millimetre. With SquareMicrometer and SquareNanometer, it covers the small
        /// metric areas.
        /// </summary>
        [NotNull]
        internal static string SquareMillimeter {
            get {
                return ResourceManager.GetString("SquareMillimeter", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareMillimeterShortCut {
            get {
                return ResourceManager.GetString("SquareMillimeterShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The longest area keys, built from Square, the ModifiedAmerican prefix and the unit, plus
        /// ShortCut for the abbreviations.
        /// </summary>
        [NotNull]
        internal static string SquareModifiedAmericanChain {
            get {
                return ResourceManager.GetString("SquareModifiedAmericanChain", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareModifiedAmericanChainShortCut {
            get {
                return ResourceManager.GetString("SquareModifiedAmericanChainShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareModifiedAmericanFoot {
            get {
                return ResourceManager.GetString("SquareModifiedAmericanFoot", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareModifiedAmericanFootShortCut {
            get {
                return ResourceManager.GetString("SquareModifiedAmericanFootShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareModifiedAmericanLink {
            get {
                return ResourceManager.GetString("SquareModifiedAmericanLink", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareModifiedAmericanLinkShortCut {
            get {
                return ResourceManager.GetString("SquareModifiedAmericanLinkShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareModifiedAmericanMile {
            get {
                return ResourceManager.GetString("SquareModifiedAmericanMile", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareModifiedAmericanMileShortCut {
            get {
                return ResourceManager.GetString("SquareModifiedAmericanMileShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareModifiedAmericanYard {
            get {
                return ResourceManager.GetString("SquareModifiedAmericanYard", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareModifiedAmericanYardShortCut {
            get {
                return ResourceManager.GetString("SquareModifiedAmericanYardShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The square nanometre, the smallest metric area key here.
        /// </summary>
        [NotNull]
        internal static string SquareNanometer {
            get {
                return ResourceManager.GetString("SquareNanometer", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareNanometerShortCut {
            get {
                return ResourceManager.GetString("SquareNanometerShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The area form of NauticalMile. The UK variant follows as its own pair.
        /// </summary>
        [NotNull]
        internal static string SquareNauticalMile {
            get {
                return ResourceManager.GetString("SquareNauticalMile", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareNauticalMileShortCut {
            get {
                return ResourceManager.GetString("SquareNauticalMileShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The UK country suffix carries into the area key, giving SquareNauticalMileUK.
        /// </summary>
        [NotNull]
        internal static string SquareNauticalMileUK {
            get {
                return ResourceManager.GetString("SquareNauticalMileUK", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareNauticalMileUKShortCut {
            get {
                return ResourceManager.GetString("SquareNauticalMileUKShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The area form of Parsec.
        /// </summary>
        [NotNull]
        internal static string SquareParsec {
            get {
                return ResourceManager.GetString("SquareParsec", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareParsecShortCut {
            get {
                return ResourceManager.GetString("SquareParsecShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The area form of Rod, with its own abbreviation key.
        /// </summary>
        [NotNull]
        internal static string SquareRod
        {
            get
            {
                return ResourceManager.GetString("SquareRod", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareRodShortCut
        {
            get
            {
                return ResourceManager.GetString("SquareRodShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The Sears area keys, five pairs matching the linear Sears keys.
        /// </summary>
        [NotNull]
        internal static string SquareSearsChain
        {
            get
            {
                return ResourceManager.GetString("SquareSearsChain", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareSearsChainShortCut
        {
            get
            {
                return ResourceManager.GetString("SquareSearsChainShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareSearsFoot
        {
            get
            {
                return ResourceManager.GetString("SquareSearsFoot", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareSearsFootShortCut
        {
            get
            {
                return ResourceManager.GetString("SquareSearsFootShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareSearsLink
        {
            get
            {
                return ResourceManager.GetString("SquareSearsLink", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareSearsLinkShortCut
        {
            get
            {
                return ResourceManager.GetString("SquareSearsLinkShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareSearsMile
        {
            get
            {
                return ResourceManager.GetString("SquareSearsMile", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareSearsMileShortCut
        {
            get
            {
                return ResourceManager.GetString("SquareSearsMileShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareSearsYard
        {
            get
            {
                return ResourceManager.GetString("SquareSearsYard", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareSearsYardShortCut
        {
            get
            {
                return ResourceManager.GetString("SquareSearsYardShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The Survey area keys, five pairs matching the linear Survey keys.
        /// </summary>
        [NotNull]
        internal static string SquareSurveyChain
        {
            get
            {
                return ResourceManager.GetString("SquareSurveyChain", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareSurveyChainShortCut
        {
            get
            {
                return ResourceManager.GetString("SquareSurveyChainShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareSurveyFoot
        {
            get
            {
                return ResourceManager.GetString("SquareSurveyFoot", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareSurveyFootShortCut
        {
            get
            {
                return ResourceManager.GetString("SquareSurveyFootShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareSurveyLink
        {
            get
            {
                return ResourceManager.GetString("SquareSurveyLink", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareSurveyLinkShortCut
        {
            get
            {
                return ResourceManager.GetString("SquareSurveyLinkShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareSurveyMile
        {
            get
            {
                return ResourceManager.GetString("SquareSurveyMile", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareSurveyMileShortCut
        {
            get
            {
                return ResourceManager.GetString("SquareSurveyMileShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareSurveyYard
        {
            get
            {
                return ResourceManager.GetString("SquareSurveyYard", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareSurveyYardShortCut
        {
            get
            {
                return ResourceManager.GetString("SquareSurveyYardShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The square yard. With the Survey square yard just above it, the Square block ends here.
        /// </summary>
        [NotNull]
        internal static string SquareYard
        {
            get
            {
                return ResourceManager.GetString("SquareYard", resourceCulture);
            }
        }
        [NotNull]
        internal static string SquareYardShortCut
        {
            get
            {
                return ResourceManager.GetString("SquareYardShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// StandardAtmosphere and TechnicalAtmosphere are separate pressure keys, each with an
        /// abbreviation.
        /// </summary>
        [NotNull]
        internal static string StandardAtmosphere
        {
            get
            {
                return ResourceManager.GetString("StandardAtmosphere", resourceCulture);
            }
        }
        [NotNull]
        internal static string StandardAtmosphereShortCut
        {
            get
            {
                return ResourceManager.GetString("StandardAtmosphereShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// An imperial mass unit. Its abbreviation key is StoneShortCut.
        /// </summary>
        [NotNull]
        internal static string Stone
        {
            get
            {
                return ResourceManager.GetString("Stone", resourceCulture);
            }
        }
        [NotNull]
        internal static string StoneShortCut
        {
            get
            {
                return ResourceManager.GetString("StoneShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The Survey family, with its five linear keys and abbreviations.
        /// </summary>
        [NotNull]
        internal static string SurveyChain
        {
            get
            {
                return ResourceManager.GetString("SurveyChain", resourceCulture);
            }
        }
        [NotNull]
        internal static string SurveyChainShortCut
        {
            get
            {
                return ResourceManager.GetString("SurveyChainShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string SurveyFoot
        {
            get
            {
                return ResourceManager.GetString("SurveyFoot", resourceCulture);
            }
        }
        [NotNull]
        internal static string SurveyFootShortCut
        {
            get
            {
                return ResourceManager.GetString("SurveyFootShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string SurveyLink
        {
            get
            {
                return ResourceManager.GetString("SurveyLink", resourceCulture);
            }
        }
        [NotNull]
        internal static string SurveyLinkShortCut
        {
            get
            {
                return ResourceManager.GetString("SurveyLinkShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string SurveyMile
        {
            get
            {
                return ResourceManager.GetString("SurveyMile", resourceCulture);
            }
        }
        [NotNull]
        internal static string SurveyMileShortCut
        {
            get
            {
                return ResourceManager.GetString("SurveyMileShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string SurveyYard
        {
            get
            {
                return ResourceManager.GetString("SurveyYard", resourceCulture);
            }
        }
        [NotNull]
        internal static string SurveyYardShortCut
        {
            get
            {
                return ResourceManager.GetString("SurveyYardShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The technical atmosphere, a pressure key distinct from StandardAtmosphere.
        /// </summary>
        [NotNull]
        internal static string TechnicalAtmosphere
        {
            get
            {
                return ResourceManager.GetString("TechnicalAtmosphere", resourceCulture);
            }
        }
        [NotNull]
        internal static string TechnicalAtmosphereShortCut
        {
            get
            {
                return ResourceManager.GetString("TechnicalAtmosphereShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The quantity key for Celsius, Fahrenheit, Kelvin and Rankine.
        /// </summary>
        [NotNull]
        internal static string Temperature
        {
            get
            {
                return ResourceManager.GetString("Temperature", resourceCulture);
            }
        }
        /// <summary>
        /// The therm uses the same 59DegreeFahrenheit and InternationalTable split as the British
        /// thermal unit keys.
        /// </summary>
        [NotNull]
        internal static string Therm59DegreeFahrenheit
        {
            get
            {
                return ResourceManager.GetString("Therm59DegreeFahrenheit", resourceCulture);
            }
        }
        [NotNull]
        internal static string Therm59DegreeFahrenheitShortCut
        {
            get
            {
                return ResourceManager.GetString("Therm59DegreeFahrenheitShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The InternationalTable therm. Its abbreviation is separate from the 59-degree one.
        /// </summary>
        [NotNull]
        internal static string ThermInternationalTable
        {
            get
            {
                return ResourceManager.GetString("ThermInternationalTable", resourceCulture);
            }
        }
        [NotNull]
        internal static string ThermInternationalTableShortCut
        {
            get
            {
                return ResourceManager.GetString("ThermInternationalTableShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The quantity key for the time units, a single entry.
        /// </summary>
        [NotNull]
        internal static string Time
        {
            get
            {
                return ResourceManager.GetString("Time", resourceCulture);
            }
        }
        /// <summary>
        /// The metric ton. Its key is Tonne, distinct from LongTon and ShortTon.
        /// </summary>
        [NotNull]
        internal static string Tonne
        {
            get
            {
                return ResourceManager.GetString("Tonne", resourceCulture);
            }
        }
        [NotNull]
        internal static string TonneShortCut
        {
            get
            {
                return ResourceManager.GetString("TonneShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The refrigeration ton has the same two variants as the British thermal unit and the
        /// therm. Its names begin with TonOf, so they sort after Tonne.
        /// </summary>
        [NotNull]
        internal static string TonOfRefrigeration59DegreeFahrenheit
        {
            get
            {
                return ResourceManager.GetString("TonOfRefrigeration59DegreeFahrenheit", resourceCulture);
            }
        }
        [NotNull]
        internal static string TonOfRefrigeration59DegreeFahrenheitShortCut
        {
            get
            {
                return ResourceManager.GetString("TonOfRefrigeration59DegreeFahrenheitShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The InternationalTable refrigeration ton, with its own abbreviation key.
        /// </summary>
        [NotNull]
        internal static string TonOfRefrigerationInternationalTable
        {
            get
            {
                return ResourceManager.GetString("TonOfRefrigerationInternationalTable", resourceCulture);
            }
        }
        [NotNull]
        internal static string TonOfRefrigerationInternationalTableShortCut
        {
            get
            {
                return ResourceManager.GetString("TonOfRefrigerationInternationalTableShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The quantity key for the four torque units.
        /// </summary>
        [NotNull]
        internal static string Torque
        {
            get
            {
                return ResourceManager.GetString("Torque", resourceCulture);
            }
        }
        /// <summary>
        /// A pressure unit. Its abbreviation key is TorrShortCut.
        /// </summary>
        [NotNull]
        internal static string Torr
        {
            get
            {
                return ResourceManager.GetString("Torr", resourceCulture);
            }
        }
        [NotNull]
        internal static string TorrShortCut
        {
            get
            {
                return ResourceManager.GetString("TorrShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// A fallback label, not a unit. Like None, it has no ShortCut key.
        /// </summary>
        [NotNull]
        internal static string Unknown
        {
            get
            {
                return ResourceManager.GetString("Unknown", resourceCulture);
            }
        }
        /// <summary>
        /// The base voltage unit. Voltage, placed next, is the quantity key, not an abbreviation.
        /// </summary>
        [NotNull]
        internal static string Volt
        {
            get
            {
                return ResourceManager.GetString("Volt", resourceCulture);
            }
        }
        /// <summary>
        /// The quantity key for Volt, Kilovolt and Millivolt.
        /// </summary>
        [NotNull]
        internal static string Voltage
        {
            get
            {
                return ResourceManager.GetString("Voltage", resourceCulture);
            }
        }
        /// <summary>
        /// The base apparent power key. Its reactive form is VoltAmpereReactive.
        /// </summary>
        [NotNull]
        internal static string VoltAmpere
        {
            get
            {
                return ResourceManager.GetString("VoltAmpere", resourceCulture);
            }
        }
        [NotNull]
        internal static string VoltAmpereReactive
        {
            get
            {
                return ResourceManager.GetString("VoltAmpereReactive", resourceCulture);
            }
        }
        [NotNull]
        internal static string VoltAmpereReactiveShortCut
        {
            get
            {
                return ResourceManager.GetString("VoltAmpereReactiveShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string VoltAmpereShortCut
        {
            get
            {
                return ResourceManager.GetString("VoltAmpereShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string VoltShortCut
        {
            get
            {
                return ResourceManager.GetString("VoltShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The quantity key for the volume units: the Cubic keys, Litre, the gallons and AcreFoot.
        /// </summary>
        [NotNull]
        internal static string Volume
        {
            get
            {
                return ResourceManager.GetString("Volume", resourceCulture);
            }
        }
        /// <summary>
        /// The base power unit. WattHour, placed next, is its energy counterpart.
        /// </summary>
        [NotNull]
        internal static string Watt
        {
            get
            {
                return ResourceManager.GetString("Watt", resourceCulture);
            }
        }
        /// <summary>
        /// The base energy key of the watt-hour family. Kilo, Mega and Giga forms exist.
        /// </summary>
        [NotNull]
        internal static string WattHour
        {
            get
            {
                return ResourceManager.GetString("WattHour", resourceCulture);
            }
        }
        [NotNull]
        internal static string WattHourShortCut
        {
            get
            {
                return ResourceManager.GetString("WattHourShortCut", resourceCulture);
            }
        }
        [NotNull]
        internal static string WattShortCut
        {
            get
            {
                return ResourceManager.GetString("WattShortCut", resourceCulture);
            }
        }
        /// <summary>
        /// The unprefixed yard. Its area form is SquareYard.
        /// </summary>
        [NotNull]
        internal static string Yard
        {
            get
            {
                return ResourceManager.GetString("Yard", resourceCulture);
            }
        }
        /// <summary>
        /// The last property. Any new key added to the .resx needs both a property here and a
        /// constant in KeyNames to stay reachable by name.
        /// </summary>
        [NotNull]
        internal static string YardShortCut
        {
            get
            {
                return ResourceManager.GetString("YardShortCut", resourceCulture);
            }
        }

        /// <summary>
        /// Compile-time copies of the resource keys. Each constant's value equals its own name and
        /// the key passed by the property of the same name. The class is public but nested in an
        /// internal class, so it is visible no further than the containing type allows. Being
        /// const, the values are copied into referencing code at compile time, so changing one
        /// means recompiling the code that uses it.
        /// </summary>
        public static class KeyNames
        {
            /// <summary>
            /// Passing KeyNames.Acre to ResourceManager.GetString with the same culture returns the
            /// same text as the Acre property. The constant lets a key be stored, compared or
            /// passed as data.
            /// </summary>
            public const string Acre = "Acre";
            public const string AcreFoot = "AcreFoot";
            public const string AcreFootShortCut = "AcreFootShortCut";
            /// <summary>
            /// Because these are constants, they can serve as case labels in a switch on a key
            /// string. The string properties cannot, because they are evaluated at run time.
            /// </summary>
            public const string AcreShortCut = "AcreShortCut";
            public const string Ampere = "Ampere";
            public const string AmpereHour = "AmpereHour";
            public const string AmpereHourShortCut = "AmpereHourShortCut";
            public const string AmpereShortCut = "AmpereShortCut";
            /// <summary>
            /// Comparing a key with == is ordinal, so a key read in a different case will not equal
            /// this constant. The same holds for every constant here.
            /// </summary>
            public const string Angle = "Angle";
            public const string Angstroem = "Angstroem";
            public const string AngstroemShortCut = "AngstroemShortCut";
            public const string Are = "Are";
            /// <summary>
            /// The quantity-kind constants, such as Area, Length or Volume, have no ShortCut
            /// partner constant, just as their properties have none.
            /// </summary>
            public const string Area = "Area";
            public const string AstronomicalUnit = "AstronomicalUnit";
            public const string AstronomicalUnitShortCut = "AstronomicalUnitShortCut";
            /// <summary>
            /// Abbreviation constants follow the same rule as the properties: the full key plus
            /// ShortCut, except where the casing differs, as with the second keys.
            /// </summary>
            public const string Bar = "Bar";
            public const string BarShortCut = "BarShortCut";
            public const string BenoitChain = "BenoitChain";
            public const string BenoitChainShortCut = "BenoitChainShortCut";
            public const string BenoitFoot = "BenoitFoot";
            public const string BenoitFootShortCut = "BenoitFootShortCut";
            public const string BenoitLink = "BenoitLink";
            public const string BenoitLinkShortCut = "BenoitLinkShortCut";
            public const string BenoitMile = "BenoitMile";
            public const string BenoitMileShortCut = "BenoitMileShortCut";
            public const string BenoitYard = "BenoitYard";
            public const string BenoitYardShortCut = "BenoitYardShortCut";
            public const string BritishThermalUnit59DegreeFahrenheit = "BritishThermalUnit59DegreeFahrenheit";
            public const string BritishThermalUnit59DegreeFahrenheitShortCut = "BritishThermalUnit59DegreeFahrenheitShortCut";
            public const string BritishThermalUnitInternationalTable = "BritishThermalUnitInternationalTable";
            public const string BritishThermalUnitInternationalTableShortCut = "BritishThermalUnitInternationalTableShortCut";
            public const string Capacitance = "Capacitance";
            /// <summary>
            /// The constants keep the same order as the properties. Order has no meaning, because
            /// each value is written out in full.
            /// </summary>
            public const string Celsius = "Celsius";
            public const string CelsiusShortCut = "CelsiusShortCut";
            public const string Centimeter = "Centimeter";
            public const string CentimeterShortCut = "CentimeterShortCut";
            public const string Chain = "Chain";
            public const string ChainShortCut = "ChainShortCut";
            public const string Charge = "Charge";
            public const string ClarkeChain = "ClarkeChain";
            public const string ClarkeChainShortCut = "ClarkeChainShortCut";
            public const string ClarkeFoot = "ClarkeFoot";
            public const string ClarkeFootShortCut = "ClarkeFootShortCut";
            public const string ClarkeLink = "ClarkeLink";
            public const string ClarkeLinkShortCut = "ClarkeLinkShortCut";
            public const string ClarkeMile = "ClarkeMile";
            public const string ClarkeMileShortCut = "ClarkeMileShortCut";
            public const string ClarkeYard = "ClarkeYard";
            public const string ClarkeYardShortCut = "ClarkeYardShortCut";
            public const string Conductivity = "Conductivity";
            public const string Coulomb = "Coulomb";
            public const string CoulombShortCut = "CoulombShortCut";
            public const string CubicCentimeter = "CubicCentimeter";
            public const string CubicCentimeterShortCut = "CubicCentimeterShortCut";
            public const string CubicFoot = "CubicFoot";
            public const string CubicFootShortCut = "CubicFootShortCut";
            public const string CubicInch = "CubicInch";
            public const string CubicInchShortCut = "CubicInchShortCut";
            public const string CubicMeter = "CubicMeter";
            public const string CubicMeterShortCut = "CubicMeterShortCut";
            public const string CubicYard = "CubicYard";
            public const string CubicYardShortCut = "CubicYardShortCut";
            public const string Current = "Current";
            public const string Day = "Day";
            public const string DayShortCut = "DayShortCut";
            public const string Decameter = "Decameter";
            public const string DecameterShortCut = "DecameterShortCut";
            public const string Decimeter = "Decimeter";
            public const string DecimeterShortCut = "DecimeterShortCut";
            /// <summary>
            /// Direction is part of the key text, so choosing between clockwise and
            /// counter-clockwise means choosing between two different constants.
            /// </summary>
            public const string DegreeClockwise = "DegreeClockwise";
            public const string DegreeClockwiseShortCut = "DegreeClockwiseShortCut";
            public const string DegreeCounterClockwise = "DegreeCounterClockwise";
            public const string DegreeCounterClockwiseShortCut = "DegreeCounterClockwiseShortCut";
            public const string Dram = "Dram";
            public const string DramShortCut = "DramShortCut";
            public const string Dyne = "Dyne";
            public const string DyneShortCut = "DyneShortCut";
            public const string Energy = "Energy";
            public const string Fahrenheit = "Fahrenheit";
            public const string FahrenheitShortCut = "FahrenheitShortCut";
            public const string Farad = "Farad";
            public const string FaradShortCut = "FaradShortCut";
            public const string Fathom = "Fathom";
            public const string FathomShortCut = "FathomShortCut";
            public const string Foot = "Foot";
            public const string FootPoundForce = "FootPoundForce";
            public const string FootPoundForceShortCut = "FootPoundForceShortCut";
            public const string FootShortCut = "FootShortCut";
            public const string Force = "Force";
            public const string ForcePerLength = "ForcePerLength";
            public const string Furlong = "Furlong";
            public const string FurlongShortCut = "FurlongShortCut";
            /// <summary>
            /// The country suffix is part of the constant value, so GallonUK and GallonUS never
            /// compare equal.
            /// </summary>
            public const string GallonUK = "GallonUK";
            public const string GallonUKShortCut = "GallonUKShortCut";
            public const string GallonUS = "GallonUS";
            public const string GallonUSShortCut = "GallonUSShortCut";
            public const string GigaJoule = "GigaJoule";
            public const string GigaJouleShortCut = "GigaJouleShortCut";
            /// <summary>
            /// The capitalisation of Gigameter differs from GigaJoule and GigaWatt in the constant
            /// values as well as in the property names.
            /// </summary>
            public const string Gigameter = "Gigameter";
            public const string GigameterShortCut = "GigameterShortCut";
            public const string GigaOhm = "GigaOhm";
            public const string GigaOhmShortCut = "GigaOhmShortCut";
            public const string GigaWatt = "GigaWatt";
            public const string GigaWattHour = "GigaWattHour";
            public const string GigaWattHourShortCut = "GigaWattHourShortCut";
            public const string GigaWattShortCut = "GigaWattShortCut";
            public const string GonClockwise = "GonClockwise";
            public const string GonClockwiseShortCut = "GonClockwiseShortCut";
            public const string GonCounterClockwise = "GonCounterClockwise";
            public const string GonCounterClockwiseShortCut = "GonCounterClockwiseShortCut";
            public const string Grain = "Grain";
            public const string GrainShortCut = "GrainShortCut";
            public const string Gram = "Gram";
            public const string GramShortCut = "GramShortCut";
            /// <summary>
            /// Hectare has no HectareShortCut constant, matching the missing property.
            /// </summary>
            public const string Hectare = "Hectare";
            public const string Hectometer = "Hectometer";
            public const string HectometerShortCut = "HectometerShortCut";
            public const string Hectopascal = "Hectopascal";
            public const string HectopascalShortCut = "HectopascalShortCut";
            public const string Henry = "Henry";
            public const string HenryShortCut = "HenryShortCut";
            public const string HorsepowerElectrical = "HorsepowerElectrical";
            public const string HorsepowerElectricalShortCut = "HorsepowerElectricalShortCut";
            public const string HorsepowerMetric = "HorsepowerMetric";
            public const string HorsepowerMetricShortCut = "HorsepowerMetricShortCut";
            public const string Hour = "Hour";
            public const string HourShortCut = "HourShortCut";
            public const string Inch = "Inch";
            public const string InchMercury = "InchMercury";
            public const string InchMercuryShortCut = "InchMercuryShortCut";
            public const string InchPoundForce = "InchPoundForce";
            public const string InchPoundForceShortCut = "InchPoundForceShortCut";
            public const string InchShortCut = "InchShortCut";
            public const string IndianChain = "IndianChain";
            public const string IndianChainShortCut = "IndianChainShortCut";
            public const string IndianFoot = "IndianFoot";
            public const string IndianFootShortCut = "IndianFootShortCut";
            public const string IndianLink = "IndianLink";
            public const string IndianLinkShortCut = "IndianLinkShortCut";
            public const string IndianMile = "IndianMile";
            public const string IndianMileShortCut = "IndianMileShortCut";
            public const string IndianYard = "IndianYard";
            public const string IndianYardShortCut = "IndianYardShortCut";
            public const string Inductance = "Inductance";
            public const string Joule = "Joule";
            public const string JouleShortCut = "JouleShortCut";
            public const string JulianYear = "JulianYear";
            public const string JulianYearShortCut = "JulianYearShortCut";
            public const string Kelvin = "Kelvin";
            public const string KelvinShortCut = "KelvinShortCut";
            public const string KiloAmpere = "KiloAmpere";
            public const string KiloAmpereShortCut = "KiloAmpereShortCut";
            public const string KiloCoulomb = "KiloCoulomb";
            public const string KiloCoulombShortCut = "KiloCoulombShortCut";
            public const string Kilogram = "Kilogram";
            public const string KilogramForceMeter = "KilogramForceMeter";
            public const string KilogramForceMeterShortCut = "KilogramForceMeterShortCut";
            public const string KilogramPerKilometer = "KilogramPerKilometer";
            public const string KilogramPerKilometerShortCut = "KilogramPerKilometerShortCut";
            public const string KilogramPerMeter = "KilogramPerMeter";
            public const string KilogramPerMeterShortCut = "KilogramPerMeterShortCut";
            public const string KilogramShortCut = "KilogramShortCut";
            public const string KiloJoule = "KiloJoule";
            public const string KiloJouleShortCut = "KiloJouleShortCut";
            public const string Kilometer = "Kilometer";
            public const string KilometerShortCut = "KilometerShortCut";
            public const string KiloOhm = "KiloOhm";
            public const string KiloOhmShortCut = "KiloOhmShortCut";
            public const string Kilopascal = "Kilopascal";
            public const string KilopascalShortCut = "KilopascalShortCut";
            public const string Kilopond = "Kilopond";
            public const string KilopondShortCut = "KilopondShortCut";
            public const string KiloSiemens = "KiloSiemens";
            public const string KiloSiemensShortCut = "KiloSiemensShortCut";
            /// <summary>
            /// Kilovolt and KiloVoltAmpere differ in the case of v in their values too, so an
            /// ordinal comparison tells them apart.
            /// </summary>
            public const string Kilovolt = "Kilovolt";
            public const string KiloVoltAmpere = "KiloVoltAmpere";
            public const string KiloVoltAmpereReactive = "KiloVoltAmpereReactive";
            public const string KiloVoltAmpereReactiveShortCut = "KiloVoltAmpereReactiveShortCut";
            public const string KiloVoltAmpereShortCut = "KiloVoltAmpereShortCut";
            public const string KilovoltShortCut = "KilovoltShortCut";
            public const string KiloWatt = "KiloWatt";
            public const string KiloWattHour = "KiloWattHour";
            public const string KiloWattHourShortCut = "KiloWattHourShortCut";
            public const string KiloWattShortCut = "KiloWattShortCut";
            public const string Length = "Length";
            public const string Lightyear = "Lightyear";
            public const string LightyearShortCut = "LightyearShortCut";
            public const string Link = "Link";
            public const string LinkShortCut = "LinkShortCut";
            public const string Litre = "Litre";
            public const string LitreShortCut = "LitreShortCut";
            public const string LongHundredweight = "LongHundredweight";
            public const string LongHundredweightShortCut = "LongHundredweightShortCut";
            public const string LongTon = "LongTon";
            public const string LongTonShortCut = "LongTonShortCut";
            public const string Mass = "Mass";
            public const string MassPerLength = "MassPerLength";
            public const string MegaJoule = "MegaJoule";
            public const string MegaJouleShortCut = "MegaJouleShortCut";
            public const string MegaOhm = "MegaOhm";
            public const string MegaOhmShortCut = "MegaOhmShortCut";
            public const string MegaWatt = "MegaWatt";
            public const string MegaWattHour = "MegaWattHour";
            public const string MegaWattHourShortCut = "MegaWattHourShortCut";
            public const string MegaWattShortCut = "MegaWattShortCut";
            public const string Meter = "Meter";
            public const string MeterShortCut = "MeterShortCut";
            public const string MicroFarad = "MicroFarad";
            public const string MicroFaradShortCut = "MicroFaradShortCut";
            public const string Microfoot = "Microfoot";
            public const string MicrofootShortCut = "MicrofootShortCut";
            public const string MicroHenry = "MicroHenry";
            public const string MicroHenryShortCut = "MicroHenryShortCut";
            public const string Micrometer = "Micrometer";
            public const string MicrometerShortCut = "MicrometerShortCut";
            /// <summary>
            /// Microsecond and MicroSecondShortCut differ in the case of s. Building the
            /// abbreviation key by appending ShortCut to this value would give a key that matches
            /// neither constant.
            /// </summary>
            public const string Microsecond = "Microsecond";
            public const string MicroSecondShortCut = "MicroSecondShortCut";
            public const string Mile = "Mile";
            public const string MileShortCut = "MileShortCut";
            public const string MilliAmpere = "MilliAmpere";
            public const string MilliAmpereHour = "MilliAmpereHour";
            public const string MilliAmpereHourShortCut = "MilliAmpereHourShortCut";
            public const string MilliAmpereShortCut = "MilliAmpereShortCut";
            public const string MilliCoulomb = "MilliCoulomb";
            public const string MilliCoulombShortCut = "MilliCoulombShortCut";
            public const string MilliFarad = "MilliFarad";
            public const string MilliFaradShortCut = "MilliFaradShortCut";
            public const string Millifoot = "Millifoot";
            public const string MillifootShortCut = "MillifootShortCut";
            public const string MilliHenry = "MilliHenry";
            public const string MilliHenryShortCut = "MilliHenryShortCut";
            public const string MilliJoule = "MilliJoule";
            public const string MilliJouleShortCut = "MilliJouleShortCut";
            public const string Millimeter = "Millimeter";
            public const string MillimeterShortCut = "MillimeterShortCut";
            public const string MilliOhm = "MilliOhm";
            public const string MilliOhmShortCut = "MilliOhmShortCut";
            /// <summary>
            /// The Millisecond pair has the same casing split as the Microsecond pair.
            /// </summary>
            public const string Millisecond = "Millisecond";
            public const string MilliSecondShortCut = "MilliSecondShortCut";
            public const string MilliSiemens = "MilliSiemens";
            public const string MilliSiemensShortCut = "MilliSiemensShortCut";
            public const string Millivolt = "Millivolt";
            public const string MillivoltShortCut = "MillivoltShortCut";
            public const string MilliWatt = "MilliWatt";
            public const string MilliWattShortCut = "MilliWattShortCut";
            public const string Minute = "Minute";
            public const string MinuteShortCut = "MinuteShortCut";
            public const string ModifiedAmericanChain = "ModifiedAmericanChain";
            public const string ModifiedAmericanChainShortCut = "ModifiedAmericanChainShortCut";
            public const string ModifiedAmericanFoot = "ModifiedAmericanFoot";
            public const string ModifiedAmericanFootShortCut = "ModifiedAmericanFootShortCut";
            public const string ModifiedAmericanLink = "ModifiedAmericanLink";
            public const string ModifiedAmericanLinkShortCut = "ModifiedAmericanLinkShortCut";
            public const string ModifiedAmericanMile = "ModifiedAmericanMile";
            public const string ModifiedAmericanMileShortCut = "ModifiedAmericanMileShortCut";
            public const string ModifiedAmericanYard = "ModifiedAmericanYard";
            public const string ModifiedAmericanYardShortCut = "ModifiedAmericanYardShortCut";
            public const string NanoFarad = "NanoFarad";
            public const string NanoFaradShortCut = "NanoFaradShortCut";
            public const string NanoHenry = "NanoHenry";
            public const string NanoHenryShortCut = "NanoHenryShortCut";
            public const string Nanometer = "Nanometer";
            public const string NanometerShortCut = "NanometerShortCut";
            /// <summary>
            /// The Nanosecond pair has the same casing split again. All three prefixed seconds
            /// share it.
            /// </summary>
            public const string Nanosecond = "Nanosecond";
            public const string NanoSecondShortCut = "NanoSecondShortCut";
            public const string NauticalMile = "NauticalMile";
            public const string NauticalMileShortCut = "NauticalMileShortCut";
            public const string NauticalMileUK = "NauticalMileUK";
            public const string NauticalMileUKShortCut = "NauticalMileUKShortCut";
            public const string Newton = "Newton";
            public const string NewtonMeter = "NewtonMeter";
            public const string NewtonMeterShortCut = "NewtonMeterShortCut";
            public const string NewtonPerKilometer = "NewtonPerKilometer";
            public const string NewtonPerKilometerShortCut = "NewtonPerKilometerShortCut";
            public const string NewtonPerMeter = "NewtonPerMeter";
            public const string NewtonPerMeterShortCut = "NewtonPerMeterShortCut";
            public const string NewtonShortCut = "NewtonShortCut";
            /// <summary>
            /// None and Unknown are single constants with no ShortCut companions.
            /// </summary>
            public const string None = "None";
            public const string Ohm = "Ohm";
            /// <summary>
            /// The digits 1000 are part of the constant's text and carry no numeric meaning in
            /// code.
            /// </summary>
            public const string OhmPer1000Foot = "OhmPer1000Foot";
            public const string OhmPer1000FootShortCut = "OhmPer1000FootShortCut";
            public const string OhmPer1000Yard = "OhmPer1000Yard";
            public const string OhmPer1000YardShortCut = "OhmPer1000YardShortCut";
            public const string OhmPerFoot = "OhmPerFoot";
            public const string OhmPerFootShortCut = "OhmPerFootShortCut";
            public const string OhmPerKilometer = "OhmPerKilometer";
            public const string OhmPerKilometerShortCut = "OhmPerKilometerShortCut";
            public const string OhmPerMeter = "OhmPerMeter";
            public const string OhmPerMeterShortCut = "OhmPerMeterShortCut";
            public const string OhmPerMile = "OhmPerMile";
            public const string OhmPerMileShortCut = "OhmPerMileShortCut";
            public const string OhmShortCut = "OhmShortCut";
            public const string Ounce = "Ounce";
            public const string OunceShortCut = "OunceShortCut";
            public const string Parsec = "Parsec";
            public const string ParsecShortCut = "ParsecShortCut";
            public const string Pascal = "Pascal";
            public const string PascalShortCut = "PascalShortCut";
            public const string PicoFarad = "PicoFarad";
            public const string PicoFaradShortCut = "PicoFaradShortCut";
            public const string Pound = "Pound";
            public const string Poundal = "Poundal";
            public const string PoundalShortCut = "PoundalShortCut";
            public const string PoundForce = "PoundForce";
            public const string PoundForcePer1000Foot = "PoundForcePer1000Foot";
            public const string PoundForcePer1000FootShortCut = "PoundForcePer1000FootShortCut";
            public const string PoundForcePer1000Yard = "PoundForcePer1000Yard";
            public const string PoundForcePer1000YardShortCut = "PoundForcePer1000YardShortCut";
            public const string PoundForcePerFoot = "PoundForcePerFoot";
            public const string PoundForcePerFootShortCut = "PoundForcePerFootShortCut";
            public const string PoundForcePerMile = "PoundForcePerMile";
            public const string PoundForcePerMileShortCut = "PoundForcePerMileShortCut";
            public const string PoundForceShortCut = "PoundForceShortCut";
            public const string PoundPer1000Foot = "PoundPer1000Foot";
            public const string PoundPer1000FootShortCut = "PoundPer1000FootShortCut";
            public const string PoundPer1000Yard = "PoundPer1000Yard";
            public const string PoundPer1000YardShortCut = "PoundPer1000YardShortCut";
            public const string PoundPerFoot = "PoundPerFoot";
            public const string PoundPerFootShortCut = "PoundPerFootShortCut";
            public const string PoundPerMile = "PoundPerMile";
            public const string PoundPerMileShortCut = "PoundPerMileShortCut";
            public const string PoundShortCut = "PoundShortCut";
            public const string Power = "Power";
            public const string Pressure = "Pressure";
            /// <summary>
            /// Psi is listed before Psf here too. Order in this class has no effect on any value.
            /// </summary>
            public const string Psi = "Psi";
            public const string PsiShortCut = "PsiShortCut";
            public const string Psf = "Psf";
            public const string PsfShortCut = "PsfShortCut";
            public const string RadianClockwise = "RadianClockwise";
            public const string RadianClockwiseShortCut = "RadianClockwiseShortCut";
            public const string RadianCounterClockwise = "RadianCounterClockwise";
            public const string RadianCounterClockwiseShortCut = "RadianCounterClockwiseShortCut";
            public const string Rankine = "Rankine";
            public const string RankineShortCut = "RankineShortCut";
            public const string Resistance = "Resistance";
            public const string ResistancePerLength = "ResistancePerLength";
            public const string Rod = "Rod";
            public const string RodShortCut = "RodShortCut";
            public const string SearsChain = "SearsChain";
            public const string SearsChainShortCut = "SearsChainShortCut";
            public const string SearsFoot = "SearsFoot";
            public const string SearsFootShortCut = "SearsFootShortCut";
            public const string SearsLink = "SearsLink";
            public const string SearsLinkShortCut = "SearsLinkShortCut";
            public const string SearsMile = "SearsMile";
            public const string SearsMileShortCut = "SearsMileShortCut";
            public const string SearsYard = "SearsYard";
            public const string SearsYardShortCut = "SearsYardShortCut";
            public const string Second = "Second";
            public const string SecondShortCut = "SecondShortCut";
            public const string ShortHundredweight = "ShortHundredweight";
            public const string ShortHundredweightShortCut = "ShortHundredweightShortCut";
            public const string ShortTon = "ShortTon";
            public const string ShortTonShortCut = "ShortTonShortCut";
            public const string Siemens = "Siemens";
            public const string SiemensShortCut = "SiemensShortCut";
            /// <summary>
            /// The Square constants mirror the Square properties, one constant per key,
            /// abbreviations included.
            /// </summary>
            public const string SquareAngstroem = "SquareAngstroem";
            public const string SquareAngstroemShortCut = "SquareAngstroemShortCut";
            public const string SquareAstronomicalUnit = "SquareAstronomicalUnit";
            public const string SquareAstronomicalUnitShortCut = "SquareAstronomicalUnitShortCut";
            public const string SquareBenoitChain = "SquareBenoitChain";
            public const string SquareBenoitChainShortCut = "SquareBenoitChainShortCut";
            public const string SquareBenoitFoot = "SquareBenoitFoot";
            public const string SquareBenoitFootShortCut = "SquareBenoitFootShortCut";
            public const string SquareBenoitLink = "SquareBenoitLink";
            public const string SquareBenoitLinkShortCut = "SquareBenoitLinkShortCut";
            public const string SquareBenoitMile = "SquareBenoitMile";
            public const string SquareBenoitMileShortCut = "SquareBenoitMileShortCut";
            public const string SquareBenoitYard = "SquareBenoitYard";
            public const string SquareBenoitYardShortCut = "SquareBenoitYardShortCut";
            public const string SquareCentimeter = "SquareCentimeter";
            public const string SquareCentimeterShortCut = "SquareCentimeterShortCut";
            public const string SquareChain = "SquareChain";
            public const string SquareChainShortCut = "SquareChainShortCut";
            public const string SquareClarkeChain = "SquareClarkeChain";
            public const string SquareClarkeChainShortCut = "SquareClarkeChainShortCut";
            public const string SquareClarkeFoot = "SquareClarkeFoot";
            public const string SquareClarkeFootShortCut = "SquareClarkeFootShortCut";
            public const string SquareClarkeLink = "SquareClarkeLink";
            public const string SquareClarkeLinkShortCut = "SquareClarkeLinkShortCut";
            public const string SquareClarkeMile = "SquareClarkeMile";
            public const string SquareClarkeMileShortCut = "SquareClarkeMileShortCut";
            public const string SquareClarkeYard = "SquareClarkeYard";
            public const string SquareClarkeYardShortCut = "SquareClarkeYardShortCut";
            public const string SquareDecameter = "SquareDecameter";
            public const string SquareDecameterShortCut = "SquareDecameterShortCut";
            public const string SquareDecimeter = "SquareDecimeter";
            public const string SquareDecimeterShortCut = "SquareDecimeterShortCut";
            public const string SquareFathom = "SquareFathom";
            public const string SquareFathomShortCut = "SquareFathomShortCut";
            public const string SquareFoot = "SquareFoot";
            public const string SquareFootShortCut = "SquareFootShortCut";
            public const string SquareFurlong = "SquareFurlong";
            public const string SquareFurlongShortCut = "SquareFurlongShortCut";
            public const string SquareGigameter = "SquareGigameter";
            public const string SquareGigameterShortCut = "SquareGigameterShortCut";
            public const string SquareHectometer = "SquareHectometer";
            public const string SquareHectometerShortCut = "SquareHectometerShortCut";
            public const string SquareInch = "SquareInch";
            public const string SquareInchShortCut = "SquareInchShortCut";
            public const string SquareIndianChain = "SquareIndianChain";
            public const string SquareIndianChainShortCut = "SquareIndianChainShortCut";
            public const string SquareIndianFoot = "SquareIndianFoot";
            public const string SquareIndianFootShortCut = "SquareIndianFootShortCut";
            public const string SquareIndianLink = "SquareIndianLink";
            public const string SquareIndianLinkShortCut = "SquareIndianLinkShortCut";
            public const string SquareIndianMile = "SquareIndianMile";
            public const string SquareIndianMileShortCut = "SquareIndianMileShortCut";
            public const string SquareIndianYard = "SquareIndianYard";
            public const string SquareIndianYardShortCut = "SquareIndianYardShortCut";
            public const string SquareKilometer = "SquareKilometer";
            public const string SquareKilometerShortCut = "SquareKilometerShortCut";
            public const string SquareLightyear = "SquareLightyear";
            public const string SquareLightyearShortCut = "SquareLightyearShortCut";
            public const string SquareLink = "SquareLink";
            public const string SquareLinkShortCut = "SquareLinkShortCut";
            public const string SquareMeter = "SquareMeter";
            public const string SquareMeterShortCut = "SquareMeterShortCut";
            public const string SquareMicrofoot = "SquareMicrofoot";
            public const string SquareMicrofootShortCut = "SquareMicrofootShortCut";
            public const string SquareMicrometer = "SquareMicrometer";
            public const string SquareMicrometerShortCut = "SquareMicrometerShortCut";
            public const string SquareMile = "SquareMile";
            public const string SquareMileShortCut = "SquareMileShortCut";
            public const string SquareMillifoot = "SquareMillifoot";
            public const string SquareMillifootShortCut = "SquareMillifootShortCut";
            public const string SquareMillimeter = "SquareMillimeter";
            public const string SquareMillimeterShortCut = "SquareMillimeterShortCut";
            /// <summary>
            /// The ModifiedAmerican area constants hold the longest key strings, each written out
            /// in full.
            /// </summary>
            public const string SquareModifiedAmericanChain = "SquareModifiedAmericanChain";
            public const string SquareModifiedAmericanChainShortCut = "SquareModifiedAmericanChainShortCut";
            public const string SquareModifiedAmericanFoot = "SquareModifiedAmericanFoot";
            public const string SquareModifiedAmericanFootShortCut = "SquareModifiedAmericanFootShortCut";
            public const string SquareModifiedAmericanLink = "SquareModifiedAmericanLink";
            public const string SquareModifiedAmericanLinkShortCut = "SquareModifiedAmericanLinkShortCut";
            public const string SquareModifiedAmericanMile = "SquareModifiedAmericanMile";
            public const string SquareModifiedAmericanMileShortCut = "SquareModifiedAmericanMileShortCut";
            public const string SquareModifiedAmericanYard = "SquareModifiedAmericanYard";
            public const string SquareModifiedAmericanYardShortCut = "SquareModifiedAmericanYardShortCut";
            public const string SquareNanometer = "SquareNanometer";
            public const string SquareNanometerShortCut = "SquareNanometerShortCut";
            public const string SquareNauticalMile = "SquareNauticalMile";
            public const string SquareNauticalMileShortCut = "SquareNauticalMileShortCut";
            public const string SquareNauticalMileUK = "SquareNauticalMileUK";
            public const string SquareNauticalMileUKShortCut = "SquareNauticalMileUKShortCut";
            public const string SquareParsec = "SquareParsec";
            public const string SquareParsecShortCut = "SquareParsecShortCut";
            public const string SquareRod = "SquareRod";
            public const string SquareRodShortCut = "SquareRodShortCut";
            public const string SquareSearsChain = "SquareSearsChain";
            public const string SquareSearsChainShortCut = "SquareSearsChainShortCut";
            public const string SquareSearsFoot = "SquareSearsFoot";
            public const string SquareSearsFootShortCut = "SquareSearsFootShortCut";
            public const string SquareSearsLink = "SquareSearsLink";
            public const string SquareSearsLinkShortCut = "SquareSearsLinkShortCut";
            public const string SquareSearsMile = "SquareSearsMile";
            public const string SquareSearsMileShortCut = "SquareSearsMileShortCut";
            public const string SquareSearsYard = "SquareSearsYard";
            public const string SquareSearsYardShortCut = "SquareSearsYardShortCut";
            public const string SquareSurveyChain = "SquareSurveyChain";
            public const string SquareSurveyChainShortCut = "SquareSurveyChainShortCut";
            public const string SquareSurveyFoot = "SquareSurveyFoot";
            public const string SquareSurveyFootShortCut = "SquareSurveyFootShortCut";
            public const string SquareSurveyLink = "SquareSurveyLink";
            public const string SquareSurveyLinkShortCut = "SquareSurveyLinkShortCut";
            public const string SquareSurveyMile = "SquareSurveyMile";
            public const string SquareSurveyMileShortCut = "SquareSurveyMileShortCut";
            public const string SquareSurveyYard = "SquareSurveyYard";
            public const string SquareSurveyYardShortCut = "SquareSurveyYardShortCut";
            public const string SquareYard = "SquareYard";
            public const string SquareYardShortCut = "SquareYardShortCut";
            public const string StandardAtmosphere = "StandardAtmosphere";
            public const string StandardAtmosphereShortCut = "StandardAtmosphereShortCut";
            public const string Stone = "Stone";
            public const string StoneShortCut = "StoneShortCut";
            public const string SurveyChain = "SurveyChain";
            public const string SurveyChainShortCut = "SurveyChainShortCut";
            public const string SurveyFoot = "SurveyFoot";
            public const string SurveyFootShortCut = "SurveyFootShortCut";
            public const string SurveyLink = "SurveyLink";
            public const string SurveyLinkShortCut = "SurveyLinkShortCut";
            public const string SurveyMile = "SurveyMile";
            public const string SurveyMileShortCut = "SurveyMileShortCut";
            public const string SurveyYard = "SurveyYard";
            public const string SurveyYardShortCut = "SurveyYardShortCut";
            public const string TechnicalAtmosphere = "TechnicalAtmosphere";
            public const string TechnicalAtmosphereShortCut = "TechnicalAtmosphereShortCut";
            public const string Temperature = "Temperature";
            /// <summary>
            /// The therm constants keep the 59DegreeFahrenheit and InternationalTable qualifiers in
            /// full.
            /// </summary>
            public const string Therm59DegreeFahrenheit = "Therm59DegreeFahrenheit";
            public const string Therm59DegreeFahrenheitShortCut = "Therm59DegreeFahrenheitShortCut";
            public const string ThermInternationalTable = "ThermInternationalTable";
            public const string ThermInternationalTableShortCut = "ThermInternationalTableShortCut";
            public const string Time = "Time";
            public const string Tonne = "Tonne";
            public const string TonneShortCut = "TonneShortCut";
            public const string TonOfRefrigeration59DegreeFahrenheit = "TonOfRefrigeration59DegreeFahrenheit";
            public const string TonOfRefrigeration59DegreeFahrenheitShortCut = "TonOfRefrigeration59DegreeFahrenheitShortCut";
            public const string TonOfRefrigerationInternationalTable = "TonOfRefrigerationInternationalTable";
            public const string TonOfRefrigerationInternationalTableShortCut = "TonOfRefrigerationInternationalTableShortCut";
            public const string Torque = "Torque";
            public const string Torr = "Torr";
            public const string TorrShortCut = "TorrShortCut";
            /// <summary>
            /// The Unknown constant has no abbreviation counterpart.
            /// </summary>
            public const string Unknown = "Unknown";
            public const string Volt = "Volt";
            public const string Voltage = "Voltage";
            public const string VoltAmpere = "VoltAmpere";
            public const string VoltAmpereReactive = "VoltAmpereReactive";
            public const string VoltAmpereReactiveShortCut = "VoltAmpereReactiveShortCut";
            public const string VoltAmpereShortCut = "VoltAmpereShortCut";
            public const string VoltShortCut = "VoltShortCut";
            public const string Volume = "Volume";
            public const string Watt = "Watt";
            public const string WattHour = "WattHour";
            public const string WattHourShortCut = "WattHourShortCut";
            public const string WattShortCut = "WattShortCut";
            public const string Yard = "Yard";
            /// <summary>
            /// The last constant. It pairs with the last property, YardShortCut, so the properties
            /// and the constants end on the same key.
            /// </summary>
            public const string YardShortCut = "YardShortCut";
        }
    }
}
