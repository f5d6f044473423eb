/*
 * Gives one document two input handlers, one of the tool type and one of the override type, and
 * releases both together when the handler is disposed.
 */
using ABL;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Plugins;
using System;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
    internal class InputHandler : IDisposable
    {
        public InputHandler(Document document)
        {
            m_tool_plugin_handling = new ToolPluginInputHandling(LcOwNetApiInputHandlerHandlerType.eTOOL, document);
            m_input_plugin_handling = new InputPluginInputHandling(LcOwNetApiInputHandlerHandlerType.eOVERRIDE, document);
        }

        #region IDisposable

        #region IDisposable.Dispose
        private void ReleaseHandlers()
        {
            if (m_tool_plugin_handling != null)
            {
                m_tool_plugin_handling.Dispose();
            }

            if (m_input_plugin_handling != null)
            {
                m_input_plugin_handling.Dispose();
            }

            // Keeps this instance reachable until both handlers have been disposed.
            GC.KeepAlive(this);
        }

        /// <summary>
        /// When disposing is false, nothing is released here.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                ReleaseHandlers();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
        #endregion

        private ToolPluginInputHandling m_tool_plugin_handling;
        private InputPluginInputHandling m_input_plugin_handling;
        #endregion
    }
}
