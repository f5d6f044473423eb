/*
 * Holds shared format objects for known CAD file types and maps a file name to one of them by
 * extension. ExtractFileFormat tests the extension against each format's pipe-separated FileType
 * list in a fixed order and returns the first match. When nothing matches, it falls back to the
 * STP format. The formats are public static mutable fields, so a change to any of them is seen by
 * every caller.
 */
using System.IO;
using Autodesk.Factory.FactoryApiCurrency.AssetLibrary;

namespace Autodesk.Factory.FactoryApiCurrency
{
		public static class FactoryApiWellKnownFormats
		{
			public static IRepresentationFormat ExtractFileFormat(string fileNameWithExtension)
			{
				// A null or empty name is the only input that returns null.
				if (string.IsNullOrEmpty(fileNameWithExtension))
					return null;
				// For "part.dwg", Path.GetExtension gives ".dwg" and the dot is removed, leaving
				// "dwg". A name with no extension yields "", which matches no list and ends at the
				// STP fallback.
				string fileExtensionWithoutDot = Path.GetExtension(fileNameWithExtension).Replace(".", "");
				// The order of these tests decides overlaps. "dwg" returns the 3D AutoCAD object,
				// and the plain DWGFormat is never returned. "prt" matches Unigraphics before
				// SolidWorks. IPT and IAM are never tested, so Inventor files also end at STP.
				if (IsFormatConsistent(fileExtensionWithoutDot, DWG3DFormat))
					return DWG3DFormat;
				if (IsFormatConsistent(fileExtensionWithoutDot, NWSFormat))
					return NWSFormat;
				if (IsFormatConsistent(fileExtensionWithoutDot, STPFormat))
					return STPFormat;
				if (IsFormatConsistent(fileExtensionWithoutDot, UGFormat))
					return UGFormat;
				if (IsFormatConsistent(fileExtensionWithoutDot, IGESFormat))
					return IGESFormat;
				if (IsFormatConsistent(fileExtensionWithoutDot, SolidWorksFormat))
					return SolidWorksFormat;
				if (IsFormatConsistent(fileExtensionWithoutDot, PROEFormat))
					return PROEFormat;
				if (IsFormatConsistent(fileExtensionWithoutDot, CATIAV5Format))
					return CATIAV5Format;
				if (IsFormatConsistent(fileExtensionWithoutDot, JTFormat))
					return JTFormat;
				// Any unrecognised extension defaults to STP rather than null.
				return STPFormat;
			}

			private static bool IsFormatConsistent(string fileExtensionWithoutDot, IRepresentationFormat format)
			{
				// Splits FileType on '|' and compares each entry to the extension, ignoring case,
				// so "igs" and "iges" both match "IGS|IGES". Entries are compared as literal text.
				foreach (string str in format.FileType.Split('|'))
				{
					if (string.Compare(fileExtensionWithoutDot, str, true) == 0)
						return true;
				}
				return false;
			}

			public static IRepresentationFormat InventorFormat = new RepresentationFormat()
			{
				Name = "Inventor",
				Type = "Inventor",
				FileType = "IPT|IAM"
			};
			public static IRepresentationFormat DWGFormat = new RepresentationFormat()
			{
				Name = "AutoCAD",
				Type = "AutoCAD",
				FileType = "DWG",
				SubType = "DWG"
			};
			public static IRepresentationFormat NWSFormat = new RepresentationFormat()
			{
				Name = "Navisworks",
				Type = "Navisworks",
				FileType = "NWC|NWD"
			};
			public static IRepresentationFormat DWG3DFormat = new RepresentationFormat()
			{
				Name = "AutoCAD 3D",
				Type = "AutoCAD 3D",
				FileType = "DWG",
				SubType = "DWG"
			};
			public static IRepresentationFormat STPFormat = new RepresentationFormat()
			{
				Name = "STP",
				Type = "PROE",
				FileType = "STP",
				SubType = "STP"
			};
			public static IRepresentationFormat IGESFormat = new RepresentationFormat()
			{
				Name = "IGES",
				Type = "IGES",
				FileType = "IGS|IGES"
			};
			public static IRepresentationFormat SolidWorksFormat = new RepresentationFormat()
			{
				Name = "SolidWorks",
				Type = "SolidWorks",
				FileType = "PRT|SLDPRT|ASM|SLDASM"
			};
			public static IRepresentationFormat PROEFormat = new RepresentationFormat()
			{
				Name = "Pro/ENGINEER",
				Type = "Pro/ENGINEER",
				FileType = "PRT*|ASM*|G|NEU*"
			};
			public static IRepresentationFormat CATIAV5Format = new RepresentationFormat()
			{
				Name = "CATIA V5",
				Type = "CATIA V5",
				FileType = "CATPART|CATPRODUCT"
			};
			public static IRepresentationFormat UGFormat = new RepresentationFormat()
			{
				Name = "Unigraphics",
				Type = "Unigraphics",
				FileType = "PRT",
				SubType = "PRT"
			};
			public static IRepresentationFormat JTFormat = new RepresentationFormat()
			{
				Name = "JT",
				Type = "JT",
				FileType = "JT"
			};
		}
}
