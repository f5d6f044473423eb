/*
 * Defines a targeted web layout command whose action string is "Buffer". GetXMLObject returns a
 * new BufferCommandType filled in by the inherited GetXMLParams.
 */
using System;
using Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor
{
    public class WebLayoutBufferCommand : WebLayoutTargetedCommand
    {
        public WebLayoutBufferCommand()
        {
            Initialize();
        }

        public override string GetActionString()
        {
            return "Buffer";
        }

        public override object GetXMLObject()
        {
            BufferCommandType bufferCommand = new BufferCommandType();
            GetXMLParams(bufferCommand);
            return bufferCommand;
        }
    }
}
