/*
 * Event data carrying an untyped ArrayList of arguments in a public field.
 */
using System;
using System.Collections;

namespace Autodesk.Map.IM.Forms.Events
{
    public class ArrayListEventArgs : EventArgs
    {
        public ArrayList Args;
    }
}
