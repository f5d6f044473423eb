/*
 * Fallback command registry built on BaseCommandRegistry. Its overrides of the prompt, message,
 * map and send members have no effect: the void ones do nothing, the prompt ones return null and
 * SendCommands returns false. When services are registered, it makes sure the global services hold
 * some ICommandAdapter by adding a DefaultCommandAdapter if none is present.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using Autodesk.Map.IM.Services;

using IM = Autodesk.Map.IM.Forms;

namespace Autodesk.Map.IM.CommandRegistry.API
{
    /// <summary>
    /// Implements the command registry service
    /// </summary>
    public class DefaultCommandRegistry : BaseCommandRegistry
    {
        /// <summary>
        /// Needs a non-null application, which goes straight to the base registry.
        /// </summary>
        public DefaultCommandRegistry([NotNull] IM::Application application)
            : base(application)
        {
        }

        /// <summary>
        /// Each obsolete override here is an empty body that points callers to the matching
        /// ICommandAdapter member.
        /// </summary>
        [Obsolete("Use ICommandAdapter.AddCommandToMap instead", true)]
        public override void AddCommandToMap([CanBeNull] IList<TBCommandAttribute> commandAttributes)
        {
        }

        [Obsolete("Use ICommandAdapter.GetCommandParameter instead", true)]
        public override String GetCommandParameter(String prompt)
        {
            return null;
        }

        [Obsolete("Use ICommandAdapter.WriteMessage instead", true)]
        public override void WriteMessage(String message)
        {
        }

        [Obsolete("Use ICommandAdapter.GetCommandParameter instead", true)]
        public override String GetCommandParameter(String prompt, params string[] globalKeywords)
        {
            return null;
        }

        [Obsolete("Use ICommandAdapter.GetCommandParameter instead", true)]
        public override String GetCommandParameter(String prompt, bool allowArbitraryInput, params string[] globalKeywords)
        {
            return null;
        }

        [Obsolete("Use ICommandAdapter.GetCommandParameter instead", true)]
        public override String GetCommandParameter(String prompt, Dictionary<string, string> globalLocalKeywords)
        {
            return null;
        }

        [Obsolete("Use ICommandAdapter.GetCommandParameter instead", true)]
        public override String GetCommandParameter(String messageAndKeywords, string globalKeywords)
        {
            return null;
        }

		[Obsolete("Use ICommandAdapter.SendCommands instead", true)]
		public override bool SendCommands(bool abortRunning, [CanBeNull] string command, [CanBeNull] params string[] additionalCommands)
		{
            return false;
		}

		/// <summary>
		/// The lookup result is cast with as, so either no service or a service that is not an
		/// ICommandAdapter counts as absent and triggers registration. An adapter that is already
		/// registered is kept, and the default one only ever fills the gap.
		/// </summary>
		public override void RegisterRequiredServices()
		{
		    if (ServiceRegistry.GlobalServices.GetService(typeof(ICommandAdapter)) as ICommandAdapter == null)
		        ServiceRegistry.GlobalServices.RegisterService(new DefaultCommandAdapter());
		}
	}
}
