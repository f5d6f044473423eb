/*
 * Property grid editor for a Chart: it opens the chart's wizard in a modal way on the edited
 * instance and returns an empty string as the edited value.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using Autodesk.Map.IM.Forms.Report.Definition.Ctrls;

namespace Autodesk.Map.IM.Forms.Report.Editors
{
	public class ChartEditor : UITypeEditor
	{
		public ChartEditor()
		{
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			((Definition.Ctrls.Chart)context.Instance).ShowWizzard();
			return "";
		}
	}
}
