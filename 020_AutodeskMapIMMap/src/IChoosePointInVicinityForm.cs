/*
 * Disposable dialog that yields the point feature the user chose.
 */
using System;
using System.Drawing.Imaging;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Map
{
	internal interface IChoosePointInVicinityForm : IDisposable
	{
		Feature ChosenPoint { get; }
	}
}
