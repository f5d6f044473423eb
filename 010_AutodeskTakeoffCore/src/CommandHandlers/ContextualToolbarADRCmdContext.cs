/*
 * Carries the two inputs of a contextual toolbar command: which control raised it and the value it
 * holds, both set once in the constructor and only read afterwards.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
   /// <summary>
   /// Command context for ContextualToolbarADRCmdHandler
   /// </summary>
   internal class ContextualToolbarADRCmdContext : CmdContext
   {
      private ContextualToolbarControlIdentify mIdentify;
      /// <summary>
      /// Typed as object, so the handler must cast it to suit Identify.
      /// </summary>
      private object mValue;

      public ContextualToolbarControlIdentify Identify
      {
	      get { return mIdentify;}
      }
	

      public object Value
      {
	      get { return mValue;}
      }
	

      public ContextualToolbarADRCmdContext(ContextualToolbarControlIdentify identify, object value)
      {
         mIdentify = identify;
         mValue = value;
      }
   }
}
