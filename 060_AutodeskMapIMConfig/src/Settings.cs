using System.Text.Json;
using System.Text.Json.Nodes;
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Config
{
    /// <summary>
    /// Interface for the settings classes.
    /// Manages reading and writing of settings to JSON configuration files
    /// </summary>
    public interface ISettings
    {
        /// <summary>
        /// A JsonNode that holds the configuration settings
        /// </summary>
        JsonNode Settings { get; set; }
        // Get an individal setting from the configuration file
        public object Get(string field)
        {
            // A missing settings tree or empty field name gives null rather than throwing.
            if (Settings == null || string.IsNullOrEmpty(field))
            {
                return null;
            }
            return Settings[field];
        }
        // Set an indivdual configuration setting (single, multiple)
        public object this[string field]
        {
            set
            {
                if (Settings == null || string.IsNullOrEmpty(field))
                {
                    return;
                }
                // String collections are appended entry by entry; the first entry replaces any
                // non-array value with a new array.
                if (value is ICollection<string>)
                {
                    foreach (var entry in (dynamic)value)
                    {
                        if (Settings[field] is JsonArray array)
                        {
                            // Existing arrays are extended, not replaced, so setting the same list
                            // twice duplicates its entries.
                            array.Add(entry);
                        }
                        else
                        {
                            Settings[field] = new JsonArray(entry);
                        }
                    }
                }
                else
                {
                    // Any other value overwrites the field through the dynamic conversion to
                    // JsonNode.
                    Settings[field] = (dynamic)value;
                }

            }
        }
    }

    /// <summary>
    /// Manages reading and writing of Core settings to the user folder
    /// </summary>
    public class User : ISettings
    {
        // Implements the Settings property from ISettings interface
        public JsonNode Settings { get; set; }
    }

    /// <summary>
    /// Manages reading and writing of Core settings to the application folder
    /// </summary>
    public class App : ISettings
    {
        // Implements the Settings property from ISettings interface
        public JsonNode Settings { get; set; }
        /// <summary>
        /// Override to make the App setings read-only
        /// </summary>
        public object this[string field]
        {
            // Writes are discarded silently, but only when the indexer is called through an App
            // reference; through ISettings the interface's default setter still runs.
            set { }
        }
    }
}
