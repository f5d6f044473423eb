/*
 * Keeps prompt definitions, each with a configuration, and offers calls to register, reset,
 * reload, get and set them. The optional flags default as follows: replaceExisting false,
 * sessionOnly false and forceSave true.
 */
using System.Collections.Generic;
using Autodesk.DataManagement.Client.Framework.Forms.Currency;

namespace Autodesk.DataManagement.Client.Framework.Forms.Services {
	public interface IPromptService {
		void RegisterPrompt( PromptDefinition promptDef, bool replaceExisting = false );
		void UnregisterPrompt( PromptDefinition promptDef );
		void ResetConfigurations( bool sessionOnly = false );
		void ReloadConfigurations();
		void SetConfiguration( PromptDefinition promptDef, PromptConfiguration config, bool forceSave = true );
		PromptConfiguration GetConfiguration( PromptDefinition promptDef );
		IEnumerable<PromptDefinition> GetPromptDefinitions();
	}
}
