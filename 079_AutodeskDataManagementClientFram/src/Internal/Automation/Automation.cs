using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Globalization;
using System.Xml.Serialization;

namespace Autodesk.DataManagement.Client.Framework.Internal.Automation
{
    /// <summary>
    /// A utility class for serializing an object of any type to a string
    /// </summary>
    public class StringXmlSerializer
    {
        /// <summary>
        /// Serialize an object to XML, via a simple surrogate string object.
        /// </summary>
        public static string Serialize(object obj)
        {
            // A null object serializes to an empty string, which Deserialize maps back to null, so
            // null round-trips.
            if (obj == null) return string.Empty;
            // The serializer is built from the runtime type, not the declared one, so derived
            // types are written with their own members.
            var xmlSerializer = new System.Xml.Serialization.XmlSerializer(obj.GetType());
            using (var textWriter = new StringWriter())
            {
                xmlSerializer.Serialize(textWriter, obj);
                return textWriter.GetStringBuilder().ToString();
            }
        }

        /// <summary>
        /// Deserialize an object from XML, via a simple surrogate string object.
        /// </summary>
        public static object Deserialize(Type type, string data)
        {
            // Both null and empty input give null rather than an XML parse error.
            if (string.IsNullOrEmpty(data))
                return null;
            var xmlSerializer = new System.Xml.Serialization.XmlSerializer(type);
            using (var textReader = new StringReader(data))
            {
                return xmlSerializer.Deserialize(textReader);
            }
        }
    }

    /// <summary>
    /// A simple string-based key/value pair that is Xml Serializable;
    /// </summary>
    public class StringKeyValuePair
    {
        /// <summary>
        /// The key
        /// </summary>
        [XmlAttribute("name")]
        public string Key;

        /// <summary>
        /// The value
        /// </summary>
        [XmlText]
        public string Value;

        /// <summary>
        /// The default constructor.
        /// </summary>
        public StringKeyValuePair()
        {
        }

        /// <summary>
        /// Creates a new KeyValue pair
        /// </summary>
        public StringKeyValuePair(string key, string value)
        {
            Key = key;
            Value = value;
        }

        /// <summary>
        /// Returns whether the specified object is equal to this instance.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>
        /// 	<c>true</c> if [is equal to] [the specified obj]; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
                return true;
            // Only another StringKeyValuePair can compare equal; key and value are compared by
            // ordinal string equality.
            var kv = obj as StringKeyValuePair;
            if (kv == null)
                return false;
            return Key == kv.Key && Value == kv.Value;
        }

        /// <summary>
        /// Returns a hash code based on the key.
        /// </summary>
        public override int GetHashCode()
        {
            // Hashing on the key alone stays consistent with Equals, since equal pairs share a
            // key. A null key throws here.
            return Key.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("Key: {0}, Value: {1}", Key, Value);
        }
    }

    public class KeyValueList
    {
        /// <summary>
        /// A public property with array-style element names for clean XML serialization
        /// </summary>
        [XmlElement(ElementName = "Value")]
        public List<StringKeyValuePair> Values = new List<StringKeyValuePair>();

        /// <summary>
        /// Adds the specified value.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value. An empty string is stored as a null entry.</param>
        public void Add(string key, string value)
        {
            // An empty string is stored as null, so after a round trip AddInput of "" and of null
            // both come back as null.
            Values.Add(new StringKeyValuePair(key, value == string.Empty ? null : value));
        }

        /// <summary>
        /// Retrieves an item by key and removes it from the collection.
        /// </summary>
        public string Retrieve(string key)
        {
            // Only the first matching entry is taken and removed, so repeated keys are consumed in
            // insertion order, once each.
            for (var i = 0; i < Values.Count; i++)
            {
                var item = Values[i];
                if (item.Key == key)
                {
                    Values.RemoveAt(i);
                    return item.Value;
                }
            }
            // A missing key and a stored null value both return null.
            return null;
        }

        public bool IsEmpty
        {
            get { return Values.Count == 0; }
        }

        /// <summary>
        /// Returns whether the specified object is equal to this instance.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>
        /// 	<c>true</c> if [is equal to] [the specified obj]; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
                return true;
            var list = obj as KeyValueList;
            if (list == null)
                return false;
            // Equality is order-sensitive: the same pairs in another order are unequal.
            var count = Values.Count;

            if (list.Values.Count != count)
                return false;
            for (int i = 0; i < count; i++)
            {
                if (!Values[i].Equals(list.Values[i]))
                    return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            // Reference hash; two lists that are Equals can still hash differently, so this type
            // should not key a hash table.
            return base.GetHashCode();
        }

         /// <summary>
        /// Returns a string representation of all values.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            foreach (var item in Values)
            {
                sb.AppendLine(item.ToString());
            }
            return sb.ToString();
        }

    }

    /// <summary>
    /// A simple mechanism for recording function inputs and outputs.
    /// </summary>
    [XmlType(TypeName = "Recording")]
    public class AutomationRecord
    {
        /// <summary>
        /// The default constructor.
        /// </summary>
        public AutomationRecord()
        {
        }

        /// <summary>
        /// Creates a new automation record with the specified inputs and baseline outputs.
        /// </summary>
        public AutomationRecord(KeyValueList versions, KeyValueList inputs, KeyValueList outputs)
        {
            Versions = versions;
            Inputs = inputs;
            Outputs = outputs;
        }

        /// <summary>
        /// Schema versions to be checked during a replay of the recording.
        /// </summary>
        public KeyValueList Versions;

        /// <summary>
        /// Inputs for an API execution recording or the replay of said recording.
        /// </summary>
        public KeyValueList Inputs;

        /// <summary>
        /// Outputs for an API execution recording or the baseline for a replay of said recording.
        /// </summary>
        public KeyValueList Outputs;
    }

    public class AutomationFailureException : Exception
    {
        public AutomationFailureException(string message) : base(message) 
        {
        }
    }

    public class AutomationManager
    {
        private static AutomationManager _instance = null;
        private KeyValueList _versions;
        private KeyValueList _inputs = null;
        private KeyValueList _outputs = null;
        private KeyValueList _baseline = null;

        public static AutomationManager Instance()
        {
            // Lazily created on first use with no locking, so concurrent first calls from several
            // threads could each build an instance.
            return _instance ?? (_instance = new AutomationManager());
        }
        private AutomationManager()
        {
            Mode = ExecutionMode.None;
        }

        private void Reset()
        {
            _versions = null;
            _inputs = null;
            _outputs = null;
            _baseline = null;
        }

        /// <summary>
        /// The lists are created on first read, so callers never see null even after Reset.
        /// </summary>
        private KeyValueList Versions { get { return _versions ?? (_versions = new KeyValueList()); } }
        private KeyValueList Inputs { get { return _inputs ?? (_inputs = new KeyValueList()); } }
        private KeyValueList Outputs { get { return _outputs ?? (_outputs = new KeyValueList()); } }
        private KeyValueList Baseline { get { return _baseline ?? (_baseline = new KeyValueList()); } }
        
        /// <summary>
        /// Deserialize the object from string.
        /// </summary>
        private void Deserialize(string recording)
        {
            // The cast yields null for a non-record payload, and the next line then throws
            // NullReferenceException.
            var rec = StringXmlSerializer.Deserialize(typeof(AutomationRecord), recording) as AutomationRecord;
            _versions = rec.Versions;
            _inputs = rec.Inputs;
            // Recorded outputs become the baseline; fresh outputs from the replay accumulate
            // separately in Outputs for comparison.
            _baseline = rec.Outputs;
        }
        
        /// <summary>
        /// Serialize the object to a string and return it
        /// </summary>
        private string Serialize()
        {
            return StringXmlSerializer.Serialize(new AutomationRecord(Versions, Inputs, Outputs));
        }

        public ExecutionMode Mode { get; private set; }

        public bool IsRecording { get { return Mode == ExecutionMode.Recording; } }
        public bool IsReplaying { get { return Mode == ExecutionMode.Replaying; } }
        public bool HasInput { get { return !Inputs.IsEmpty; } }

        public void StartRecording()
        {
            // Clearing first ensures a new recording never carries entries from an earlier
            // session.
            Reset();
            Mode = ExecutionMode.Recording;
        }

        public string StopRecording()
        {
            Mode = ExecutionMode.None;
            // Mode is cleared before serializing so the manager is idle even if serialization
            // throws.
            var result = Serialize();
            Reset();
            return result;
        }

        public void StartReplaying(string recording = null)
        {
            Reset();
            // Without a recording, replay starts with empty inputs and baseline; any output
            // produced then is reported as a mismatch.
            if (recording != null)
                Deserialize(recording);
            Mode = ExecutionMode.Replaying;
        }

        public string StopReplaying()
        {
            var sb = new StringBuilder(string.Empty);
            sb.AppendLine();
            var error = false;

            // Every version read through GetVersion removes its entry, so anything left means a
            // schema version was never checked.
            if (!Versions.IsEmpty)
            {
                error = true;
                sb.AppendLine("===========================================");
                sb.AppendLine("Error! Automation did not check versions of XML Schema");
                sb.AppendLine();
                sb.AppendLine("Versions Content:");
                sb.AppendLine(Versions.ToString());
                sb.AppendLine("===========================================");
            }
            
            // Likewise, each RetrieveInput consumes its entry; leftovers mean the replay took a
            // different path than the recording.
            if (!Inputs.IsEmpty)
            {
                error = true;
                sb.AppendLine("============================================");
                sb.AppendLine("Error! Automation did not consume all inputs");
                sb.AppendLine();
                sb.AppendLine("Inputs Content:");
                sb.AppendLine(Inputs.ToString());
                sb.AppendLine("============================================");
            }
            // Outputs must match the baseline entry for entry and in the same order.
            if (!Outputs.Equals(Baseline))
            {
                error = true;
                sb.AppendLine("===========================================");
                sb.AppendLine("Error! Mismatch between Output and Baseline");
                sb.AppendLine();
                sb.AppendLine(string.Format("Output Count: {0}, Baseline Count {1}", Outputs.Values.Count, Baseline.Values.Count));
                sb.AppendLine();
                sb.AppendLine("Output content:");
                sb.AppendLine(Outputs.ToString());
                sb.AppendLine();
                sb.AppendLine("Baseline content:");
                sb.AppendLine(Baseline.ToString());
                sb.AppendLine("===========================================");
            }
            // State is saved and cleared before the throw, so the manager is idle and reusable
            // after a failed replay.
            Mode = ExecutionMode.None;
            var result = Serialize();
            Reset();
            if (error)
                throw new AutomationFailureException(sb.ToString());
            return result;
        }

        public IEnumerable<StringKeyValuePair> GetInputs()
        {
            // Returns the live list, not a copy, and null when no input list has been created yet.
            return _inputs != null ? _inputs.Values : null;
        }

        public void SetInputs(IEnumerable<KeyValuePair<string, string>> inputs)
        {
            // Each pair is appended, so duplicate keys are kept and later retrieved in order.
            foreach (var item in inputs)
                AddInput(item.Key, item.Value);
        }

        public void AddVersion(string key, string value)
        {
            Versions.Add(key, value);
        }

        public string GetVersion(string key)
        {
            return Versions.Retrieve(key);
        }

        public void AddInput(string key, string value)
        {
            Inputs.Add(key, value);
        }

        public string RetrieveInput(string key)
        {
            return Inputs.Retrieve(key);
        }

        public void AddOutput(string key, string value)
        {
            Outputs.Add(key, value);
        }

    }

    public class RecordHelper
    {
        private const string DELIMITER = ".";

        public RecordHelper(AutomationManager manager, string space)
        {
            Manager = manager;
            Namespace = space;
        }

        public AutomationManager Manager { get; private set; }
        public string Namespace { get; private set; }

        public void AddVersion(string version)
        {
            Manager.AddVersion(Namespace, version);
        }

        public string GetVersion()
        {
            return Manager.GetVersion(Namespace);
        }

        public bool HasInput { get { return Manager.HasInput; } }

        public string RetrieveString(string key)
        {
            
            return Manager.RetrieveInput(FormatKey(key));
        }

        public int RetrieveInt(string key)
        {
            // Invariant culture must match the format AddInput writes; a missing input (null)
            // makes Parse throw ArgumentNullException.
            return int.Parse(RetrieveString(key), CultureInfo.InvariantCulture);
        }

        public long RetrieveLong(string key)
        {
            return long.Parse(RetrieveString(key), CultureInfo.InvariantCulture);
        }

        public bool RetrieveBool(string key)
        {
            // bool.Parse accepts the "True"/"False" text that bool.ToString produces.
            return bool.Parse(RetrieveString(key));
        }

        public double RetrieveDouble(string key)
        {
            return double.Parse(RetrieveString(key), CultureInfo.InvariantCulture);
        }

        public void AddInput(string key, object value)
        {
            string val = null;
            // Null becomes an empty string, which KeyValueList.Add stores as null again.
            if (value == null)
                val = string.Empty;
            else if (value is Nullable<int>)
                val = (value as int?).Value.ToString(CultureInfo.InvariantCulture);
            else if (value is Nullable<long>)
                val = (value as long?).Value.ToString(CultureInfo.InvariantCulture);
            else if (value is double)
                val = (value as double?).Value.ToString(CultureInfo.InvariantCulture);
            else
                val = value.ToString();

            Manager.AddInput(FormatKey(key), val);
        }

        public void AddOutput(string key, object value)
        {
            Manager.AddOutput(FormatKey(key), value != null ? value.ToString() : null);
        }

        private string FormatKey(string key)
        {
            // Keys are namespaced, so "Load" in namespace "Files" is stored as "Files.Load".
            return Namespace + DELIMITER + key;
        }
    }
}
