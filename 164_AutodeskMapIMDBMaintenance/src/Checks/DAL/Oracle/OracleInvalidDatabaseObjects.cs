/*
 * Oracle check for schema objects whose status is not VALID, with recompilation as the fix.
 * Analyze reads USER_OBJECTS and stores each view, trigger, package, package body, function or
 * procedure as a result, with the object type as its issue and the name as its first value. Fix
 * compiles each selected object, then queries the invalid names again. It uses that list to count
 * repairs and to report objects left invalid, telling unselected ones apart from failed ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.DBMaintenance;
using Autodesk.Map.IM.DBMaintenance.Checks.DAL.Common;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.DBMaintenance.Checks.DAL.Oracle;

public class OracleInvalidDatabaseObjects : CommonInvalidDatabaseObjects
{
    #region Implementation of IInvalidDatabaseObjects

    public override bool IsSupported(TBConnection connection)
    {
        return true;
    }

    [NotNull]
    public override void Analyze(InvalidDatabaseObjects invalidDatabaseObjects, IStatusDisplay statusDisplay)
    {
        IList<Result> validationResult = new List<Result>();

        // Get invalid database object names and types
        const string queryString = @"select object_type, object_name from user_objects where  status != 'VALID' order by object_type, object_name";
        using (Command command = new Command(queryString, invalidDatabaseObjects.Connection))
        {
            using (DataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    // A cancel is checked per row and returns with the results added so far,
                    // disposing the reader and command.
                    if (statusDisplay.CancelRequested)
                    {
                        return;
                    }

                    string objectType = reader.GetString(0);
                    string objectName = reader.GetString(1);

                    InvalidDatabaseObjects.OracleObjectType objectTypeEnum;

                    // Object types outside these six cases are skipped and never reach Results.
                    switch (objectType)
                    {
                        case "VIEW":
                            objectTypeEnum = InvalidDatabaseObjects.OracleObjectType.View;
                            break;
                        case "TRIGGER":
                            objectTypeEnum = InvalidDatabaseObjects.OracleObjectType.Trigger;
                            break;
                        case "PACKAGE":
                            objectTypeEnum = InvalidDatabaseObjects.OracleObjectType.Package;
                            break;
                        case "FUNCTION":
                            objectTypeEnum = InvalidDatabaseObjects.OracleObjectType.Function;
                            break;
                        case "PROCEDURE":
                            objectTypeEnum = InvalidDatabaseObjects.OracleObjectType.Procedure;
                            break;
                        case "PACKAGE BODY":
                            objectTypeEnum = InvalidDatabaseObjects.OracleObjectType.PackageBody;
                            break;
                        default:
                            continue;
                    }

                    invalidDatabaseObjects.Results.Add(new Result(objectTypeEnum, objectName));
                }
            }
        }
    }

    public override void Fix(InvalidDatabaseObjects invalidDatabaseObjects, IStatusDisplay statusDisplay)
    {
        invalidDatabaseObjects.FixedIssues = 0;
        statusDisplay.Maximum = invalidDatabaseObjects.Results.Count;

        // Names of unselected results are kept so the final pass can tell a skipped object from
        // one whose compile left it invalid.
        IList<object> skippedNames = new List<object>();

        // Do the fix.
        foreach (Result result in invalidDatabaseObjects.Results)
        {
            if (statusDisplay.CancelRequested)
            {
                return;
            }

            statusDisplay.PerformStep();

            // First check if we should handle the dependency at all
            string objectName = (string)result.Values[0];
            
            // An empty name has already taken a progress step above, but it is neither compiled
            // nor added to the skipped list.
            if (string.IsNullOrEmpty(objectName))
            {
                continue;
            }

            if (!result.IsSelected)
            {
                skippedNames.Add(result.Values[0]);
                continue;
            }

            statusDisplay.Status = string.Format(Properties.Resources.InvalidObjectsStatusFixing, objectName, result.Issue);

            string queryString;
            // Package bodies need ALTER PACKAGE ... COMPILE BODY. Other types put the enum name
            // into the statement, so a procedure P1 gives ALTER Procedure P1 COMPILE, which Oracle
            // reads case-insensitively.
            if ((InvalidDatabaseObjects.OracleObjectType)result.Issue == InvalidDatabaseObjects.OracleObjectType.PackageBody)
            {
                queryString = "ALTER PACKAGE " + objectName + " COMPILE BODY";
            }
            else
            {
                queryString = "ALTER " + result.Issue + " " + objectName + " COMPILE";
            }

            using (Command command = new Command(queryString, invalidDatabaseObjects.Connection))
            {
                command.ExecuteNonQuery();
            }
        }

        // This check runs only after the loop finishes, so a cancel returns before it and leaves
        // FixedIssues at zero.
        IList<object> validationResult = new List<object>();
        const string validationQuery = @"select object_name from user_objects where status != 'VALID'";
        using (Command command = new Command(validationQuery, invalidDatabaseObjects.Connection))
        {
            using (DataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    validationResult.Add(reader.GetString(0));
                }
            }
        }
        
        // Each result, selected or not, is compared by name alone against the names still invalid,
        // and the flag is set when the name is still listed.
        foreach (Result result in invalidDatabaseObjects.Results)
        {
            bool isFixed = false;
            
            foreach (object validationResult1 in validationResult)
            {
                if (Equals(validationResult1, result.Values[0]))
                {
                    isFixed = true;
                    break;
                }
            }

            // A name no longer listed counts as fixed, including an unselected object that is
            // valid after the loop.
            if (!isFixed)
            {
                if (invalidDatabaseObjects.FixedIssues != null)
                {
                    invalidDatabaseObjects.FixedIssues = invalidDatabaseObjects.FixedIssues + 1;
                }
            }
            else
            {
                // A still-invalid name gives an information message if it was unselected, and a
                // warning if its compile did not make it valid.
                if (skippedNames.Contains(result.Values[0]))
                {
                    string message = string.Format(Properties.Resources.InvalidObjectsRecompilationSkipped, result.Values[0], result.Issue);
                    invalidDatabaseObjects.Messages.Add(new Message(message, Status.Information));
                }
                else
                {
                    string message = string.Format(Properties.Resources.InvalidObjectsRecompilationFailed, result.Values[0], result.Issue);
                    invalidDatabaseObjects.Messages.Add(new Message(message, Status.Warning));
                }
            }
        }
    }
    #endregion
}
