// Stand-in for the CAD host's block converter (Autodesk.Gis.StyleConversion), which reads the
// blocks of a drawing and turns them into symbol definitions. There is no CAD host here: a
// converter opens, but finds no block to convert.
using System;
using Autodesk.Gis.ObjectModels.SymbolDefinition;

namespace Autodesk.Gis.StyleConversion
{
    public partial class ManagedBlockConverter : IDisposable
    {
        public ManagedBlockConverter(string drawingPath)
        {
        }

        public ManagedBlockConverter(IntPtr database)
        {
        }

        /// <summary>
        /// The symbol for the named block, with its size; null when the block is not found.
        /// </summary>
        public SymbolDefinitionBase Convert(string blockName, ref double sizeX, ref double sizeY)
        {
            return null;
        }

        public void Dispose()
        {
        }
    }
}
