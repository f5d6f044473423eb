/*
 * Builds a log on RichTextBox in which each Add method appends one line at the end, coloured by
 * ExceptionType. Each method then applies extra character effects through a native message, sets
 * SelectionProtected at the end of the text and moves the caret back to the start. The hyperlink
 * overload also writes the link target as hidden RTF text right after the visible text.
 * SuspendLayout and ResumeLayout work as a pair that stops and restarts redrawing, keeping the
 * scroll position and the prior mask in fields between the two calls, and updatingUI makes a
 * second suspend or an unmatched resume do nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Autodesk.Gis.UI.ExpressionEditor.Controls
{
    internal class ErrorLogTextBox : RichTextBox
    {

        /// <summary>
        /// Filled by the message sent in SuspendLayout and passed back in ResumeLayout, so the view
        /// returns to the same scroll position.
        /// </summary>
        private Point scrollPosition;//&(Int32,Int32)

        //some variables to support UI update management
        private bool updatingUI;
        /// <summary>
        /// Value returned by a native query in SuspendLayout, sent back in ResumeLayout and then
        /// reset to 0.
        /// </summary>
        private int oldEventMask;
        
        public ErrorLogTextBox()
        {
            // URL detection is turned off here, and the DetectUrls setter below ignores
            // assignments, so it stays off.
            base.DetectUrls = false;
        }

        private Color errorColor = Color.Red;//paint color
        public Color ErrorColor
        {
            get{return errorColor;}
            set{errorColor = value;}
        }

        private Color warningColor = Color.BlueViolet;//paint color
        public Color WarningColor
        {
            get{return warningColor;}
            set{warningColor = value;}
        }
        
        private Color messageColor = Color.Black;//paint color
        public Color MessageColor
        {
            get{return messageColor;}
            set{messageColor = value;}
        }

        /// <summary>
        /// Used only by AddTitleLine for lines that are not errors; unlike the other colours, it
        /// has no property.
        /// </summary>
        private Color titleColor = Color.Green;//paint color


        [DefaultValue(false)]
        new public bool DetectUrls
        {
            get{return base.DetectUrls;}
            set{}
        }

        /// <summary>
        /// The colour is set on an empty selection at the end, so it applies to the inserted text.
        /// The styled range covers the new text plus one position: with 40 characters present and a
        /// 12-character line, Select(40, 13) is styled.
        /// </summary>
        public void AddTextLine(ExceptionType typeLine, string txt)
        {
            int stop = TextLength;
            
            this.SelectionLength = 0;
            this.SelectionStart = stop;
            SelectionProtected = false;
            string strPaint = "";
            int maskEffect = 0;

            switch(typeLine)
            {
                case ExceptionType.Error://Error
                case ExceptionType.Critical://Critical
                    SelectionColor = errorColor;
                    strPaint = LocalizedStrings.GetString("LogError") + txt + "\n";
                    maskEffect = 17;
                    break;
                case ExceptionType.Warning://Warning
                    SelectionColor = warningColor;
                    strPaint = LocalizedStrings.GetString("LogWarning") + txt + "\n";
                    maskEffect = 16;
                    break;
                default://Message
                    SelectionColor = messageColor;
                    strPaint = txt + "\n";
                    maskEffect = 16;
                    break;                
            }
            SelectedText = strPaint;
            Select( stop, strPaint.Length+1 );
            SetSelectionStyle( maskEffect );

            SelectionStart = TextLength;
            SelectionLength = 1;
            SelectionProtected = true;

            SelectionLength = 0;
            SelectionStart = 0;
        }


        /// <summary>
        /// Writes and styles only the prefix first; for plain messages the prefix is empty, so just
        /// one position is styled. Next, txt is inserted after the prefix, and its RTF is rebuilt
        /// by cutting at the last closing brace and appending \v # plus the hyperlink, which RTF
        /// keeps as hidden text after the visible txt. The effect value 48 then covers txt, the
        /// hidden target and one more position.
        /// </summary>
        public void AddTextLine( ExceptionType typeLine, string txt, string hyperlink )
        {
            int stop = TextLength;

            this.SelectionLength = 0;
            this.SelectionStart = stop;

            SelectionProtected = false;
            string strPaint = "";
            int maskEffect = 0;
            

            switch(typeLine)
            {
                case ExceptionType.Error://Error
                case ExceptionType.Critical:
                    SelectionColor = errorColor;
                    strPaint = LocalizedStrings.GetString("LogError");
                    maskEffect = 17;
                    break;
                case ExceptionType.Warning://Warning
                    SelectionColor = warningColor;
                    strPaint = LocalizedStrings.GetString("LogWarning");
                    maskEffect = 16;
                    break;
                default://Message
                    SelectionColor = messageColor;
                    maskEffect = 16;
                    break;
            }
            
            SelectedText = strPaint;
            Select( stop,strPaint.Length+1 );
            SetSelectionStyle( maskEffect );

            SelectionLength = 0;
            SelectionStart = 0;

            //normal link
            int start = stop + strPaint.Length;
            SelectionStart = start;
            SelectedText = txt;
            SelectionStart = start;
            SelectionLength = txt.Length;
            string rtf = SelectedRtf;
            int k = rtf.LastIndexOf( '}' );
            SelectedRtf = @rtf.Substring( 0, k ) + @"\v #" + hyperlink + @"}";
            Select( stop+strPaint.Length, txt.Length + hyperlink.Length + 1 );
            maskEffect = 48;
            SetSelectionStyle( maskEffect );

            //reset 
            SelectionLength = 0;
            // A newline ends the entry, and the last two positions are protected.
            SelectionStart = this.TextLength;
            SelectedText = "\n";
            SelectionStart = this.TextLength - 1;
            SelectionLength = 2;
            SelectionProtected = true;
            
            SelectionLength = 0;
            SelectionStart = 0;
        }

        /// <summary>
        /// Mask and effects get the same value, so every effect named in the mask is switched on
        /// and no other attribute changes. The structure is copied to unmanaged memory for the
        /// synchronous SendMessage and freed right after.
        /// </summary>
        private void SetSelectionStyle( int maskEffect )
        {
            CHARFORMAT2 cf = new CHARFORMAT2( );
            cf.cbSize = (uint) Marshal.SizeOf( cf );
            cf.dwMask = (uint)maskEffect;
            cf.dwEffects = (uint)maskEffect;
            var wParam = new IntPtr( 1 );// SCF_SELECTION;
            var lParam = Marshal.AllocCoTaskMem( Marshal.SizeOf( cf ) );
            Marshal.StructureToPtr( cf, lParam, false );

            UnsafeNativeMethods.SendMessage( this.Handle, 1092, wParam, lParam );

            Marshal.FreeCoTaskMem( lParam );
        }

        
        /// <summary>
        /// While already suspended, further calls return early, so the saved scroll position and
        /// mask come from the first call only.
        /// </summary>
        public void SuspendLayout()
        {
            if (updatingUI)
                return;
            UnsafeNativeMethods.SendMessage( new HandleRef( this, Handle ), 1245, 0, ref scrollPosition );
            
            IntPtr mask = UnsafeNativeMethods.SendMessage(new HandleRef(this, Handle), 1093, 0, 0);                
            oldEventMask = ( int )mask;
            UnsafeNativeMethods.SendMessage(new HandleRef(this, Handle), 11, 0, 0);            
            
            updatingUI = true;
        }

        
        public void ResumeLayout()
        {
            ResumeLayout(false);
        }

        
        /// <summary>
        /// Returns early unless SuspendLayout ran, then sends the saved scroll position back before
        /// the other restore messages.
        /// </summary>
        public void ResumeLayout(bool performLayout)
        {

            if (!updatingUI)
                return;

            UnsafeNativeMethods.SendMessage( new HandleRef( this, Handle ), 1246, 0, ref scrollPosition );
            
            // Turn on ambient UI notifications now that we're buffered...
            // but don't repaint yet
            UnsafeNativeMethods.SendMessage(new HandleRef(this, Handle), 11, 1, 0);
            
            // restore old event mask silently...
            UnsafeNativeMethods.SendMessage(new HandleRef(this, Handle), 1093, 0, oldEventMask);
            updatingUI = false;
            oldEventMask = 0;
        }

        /// <summary>
        /// Empties the text and sets SelectionProtected on the resulting empty selection.
        /// </summary>
        public void ClearControl()
        {
            Text = "";
            SelectAll();
            SelectionProtected = true;
        }

        /// <summary>
        /// Follows the same append steps as AddTextLine but with no prefix. Error and critical
        /// lines use errorColor and all others use titleColor, and only the effect value 16 is
        /// applied.
        /// </summary>
        public void AddTitleLine(ExceptionType typeLine, string txt)
        {
            int stop = TextLength;
            
            this.SelectionLength = 0;
            this.SelectionStart = stop;
            SelectionProtected = false;
            string strPaint = "";
            int maskEffect = 0;
            this.SelectionColor = (typeLine == ExceptionType.Error || typeLine == ExceptionType.Critical ) ? errorColor : titleColor;
            strPaint = txt + "\n";
            maskEffect = 16;

            SelectedText = strPaint;
            Select( stop, strPaint.Length+1 );
            SetSelectionStyle( maskEffect );

            SelectionStart = TextLength;
            SelectionLength = 1;
            SelectionProtected = true;

            SelectionLength = 0;
            SelectionStart = 0;
        }
    }
}
