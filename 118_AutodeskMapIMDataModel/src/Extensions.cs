using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Text;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.DataModel.Properties;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Update.Xml;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.DataModel
{
  /// <summary>
  /// Extension methods for the Topobase data model.
  /// </summary>
  public static class Extensions
  {
    /// <summary>
    /// <para>Loads the SQL from the manifest resource <paramref name="manifestResourceName"/>
    /// of the same assembly as the structure update <paramref name="structureUpdate"/> belongs
    /// to and executes the commands.</para>
    /// <para>This method splits the SQL text into commands at the sign that the caller specified with
    /// parameter <paramref name="partSeparator"/>. Use this method if the SQL file is only slight
    /// more complex than simply being a sequence of commands without parameters.
    /// Prefer use of the <see cref="T:LoadAndExecuteManifestBatchSql(Connection, Assembly, String, String)"/>
    /// method when comments at the beginning of the parts should not be
    /// ignored.</para>
    /// </summary>
    /// <remarks>If the manifest resource is a file with extension
    /// <c>sql.gz</c>, the compression is detected automatically
    /// upon loading.</remarks>
    /// <param name="structureUpdate">The structure update.</param>
    /// <param name="manifestResourceName">Name of the manifest resource
    /// to load. This must be the compressed version. See the remarks.</param>
    /// <param name="partSeparator">A string that is used to separate the commands in the SQL article. This sign must occur at the beginning of
    /// the line (after the white spaces).</param>
    /// <exception cref="ArgumentNullException">If
    /// <paramref name="structureUpdate"/> or <paramref name="manifestResourceName"/>
    /// is <c>null</c>.</exception>
    /// <exception cref="ArgumentException">If
    /// <paramref name="manifestResourceName"/> is an empty or
    /// invalid name OR specifies a file or
    /// folder (resp. a manifest resource) that doesn't exist in the assembly.</exception>
    [ExceptionDoc(typeof(MissingManifestResourceException), "The specified manifest resource doesn't exist in the structure updates assembly.")]
    [ExceptionDoc(typeof(StructureUpdateException), "An error occurred while executing the SQL commands.")]
    public static void LoadAndExecuteManifestBatchSql(
      [NotNull] this SimpleStructure structureUpdate, 
      [NotNull] string manifestResourceName,
      [NotNull] string partSeparator
    )
    {
      if (structureUpdate == null)
      {
        throw new ArgumentNullException("structureUpdate");
      }
      // Empty names are rejected together with null, both as ArgumentNullException.
      if (string.IsNullOrEmpty(manifestResourceName))
      {
        throw new ArgumentNullException("manifestResourceName");
      }

      // The resource name is built from the runtime type's namespace, so a subclass in another
      // namespace resolves a different resource. For example, namespace A.B with name x.sql gives
      // A.B.x.sql.
      Type type = structureUpdate.GetType();
      LoadAndExecuteManifestBatchSql(structureUpdate.Connection, type.Module.Assembly, type.Namespace + '.' + manifestResourceName, partSeparator);
    }

    /// <summary>
    /// <para>Loads the SQL from the manifest resource <paramref name="manifestResourceName"/>
    /// of the same assembly as the structure update <paramref name="structureUpdate"/> belongs
    /// to and executes the commands.</para>
    /// <para>This method splits the SQL text into commands at the sign that the caller specified with
    /// parameter <paramref name="partSeparator"/>. Use this method if the SQL file is only slight
    /// more complex than simply being a sequence of commands without parameters.
    /// Prefer use of the <see cref="T:LoadAndExecuteManifestBatchSql(Connection, Assembly, String, String)"/>
    /// method when comments at the beginning of the parts should not be
    /// ignored.</para>
    /// </summary>
    /// <remarks>If the manifest resource is a file with extension
    /// <c>sql.gz</c>, the compression is detected automatically
    /// upon loading.</remarks>
    /// <param name="structureUpdate">The structure update.</param>
    /// <param name="manifestResourceName">Name of the manifest resource
    /// to load. This must be the compressed version. See the remarks.</param>
    /// <param name="partSeparator">A string that is used to separate the commands in the SQL article. This sign must occur at the beginning of
    /// the line (after the white spaces).</param>
    /// <exception cref="ArgumentNullException">If
    /// <paramref name="structureUpdate"/> or <paramref name="manifestResourceName"/>
    /// is <c>null</c>.</exception>
    /// <exception cref="ArgumentException">If
    /// <paramref name="manifestResourceName"/> is an empty or
    /// invalid name OR specifies a file or
    /// folder (resp. a manifest resource) that doesn't exist in the assembly.</exception>
    [ExceptionDoc(typeof(MissingManifestResourceException), "The specified manifest resource doesn't exist in the structure updates assembly.")]
    [ExceptionDoc(typeof(StructureUpdateException), "An error occurred while executing the SQL commands.")]
    public static void LoadAndExecuteManifestBatchSql(
      [NotNull] this SimpleStructureUpdate structureUpdate,
      [NotNull] string manifestResourceName,
      [NotNull] string partSeparator
    )
    {
      if (structureUpdate == null)
      {
        throw new ArgumentNullException("structureUpdate");
      }
      if (string.IsNullOrEmpty(manifestResourceName))
      {
        throw new ArgumentNullException("manifestResourceName");
      }

      Type type = structureUpdate.GetType();
      LoadAndExecuteManifestBatchSql(structureUpdate.Connection, type.Module.Assembly, type.Namespace + '.' + manifestResourceName, partSeparator);
    }

    /// <summary>
    /// <para>Loads a SQL batch from a manifest resource in the given assembly and executes the commands.</para>
    /// <para>The semantics of the parameter partSeparator have changed in version 6.0. Please double-check the semantics in the method remarks.</para>
    /// </summary>
    /// <param name="connection">The connection on which the commands are executed.</param>
    /// <param name="assembly">The assembly to load the manifest resource from.</param>
    /// <param name="fullManifestResourceName">The full name of the manifest resource in the assembly, including namespace.</param>
    /// <param name="partSeparator">A string that is used to separate the commands in the SQL article. This sign must occur at the beginning of
    /// the line (after the white spaces).</param>
    /// <exception cref="ArgumentNullException">If
    /// <paramref name="connection"/>, <paramref name="assembly"/> or <paramref name="fullManifestResourceName"/>
    /// is <c>null</c>.</exception>
    /// <exception cref="MissingManifestResourceException">If <paramref name="fullManifestResourceName"/> specifies a manifest resource that doesn't exist in the assembly.</exception>
    /// <exception cref="StructureUpdateException">An error occurred while executing the SQL commands (wrapped exception).</exception>
    /// <remarks>If the manifest resource is a file with extension <c>sql.gz</c>, the compression is detected automatically
    /// upon loading.</remarks>
    [ExceptionDoc(typeof(MissingManifestResourceException), "The specified manifest resource doesn't exist in the structure updates assembly.")]
    [ExceptionDoc(typeof(StructureUpdateException), "An error occurred while executing the SQL commands.")]
    public static void LoadAndExecuteManifestBatchSql(
      [NotNull] Connection connection,
      [NotNull] Assembly assembly,
      [NotNull] string fullManifestResourceName,
      [NotNull] string partSeparator
    )
    {
      if (connection == null)
      {
        throw new ArgumentNullException("connection");
      }
      if (assembly == null)
      {
        throw new ArgumentNullException("assembly");
      }
      if (string.IsNullOrEmpty(fullManifestResourceName))
      {
        throw new ArgumentNullException("fullManifestResourceName");
      }
      
      Stream resourceStream = null;
      try
      {
        resourceStream = assembly.GetManifestResourceStream(fullManifestResourceName);
        // GetManifestResourceStream returns null rather than throwing for unknown names, so the
        // missing case is turned into an exception here.
        if (resourceStream == null)
        {
          throw new MissingManifestResourceException(string.Format("Unable to find manifest resource {0} in assembly {1}.", fullManifestResourceName, assembly.GetName().Name));
        }
        
        // The stream is reassigned so that the finally block disposes the stream actually in use.
        resourceStream = CompressionHelper.DecompressStream(resourceStream);

        using (var reader = new StreamReader(resourceStream))
        {
          string sql = reader.ReadToEnd();
          foreach (string commandText in SplitSqlBatchIntoParts(sql, partSeparator))
          {
            using (var command = new Command(commandText, connection))
            {
              // Whitespace in the command text is normalized before execution.
              command.FixWhiteSpaceInCommandText();
              try
              {
                command.ExecuteNonQuery();
              }
              catch (DatabaseException e)
              {
                // Only database errors are wrapped; other exceptions pass through unchanged, and
                // any command after the failing one is not run.
                throw new StructureUpdateException(Resources.ExceptionEmbeddedSqlFile, e);
              }
            }
          }
        }
      }
      finally
      {
        if (resourceStream != null)
        {
          resourceStream.Dispose();
        }
      }
    }

    [NotNull]
    private static IEnumerable<string> SplitSqlBatchIntoParts([NotNull]string sqlBatch, [NotNull] string partSeparator)
    {
      StringBuilder currentPart = new StringBuilder();
      bool partEmptySoFar = true;
      StringBuilder currentLine = new StringBuilder();
      bool lineEmptySoFar = true;
      for (int i = 0; i < sqlBatch.Length;)
      {
        char c = sqlBatch[i++];
        if (c == '\n')
        {
          if (i < sqlBatch.Length && sqlBatch[i] == '\r')
          {
            i++;
          }
        }
        else if (c == '\r')
        {
          if (i < sqlBatch.Length && sqlBatch[i] == '\n')
          {
            i++;
          }
        }
        else
        {
          // A part counts as non-empty as soon as it holds a non-separator line with any non-whitespace
          // character, so a part with only blank lines is never returned.
          if (lineEmptySoFar && !char.IsWhiteSpace(c))
          {
            lineEmptySoFar = false;
          }
          currentLine.Append(c);
          continue;
        }
        
        // we're at the end of a line.
        string line = currentLine.ToString();
        currentLine.Length = 0;
        bool lineHasText = !lineEmptySoFar;
        lineEmptySoFar = true;
        if (string.Equals(partSeparator, line.Trim(), StringComparison.OrdinalIgnoreCase))
        {
          if (!partEmptySoFar)
          {
            // The separator line itself is never part of a command.
            yield return currentPart.ToString();
          }
          currentPart.Length = 0;
          partEmptySoFar = true;
        }
        else
        {
          currentPart.AppendLine(line);
          if (lineHasText)
          {
            partEmptySoFar = false;
          }
        }
      }

      // The last line may lack a line break; it is kept unless it is itself a separator.
      if (currentLine.Length > 0 && !string.Equals(partSeparator, currentLine.ToString().Trim(), StringComparison.OrdinalIgnoreCase))
      {
        // Appended without a newline, so the final part keeps the text exactly as it ended.
        currentPart.Append(currentLine);
        if (!lineEmptySoFar)
        {
          partEmptySoFar = false;
        }
      }

      if (!partEmptySoFar)
      {
        yield return currentPart.ToString();
      }
    }
  }
}
