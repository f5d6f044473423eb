// Stands in for the DevExpress WinForms suite: DevExpress.Utils.BaseAppearanceCollection, built on WinForms (only the members the parts call).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    /// <summary>The appearances of a control, by name.</summary>
    public partial class BaseAppearanceCollection : IEnumerable
    {
        private readonly Dictionary<string, AppearanceObject> m_appearances = new Dictionary<string, AppearanceObject>();

        /// <summary>The appearance of that name; made on first use.</summary>
        public AppearanceObject GetAppearance(string name)
        {
            AppearanceObject appearance;
            if (!m_appearances.TryGetValue(name, out appearance))
            {
                appearance = new AppearanceObject();
                m_appearances.Add(name, appearance);
            }
            return appearance;
        }

        public void Reset()
        {
            foreach (AppearanceObject appearance in m_appearances.Values)
            {
                appearance.Reset();
            }
        }

        public IEnumerator GetEnumerator()
        {
            return m_appearances.Values.GetEnumerator();
        }
    }
}
