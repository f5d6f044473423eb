/*
 * Hosts tracing controls around shared tracing data, whose start, stop and end feature lists live
 * in ITracingContainerData. Controls are added, removed, enabled or disabled one at a time, and a
 * separate flag enables the whole container.
 */
namespace Autodesk.Map.IM.Forms.UserControls.Tracing
{
    public interface ITracingContainer
    {
        Autodesk.Map.IM.Forms.UserControls.Tracing.ITracingContainerData Data { get; set; }

        bool EnableContainer { get; set; }

        void AddControl(Autodesk.Map.IM.Forms.UserControls.Tracing.ITracingContainerControl userControl);

        void RemoveControl(Autodesk.Map.IM.Forms.UserControls.Tracing.ITracingContainerControl userControl);

        void EnableControl(Autodesk.Map.IM.Forms.UserControls.Tracing.ITracingContainerControl userControl);

        void DisableControl(Autodesk.Map.IM.Forms.UserControls.Tracing.ITracingContainerControl userControl);
    }
}
