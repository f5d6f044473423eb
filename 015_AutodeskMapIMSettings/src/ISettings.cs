using JetBrains.Annotations;

namespace Autodesk.Map.IM.Settings {
    /// <summary>
    /// Settings object able to read and write strings organized while theme and key per authorisation
    /// </summary>
    public interface ISettings
    {

        /// <summary>
        /// Gets string setting value,if setting is not found by provided theme, key and dependency then defaultValue is returned
        /// </summary>
        /// <param name="theme">The theme of the setting</param>
        /// <param name="key">The name of the setting</param>
        /// <param name="dependency">Authorization level</param>
        /// <param name="defaultValue">value in case if the setting is not found by provided theme, key and dependency</param>
        /// <returns>Setting value</returns>
        [CanBeNull]
        string ReadString(string theme, string key, Dependency dependency, string defaultValue);

        /// <summary>
        /// Gets string setting value
        /// </summary>
        /// <param name="theme">The theme of the setting</param>
        /// <param name="key">The name of the setting</param>
        /// <param name="dependency">Authorization level</param>
        /// <returns>Setting value</returns>
        [CanBeNull]
        string ReadString(string theme, string key, Dependency dependency);

        /// <summary>
        /// Gets Boolean value setting
        /// </summary>
        /// <param name="theme">The theme of the setting</param>
        /// <param name="key">The name of the setting</param>
        /// <param name="dependency">Authorization level</param>
        /// <param name="defaultValue">value in case if the setting is not found by provided theme, key and dependency</param>
        /// <returns>Setting value</returns>
        bool ReadBoolean(string theme, string key, Dependency dependency, bool defaultValue);

        /// <summary>
        /// Gets Int32 value setting
        /// </summary>
        /// <param name="theme">The theme of the setting</param>
        /// <param name="key">The name of the setting</param>
        /// <param name="dependency">Authorization level</param>
        /// <param name="defaultValue">value in case if the setting is not found by provided theme, key and dependency</param>
        /// <returns>Setting value</returns>
        int ReadInt32(string theme, string key, Dependency dependency, int defaultValue);

        /// <summary>
        /// Gets Int64 value setting
        /// </summary>
        /// <param name="theme">The theme of the setting</param>
        /// <param name="key">The name of the setting</param>
        /// <param name="dependency">Authorization level</param>
        /// <param name="defaultValue">value in case if the setting is not found by provided theme, key and dependency</param>
        /// <returns>Setting value</returns>
        long ReadInt64(string theme, string key, Dependency dependency, long defaultValue);

        /// <summary>
        /// Gets Double value setting
        /// </summary>
        /// <param name="theme">The theme of the setting</param>
        /// <param name="key">The name of the setting</param>
        /// <param name="dependency">Authorization level</param>
        /// <param name="defaultValue">value in case if the setting is not found by provided theme, key and dependency</param>
        /// <returns>Setting value</returns>
        double ReadDouble(string theme, string key, Dependency dependency, double defaultValue);

        /// <summary>
        /// Stores/Writes the setting value in repository
        /// </summary>
        /// <param name="theme">The theme of the setting</param>
        /// <param name="key">The name of the setting</param>
        /// <param name="dependency">Authorization level</param>
        /// <param name="value">Value of the setting</param>
        void Write(string theme, string key, Dependency dependency, bool value);

        /// <summary>
        /// Stores/Writes the setting value in repository
        /// </summary>
        /// <param name="theme">The theme of the setting</param>
        /// <param name="key">The name of the setting</param>
        /// <param name="dependency">Authorization level</param>
        /// <param name="value">Value of the setting</param>
        void Write(string theme, string key, Dependency dependency, int value);

        /// <summary>
        /// Stores/Writes the setting value in repository
        /// </summary>
        /// <param name="theme">The theme of the setting</param>
        /// <param name="key">The name of the setting</param>
        /// <param name="dependency">Authorization level</param>
        /// <param name="value">Value of the setting</param>
        void Write(string theme, string key, Dependency dependency, long value);

        /// <summary>
        /// Stores/Writes the setting value in repository
        /// </summary>
        /// <param name="theme">The theme of the setting</param>
        /// <param name="key">The name of the setting</param>
        /// <param name="dependency">Authorization level</param>
        /// <param name="value">Value of the setting</param>
        void Write(string theme, string key, Dependency dependency, double value);
      
        /// <summary>
        /// Stores/Writes the setting value in repository
        /// </summary>
        /// <param name="theme">The theme of the setting</param>
        /// <param name="key">The name of the setting</param>
        /// <param name="dependency">Authorization level</param>
        /// <param name="value">Value of the setting</param>
        void Write(string theme, string key, Dependency dependency, string value);

        /// <summary>
        /// Determines whether a setting with provided theme, key and dependency exists
        /// </summary>
        /// <param name="theme">The theme of the setting</param>
        /// <param name="key">The name of the setting</param>
        /// <param name="dependency">Authorization level</param>
        /// <returns></returns>
        bool Exists(string theme, string key, Dependency dependency);
        
    }
}
