/*
 * An undoable data command that sets one property of an object through reflection. The value
 * before the change is read when the command is constructed. Execute applies NewValue and Undo
 * restores OldValue, both stored by DataCommand. For example, SetPropertyCommand(pair, "Value",
 * "x", text) on a pair whose Value is "y" sets "x" on Execute and "y" on Undo. The indices
 * constructor targets the indexer through the property named "Item". The three-argument
 * constructor records the current value as both old and new. An unknown property name makes
 * GetProperty return null, so construction throws.
 */
using System.Reflection;

using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI.Command
{
    public class SetPropertyCommand : DataCommand
    {
        private object instance;
        private PropertyInfo targetProperty;
        /// <summary>
        /// Arguments for an indexed property, or null for a plain property.
        /// </summary>
        private object[] indices;

        protected object Instance
        {
            get { return instance; }
        }

        protected PropertyInfo TargetProperty
        {
            get { return targetProperty; }
        }

        protected object[] Indices
        {
            get { return indices; }
        }



        /// <summary>
        /// All public constructors funnel here after resolving the PropertyInfo and reading the
        /// current value.
        /// </summary>
        private SetPropertyCommand(
            object instance, PropertyInfo targetProperty, object[] indices,
            object newValue, object oldValue, string description) :
            base(newValue, oldValue, description)
        {
            this.instance = instance;
            this.targetProperty = targetProperty;
            this.indices = indices;
        }

        /// <summary>
        /// The current value is read at construction time, so the command must be built before the
        /// property is changed elsewhere.
        /// </summary>
        public SetPropertyCommand(object instance, string targetProperty,
                object newValue, string description) :
            this(instance, instance.GetType().GetProperty(targetProperty), null,
                newValue, instance.GetType().GetProperty(targetProperty).GetValue(
                    instance, null), description)
        {}

            
        /// <summary>
        /// Old and new are both the current value, so Execute before any other change writes back
        /// the same value.
        /// </summary>
        public SetPropertyCommand(object instance, string targetProperty, string description) :
            this(
                instance, instance.GetType().GetProperty(targetProperty), null,
                instance.GetType().GetProperty(targetProperty).GetValue(instance, null),
                instance.GetType().GetProperty(targetProperty).GetValue(instance, null),
                description
            )
        {
        }


        // for indexed SetValue
        public SetPropertyCommand(object instance, object[] indices,
                object newValue, string description) :
            this(instance, instance.GetType().GetProperty("Item"), indices,
                newValue, instance.GetType().GetProperty("Item").
                    GetValue(instance, indices), description)
        {}


        // calls SetValue for the instance, property, and values
        public override void Execute()
        {
            base.Execute();

            // The base DataCommand runs first, then the stored new value is written through
            // reflection.
            targetProperty.SetValue(instance, NewValue, indices);
        }


        // calls SetValue for the instance, property, and previous value
        public override void Undo()
        {
            base.Undo();

            // Restores the value that was captured when the command was constructed.
            targetProperty.SetValue(instance, OldValue, indices);
        }
    }
}
