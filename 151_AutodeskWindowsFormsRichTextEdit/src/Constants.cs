/*
 * Holds the font value types that the RTF-to-MText conversion tracks. FontAttributes is a plain
 * record of typeface index, style flags, size and 24-bit colour, compared field by field.
 * FontState keeps a stack of these records plus one editable current record. It reports which
 * fields differ from the top of the stack, so a caller can write out only the changes and then
 * Push to make them the new baseline. FontDescription pairs a family name with a pitch family, a
 * pitch and a character set, and StringToken wraps a string with a read-only flag and a trailing
 * marker.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Resources;

namespace Autodesk.Windows.Forms.RichTextEditor
{
    /// <summary>
    /// Fixed after construction; two descriptions are equal when name, pitch family, pitch value
    /// and character set all match.
    /// </summary>
    public class FontDescription
    {
        /// <summary>
        /// The values sit in the high nibble (0x10 to 0x50), so a pitch value can be ORed into the
        /// low bits; for example, swiss 0x20 with pitch 2 gives 0x22.
        /// </summary>
        public enum PitchFamily
        {
            nil = 0,
            roman = 0x10,
            swiss = 0x20,
            modern = 0x30,
            script = 0x40,
            decor = 0x50
        }

        // Public Interface
        public FontDescription(string strFontName,
                                PitchFamily ePitchFamily,
                                int iCharSet,
                                int iPitch)
        {
            m_strFontName = strFontName;
            m_ePitch = ePitchFamily;
            m_iCharSet = iCharSet;
            m_iPitch = iPitch;
        }

        public string FamilyName
        {
            get { return m_strFontName; }
        }

        public PitchFamily PitchType
        {
            get { return m_ePitch; }
        }

        public int PitchValue
        {
            get { return m_iPitch; }
        }

        public int CharSet
        {
            get { return m_iCharSet; }
        }

        public override bool Equals(Object o)
        {
            FontDescription oRHS = o as FontDescription;
            // A non-FontDescription argument becomes null through 'as' and yields false; otherwise
            // the result comes from operator==, which compares all four fields.
            if (!ReferenceEquals(oRHS, null) && oRHS == this)
                return true;
            return false;
        }

        public static bool operator ==(FontDescription lhs, FontDescription rhs)
        {
            // The same reference, including two nulls, counts as equal, while exactly one null
            // counts as unequal; only then are the fields compared.
            if (ReferenceEquals(lhs, rhs))
                return true;
            if (ReferenceEquals(lhs, null) || ReferenceEquals(rhs, null))
                return false;
            if (lhs.FamilyName != rhs.FamilyName)
                return false;
            if (lhs.PitchType != rhs.PitchType)
                return false;
            if (lhs.PitchValue != rhs.PitchValue)
                return false;
            if (lhs.CharSet != rhs.CharSet)
                return false;
            return true;
        }

        public static bool operator !=(FontDescription lhs, FontDescription rhs)
        {
            return !(lhs == rhs);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        // Private Members
        private string m_strFontName = "";

        private PitchFamily m_ePitch;

        private int m_iPitch;

        private int m_iCharSet;
    }

    /// <summary>
    /// A mutable record of one font state whose fields are public and read and written directly by
    /// FontState and the converter.
    /// </summary>
    public class FontAttributes
    {
        public int m_iTypeface;
        public bool m_bBold;
        public bool m_bItalic;
        public bool m_bUnderline;
        public bool m_bOverline;
        /// <summary>
        /// Size starts at 20 when nothing else sets it; m_rgbColor holds colour as 0xRRGGBB once it
        /// passes through FontState.Color.
        /// </summary>
        public int m_iSize = 20;
        public int m_rgbColor;

        public static bool operator ==(FontAttributes oLeft,
                                        FontAttributes oRight)
        {
            if (ReferenceEquals(oLeft, oRight))
                return true;
            if (ReferenceEquals(oLeft, null) || ReferenceEquals(oRight, null))
                return false;
            if (oLeft.m_iTypeface != oRight.m_iTypeface)
                return false;

            if (oLeft.m_bBold != oRight.m_bBold)
                return false;

            if (oLeft.m_bItalic != oRight.m_bItalic)
                return false;

            if (oLeft.m_bUnderline != oRight.m_bUnderline)
                return false;

            if (oLeft.m_bOverline != oRight.m_bOverline)
                return false;

            if (oLeft.m_iSize != oRight.m_iSize)
                return false;

            if (oLeft.m_rgbColor != oRight.m_rgbColor)
                return false;

            return true;
        }

        /// <summary>
        /// Mirrors operator== field by field with every result inverted, so a field added to one
        /// operator must be added to the other.
        /// </summary>
        public static bool operator !=(FontAttributes oLeft,
                                        FontAttributes oRight)
        {
            if (ReferenceEquals(oLeft, oRight))
                return false;
            if (ReferenceEquals(oLeft, null) || ReferenceEquals(oRight, null))
                return true;
            if (oLeft.m_iTypeface != oRight.m_iTypeface)
                return true;

            if (oLeft.m_bBold != oRight.m_bBold)
                return true;

            if (oLeft.m_bItalic != oRight.m_bItalic)
                return true;

            if (oLeft.m_bUnderline != oRight.m_bUnderline)
                return true;

            if (oLeft.m_bOverline != oRight.m_bOverline)
                return true;

            if (oLeft.m_iSize != oRight.m_iSize)
                return true;

            if (oLeft.m_rgbColor != oRight.m_rgbColor)
                return true;

            return false;
        }

        /// <summary>
        /// Null or a non-FontAttributes object gives false; anything else is compared by value
        /// through operator==.
        /// </summary>
        public override bool Equals(Object o)
        {
            if (o == null)
                return false;

            FontAttributes oRHS = o as FontAttributes;
            if (ReferenceEquals(oRHS, null))
                return false;

            return this == oRHS;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Copies all seven fields, so the two objects stay separate afterwards; oOther must not be
        /// null.
        /// </summary>
        public void Set(FontAttributes oOther)
        {
            m_iTypeface = oOther.m_iTypeface;
            m_bBold = oOther.m_bBold;
            m_bItalic = oOther.m_bItalic;
            m_bUnderline = oOther.m_bUnderline;
            m_bOverline = oOther.m_bOverline;
            m_iSize = oOther.m_iSize;
            m_rgbColor = oOther.m_rgbColor;
        }
    }

    /// <summary>
    /// A stack of FontAttributes baselines plus one editable current record; the *Changed
    /// properties compare current against the top of the stack.
    /// </summary>
    public class FontState
    {
        public FontState()
        {
        }

        public void Initialize(FontAttributes oFontattribs)
        {
            // Copying and then pushing leaves the stack with one baseline equal to current, so no
            // field reads as changed afterwards.
            m_oCurrent.Set(oFontattribs);
            Push();
        }

        public void Initialize(int iTypeFace, int iSize)
        {
            // Underline is not assigned here and keeps whatever current already held; colour is
            // set to white, 0xffffff.
            m_oCurrent.m_iTypeface = iTypeFace;
            m_oCurrent.m_bBold = false;
            m_oCurrent.m_bItalic = false;
            m_oCurrent.m_bOverline = false;
            m_oCurrent.m_iSize = iSize;
            m_oCurrent.m_rgbColor = 0xffffff;

            Push();
        }

        public int Typeface
        {
            get { return m_oCurrent.m_iTypeface; }
            set
            {
                m_oCurrent.m_iTypeface = value;
                // Each setter ORs its field's change into m_bChanged, so setting a field back to
                // its baseline value does not clear the flag.
                m_bChanged |= this.TypefaceChanged;
            }
        }

        public bool TypefaceChanged
        {
            // Compares with Previous, the most recently pushed record, not with the initial
            // record.
            get { return Current.m_iTypeface != Previous.m_iTypeface; }
        }

        public bool Bold
        {
            get { return Current.m_bBold; }
            set
            {
                Current.m_bBold = value;
                m_bChanged |= this.BoldChanged;
            }
        }

        public bool BoldChanged
        {
            get { return m_oCurrent.m_bBold != Previous.m_bBold; }
        }

        public bool Italic
        {
            get { return m_oCurrent.m_bItalic; }
            set
            {
                m_oCurrent.m_bItalic = value;
                m_bChanged |= this.ItalicChanged;
            }
        }

        public bool ItalicChanged
        {
            get { return m_oCurrent.m_bItalic != Previous.m_bItalic; }
        }

        public bool Underline
        {
            get { return m_oCurrent.m_bUnderline; }
            set
            {
                m_oCurrent.m_bUnderline = value;
                m_bChanged |= this.UnderlineChanged;
            }
        }

        public bool UnderlineChanged
        {
            get { return m_oCurrent.m_bUnderline != Previous.m_bUnderline; }
        }

        public bool Overline
        {
            get { return m_oCurrent.m_bOverline; }
            set
            {
                m_oCurrent.m_bOverline = value;
                m_bChanged |= OverlineChanged;
            }
        }

        public bool OverlineChanged
        {
            get { return m_oCurrent.m_bOverline != Previous.m_bOverline; }
        }

        public int Size
        {
            get { return m_oCurrent.m_iSize; }
            set
            {
                m_oCurrent.m_iSize = value;
                m_bChanged |= this.SizeChanged;
            }
        }

        public bool SizeChanged
        {
            get { return m_oCurrent.m_iSize != Previous.m_iSize; }
        }

        public int Color
        {
            get { return m_oCurrent.m_rgbColor; }
            set
            {
                // The alpha byte is dropped, so 0xFF112233 is stored as 0x112233 and compares
                // equal to colours masked the same way.
                m_oCurrent.m_rgbColor = value & 0x00ffffff;
                m_bChanged |= this.ColorChanged;
            }
        }

        public bool ColorChanged
        {
            get { return m_oCurrent.m_rgbColor != Previous.m_rgbColor; }
        }

        public bool Changed
        {
            // Once true it stays true, because nothing shown resets it; callers still need the
            // per-field *Changed properties to know what differs.
            get { return m_bChanged; }
        }

        public bool IsInitialState
        {
            // True when only the single baseline pushed by Initialize remains on the stack.
            get { return m_oAttributes.Count == 1; }
        }

        public FontAttributes Initial
        {
            get
            {
                // The bottom of the stack is the state passed to Initialize; an empty stack
                // throws.
                if (m_oAttributes.Count > 0)
                {
                    return m_oAttributes[0];
                }
                else
                {
                    throw new Exception("Out of Range");
                }
            }
        }

        public FontAttributes Current
        {
            get { return m_oCurrent; }
        }

        /// <summary>
        /// Before any Push this returns the current record itself, so every *Changed property reads
        /// false.
        /// </summary>
        private FontAttributes Previous
        {
            get
            {
                if (m_oAttributes.Count > 0)
                {
                    return m_oAttributes[m_oAttributes.Count - 1];
                }
                else
                {
                    return m_oCurrent;
                }
            }
        }

        public void Push()
        {
            // The current object itself goes onto the stack, and a fresh copy becomes current, so
            // later edits never alter a pushed entry.
            FontAttributes oFontAttributes = m_oCurrent;

            m_oCurrent = new FontAttributes();
            m_oCurrent.Set(oFontAttributes);
            m_oAttributes.Add(oFontAttributes);
        }

        /// <summary>
        /// Restores current from the top entry and removes it, never going below one entry; with
        /// three entries it copies entry 2 into current, removes it and returns 1, while with one
        /// entry nothing changes and it returns 0.
        /// </summary>
        public int Pop()
        {
            if (m_oAttributes.Count > 1)
            {
                m_oCurrent.Set(m_oAttributes[m_oAttributes.Count - 1]);
                m_oAttributes.RemoveAt(m_oAttributes.Count - 1);
            }
            return m_oAttributes.Count - 1; // Return new stackSize
        }


        private bool m_bChanged;
        private FontAttributes m_oCurrent = new FontAttributes();
        private List<FontAttributes> m_oAttributes =
                                        new List<FontAttributes>();
    }

    /// <summary>
    /// A string value with a read-only flag; ToString appends the marker character.
    /// </summary>
    public class StringToken
    {
        public StringToken(string value, bool bReadOnly)
        {
            m_strValue = value;
            m_bReadOnly = bReadOnly;
        }

        public char Mark
        {
            get { return cMarker; }
        }

        public bool ReadOnly
        {
            get { return m_bReadOnly; }
        }

        public string Value
        {
            get { return m_strValue; }
            set
            {
                // Writes to a read-only token are silently dropped rather than rejected.
                if (false == m_bReadOnly)
                    m_strValue = value;
            }
        }

        public override string ToString()
        {
            // For example, the value "ab" gives "ab|".
            return m_strValue + cMarker;
        }

        private string m_strValue = "";
        private bool m_bReadOnly;

        private const char cMarker = '|';
    }

}
