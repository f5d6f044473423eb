/*
 * Part of a line symbolization wrapper. It exposes the stroke wrapper kept in a field as a
 * read-only property and casts the stored native pointer to LineSymbolization2D.
 */
namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    public partial class MdfLineSymbolization2D : MdfSymbolization
    {
        private MdfStroke m_pstkStroke;

        /// <summary>
        /// Stroke property
        /// </summary>
        /// <value></value>
        public MdfStroke Stroke
        {
            get
            {
                return m_pstkStroke;
            }
        }

         internal unsafe new MdfModel.LineSymbolization2D* GetInternalLineSymbolization()
         {
             return (MdfModel.LineSymbolization2D*)GetInternalObject();
         }
    }
}
