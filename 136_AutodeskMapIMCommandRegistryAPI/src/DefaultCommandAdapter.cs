using System.Collections.Generic;

using Autodesk.Map.IM.Services;

namespace Autodesk.Map.IM.CommandRegistry.API
{
    /// <summary>
    /// This class not implements ICommandAdapter and IService.RegisterRequiredServices(), ICommandAdapter.AddCommandToMap(), ICommandAdapter.GetCommandParameter() AND ICommandAdapter.WriteMessage()
    /// </summary>
    public class DefaultCommandAdapter : ICommandAdapter
    {
        #region IDisposable Members
		
        /// <summary>
        /// nothing to do
        /// </summary>
		public void Dispose() { }
        #endregion

        #region IService Members

		/// <summary>
		/// nothing to do
		/// </summary>
		public void RegisterRequiredServices() {}

		/// <summary>
		/// This is not implemented
		/// </summary>
		/// <param name="service"></param>
		/// <returns></returns>
		public bool IsCompatible(IService service) { return false; }
		#endregion

		#region ICommandAdapter Members

		/// <summary>
		/// This is not implemented
		/// </summary>
		/// <param name="prompt"></param>
		/// <returns></returns>
		public string GetCommandParameter(string prompt) { return null; }

		/// <summary>
		/// This is not implemented
		/// </summary>
		/// <param name="prompt"></param>
		/// <param name="allowArbitraryInput"></param>
		/// <param name="globalKeywords"></param>
		/// <returns></returns>
		public string GetCommandParameter(string prompt, bool allowArbitraryInput, params string[] globalKeywords) {return null;}

		/// <summary>
		/// This is not implemented
		/// </summary>
		/// <param name="prompt"></param>
		/// <param name="globalKeywords"></param>
		/// <returns></returns>
		public string GetCommandParameter(string prompt, params string[] globalKeywords) { return null;}

		/// <summary>
		/// This is not implemented
		/// </summary>
		/// <param name="messageAndKeywords"></param>
		/// <param name="globalKeywords"></param>
		/// <returns></returns>
		public string GetCommandParameter(string messageAndKeywords, string globalKeywords) { return null; }

		/// <summary>
		/// This is not implemented
		/// </summary>
		/// <param name="prompt"></param>
		/// <param name="globalLocalKeywords"></param>
		/// <returns></returns>
		public string GetCommandParameter(string prompt, Dictionary<string, string> globalLocalKeywords) { return null; }
        
        /// <summary>
        /// This is not implemented
        /// </summary>
        /// <param name="commandAttributes">List of methods/custom TBCommand attributes</param>
        public void AddCommandToMap(IList<TBCommandAttribute> commandAttributes) {}
        
        /// <summary>
        /// This is not implemented
        /// </summary>
        /// <param name="component">Object instance containing the commands as members marked with TBCommand attribute</param>
        public void AddCommandToMap(object component) {}
        
        /// <summary>
        /// This is not implemented
        /// </summary>
        /// <param name="targetMethods">List of methods to call</param>
        public void AddCommandToMap(IList<CommandExecute> targetMethods) {}

        /// <summary>
        /// This is not implemented
        /// </summary>
        /// <returns></returns>
        public string GetCommandInProgress() { return null; }
        
        /// <summary>
        /// This is not implemented
        /// </summary>
        /// <param name="abortRunning"></param>
        /// <param name="command"></param>
        /// <param name="additionalCommands"></param>
        /// <returns></returns>
        public bool SendCommands(bool abortRunning, string command, params string[] additionalCommands) { return false; }

        /// <summary>
        /// This is not implemented
        /// </summary>
        /// <param name="message"></param>
        public void WriteMessage(string message) {}
        #endregion
    }
}
