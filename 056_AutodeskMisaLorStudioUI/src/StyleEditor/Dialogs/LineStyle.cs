using System;
using Autodesk.Gis.UI.StyleEditor;

namespace Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs
{
    /// <summary>
    /// Predefined Autocad Polyline Styles
    /// </summary>
    [Serializable]
    enum LineStyle
    {
        /// <summary>
        /// Solid Line
        /// </summary>
        Solid,
        /// <summary>
        ///Dashed Line 
        /// </summary>
        Dash,
        /// <summary>
        /// Dotted Line
        /// </summary>
        Dot,
        /// <summary>
        /// Dashed/Dotted Line
        /// </summary>
        DashDot,
        /// <summary>
        /// Long Dash-Dot Line
        /// </summary>
        DashDotDot,
        /// <summary>
        /// Rail Line
        /// </summary>
        Rail,
        /// <summary>
        /// Border Line
        /// </summary>
        BORDER,
        /// <summary>
        /// Border Line 2
        /// </summary>
        BORDER2,
        /// <summary>
        /// Border X2 Line
        /// </summary>
        BORDERX2,
        /// <summary>
        /// Centre Line
        /// </summary>
        CENTER,
        /// <summary>
        /// Centre Line2
        /// </summary>
        CENTER2,
        /// <summary>
        /// Centre X2 Line
        /// </summary>
        CENTERX2,
        /// <summary>
        /// Dash Dot 3 Line
        /// </summary>
        DASHDOT3,
        /// <summary>
        /// Dash Dot 2 Line
        /// </summary>
        DASHDOT2,
        /// <summary>
        /// Dash Dot X2 Line
        /// </summary>
        DASHDOTX2,
        /// <summary>
        /// Dashed Line
        /// </summary>
        DASHED,
        /// <summary>
        /// Dashed 2 Line
        /// </summary>
        DASHED2,
        /// <summary>
        /// DashedX2 Line
        /// </summary>
        DASHEDX2,
        /// <summary>
        /// Divide Line
        /// </summary>
        DIVIDE,
        /// <summary>
        /// Divide 2 Line
        /// </summary>
        DIVIDE2,
        /// <summary>
        /// Divide X2 Line
        /// </summary>
        DIVIDEX2,
        /// <summary>
        /// Dot3 Line
        /// </summary>
        DOT3,
        /// <summary>
        /// Dot2 Line
        /// </summary>
        DOT2,
        /// <summary>
        /// DotX2 Line
        /// </summary>
        DOTX2,
        /// <summary>
        /// Hidden Line
        /// </summary>
        HIDDEN,
        /// <summary>
        /// Hidden 2 Line
        /// </summary>
        HIDDEN2,
        /// <summary>
        /// HiddenX2 Line
        /// </summary>
        HIDDENX2,
        /// <summary>
        /// Phantom Line
        /// </summary>
        PHANTOM,
        /// <summary>
        /// Phantom 2 Line
        /// </summary>
        PHANTOM2,
        /// <summary>
        /// Phantom X2 Line
        /// </summary>
        PHANTOMX2,
        /// <summary>
        /// ACAD_ISO02W100 Line
        /// </summary>
        ACAD_ISO02W100,
        /// <summary>
        /// ACAD_ISO03W100 Line
        /// </summary>
        ACAD_ISO03W100,
        /// <summary>
        /// ACAD_ISO04W100 Line
        /// </summary>
        ACAD_ISO04W100,
        /// <summary>
        /// ACAD-ISO05W100
        /// </summary>
        ACAD_ISO05W100,
        /// <summary>
        /// ACAD-ISO06W100
        /// </summary>
        ACAD_ISO06W100,
        /// <summary>
        /// ACAD- ISO07W100
        /// </summary>
        ACAD_ISO07W100,
        /// <summary>
        /// ACAD-ISO08W100
        /// </summary>
        ACAD_ISO08W100,
        /// <summary>
        /// ACAD-ISO09W100
        /// </summary>
        ACAD_ISO09W100,
        /// <summary>
        /// ACAD-ISO10W100
        /// </summary>
        ACAD_ISO10W100,
        /// <summary>
        /// ACAD-ISO11W100
        /// </summary>
        ACAD_ISO11W100,
        /// <summary>
        /// ACAD-ISO12W100
        /// </summary>
        ACAD_ISO12W100,
        /// <summary>
        /// ACAD- ISO13W100
        /// </summary>
        ACAD_ISO13W100,
        /// <summary>
        /// ACAD-ISO14W100
        /// </summary>
        ACAD_ISO14W100,
        /// <summary>
        /// ACAD-ISO15W100
        /// </summary>
        ACAD_ISO15W100,
		/// <summary>
		/// ACAD-FENCELINE1
		/// </summary>
		FENCELINE1,
		/// <summary>
		/// ACAD-FENCELINE2
		/// </summary>
		FENCELINE2,
		/// <summary>
		/// ACAD-TRACKS
		/// </summary>
		TRACKS,
        /// <summary>
        /// ACAD-LINE03
        /// </summary>
        LINE03,
        /// <summary>
        /// ACAD-LINE04
        /// </summary>
        LINE04,
        /// <summary>
        /// ACAD-LINE05
        /// </summary>
        LINE05,
        /// <summary>
        /// ACAD-LINE06
        /// </summary>
        LINE06,
        /// <summary>
        /// ACAD-LINE07
        /// </summary>
        LINE07,
        /// <summary>
        /// ACAD-LINE08
        /// </summary>
        LINE08,
        /// <summary>
        /// ACAD-LINE09
        /// </summary>
        LINE09,
        /// <summary>
        /// ACAD-LINE10
        /// </summary>
        LINE10,
        /// <summary>
        /// ACAD-LINE11
        /// </summary>
        LINE11,
        /// <summary>
        /// ACAD-LINE12
        /// </summary>
        LINE12,
        /// <summary>
        /// ACAD-LINE13
        /// </summary>
        LINE13,
        /// <summary>
        /// ACAD-LINE14
        /// </summary>
        LINE14,
        /// <summary>
        /// ACAD-LINE15
        /// </summary>
        LINE15,
        /// <summary>
        /// ACAD-LINE16
        /// </summary>
        LINE16,
        /// <summary>
        /// ACAD-LINE17
        /// </summary>
        LINE17,
        /// <summary>
        /// ACAD-LINE18
        /// </summary>
        LINE18,
        /// <summary>
        /// ACAD-LINE19
        /// </summary>
        LINE19,
        /// <summary>
        /// ACAD-LINE20
        /// </summary>
        LINE20,
        /// <summary>
        /// ACAD-LINE21
        /// </summary>
        LINE21,
        /// <summary>
        /// ACAD-LINE22
        /// </summary>
        LINE22,
        /// <summary>
        /// ACAD-LINE23
        /// </summary>
        LINE23,
        /// <summary>
        /// ACAD-LINE24
        /// </summary>
        LINE24,
        /// <summary>
        /// ACAD-LINE25
        /// </summary>
        LINE25,


    }
}
