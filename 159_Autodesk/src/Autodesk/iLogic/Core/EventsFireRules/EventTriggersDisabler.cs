using System;

namespace Autodesk.iLogic.Core.EventsFireRules  
{
    /// <summary>
    /// This class is needed to safely disable and enable storing the occurred event in a disposable class.
    /// </summary>
    internal class EventTriggersDisabler : IDisposable
    {
        private iLogicCentral _central;
        bool _cacheDisabled;
        bool _disposed;
        internal EventTriggersDisabler(iLogicCentral central)
        {
            _central = central;
            // Remember the previous state so that nested disablers restore the state of the outer
            // one instead of re-enabling rules.
            _cacheDisabled = central.RulesDisabled;
            central.RulesDisabled = true;
        }

        public void Dispose()
        {
            // Dispose can be called more than once; only the first call restores the state.
            if (_disposed)
                return;

            if (_central.RulesDisabled != _cacheDisabled)
              _central.RulesDisabled = _cacheDisabled;

            _disposed = true;
        }
    }
}
