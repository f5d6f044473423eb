using System;
using System.Reflection;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.Provider;
using log4net;

namespace Autodesk.Map.IM.FeatureRules
{
    /// <summary>
    /// Several extensions.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// One logger per declaring type, resolved once when the class is first used.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Only one handler may be stored per connection, keyed by the handler type.
        /// </summary>
        internal static void RegisterFeatureRulesPlugInHandler(this TBConnection connection, FeatureRulePlugInHandler plugInHandler)
        {
            // Rejects null before touching the tags, so a null never replaces an existing handler.
            if (plugInHandler == null)
                throw new ArgumentNullException("plugInHandler");
            UserTagKey key = new UserTagKey(typeof (FeatureRulePlugInHandler));
            // A second registration is logged as an error, and the newer handler then replaces the
            // older one rather than failing.
            if (connection.UserTags.ContainsKey(key))
            {
                Extensions.logger.Error((object) "A feature rule plug-in handler is already registered. That should never happen.");
                connection.UserTags.Remove(key);
            }
            connection.UserTags.Add<FeatureRulePlugInHandler>(key, plugInHandler);
        }

        internal static void UnregisterFeatureRulesPlugInHandler(this TBConnection connection)
        {
            // Removes by the same type key used to register, so it must stay in step with the key
            // built in the register method.
            connection.UserTags.Remove(new UserTagKey(typeof (FeatureRulePlugInHandler)));
        }

        /// <summary>
        /// Gets the plug-in handler instance for the feature rules plug-in.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <returns>The plug-in handler instance or <c>null</c> if the handler was not created yet.</returns>
        public static FeatureRulePlugInHandler GetFeatureRulesPlugInHandler(this TBConnection connection)
        {
            FeatureRulePlugInHandler userTag;
            // Returns null rather than throwing when no handler is registered yet or it was
            // removed on close.
            if (!(bool) connection.UserTags.TryGetValue<FeatureRulePlugInHandler>(new UserTagKey(typeof (FeatureRulePlugInHandler)), out userTag))
                return (FeatureRulePlugInHandler) null;
            return userTag;
        }

        /// <summary>
        /// Gets the singleton instance of the specified feature rule plug-in type.
        /// </summary>
        /// <typeparam name="T">A type derived from <see cref="T:Autodesk.Map.IM.FeatureRules.FeatureRulePlugIn"/>.</typeparam>
        /// <param name="connection">The connection.</param>
        /// <returns>
        /// An instance of the specified feature rule plug-in type or <c>null</c> if that plug-in is not loaded.
        /// </returns>
        public static T GetFeatureRulePlugIn<T>(this TBConnection connection) where T : FeatureRulePlugIn
        {
            FeatureRulePlugInHandler plugInHandler = connection.GetFeatureRulesPlugInHandler();
            FeatureRulePlugIn plugIn;
            // Yields null when the handler is missing, when the engine has no plug-in of exactly
            // type T, or when the stored instance is not a T.
            if (plugInHandler != null && plugInHandler.Engine.TryGetFeatureRulePlugin(typeof (T), out plugIn))
                return plugIn as T;
            return default(T);
        }
    }
}
