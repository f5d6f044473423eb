using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Map.PromptResults;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Map.MapServices.MapEditorService
{
    /// <summary>
    /// An interface that provides functionality to the Map class user to prompt to the user
    /// numbers, strings and selection.
    /// </summary>
    public interface IMapEditorService : IMapService
    {
        /// <summary>
        /// Prompts the user to enter a double value.
        /// </summary>
        /// <param name="doubleOptions"> The options to use when the user is being prompted. Must not be null.</param>
        /// <returns>The number entered by the user.</returns>
        /// <seealso cref="MapPromptDoubleOptions">MapPromptDoubleOptions Class</seealso>
        /// <seealso cref="MapPromptDoubleResult">MapPromptDoubleResult Class</seealso>
        [NotNull]
        MapPromptDoubleResult GetNumber([NotNull] MapPromptDoubleOptions doubleOptions);

        /// <summary>
        /// Prompts the user to enter to enter a string.
        /// </summary>
        /// <param name="stringOptions"> The options to use when the user is being prompted. Must not be null.</param>
        /// <returns>The string entered by the user.</returns>
        /// <seealso cref="MapPromptStringOptions">MapPromptStringOptions Class</seealso>
        /// <seealso cref="MapPromptStringResult">MapPromptStringResult Class</seealso>
        [NotNull]
        MapPromptStringResult GetString([NotNull] MapPromptStringOptions stringOptions);

        /// <summary>
        /// Gets a flag that indicates if a Tpb file contains Layers defined in Topobase.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <returns><c>true</c> if Topobase layers are present; otherwise, <c>false</c>.</returns>
        bool HasTopobaseLayers(TBConnection connection);                  
    }
}
