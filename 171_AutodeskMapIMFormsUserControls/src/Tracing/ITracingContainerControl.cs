/*
 * A control placed in a tracing container, carrying an ID, tracing data, and visible and enabled
 * flags.
 */
namespace Autodesk.Map.IM.Forms.UserControls.Tracing
{
    public interface ITracingContainerControl
    {
        string ID { get; set; }

        AbstractTracingData Data { get; set; }

        bool IsTracingControlVisible { get; }

        bool IsTracingControlEnabled { get; }
    }
}
