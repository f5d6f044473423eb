/*
 * Base for schematic commands. It holds the plan, the graph being worked on, a list of features
 * that were not treated, and a progress display. Subclasses implement Execute and report progress
 * through IncrementProgress. A caller that runs a command on another thread checks
 * BackgroundThreadException once the thread ends, and calls Done when it is null.
 */
using System;
using Autodesk.Map.IM.Schematics.Core.DataStructures;
using Autodesk.Map.IM.Schematics.Core.BusinessObjects;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Schematics.Core.Commands
{
    /// <summary>
    /// A gateway for the Process Task pane to access the Core assemblies.
    /// </summary>
    public abstract class SchematicCommand
    {
        private IStatusDisplay statusDisplay;
        public abstract void Execute();

        internal SchematicCommand(SchemaPlan plan)
        {
            this.Plan = plan;
            // Starts empty; subclass constructors can replace it with a list passed in, so several
            // commands add to one list.
            this.NotTreatedFeatures = new FeatureList();
        }

        public FeatureList NotTreatedFeatures
        {
            get;
            protected internal set;
        }
        
        public Graph<SchemaFeature> Graph
        {
            get;
            internal set;
        }

        public SchemaPlan Plan
        {
            get;
            internal set;
        }

        protected internal System.Exception BackgroundThreadException
        {
            get;
            set;
        }

        /// <summary>
        /// Falls back lazily to a DummyStatusDisplay, so progress calls never see null; assigning
        /// null throws instead.
        /// </summary>
        public IStatusDisplay StatusDisplay
        {
            get
            {
                if (this.statusDisplay == null)
                {
                    this.statusDisplay = new DummyStatusDisplay();
                }

                return this.statusDisplay;
            }

            set
            {
                if (value == null)
                {
                    throw new System.ArgumentNullException("value");
                }

                this.statusDisplay = value;
            }
        }

        public void IncrementProgress()
        {
            this.StatusDisplay.PerformStep();
        }

        public void IncrementProgress(int steps)
        {
            // Clamps at Maximum: with Maximum 10, Value 7 and 5 steps, Value becomes 10, not 12.
            if (this.StatusDisplay.Maximum > this.StatusDisplay.Value + steps)
            {
                this.StatusDisplay.Value += steps;
            }
            else 
            {
                this.StatusDisplay.Value = this.StatusDisplay.Maximum;
            }
        }

        protected internal void Done()
        {
            this.StatusDisplay.Value = this.StatusDisplay.Maximum;
        }
    }
}
