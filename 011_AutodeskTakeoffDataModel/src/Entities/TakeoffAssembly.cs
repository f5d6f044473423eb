using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using System.Runtime.Serialization;

namespace Autodesk.Takeoff.DataModel.Entities
{
    #region TakeoffAssembly
    /// <summary>
    /// The TakeoffAssembly class is an implementation of the ITakeoffAssembly interface
    /// </summary>
    [Serializable]
    internal class TakeoffAssembly : ITakeoffAssembly, ISerializable
    {
        #region Variables and other Constants

        /// <summary>
        /// Constant identifies Components for Serialization
        /// </summary>
        private const string IdentifyComponents = "Components";
        #endregion

        #region Methods

        /// <summary>
        /// Default Constructor
        /// </summary>
        public TakeoffAssembly()
        {
        }

        #region Serializable
        /// <summary>
        /// Creates an instance of the object with supplied data. Constructor required by the ISerilizable interface
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected TakeoffAssembly(SerializationInfo info, StreamingContext context)
        {
            // Assign Values
            mComponents = (IList<ITakeoffComponent>) info.GetValue(IdentifyComponents, typeof(IList<ITakeoffComponent>));

        }

        #endregion
        #endregion

        #region Accessors and Mutators

        /// <summary>
        /// Gets the Components which make up the Assembly
        /// </summary>
        public IEnumerable<ITakeoffComponent> Components
        {
            // The live list is returned, so a caller holding it sees later adds and removes.
            get { return mComponents; }
        }

        public int ComponentCount
        {
            get { return mComponents.Count; }
        }

        #endregion

        #region Protected Members

        /// <summary>
        /// Storage for components
        /// </summary>
        protected IList<ITakeoffComponent> mComponents = new List<ITakeoffComponent>();

        #endregion

        #region ITakeoffAssembly Members

        /// <summary>
        /// Adding a component already in the list does nothing, so each component appears at most
        /// once and keeps the position of its first add.
        /// </summary>
        public void AddComponent(ITakeoffComponent component)
        {
            // As of March 31, 2008, assemblies will become listbased instead of dictionary based
            if (!(mComponents.Contains(component)))
            {
                mComponents.Add(component);
            }
        }

        /// <summary>
        /// Found from Profiling - batch editing an assembly does a bunch of stuff via dictionaries that slows things down to a crawl
        /// Change this to use lists since we want to date the order in which components are in the assembly
        /// </summary>
        /// <param name="component"></param>
        public bool RemoveComponent(ITakeoffComponent component)
        {
            // As of March 31, 2008, assemblies will become listbased instead of dictionary based
            if (mComponents.Contains(component))
            {
                // Remove drops only the first match, which is the only one because AddComponent
                // refuses duplicates.
                mComponents.Remove(component);
                return true;
            }
            
            // False tells the caller the component was not in this assembly.
            return false;
        }

        /// <summary>
        /// Removes all components from the Assembly
        /// </summary>
        public void Clear()
        {
            mComponents.Clear();
        }

        #endregion

        #region ITakeoffObject Members

        /// <summary>
        /// Clone this assembly
        /// </summary>
        /// <returns></returns>
        public ITakeoffAssembly Clone()
        {
            TakeoffAssembly assembly = new TakeoffAssembly();
            IList<ITakeoffComponent> components = new List<ITakeoffComponent>();
            foreach (ITakeoffComponent component in mComponents)
            {
                // Components are deep-cloned through ITakeoffEntity, so every component must also
                // implement that interface or the cast throws.
                ITakeoffComponent clonedComponent = ((ITakeoffEntity)component).Clone(true) as ITakeoffComponent;
                // A component whose clone is not an ITakeoffComponent is left out, so the copy can
                // hold fewer components than the source.
                if (clonedComponent != null)
                {
                    components.Add(clonedComponent);
                }
            }
            // The clone gets a fresh list, so edits to either assembly's membership do not reach
            // the other.
            assembly.mComponents = components;
            return assembly;
        }
        #endregion

        #region ISerializable Members
        
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The key must match the one read in the serialization constructor, or the components
            // are lost on load.
            info.AddValue(IdentifyComponents, mComponents);
        }
        #endregion
    }
    #endregion
}
