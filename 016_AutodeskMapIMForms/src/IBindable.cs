namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// Define the base databinding connection interface for all of the components that can connect to a datasource
    /// </summary>
    /// <remarks></remarks>
    public interface IBindable
    {
        /// <summary>
        /// The bindings of the binding manager.
        /// </summary>
        ControlBindingCollection DataBindings { get; }

        /// <summary>
        /// Gets a value indicating whether the underlying control acts as submit control for the datasource (that is a linked DataBindingsForm).
        /// </summary>
        /// <value>A value indicating whether the underlying control acts as submit control for the datasource (that is a linked DataBindingsForm).</value>
        bool IsDataBindingsSubmitControl { get; set; }

        /// <summary>
        /// Synchronizes the current data for the bindings.
        /// </summary>
        /// <param name="propertyName">Specifies the property that needs to be synchronized.</param>
        /// <param name="synchronizationDirection">Defines the synchronization direction.</param>
        void SynchronizeDataSourceMembersWithControlMembers(SynchronizationDirection synchronizationDirection, string propertyName = null);
    }
}
