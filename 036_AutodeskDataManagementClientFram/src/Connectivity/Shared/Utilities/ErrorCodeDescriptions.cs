using System;
using System.Collections.Generic;
using System.Collections;
using System.Reflection;
using System.Resources;
using System.Globalization;
using System.Linq;


namespace Connectivity.Shared.Utilities
{
    /// <summary>
    /// Provides a wrapper for Connectivity error code descriptions.
    /// </summary>
    public class ErrorCodeDescriptions
    {
        /// <summary>
        /// Maps the numeric code to its message. A message stored under code 0 serves as the
        /// fallback for codes that have no entry.
        /// </summary>
        private Dictionary<int, string> m_errorCodeDescriptions = new Dictionary<int, string>();

        /// <summary>
        /// Loads all error code descriptions under the given resource path
        /// </summary>
        /// <param name="resourcePath"></param>
        public ErrorCodeDescriptions(string resourcePath)
        {
            LoadErrorCodeDescriptions(resourcePath);
        }

        /// <summary>
        /// Gets the description for a Connectivity error code.
        /// </summary>
        /// <param name="errorCode">The Connectivity error code. This should be greater than 0.</param>
        /// <param name="exParams">The exception parameters.</param>
        /// <returns>The Connectivity description for an errorCode. Null if not found.</returns>
        public string GetMessage(int errorCode, IEnumerable<string> exParams)
        {
            // Zero and negative codes are rejected here, so a caller can never request the code 0
            // fallback entry directly.
            if (errorCode <= 0)
            {
                throw new ArgumentOutOfRangeException("errorCode", errorCode, "Must be greater than or equal to 0");
            }
            if (m_errorCodeDescriptions.ContainsKey(errorCode))
            {
                // A null exParams returns the raw message unformatted. An empty collection still
                // goes through formatting.
                if (exParams != null)
                    return FormatResourceString(m_errorCodeDescriptions[errorCode], exParams);

                return m_errorCodeDescriptions[errorCode];
            }

            // An unknown code falls back to the code 0 message when one was loaded, and returns
            // null only when it was not.
            if (m_errorCodeDescriptions.ContainsKey(0))
            {
                return m_errorCodeDescriptions[0];
            }
            return null;
        }

        /// <summary>
        /// Determines if the given error code is expected.
        /// <param name="errorCode">The Connectivity error code. This should be greater than 0</param>
        /// </summary>
        public bool IsExpectedErrorCode(int errorCode)
        {
            // Excludes 0, so the fallback entry is never reported as an expected code.
            return errorCode > 0 && m_errorCodeDescriptions.ContainsKey(errorCode);
        }

        /// <summary>
        /// Loads a resource file containing Connectivity error codes and
        /// descriptions and converts it to a lookup dictionary. The syntax of the resource
        /// file is as follows: Key = area:code:description; Value = description
        /// Acceptable values for description are:
        /// {...} - used for output params
        /// </summary>
        /// <param name="resourcePath">The path to the resource file.</param>
        private void LoadErrorCodeDescriptions(string resourcePath)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();

            //Get the resource manager object
            ResourceManager resManager = new ResourceManager(resourcePath, assembly);

            // The resource set is read for the current UI culture, so the messages follow the
            // user's language.
            foreach (DictionaryEntry entry in resManager.GetResourceSet(CultureInfo.CurrentUICulture, true, true))
            {
                string key = (string)entry.Key;
                string message = (string)entry.Value;

                // Parse the key: Format: "Area:Code:Description"
                string[] keys = key.Split(':');
                // The key must split into exactly three parts on ':', so the Description part may
                // not contain a colon. For example, "Net:42:Timeout" gives code 42.
                if (keys.Length != 3)
                {
                    throw new InvalidOperationException("key should be in the format 'Area:Code:Description'");
                }
                string codeString = keys[1];
                int code;
                if (!int.TryParse(codeString, out code))
                {
                    throw new InvalidOperationException(string.Format("could not convert '{0}' to an integer",
                                                                      codeString));
                }
                // Two keys with the same code stop loading entirely, even when their areas differ,
                // because only the code is used for lookup.
                if (m_errorCodeDescriptions.ContainsKey(code))
                {
                    string existingMessage = m_errorCodeDescriptions[code];
                    throw new InvalidOperationException(string.Format("already have a message for code={0}: {1}",
                                                                      codeString, existingMessage));
                }

                // Entries with empty messages are skipped. Because they are never stored, they
                // also take no part in the duplicate check above.
                if (!string.IsNullOrEmpty(message))
                {
                    m_errorCodeDescriptions.Add(code, message);
                }
            }
        }

        /// <summary>
        /// Takes a string parameters from the error codes file and concatenates
        /// a given Connectivity exception's params
        /// </summary>
        /// <param name="resourceStr">The message from the resource file</param>
        /// <param name="exParams">The list of exception params</param>
        private string FormatResourceString(string resourceStr, IEnumerable<string> exParams)
        {
            // Handle {...}
            string var = "{...}";
            // A "{...}" placeholder takes every parameter at once. For example, "Missing {...}"
            // with ["a","b"] becomes "Missing a, b".
            if (resourceStr.Contains(var))
                return resourceStr.Replace(var, string.Join(", ", exParams));

            // Otherwise the parameters fill positional placeholders {0}, {1} and so on in order. A
            // placeholder index beyond the parameter count makes string.Format throw.
            return string.Format(resourceStr, exParams.ToArray());
        }
    }
}
