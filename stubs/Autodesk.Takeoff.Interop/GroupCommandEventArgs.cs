// Stand-in for the drawing viewer's canvas command batch (Autodesk.Takeoff.Interop): what the viewer hands the
// core with its tools-commands event. Plain data, filled by whoever raises the event.
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Geometry2D;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities.Types;

namespace Autodesk.Takeoff.Core
{
    /// <summary>
    /// One step of a canvas tool batch: what the canvas did to a takeoff measurement (its tool data)
    /// and, when the step changes a markup's geometry, that geometry.
    /// </summary>
    public class ACommandParam
    {
        public ACommandParam(TakeoffCommandType commandType, TakeoffToolData toolData, TakeoffGeomData geometryData)
        {
            commandtype = commandType;
            ToolData = toolData;
            TakeoffGeometryData = geometryData;
        }

        public TakeoffCommandType commandtype { get; private set; }

        public TakeoffToolData ToolData { get; private set; }

        public TakeoffGeomData TakeoffGeometryData { get; private set; }
    }

    /// <summary>
    /// A batch of canvas tool steps that the core records as one undoable block; the flags say
    /// whether the block also carries a design review command, and how it marks the project.
    /// </summary>
    public class GroupCommandEventArgs : EventArgs
    {
        public GroupCommandEventArgs(IList<ACommandParam> commandParams, bool hasDesignReviewerCmd, bool isChatter, bool isDirtying, bool isUndoKiller)
        {
            MTakeoffCommandParamList = commandParams;
            HasDesignReviewerCmd = hasDesignReviewerCmd;
            IsChatter = isChatter;
            IsDirtying = isDirtying;
            IsUndoKiller = isUndoKiller;
        }

        public IList<ACommandParam> MTakeoffCommandParamList { get; private set; }

        public bool HasDesignReviewerCmd { get; private set; }

        public bool IsChatter { get; private set; }

        public bool IsDirtying { get; private set; }

        public bool IsUndoKiller { get; private set; }
    }
}
