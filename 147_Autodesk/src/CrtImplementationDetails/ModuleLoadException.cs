/*
 * Exception types for a C++ module that fails to load, as the Nested text states.
 * ModuleLoadException carries a message and an optional inner exception.
 * ModuleLoadExceptionHandlerException adds a second, nested exception raised after the primary
 * one. It saves and restores that exception through serialization under the key NestedException,
 * and its ToString prints both exceptions between labelled markers.
 */
namespace CrtImplementationDetails
{

[global::System.Serializable]
internal class ModuleLoadException : global::System.Exception
{
    /// <summary>
    /// Serialization constructor used when the exception is deserialized.
    /// </summary>
    protected ModuleLoadException(
                             global::System.Runtime.Serialization.SerializationInfo info,
                             global::System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }

    public ModuleLoadException(string message, global::System.Exception innerException)
        : base(message, innerException)
    {
    }

    /// <summary>
    /// Delegates to the two-argument constructor with a null inner exception.
    /// </summary>
    public ModuleLoadException(string message)
        : this(message, null)
    {
    }

    /// <summary>
    /// Message text for a secondary failure; it ends with a newline.
    /// </summary>
    public const string Nested = "A nested exception occurred after the primary exception that caused the C++ module to fail to load." + "\n";
}

[global::System.Serializable]
internal class ModuleLoadExceptionHandlerException : ModuleLoadException
{
    /// <summary>
    /// Reads the nested exception that GetObjectData saved. The key and the Exception type must
    /// match what that method wrote, or GetValue throws.
    /// </summary>
    protected ModuleLoadExceptionHandlerException(
                                             global::System.Runtime.Serialization.SerializationInfo info,
                                             global::System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
        string           valueName;
        global::System.Type valueType = typeof(System.Exception);

        valueName = "NestedException";

        NestedException = (System.Exception)info.GetValue(valueName, valueType);

        global::System.GC.KeepAlive(this);
    }

    /// <summary>
    /// innerException is the primary failure and nestedException the later one; either may be null.
    /// </summary>
    public ModuleLoadExceptionHandlerException(string message,
                                               global::System.Exception innerException,
                                               global::System.Exception nestedException)
        : base(message, innerException)
    {
        NestedException = nestedException;
    }

    /// <summary>
    /// Placeholders {0} to {3} take the type, the message, the primary text and the nested text, in
    /// the same order as the args array in ToString.
    /// </summary>
    private const string formatString = "\n" +
                                        "{0}: {1}" + "\n" +
                                        "--- Start of primary exception ---" + "\n" +
                                        "{2}" + "\n" +
                                        "--- End of primary exception ---" + "\n" + "\n" +
                                        "--- Start of nested exception ---" + "\n" +
                                        "{3}" + "\n" +
                                        "--- End of nested exception ---" + "\n";

    public global::System.Exception NestedException
    {
        get
        {
            return m_nested_exception;
        }

        set
        {
            m_nested_exception = value;
        }
    }

    /// <summary>
    /// Null parts become empty strings. Example: with a null InnerException and a nested exception
    /// N, the output shows the type name and message on one line, then an empty primary block, then
    /// N.ToString() between the nested markers.
    /// </summary>
    public override string ToString()
    {
        string                 innerText;
        string                 nestedText;
        global::System.Type    type;
        object[]               args;
        string                 messageArg;
        string                 innerArg;
        string                 nestedArg;
        string                 result;

        if (InnerException != null)
        {
            innerText = InnerException.ToString();
        }
        else
        {
            innerText = string.Empty;
        }

        if (NestedException != null)
        {
            nestedText = NestedException.ToString();
        }
        else
        {
            nestedText = string.Empty;
        }

        args = new object[4];

        type = GetType();

        args[0] = type;

        if (Message != null)
        {
            messageArg = Message;
        }
        else
        {
            messageArg = string.Empty;
        }

        args[1] = messageArg;

        if (innerText != null)
        {
            innerArg = innerText;
        }
        else
        {
            innerArg = string.Empty;
        }

        args[2] = innerArg;

        if (nestedText != null)
        {
            nestedArg = nestedText;
        }
        else
        {
            nestedArg = string.Empty;
        }

        args[3] = nestedArg;

        result = string.Format(formatString, args);

        global::System.GC.KeepAlive(this);

        return result;
    }

    /// <summary>
    /// Writes the base state first, then the nested exception, which may be null, under the key
    /// that the serialization constructor reads.
    /// </summary>
    [global::System.Security.SecurityCritical]
    public override void GetObjectData(
                                  global::System.Runtime.Serialization.SerializationInfo info,
                                  global::System.Runtime.Serialization.StreamingContext context)
    {
        global::System.Exception nestedException;
        global::System.Type      valueType = typeof(System.Exception);

        base.GetObjectData(info, context);

        nestedException = NestedException;

        info.AddValue("NestedException",
                      (object)nestedException,
                      valueType);

        global::System.GC.KeepAlive(this);
    }

    private global::System.Exception m_nested_exception;
}

}
