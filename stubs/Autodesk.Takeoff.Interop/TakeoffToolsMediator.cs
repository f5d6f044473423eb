// Stand-in for the drawing viewer's takeoff tools mediator (Autodesk.Takeoff.Interop): the viewer tells
// the core when a measuring tool creates, changes or deletes a measurement, when a tool is entered,
// when canvas text editing starts and ends, when a data operation on the canvas starts and completes,
// and hands over each batch of canvas tool commands. There is no canvas here, so the events are raised
// only through the methods below.
using System;
using Autodesk.Takeoff.Core;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities.Types;

namespace Autodesk.Takeoff.Interop
{
    public class TakeoffToolsMediator
    {
        public event EventHandler<TakeoffToolEventArgs> OnMeasurementCreated;

        public event EventHandler<TakeoffToolEventArgs> OnMeasurementModified;

        public event EventHandler<TakeoffToolEventArgs> OnMeasurementDeleted;

        public event EventHandler<GroupCommandEventArgs> OnToolsCommands;

        public event EventHandler<ToolEnteringEventArgs> OnToolEntering;

        public event EventHandler TextStartEdit;

        public event EventHandler TextEndEdit;

        public event EventHandler OnDataOperationCommand;

        public event EventHandler OnDataOperationCompleteCommand;

        public void DataOperation(bool complete)
        {
            (complete ? OnDataOperationCompleteCommand : OnDataOperationCommand)?.Invoke(this, EventArgs.Empty);
        }

        public void CreateMeasurement(TakeoffToolData data)
        {
            OnMeasurementCreated?.Invoke(this, new TakeoffToolEventArgs(data));
        }

        public void ModifyMeasurement(TakeoffToolData data)
        {
            OnMeasurementModified?.Invoke(this, new TakeoffToolEventArgs(data));
        }

        public void DeleteMeasurement(TakeoffToolData data)
        {
            OnMeasurementDeleted?.Invoke(this, new TakeoffToolEventArgs(data));
        }

        public void SendToolsCommands(GroupCommandEventArgs e)
        {
            OnToolsCommands?.Invoke(this, e);
        }

        public void EnterTool(ViewerTool tool)
        {
            OnToolEntering?.Invoke(this, new ToolEnteringEventArgs(tool));
        }

        public void EditText(bool start)
        {
            (start ? TextStartEdit : TextEndEdit)?.Invoke(this, EventArgs.Empty);
        }
    }

    // The measurement a tool made or changed.
    public class TakeoffToolEventArgs : EventArgs
    {
        public TakeoffToolEventArgs(TakeoffToolData data)
        {
            TakeoffToolData = data;
        }

        public TakeoffToolData TakeoffToolData { get; }
    }

    // The tool the canvas is entering.
    public class ToolEnteringEventArgs : EventArgs
    {
        public ToolEnteringEventArgs(ViewerTool tool)
        {
            Tool = tool;
        }

        public ViewerTool Tool { get; }
    }
}
