using System.Windows.Forms;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Administrator.DocumentSettings
{
    /// <summary>
    /// An entry of the document settings' page list: the page's caption and the control shown when
    /// the entry is selected.
    /// </summary>
    internal sealed class ThemaItem
    {
        public ThemaItem([NotNull] Control control, [NotNull] string text)
        {
            Control = control;
            Text = text;
        }

        [NotNull]
        public Control Control { get; }

        [NotNull]
        public string Text { get; }

        public override string ToString() => Text;
    }
}
