using System;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Converter.Oracle;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Converter;

/// <summary>
///     Factory class responsible for creating converter instances.
/// </summary>
public class ConverterFactory
{
    //one instance
    private static ConverterFactory instance;

    /// <summary>
    ///     Property for retrieving the factory instance.
    /// </summary>
    public static ConverterFactory Factory => instance ?? (instance = new ConverterFactory());

    #region Constructors

    /// <summary>
    ///     Hiding the default constructor, since we want singleton behaviour.
    /// </summary>
    private ConverterFactory()
    {
    }

    #endregion

    /// <summary>
    ///     Creates an instance to a source-specific converter.
    /// </summary>
    /// <param name="service">The service the converter should connect to.</param>
    /// <param name="schemaName">The schema name the converter should connect to.</param>
    /// <param name="password">The passwort the converter should connect to.</param>
    /// <param name="sysConn">The sys db connection.</param>
    /// <returns>The converter used for conversion</returns>
    public AbstractConverter CreateConverter(string service, string schemaName, string password,
        SysConnection sysConn)
    {
        //connection identity
        var ci = ConnectionIdentifier.Create<ConnectionIdentifier.Oracle>();
        // The schema name is used as the Oracle user name, so the converter connects as the schema
        // owner.
        ci.UserName = schemaName;
        ci.Password = password;
        ci.ServiceName = service;

        // The connection is created here but not opened; the AbstractConverter constructor opens
        // it if needed.
        var conn = new Connection(ci);

        // Only an Oracle converter is ever created, whatever the service or schema passed in.
        var converter = new OracleToTopobaseConverter(conn, sysConn);
        return converter;
    }
}
