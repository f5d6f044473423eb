using System.ComponentModel;
using Autodesk.Infrastructure.SpatialReferenceMgd;

namespace Autodesk.Gis.UI.CoordinateSystem.ViewModel
{
    /// <summary>
    /// Parameters of one kind of geodetic transformation, loaded from and saved to the library's
    /// parameter object.
    /// </summary>
    internal abstract class TransformParam : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public abstract void InitValue(GeodeticTransformationParameters transformParams);

        public abstract bool SaveToAdSrParams(GeodeticTransformationParameters paramsToSave);

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
