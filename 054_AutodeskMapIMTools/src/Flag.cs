/*
 * Holds a mutable value of type T and announces every assignment through ValueChanged.
 * GetController returns StateController objects that record the value at the time of the call and
 * write it back when disposed. Temporary changes can therefore be scoped with using blocks and
 * undone in reverse order.
 */
using System;
using System.Diagnostics;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Tools
{
    [DebuggerDisplay("{Value}")]
    public class Flag<T>
    {
        public Flag()
            : this(default(T)) {}

        public Flag(T initialValue)
        {
            Value = initialValue;
        }

        public event EventHandler ValueChanged;

        private void OnValueChanged(EventArgs e)
        {
            EventHandler onValueChanged = ValueChanged;
            if (onValueChanged != null)
                onValueChanged(this, e);
        }

        private T value;
        public T Value {
            get { return value; }
            set
            {
                // The event fires on every assignment, even when the new value equals the old one.
                this.value = value;
                OnValueChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets an controller which automatically lower the given flag when disposed
        /// </summary>
        [NotNull]
        public StateController<T> GetController()
        {
            var controller = new StateController<T>(this);
            return controller;
        }

        /// <summary>
        /// Gets an controller which automatically lower the given flag when disposed
        /// </summary>
        [NotNull]
        public StateController<T> GetController(T setValue)
        {
            // The controller is created before the assignment so that it records the previous
            // value rather than setValue.
            var controller = GetController();
            controller.Value = setValue;
            return controller;
        }
    }
}
