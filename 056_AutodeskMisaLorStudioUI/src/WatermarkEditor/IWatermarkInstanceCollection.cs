/*
 * Defines an indexed, change-notifying collection of editable watermark instances. Callers can
 * create instances from site watermark info or add existing ones, at the end or at an index, then
 * remove, replace or look them up, and clear duplicate overrides.
 */
using ODM = Autodesk.Gis.ObjectModels.WatermarkDefinition;
using System.Collections.Specialized;

namespace Autodesk.MisaLor.Studio.UI.WatermarkEditor
{
    public interface IWatermarkInstanceCollection : INotifyCollectionChanged
    {
        int Count { get; }
        IWatermarkInstanceEditable GetInstance(int index);
        int IndexOf(IWatermarkInstanceEditable instance);

        /// <summary>
        /// These overloads build an instance from watermark info and return it, unlike the
        /// overloads that take an existing instance.
        /// </summary>
        IWatermarkInstanceEditable AddWatermarkInstance(Site.WatermarkInfo info);
        IWatermarkInstanceEditable InsertWatermarkInstance(int index, Site.WatermarkInfo info);

        void AddWatermarkInstance(IWatermarkInstanceEditable watermark);
        void InsertWatermarkInstance(int index, IWatermarkInstanceEditable watermark);

        void Remove(int index);

        void ReplaceWithNextSibling(int index);

        IWatermarkInstanceEditable GetNewWatermark(IWatermarkInstanceEditable watermark);

        void RemoveDuplicateOverride();

        string GetWatermarkInstanceName(string candidateName);

    }

}
