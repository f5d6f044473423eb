/*
 * Declares a dashboard entry that can be formatted as text, compared with other entries and
 * executed.
 */
using System;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Modules.Electric.Common.Forms
{
	public interface IDashboardItem : IFormattable, IEquatable<IDashboardItem>
	{
		void OnExecute();

		event EventHandler<EventArgs> Execute;

		new string ToString(IFormatProvider formatProvider);

		new string ToString(string format);
	}
}
