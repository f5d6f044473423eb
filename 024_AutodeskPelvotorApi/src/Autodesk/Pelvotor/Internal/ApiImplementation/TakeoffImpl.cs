/*
 * Sets up and tears down the process-wide takeoff state with a reference count, for one document
 * at a time. The first InitialiseAPI call initialises LcTkConfigManager from the document state,
 * creates the DocumentTakeoff, registers it with ApplicationImpl and records the document. Later
 * calls only check that the same document is passed. TerminateAPI undoes all of this when the
 * count falls back to zero, so each initialise needs a matching terminate.
 */
using System;
using System.Windows.Forms;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.Api.DocumentParts;
using Autodesk.Pelvotor.Api.Automation;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Controls;

namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
    public class TakeoffImpl
    {
        /// <summary>
        /// These fields are static, so the whole process shares one takeoff document and one
        /// counter.
        /// </summary>
        private static Document m_document = null;
        private static int m_api_initialised = 0;

        public static void InitialiseAPI(Document document)
        {
            ++m_api_initialised;
            if (m_api_initialised != 1)
            {
                if (document != m_document)
                {
                    throw new System.NotSupportedException("Takeoff API only available for single document");
                }
                return;
            }
            LcTkConfigManager.InitialiseState(document.State);
            m_takeoff = new DocumentTakeoff(document);
            ApplicationImpl.SetTakeoffPart(document, m_takeoff);
            m_document = document;
        }
        public static void TerminateAPI(Document document)
        {
            // Example: after two InitialiseAPI calls, the first TerminateAPI only brings the count
            // to 1. The second brings it to zero and destructs the takeoff.
            --m_api_initialised;
            if (m_api_initialised == 0)
            {
                if (document != m_document)
                {
                    throw new System.NotSupportedException("Takeoff API only available for single document");
                }
                if (m_takeoff != null)
                {
                    m_takeoff.Destruct();
                    m_takeoff = null;
                }
                LcTkConfigManager.TerminateState();
                m_document = null;
            }
        }

        /// <summary>
        /// Queries whether the API has been initialised
        /// </summary>
        public static bool IsApiInitialised()
        {
            // The answer comes from LcTkConfigManager's own state, not from the call counter.
            return LcTkConfigManager.IsValid();
        }

        /// <summary>
        /// Forces state machine to go back to its previous stable state
        /// </summary>
        public static void RollbackDocument(Document document)
        {
            document.State.Rollback();
        }

        private static DocumentTakeoff m_takeoff = null;
    }
}
