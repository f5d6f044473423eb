/*
 * Gives typed access to one section of a JSON settings file named after the entry assembly: User
 * maps to userSettings and App to applicationSettings. The file is parsed once into a static node,
 * held separately for each closed generic type. The constructor hands the chosen section to a new
 * T, Get wraps a field in a Result, and Set writes the field and then saves the file.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Autodesk.Map.IM.Config
{
    public class StandaloneSettingManager<T> where T : ISettings, new()
    {
        static JsonNode? settings = GetSettings();
        private T classifiedSettings;

        public StandaloneSettingManager()
        {
            this.classifiedSettings = new T();

            if (typeof(T) == typeof(User))
            {
                this.classifiedSettings.Settings = settings?["userSettings"];
            }
            else if (typeof(T) == typeof(App))
            {
                this.classifiedSettings.Settings = settings?["applicationSettings"];
            }
            else
            {
                this.classifiedSettings.Settings = null;
            }
        }

        public Result Get(string field)
        {
            return new Result(this.classifiedSettings.Get(field));
        }

        public void Set(string field, object value)
        {
            this.classifiedSettings[field] = value;

            // save to JSON file
            SaveSettings();
        }

        /// <summary>
        /// Reading prefers the data directory and falls back to the vertical bin directory when no
        /// file exists there. Saving always targets the data directory, so the first save creates
        /// the file there.
        /// </summary>
        private static string GetAppSettingsFileFullPath(bool IsSave)
        {
            string dataDir = InstallationInfo.DataDirectory;

            if (!Directory.Exists(dataDir))
            {
                // Only a rooted data directory is created, and a missing relative one is left
                // alone.
                if (Path.IsPathRooted(dataDir))
                {
                    Directory.CreateDirectory(dataDir);
                }
            }

            string filename = Assembly.GetEntryAssembly().GetName().Name + ".settings.json";
            string path = Path.Combine(dataDir, filename);

            if (File.Exists(path))
            {
                return path;
            }
            else
            {
                if (IsSave)
                {
                    return path;
                }
                else
                {
                    return Path.Combine(InstallationInfo.VerticalBinDirectory.FullName, filename);
                }
            }
        }

        private static JsonNode? GetSettings()
        {
            String path = GetAppSettingsFileFullPath(false);
            // With no file, the settings stay null, so the constructor assigns a null section.
            if (!File.Exists(path))
            {
                return null;
            }
            string json = File.ReadAllText(path);
            return JsonNode.Parse(json);
        }

        private static void SaveSettings()
        {
            // Writes the whole document: the current file contents with this manager's section replaced.
            JsonNode? document = settings;
            string? section = typeof(T) == typeof(User) ? "userSettings" : typeof(T) == typeof(App) ? "applicationSettings" : null;
            // The file is re-read so that sections saved by the other manager type survive, and
            // only this section is replaced. It is copied through its JSON text because a node
            // that already has a parent cannot be attached elsewhere. A missing file, a non-object
            // file or a T without a section writes the static document as it is.
            JsonNode? onDisk = section != null ? GetSettings() : null;
            if (onDisk is JsonObject && settings != null)
            {
                JsonNode? current = settings[section!];
                if (current != null)
                {
                    onDisk[section!] = JsonNode.Parse(current.ToJsonString());
                }
                document = onDisk;
            }
            string json = JsonSerializer.Serialize(document, new JsonSerializerOptions { WriteIndented = true });
            string path = GetAppSettingsFileFullPath(true);
            File.WriteAllText(path, json);
        }
    }
}
