using System;
namespace Autodesk.Takeoff.Common.Interfaces
{
    /// <summary>
    /// The interface for Tool manager
    /// </summary>
    public interface IToolsManager
    {
        /// <summary>
        /// when this event is successfully registered, ActiveToolChanged will be 
        /// fired to observers whenever the Active tool changed
        /// </summary>
        event EventHandler ToolChanged;

        /// <summary>
        /// when this event is successfully registered, ToolInitializing will be 
        /// fired to observers whenever one tool is initializing
        /// This is good for the purpose that some peculiar operations need to do
        /// in specific tools
        /// </summary>
        event EventHandler<ToolInitializingEventArgs> ToolInitializing;

        /// <summary>
        /// This event notifies observers (mainly ToolPalette) to update UI, 
        /// such as button status (checked or not) and flat text (properties header).
        /// No info is exchanged in sender argument
        /// </summary>
        event EventHandler<ToolbarFormat> UpdateUI;
        
        /// <summary>
        /// Gets or sets the active tool.
        /// </summary>
        string ActiveTool { get; set;}


        /// <summary>
        /// Passes a contextual toolbar edit to the tool manager, which can then raise UpdateUI for
        /// the palette.
        /// </summary>
        void ContextualToolbarValueChanged(ItemValueChangeEventArgs e);
    }
}
