/*
 * Exposes a label-definition picker's result: one or several chosen definitions, a selected option
 * and an auto-zoom flag.
 */
using System;
using System.Collections;
using System.Drawing.Imaging;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Map
{
	internal interface IChooseLabelDefForm : IDisposable
	{
		LabelDef LabelDefChosen { get; }
		long SelectedOption { get; }
		bool IsAutoZoom { get; }
        ICollection<LabelDef> LabelDefsChosen { get; }
		bool MultiSelect { get; set; }
	}
}
