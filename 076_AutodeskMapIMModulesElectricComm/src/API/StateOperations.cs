/*
 * Builds a comma-separated text of the supported State values that have an entry in the
 * connection's "EL_STATE_TBD" domain, each written as its integer value followed by the domain
 * text in parentheses. The lookup from State to domain text is built once per connection and kept
 * in the connection's user tags, so later calls reuse it instead of reading the domain again.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc;

namespace Autodesk.Map.IM.Modules.Electric.Common.API
{
    /// <summary>
    /// Contains <see cref="State" /> operations.
    /// </summary>
    public static class StateOperations
    {
        /// <summary>
        /// All supported <see cref="State" /> values.
        /// </summary>
        public static readonly State[] SupportedStateValues = { State.Unknown, State.Active, State.Inactive, State.Open, State.Close, State.Energized, State.Deenergized, State.Other, State.TBD };

        /// <summary>
        /// Gets all supported <see cref="State"/> values as a string.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <returns>
        /// All supported <see cref="State" /> values.
        /// </returns>
        public static string GetSupportedValueStrings(TBConnection connection)
        {
            Dictionary<State, string> dict = GetStateDict(connection);
            StringBuilder retVal = new StringBuilder();

            for (int i = 0; i < SupportedStateValues.Length; i++)
            {
                State state = SupportedStateValues[i];
                // States with no matching domain entry are left out of the text entirely.
                if (dict.ContainsKey(state))
                {
                    retVal.AppendFormat("{0}({1})", (int)state, dict[state]);
                    if (i != SupportedStateValues.Length - 1)
                    {
                        retVal.Append(", ");
                    }
                }
            }

            return retVal.ToString();
        }

        /// <summary>
        /// Gets the state dictionary.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <returns>The supported States as a dictionary.</returns>
        private static Dictionary<State, string> GetStateDict(TBConnection connection)
        {
            Dictionary<State, string> retVal;
            // The key is made from the type alone, so every caller on the same connection gets the
            // same cached dictionary.
            var userTagKey = new UserTagKey(typeof(Autodesk.Map.IM.Modules.Electric.Common.API.StateOperations));
            if(connection.UserTags.TryGetValue(userTagKey, out retVal))
            {
                return retVal;
            }

            retVal = new Dictionary<State, string>();

            Domain domain = connection.Domains.Get("EL_STATE_TBD");
            // Each domain entry is matched to the State whose integer value equals the entry ID;
            // entries matching no State are ignored, and two entries with the same ID would make
            // Add throw.
            foreach (DomainEntry entry in domain.Entries)
            {
                foreach (State state in Enum.GetValues(typeof(State)))
                {
                    if (entry.ID == (int)state)
                    {
                        retVal.Add(state, entry.Value);
                        break;
                    }
                }
            }
            connection.UserTags.Add(userTagKey, retVal, true);

            return retVal;
        }
    }
}
