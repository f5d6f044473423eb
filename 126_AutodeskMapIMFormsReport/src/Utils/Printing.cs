/*
 * Caches the paper sizes offered by every installed printer, grouped by raw kind number, and
 * answers paper-size queries from that cache. One shared instance is built lazily through Instance
 * or rebuilt by Initialize. The constructor enumerates the printers once, so printers or sizes
 * added later are not seen until Initialize runs again. The default printer's sizes are also
 * stored under DefaultPrinterKey, the empty string, so a null or empty printer name gets the
 * default printer's sizes. Nested types convert a PaperSize to millimetres and supply two
 * localized orientation values.
 */
using System;
using System.Drawing.Printing;
using System.Collections.Generic;
using System.Collections;

namespace Autodesk.Map.IM.Forms.Report.Utils
{
    public class Printing
    {

        /// <summary>
        /// Sentinel passed to GetPaperSizes to ask for sizes of every kind instead of one raw kind.
        /// </summary>
        public const int NoPaperKind = Int32.MinValue;
        public static readonly string DefaultPrinterKey = string.Empty;
        /// <summary>
        /// Maps printer name to (raw paper kind to every PaperSize of that kind); the default
        /// printer's inner dictionary is the same object under two keys.
        /// </summary>
        private Dictionary<string, Dictionary<int, ICollection<PaperSize>>> printersToPapersizes;
        /// <summary>
        /// Preferred kinds in the order A4, Letter, LegalExtra, Legal, used by the parameterless
        /// GetValidPaperSize. It is static, and each construction appends the four kinds again;
        /// lookups stop at the first match, so the order still decides the result.
        /// </summary>
        private static ICollection<PaperKind> defaultPapers = new List<PaperKind>();
        private static Printing currentPrintingInstance = null;

        /// <summary>
        /// Immutable pair of doubles; CommonPaperSize uses it to hold millimetres.
        /// </summary>
        public struct WidthHeight
        {
            private double widthVar;
            private double heightVar;
            public WidthHeight(double widthArg, double heightArg)
            {
                this.widthVar = widthArg;
                this.heightVar = heightArg;
            }
            public double Width
            {
                get { return this.widthVar; }
            }
            public double Height
            {
                get { return this.heightVar; }
            }
        }// end WidthHeight

        public class CommonPaperSize
        {
            private Printing.WidthHeight millimeterVar;
            /// <summary>
            /// Converts once at construction; PaperSize width and height are in hundredths of an
            /// inch.
            /// </summary>
            public CommonPaperSize(PaperSize paperSizeArg)
            {
                this.millimeterVar = ConvertHundredthsInch(paperSizeArg.Width, paperSizeArg.Height);
            }
            public Printing.WidthHeight Millimeter
            {
                get
                {
                    return this.millimeterVar;
                }
            }
        }// end CommonPaperSize

        public enum PaperOrientationType
        {
            Portrait,
            Landscape
        }

        public class PaperOrientation
        {
            /// <summary>
            /// These two are the only instances because the constructor is private, so the
            /// reference equality in Equals matches a comparison of orientation types.
            /// </summary>
            public static readonly PaperOrientation Landscape = new PaperOrientation(PaperOrientationType.Landscape);
            public static readonly PaperOrientation Portrait = new PaperOrientation(PaperOrientationType.Portrait);
            private string descriptionAsString;
            private PaperOrientationType orientationType;

            private PaperOrientation(PaperOrientationType orientationTypeArg)
            {
                this.orientationType = orientationTypeArg;
                // The display text comes from localized resources; an enum value other than
                // Portrait or Landscape throws.
                switch (orientationTypeArg)
                {
                    case PaperOrientationType.Portrait:
                        {
                            this.descriptionAsString = Autodesk.Map.IM.Forms.Report.My.Resources.Resources.Portrait;
                            break;
                        }
                    case PaperOrientationType.Landscape:
                        {
                            this.descriptionAsString = Autodesk.Map.IM.Forms.Report.My.Resources.Resources.Landscape;
                            break;
                        }

                    default:
                        {
                            throw new System.Exception("Unknown orientation type. Adjustments needed!");
                        }
                }
            }
            public PaperOrientationType Orientation
            {
                get { return this.orientationType; }
            }
            public override string ToString()
            {
                return this.descriptionAsString;
            }
            public override bool Equals(object obj)
            {
                return (object)this == obj;
            }
            /// <summary>
            /// Hashes the orientation type, which agrees with Equals because each type has exactly
            /// one instance.
            /// </summary>
            public override int GetHashCode()
            {
                return this.orientationType.GetHashCode();
            }
        }
        // Singleton
        public static void Initialize()
        {
            // Replaces any existing instance, re-reading the installed printers and their paper
            // sizes.
            currentPrintingInstance = new Printing();
        }
        public static Printing Instance
        {
            get
            {
                // Builds the instance on first access when Initialize has not run yet.
                if (currentPrintingInstance is null)
                {
                    Initialize();
                }
                return currentPrintingInstance;
            }
        }
        private Printing()
        {
            this.printersToPapersizes = new Dictionary<string, Dictionary<int, ICollection<PaperSize>>>();

            // With no printer, or when enumerating printers fails, the dictionary stays empty and
            // every lookup returns null.
            if (PrinterInstalled)
            {
                // their should be at least one printer in the list
                // set the possible default paper sizes
                defaultPapers.Add(PaperKind.A4);
                defaultPapers.Add(PaperKind.Letter);
                defaultPapers.Add(PaperKind.LegalExtra);
                defaultPapers.Add(PaperKind.Legal);

                // variables
                string defaultPrinterName = new PrinterSettings().PrinterName; // So you get the default printer name
                // One PrinterSettings object is reused; setting PrinterName switches which
                // printer's PaperSizes it reports.
                PrinterSettings settings = new PrintDocument().PrinterSettings;
                bool defaultPrinterAlreadySet = false;
                Dictionary<int, ICollection<PaperSize>> papersDictionary;
                ICollection<PaperSize> sizes;
                foreach (string printerName in PrinterSettings.InstalledPrinters)
                {
                    // A printer whose name equals the empty default key is skipped, so it cannot
                    // clash with the default entry added below.
                    if (printerName.Equals(DefaultPrinterKey) == false)
                    {
                        papersDictionary = new Dictionary<int, ICollection<PaperSize>>();
                        settings.PrinterName = printerName;
                        this.printersToPapersizes.Add(printerName, papersDictionary);
                        foreach (PaperSize size in settings.PaperSizes)
                        {
                            // Groups sizes by RawKind; a printer may list several sizes with the
                            // same kind, and each is kept in its listed order.
                            if (!papersDictionary.ContainsKey(size.RawKind))
                            {
                                sizes = new List<PaperSize>();
                                papersDictionary.Add(size.RawKind, sizes);
                            }
                            else
                            {
                                sizes = papersDictionary[size.RawKind];
                            }
                            sizes.Add(size);
                        }
                        // Only the first match is registered, because Dictionary.Add would throw
                        // on a second entry under the default key.
                        if ((defaultPrinterAlreadySet == false) && printerName.Equals(defaultPrinterName))
                        {
                            // Default printer is in the list of printers
                            this.printersToPapersizes.Add(DefaultPrinterKey, papersDictionary);
                            defaultPrinterAlreadySet = true;
                        }
                    }
                } // end foreach
            }
        }

        private static Printing.WidthHeight ConvertHundredthsInch(double widthArg100, double heightArg100)
        {
            // Multiplies by 10 to get thousandths of an inch, converts to hundredths of a
            // millimetre and divides by 100: a width of 827 becomes 8270, then 8270 × 2.54 =
            // 21005.8, then 210.058 mm.
            double width = PrinterUnitConvert.Convert(widthArg100 * 10, PrinterUnit.ThousandthsOfAnInch, PrinterUnit.HundredthsOfAMillimeter) / 100.0;
            double height = PrinterUnitConvert.Convert(heightArg100 * 10, PrinterUnit.ThousandthsOfAnInch, PrinterUnit.HundredthsOfAMillimeter) / 100.0;
            return new WidthHeight(width, height);
        }

        /// <summary>
        /// Concatenates every kind's list into one new list in the dictionary's enumeration order;
        /// a null argument throws ArgumentNullException.
        /// </summary>
        private static ICollection<PaperSize> FlattenDictionary(Dictionary<int, ICollection<PaperSize>> allPaperSizes)
        {
            if (allPaperSizes is not null)
            {
                var flattenResult = new List<PaperSize>();
                foreach (var paperSizes in allPaperSizes.Values)
                {
                    flattenResult.AddRange(paperSizes);
                }

                return flattenResult;
            }
            else
            {
                throw new ArgumentNullException($@"{nameof(allPaperSizes)}");
            }
        }


        // Properties

        public static bool PrinterInstalled
        {
            // True when at least one printer is installed; a Win32Exception while enumerating
            // printers counts as none.
            get
            {
                bool functionReturnValue = default;
                try
                {
                    var printerCollection = PrinterSettings.InstalledPrinters;
                    functionReturnValue = printerCollection is not null && printerCollection.Count > 0;
                }
                catch (System.ComponentModel.Win32Exception ex)
                {
                    functionReturnValue = false;
                }
                return functionReturnValue;
            }
        }

        // Methods
        public static PaperSize ExtractPaperSize(ICollection<PaperSize> paperSizes)
        {
            // Returns the first element in the collection's enumeration order, or null for a null
            // or empty collection.
            if (paperSizes is not null && paperSizes.Count > 0)
            {
                IEnumerator<PaperSize> enumerator = paperSizes.GetEnumerator();
                enumerator.MoveNext();
                return enumerator.Current;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Tries the requested kinds in their given order and returns the printer's first PaperSize
        /// for the first supported kind; a null or empty name means the default printer. Example:
        /// kinds A4 then Letter on a printer offering only Letter and Legal return its first Letter
        /// entry. An unknown printer or no matching kind gives null.
        /// </summary>
        public PaperSize GetValidPaperSize(string printerName, ICollection<PaperKind> sizes)
        {
            if (string.IsNullOrEmpty(printerName))
            {
                printerName = DefaultPrinterKey;
            }
            var printerDictionary = this.printersToPapersizes;
            if (printerDictionary.ContainsKey(printerName))
            {
                Dictionary<int, ICollection<PaperSize>> paperDict = printerDictionary[printerName];
                PaperSize size = null;
                foreach (PaperKind kind in sizes)
                {
                    ICollection<PaperSize> papers;
                    int kindType = (int)kind;
                    if (paperDict.ContainsKey(kindType))
                    {
                        papers = paperDict[kindType];
                        if (papers.Count > 0)
                        {
                            IEnumerator<PaperSize> enumerator = papers.GetEnumerator();
                            enumerator.MoveNext();
                            size = enumerator.Current;
                            break;
                        }
                    }
                }
                return size;
            }
            else
            {
                return null;
            }
        }
        public PaperSize GetValidPaperSize()
        {
            // Uses the default printer and the preferred kinds, so it returns null when no printer
            // is installed or none of A4, Letter, LegalExtra or Legal is offered.
            return GetValidPaperSize(DefaultPrinterKey, defaultPapers);
        }
        public ICollection<PaperSize> GetPaperSizes()
        {
            // Returns every size of the default printer in one list, or null if there is no
            // default printer entry.
            return GetPaperSizes(DefaultPrinterKey, NoPaperKind);
        }
        public ICollection<PaperSize> GetPaperSizes(string printerName, int paperKindType)
        {
            if (string.IsNullOrEmpty(printerName))
            {
                printerName = DefaultPrinterKey;
            }
            var printerDictionary = this.printersToPapersizes;
            if (printerDictionary.ContainsKey(printerName))
            {
                Dictionary<int, ICollection<PaperSize>> sizesDictionary = printerDictionary[printerName];
                // NoPaperKind returns all of the printer's sizes flattened into a new list.
                if (paperKindType == NoPaperKind)
                {
                    return FlattenDictionary(sizesDictionary);
                }
                else if (sizesDictionary.ContainsKey(paperKindType))
                {
                    // Copies the cached list into a new list, so callers can change the result
                    // without altering the cache; the PaperSize objects themselves are the cached
                    // ones.
                    var sizesCopy = new List<PaperSize>();
                    sizesCopy.AddRange(sizesDictionary[paperKindType]);
                    return sizesCopy;
                }
                else
                {
                    // A printer without the requested kind, like an unknown printer below, yields
                    // null rather than an empty list.
                    return null;
                }
            }
            else
            {
                return null;
            }
        }



    }
}
