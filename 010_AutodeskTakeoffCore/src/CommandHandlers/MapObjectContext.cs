/*
 * Command context that carries one dictionary mapping each takeoff object to a list of TeltaTro
 * values. The handler receives the caller's dictionary itself, since the constructor stores the
 * reference without copying.
 */
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Data;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    public class MapObjectContext: CmdContext
    {
        private Dictionary<ITakeoffObject, IList<TeltaTro>> mTeltaTroDictionary;
        public MapObjectContext(Dictionary<ITakeoffObject, IList<TeltaTro>> teltaTroDictionary)
        {
            mTeltaTroDictionary = teltaTroDictionary;
        }

        public Dictionary<ITakeoffObject, IList<TeltaTro>> TeltaTroDictionary
        {
            get
            {
                return mTeltaTroDictionary;
            }
        }
    }
}
