/*
 * Wraps a native TextSymbol and adds text-specific properties to those inherited from MdfSymbol.
 * Every property reads the native object on each access. Text, font, colors, alignments and the
 * bold, italic and underline settings are copied into new managed strings. Background style,
 * advanced placement and scale limit come back as native values. The nested enums name integer
 * codes, and their explicit values, not their order, decide the mapping.
 */
using System;
using MdfModel;

namespace Autodesk.MisaLor.Studio.MdfModel
{
	public partial class MdfTextSymbol : MdfSymbol
    {
		/// <summary>
		/// BackgroundStyle casts the native integer straight to this enum, so a native 2 reads as
		/// Ghosted and a native 0 as Transparent.
		/// </summary>
		public enum MdfBackgroundStyle
		{
			Opaque = 1,
			Transparent = 0,
			Ghosted = 2
		}

		public enum MdfHorizontalAlignment
		{
			Center = 1,
			Left = 0,
			Right = 2
		}

		/// <summary>
		/// Values run from 0 for Baseline to 4 for Top. The alignment properties below return
		/// strings rather than these enums.
		/// </summary>
		public enum MdfVerticalAlignment
		{
			Baseline = 0,
			Bottom = 1,
			Capline = 2,
			Halfline = 3,
			Top = 4
		}

		public unsafe MdfTextSymbol(TextSymbol* txtSymbol) : base((Symbol*)txtSymbol) {}

		public unsafe string Text 
        { 
            get
            {
                return new System.String(StringConvert.WCHARToLPWSTR(GetInternalTextSymbol()->GetText()));
            }
        }

		public unsafe string FontName 
        { 
            get
            {
                return new System.String(StringConvert.WCHARToLPWSTR(GetInternalTextSymbol()->GetFontName()));
            }
        }

		public unsafe string ForegroundColor 
        { 
          get
          {
              return new System.String(StringConvert.WCHARToLPWSTR(GetInternalTextSymbol()->GetForegroundColor()));
          }
        }

		public unsafe string BackgroundColor 
        { 
            get
            {
                return new System.String(StringConvert.WCHARToLPWSTR(GetInternalTextSymbol()->GetBackgroundColor()));
            }
        }

		public unsafe MdfBackgroundStyle BackgroundStyle { get { return (MdfBackgroundStyle)GetInternalTextSymbol()->GetBackgroundStyle(); } }

		public unsafe string HorizontalAlignment 
        { 
            get
            {
                return new System.String(StringConvert.WCHARToLPWSTR(GetInternalTextSymbol()->GetHorizontalAlignment()));
            }
        }

		public unsafe string VerticalAlignment 
        { 
            get
            {
                return new System.String(StringConvert.WCHARToLPWSTR(GetInternalTextSymbol()->GetVerticalAlignment()));
            }
        }

		/// <summary>
		/// Bold, Italic and Underlined are returned as raw strings, not booleans, so callers must
		/// parse them.
		/// </summary>
		public unsafe string Bold 
        { 
            get
            {
                return new System.String(StringConvert.WCHARToLPWSTR(GetInternalTextSymbol()->GetBold()));
            }
        }

		public unsafe string Italic 
        { 
            get
            {
                return new System.String(StringConvert.WCHARToLPWSTR(GetInternalTextSymbol()->GetItalic()));
            }
        }

		public unsafe string Underlined 
        { 
            get
            {
                return new System.String(StringConvert.WCHARToLPWSTR(GetInternalTextSymbol()->GetUnderlined()));
            }
        }

        public unsafe bool AdvancedPlacement { get { return GetInternalTextSymbol()->GetAdvancedPlacement(); } }

        /// <summary>
        /// Returned as the native double without conversion.
        /// </summary>
        public unsafe double ScaleLimit { get { return (GetInternalTextSymbol()->GetScaleLimit()); } }
	    
        internal unsafe TextSymbol* GetInternalTextSymbol()
        {
            return (TextSymbol*)GetInternalObject();
        }

        public void DisposeManagedResources()
        {
            System.GC.SuppressFinalize(this);
        }
    }
}
