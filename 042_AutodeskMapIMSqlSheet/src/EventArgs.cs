using System;
using System.Text;

namespace Autodesk.Map.IM.SqlSheet
{
    /// <summary>
    /// Carries the status text and the progress bar's range and position.
    /// </summary>
    public class UpdateStatusBarEventArgs : EventArgs
    {
        public UpdateStatusBarEventArgs(string statusText, int min, int max, int currentValue)
        {
            StatusText = statusText;
            Min = min;
            Max = max;
            CurrentValue = currentValue;
        }

        public string StatusText { get; }
        public int Min { get; }
        public int Max { get; }
        public int CurrentValue { get; }
    }

    /// <summary>
    /// Carries the failing statement and the error's offset in it.
    /// </summary>
    public class MarkErrorEventArgs : EventArgs
    {
        public MarkErrorEventArgs(string sql, int position)
        {
            Sql = sql;
            Position = position;
        }

        public string Sql { get; }
        public int Position { get; }
    }

    /// <summary>
    /// Carries a parameter's name and value.
    /// </summary>
    public class KeyValueEventArgs : EventArgs
    {
        public KeyValueEventArgs(string key, string value)
        {
            Key = key;
            Value = value;
        }

        public string Key { get; }
        public string Value { get; }
    }

    /// <summary>
    /// Carries the text the engine sends to the output.
    /// </summary>
    public class ReceivedOutputEventArgs : EventArgs
    {
        public ReceivedOutputEventArgs(StringBuilder data)
        {
            Data = data;
        }

        public StringBuilder Data { get; }
    }

    /// <summary>
    /// Carries one string.
    /// </summary>
    public class SimpleStringEventArgs : EventArgs
    {
        public SimpleStringEventArgs(string data)
        {
            Data = data;
        }

        public string Data { get; }
    }

    /// <summary>
    /// Hands one object to a command's delegate.
    /// </summary>
    public class ObjectContainer
    {
        public object O { get; set; }
    }
}
