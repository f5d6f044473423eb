/*
 * Works out an order in which parameters can be output so that each comes after the parameters
 * that drive it. Parameters are first registered through ReadyForOutput with isReadOnly false,
 * which records a done flag per parameter in m_paramStatus. GetOutputList then repeatedly sweeps
 * the entries still flagged false and emits those whose driving parameters are all flagged true.
 * If a sweep emits nothing, as with a cycle, every remaining entry is emitted in one final sweep.
 */
using System;
using System.Collections.Generic;

namespace iLogic
{
    public class CadParamOutputList
    {
        /// <summary>
        /// A parameter is ready when it is a user parameter, has no drivers, or every driver that
        /// is an Inventor.Parameter is registered and flagged true; drivers of other types are
        /// ignored.
        /// </summary>
        public bool ReadyForOutput(Inventor.Parameter param, bool isReadOnly)
        {
            bool bIsReady = false;

            // If it's a user parameter, then it's automatically ready.
            if (param.Type == Inventor.ObjectTypeEnum.kUserParameterObject)
            {
                bIsReady = true;

            }
            else
            {
                Inventor.ObjectCollection drivenByCollection = param.DrivenBy;
                if (drivenByCollection.Count == 0)
                {
                    bIsReady = true;

                }
                else
                {
                    bIsReady = true;

                    foreach (object drivenByInput in drivenByCollection)
                    {
                        if (drivenByInput is Inventor.Parameter)
                        {
                            // An unregistered driver counts as not ready, so its dependents wait
                            // until a forced sweep.
                            if (!m_paramStatus.ContainsKey(drivenByInput))
                            {
                                bIsReady = false;
                                break;
                            }

                            if (!m_paramStatus[drivenByInput])
                            {
                                bIsReady = false;
                                break;
                            }
                        }
                    }
                }
            }

            // For firt pass when we are filling list with parameters
            // we need status of all parameters to be false at start.
            if (!isReadOnly)
            {
                // Only the registering call writes the flag; GetOutputList passes true so that the
                // dictionary is not changed while it is being enumerated.
                m_paramStatus[param] = bIsReady;
            }

            return bIsReady;
        }

        /// <summary>
        /// Throws KeyNotFoundException for a parameter that was never registered.
        /// </summary>
        public bool DoneOutput(Inventor.Parameter param)
        {
            return m_paramStatus[param];
        }

        public List<Inventor.Parameter> GetOutputList()
        {
            List<Inventor.Parameter> retVal = new List<Inventor.Parameter>();

            int readyCount = 0;
            bool forceOutput = false;
            int notReadyCount = 0;
            var descendingOrder = new List<Inventor.Parameter>();

            while (true)
            {
                readyCount = 0;
                foreach (Inventor.Parameter param in m_paramStatus.Keys)
                {
                    // Entries flagged true at registration are never visited here, so they do not
                    // appear in the returned list.
                    if (m_paramStatus[param] == false)
                    {
                        ++notReadyCount;
                        // Flags are only updated after the sweep, so a parameter emitted in this
                        // sweep does not unblock its dependents until the next one. For example,
                        // with A driving B and both flagged false, the first sweep emits A and the
                        // second emits B.
                        if (forceOutput || ReadyForOutput(param, true))
                        {
                            retVal.Add(param);
                            descendingOrder.Add(param);
                            ++readyCount;
                        }
                    }
                }

                // This is done because if we try to change processed flag in foreach, exception is thrown
                foreach (Inventor.Parameter param in descendingOrder)
                {
                    m_paramStatus[param] = true;
                }
                descendingOrder.Clear();

                // A forced sweep has already emitted everything left, so the loop ends after it.
                if (forceOutput || notReadyCount == 0)
                {
                    break;
                }

                // Nothing could be emitted, which happens with a cycle or an unregistered driver,
                // so the next sweep outputs all remaining entries regardless of their drivers.
                if (readyCount == 0)
                {
                    forceOutput = true;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Keyed by object so that the driver items, which are enumerated as object, can be looked
        /// up directly.
        /// </summary>
        private Dictionary<object, bool> m_paramStatus = new Dictionary<object, bool>();

    }
}
