using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Util
{
    /// <summary>
    /// Runs several tasks on one status display: each task gets a share of the display's range in
    /// proportion to its weight, and the progress a task reports (its own Minimum to Maximum) is
    /// shown within that share. <see cref="NextTask"/> moves on to the next task.
    /// </summary>
    public class StatusDisplaySequence : IStatusDisplay
    {
        private const int Scale = 100;

        private readonly IStatusDisplay display;
        private readonly List<double> weights;
        private int task = -1;
        private int minimum;
        private int maximum = Scale;
        private int value;

        public StatusDisplaySequence([NotNull] IStatusDisplay display, [NotNull] int[] weights)
            : this(display, weights == null ? null : weights.Select(w => (double)w).ToArray())
        {
        }

        public StatusDisplaySequence([NotNull] IStatusDisplay display, [NotNull] params double[] weights)
        {
            if (display == null) throw new ArgumentNullException("display");
            if (weights == null) throw new ArgumentNullException("weights");
            if (weights.Any(w => w < 0)) throw new ArgumentOutOfRangeException("weights");
            this.display = display;
            this.weights = new List<double>(weights);
            display.Minimum = 0;
            display.Maximum = Total();
            display.Value = 0;
        }

        /// <summary>Appends a task of the given weight to the sequence.</summary>
        public void AddTask(double weight)
        {
            if (weight < 0) throw new ArgumentOutOfRangeException("weight");
            weights.Add(weight);
            display.Maximum = Total();
        }

        /// <summary>Appends <paramref name="count"/> tasks of the same weight.</summary>
        public void AddEqualWeighedTasks(int count, double weight)
        {
            for (int i = 0; i < count; i++)
                AddTask(weight);
        }

        private int Total()
        {
            return Math.Max(1, (int)Math.Round(weights.Sum() * Scale));
        }

        /// <summary>Number of tasks added to the sequence.</summary>
        public int NumberOfTasks
        {
            get { return weights.Count; }
        }

        /// <summary>Index of the running task; -1 before the first.</summary>
        public int CurrentTask
        {
            get { return task; }
        }

        /// <summary>Index of the running task; null before the first.</summary>
        public int? SelectedTask
        {
            get { return task < 0 ? (int?)null : task; }
        }

        /// <summary>Finishes the running task and starts the next one.</summary>
        public void NextTask()
        {
            if (task + 1 >= weights.Count)
                throw new InvalidOperationException("All tasks of the sequence have been started.");
            task++;
            minimum = 0;
            maximum = Scale;
            value = 0;
            Show();
        }

        private void Show()
        {
            double offset = weights.Take(Math.Max(task, 0)).Sum() * Scale;
            double share = task < 0 ? 0 : weights[task] * Scale;
            double done = maximum > minimum ? (double)(Math.Min(Math.Max(value, minimum), maximum) - minimum) / (maximum - minimum) : 0;
            display.Value = (int)Math.Round(offset + share * done);
        }

        public int UpdateInterval
        {
            get { return display.UpdateInterval; }
            set { display.UpdateInterval = value; }
        }

        public int Minimum
        {
            get { return minimum; }
            set { minimum = value; Show(); }
        }

        public int Maximum
        {
            get { return maximum; }
            set { maximum = value; Show(); }
        }

        public int Value
        {
            get { return value; }
            set { this.value = value; Show(); }
        }

        public string Status
        {
            get { return display.Status; }
            set { display.Status = value; }
        }

        public bool CancelRequested
        {
            get { return display.CancelRequested; }
        }

        public void PerformStep()
        {
            Value = value + 1;
        }

        public bool IsCancelRequested()
        {
            return display.IsCancelRequested();
        }

        public void RequestCancel()
        {
            display.RequestCancel();
        }

        public void ResetCancelRequest()
        {
            display.ResetCancelRequest();
        }
    }
}
