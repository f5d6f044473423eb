/*
 * Presents the properties of one aggregate result to the expression editor as a forward-only list
 * of values. ReadNext moves to the next property, and ReadValue returns that property's value.
 */
using OSGeo.FDO.Commands.Feature;
using Autodesk.Gis.UI.ExpressionEditor;

namespace Autodesk.MisaLor.Studio.UI
{
    public class SimpleDataReader : ISimpleDataReader
    {
        private PropertySetType pst;
        /// <summary>
        /// Starts before the first property, so ReadValue returns null until ReadNext succeeds. A
        /// null set reads as empty.
        /// </summary>
        int index = -1;
        public SimpleDataReader(PropertySetType pst)
        {
            this.pst = pst;
        }

        #region ISimpleDataReader Members

        public void Close()
        {
           
        }

        public bool ReadNext()
        {
            if (this.pst == null)
                return false;
            if (index + 1 >= 0 && index + 1 < this.pst.Properties.PropertyCollection.Length)
            {
                index++;
                return true;
            }
            return false;
        }

        public object ReadValue()
        {
            if (this.pst == null)
                return null;
            if (index < 0 || index > this.pst.Properties.PropertyCollection.Length)
                return null;
            PropertyType property = this.pst.Properties.PropertyCollection[index].Property;
            return property.Value;
        }

        #endregion
    }
}
