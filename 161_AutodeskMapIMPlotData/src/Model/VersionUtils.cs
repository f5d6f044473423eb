using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Forms;
using Autodesk.Map.IM.Data.FeatureRules;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Update;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Text.RegularExpressions;
using Annotations = JetBrains.Annotations;
using Version = System.Version;
using Dialog = Autodesk.Map.IM.Data.Doc.Forms.Dialog;

namespace Autodesk.Map.IM.Plot.Data.Model
{
  /// <summary>
  /// Provides common utility routines for plotting update functionality.
  /// </summary>
  internal static class VersionUtils
  {
    private const string VersionClassSuffixOracle = "Oracle";
    private const string VersionClassSufficSqlServer = "SqlServer";
    private const string VersionClassSuffixCommon = "Common";
    /// <summary>
    /// Created lazily on first GetString call and cached; not guarded against concurrent first use.
    /// </summary>
    private static ResourceManager dbResourcedResourceManager;

    /// <summary>
    /// Method to import form layouts for Plot.
    /// </summary>
    /// <param name="binDirectory">
    /// Bin directory of the currently executing Structure Update executable.
    /// </param>
    /// <param name="tbConnection">
    /// TB connection to use.
    /// </param>
    /// <param name="structure">
    /// The structure update object to receive status messages during update.
    /// </param>
    internal static void ImportDefaultFormLayouts(string binDirectory, TBConnection tbConnection, DocumentStructure structure)
    {
      structure.SendUpdateInfoMessage(Properties.Resources.MsgTryingToImportForms);
      // Only the first dialog on a plot feature class is needed to decide; the loop stops there.
      bool isPlotTopicPresent = false;
      DialogList dialogList = tbConnection.DialogList;
      foreach (Dialog dialog in dialogList)
      {
        string dialogTableName = dialog.TableName;
        if (DMConst.IsPlotTopicFeatureClass(dialogTableName, tbConnection, out FeatureClass foundTableFeatureClass))
        {
          structure.SendUpdateInfoMessage(Properties.Resources.MsgFormsFoundForPlotFeatureClass(foundTableFeatureClass.Caption ?? foundTableFeatureClass.Name));
          isPlotTopicPresent = true;
          break;
        }
      }

      // Existing plot forms are left untouched so customised layouts are not overwritten by the
      // defaults.
      if (isPlotTopicPresent)
      {
        // Don't import default Plot forms if Plot forms are already present.
        return;
      }

      structure.SendUpdateInfoMessage(Properties.Resources.MsgImportingGenericFormsNoConflict);
      // The forms folder is resolved relative to the executable's bin directory; import errors
      // abort the update.
      structure.ImportDialogDefinition(StructureUpdateExceptionHandling.ThrowExceptionAndStop, Path.Combine(binDirectory, @"..\Template\Extensions\Plot\Forms\"), "Forms_Plot.xml", false);
    }

    /// <summary>
    /// Imports the default version 4.x plot template for plot.xml.
    /// </summary>
    /// <param name="tbConnection">The full (not read-only) Enterprise Industry Model database connection.</param>
    /// <param name="documentStructure">The structure doc calling this method, ensuring meaningful information flow in the Structure update tool.</param>
    /// <exception cref="Autodesk.Map.IM.Update.StructureUpdateException">If any step of the default plot template importation fails.</exception>
    internal static void ImportDefaultPlotTemplate([NotNull] TBConnection tbConnection, [NotNull] DocumentStructure documentStructure)
    {
      documentStructure.SendUpdateInfoMessage(Properties.Resources.MsgTryingToImportDefaultTemplate(Properties.Resources.text_defaultJalranixPlotGroupName));
      DefaultTemplateImporterFactory defaultTemplateImporterFactory;
      // If no database-specific factory is registered, the common one is registered and the lookup
      // retried; the loop never ends if registration does not make TryGetDbSpecificInstance
      // succeed.
      while (!tbConnection.TryGetDbSpecificInstance(out defaultTemplateImporterFactory))
      {
        tbConnection.RegisterDbSpecificType<DefaultTemplateImporterFactory, CommonDefaultTemplateImporterFactory>(false);
      }

      DefaultTemplateImporter defaultTemplateOracleUpdater = defaultTemplateImporterFactory.Create(tbConnection, documentStructure);
      defaultTemplateOracleUpdater.ImportTemplate();
    }

    internal static string GetString(string resourcesKey)
    {
      if (dbResourcedResourceManager == null)
      {
        dbResourcedResourceManager = new ResourceManager("Autodesk.Map.IM.Plot.Data.Model.DBResources", typeof(VersionUtils).Assembly);
      }

      // Falls back to returning the key itself when no translation exists, so callers always get a
      // non-null string.
      string translation = dbResourcedResourceManager.GetString(resourcesKey);
      if (translation != null)
      {
        return translation;
      }

      return resourcesKey;
    }

    /// <summary>
    /// Method to define rule parameters.
    /// </summary>
    /// <param name="featureRuleMethod">
    /// The feature rule method.
    /// </param>
    /// <param name="featureClass">
    /// The feature class.
    /// </param>
    /// <param name="parameterValues">
    /// The parameter values.
    /// </param>
    internal static void DefineRuleParameters(AfterDeleteFeatureRuleDelegate featureRuleMethod, FeatureClass featureClass, params string[] parameterValues)
    {
      MethodInfo methodInfo = featureRuleMethod.Method;
      Type declaringType = methodInfo.DeclaringType;
      var featureRuleDefinitionAttributes = methodInfo.GetCustomAttributes(typeof(AfterDeleteFeatureRuleDefAttribute), false) as AfterDeleteFeatureRuleDefAttribute[];
      // Methods without the matching rule definition attribute are ignored; only the first
      // attribute's name is used.
      if (featureRuleDefinitionAttributes == null || featureRuleDefinitionAttributes.Length == 0)
      {
        return;
      }

      DefineRuleParameters(featureRuleDefinitionAttributes[0].Name, declaringType, featureClass, parameterValues);
    }

    /// <summary>
    /// Method to define rule parameters.
    /// </summary>
    /// <param name="featureRuleMethod">
    /// The feature rule method.
    /// </param>
    /// <param name="featureClass">
    /// The feature class.
    /// </param>
    /// <param name="parameterValues">
    /// The parameter values.
    /// </param>
    internal static void DefineRuleParameters(BeforeInsertUpdateFeatureRuleDelegate featureRuleMethod, FeatureClass featureClass, params string[] parameterValues)
    {
      MethodInfo methodInfo = featureRuleMethod.Method;
      Type declaringType = methodInfo.DeclaringType;
      var featureRuleDefinitionAttributes = methodInfo.GetCustomAttributes(typeof(BeforeInsertUpdateFeatureRuleDefAttribute), false) as BeforeInsertUpdateFeatureRuleDefAttribute[];
      if (featureRuleDefinitionAttributes == null || featureRuleDefinitionAttributes.Length == 0)
      {
        return;
      }

      DefineRuleParameters(featureRuleDefinitionAttributes[0].Name, declaringType, featureClass, parameterValues);
    }

    /// <summary>
    ///  Method to define rule parameters.
    /// </summary>
    /// <param name="featureRuleMethod">
    /// The feature rule method.
    /// </param>
    /// <param name="featureClass">
    /// The feature class.
    /// </param>
    /// <param name="parameterValues">
    /// The parameter values.
    /// </param>
    internal static void DefineRuleParameters(AfterInsertUpdateFeatureRuleDelegate featureRuleMethod, FeatureClass featureClass, params string[] parameterValues)
    {
      MethodInfo methodInfo = featureRuleMethod.Method;
      Type declaringType = methodInfo.DeclaringType;
      var featureRuleDefinitionAttributes = methodInfo.GetCustomAttributes(typeof(AfterInsertUpdateFeatureRuleDefAttribute), false) as AfterInsertUpdateFeatureRuleDefAttribute[];
      if (featureRuleDefinitionAttributes == null || featureRuleDefinitionAttributes.Length == 0)
      {
        return;
      }

      DefineRuleParameters(featureRuleDefinitionAttributes[0].Name, declaringType, featureClass, parameterValues);
    }

    /// <summary>
    /// Method to define rule parameters.
    /// </summary>
    /// <param name="featureRuleMethod">
    /// The feature rule method.
    /// </param>
    /// <param name="featureClass">
    /// The feature class.
    /// </param>
    /// <param name="parameterValues">
    /// The parameter values.
    /// </param>
    internal static void DefineRuleParameters(BeforeDeleteFeatureRuleDelegate featureRuleMethod, FeatureClass featureClass, params string[] parameterValues)
    {
      MethodInfo methodInfo = featureRuleMethod.Method;
      Type declaringType = methodInfo.DeclaringType;
      var featureRuleDefinitionAttributes = methodInfo.GetCustomAttributes(typeof(BeforeDeleteFeatureRuleDefAttribute), false) as BeforeDeleteFeatureRuleDefAttribute[];
      if (featureRuleDefinitionAttributes == null || featureRuleDefinitionAttributes.Length == 0)
      {
        return;
      }

      DefineRuleParameters(featureRuleDefinitionAttributes[0].Name, declaringType, featureClass, parameterValues);
    }

    /// <summary>
    /// Method to define rule parameters.
    /// </summary>
    /// <param name="featureRuleName">
    /// The feature rule name.
    /// </param>
    /// <param name="featureRuleDeclaringType">
    /// The feature rule declaring type.
    /// </param>
    /// <param name="featureClass">
    /// The feature class.
    /// </param>
    /// <param name="parameterValues">
    /// The parameter values.
    /// </param>
    internal static void DefineRuleParameters(string featureRuleName, Type featureRuleDeclaringType, FeatureClass featureClass, string[] parameterValues)
    {
      RuleDef ruleDef = featureClass.Connection.RuleDefs.FindRuleDef(featureRuleDeclaringType, featureRuleName);
      RuleParams ruleParameters = ruleDef.Parameters;
      if (ruleParameters == null || ruleParameters.Count == 0)
      {
        return;
      }

      // Parameters are renamed in pairs: indices 0,1 become PARENT_TABLE_1 and CHILD_ATTRIBUTE_1,
      // indices 2,3 become PARENT_TABLE_2 and CHILD_ATTRIBUTE_2, and so on.
      int i = 0;
      int counter = 1;
      foreach (RuleParam ruleParameter in ruleParameters)
      {
        if (i % 2 == 0)
        {
          ruleParameter.Name = "PARENT_TABLE_" + counter;
        }
        else
        {
          ruleParameter.Name = "CHILD_ATTRIBUTE_" + counter;
          counter++;
        }

        ruleParameter.Update();
        i++;
      }

      // Only the first rule base for this rule definition and feature class is updated; the method
      // returns after it.
      foreach (RuleBase ruleBase in featureClass.Connection.RuleBases)
      {
        if (ruleBase.RuleDefId.Equals(ruleDef.ID) && ruleBase.FeatureClass.Equals(featureClass))
        {
          string[] ruleBaseParameters = ruleBase.Parameters;
          // A rule base without existing parameters is left as is and ends the method.
          if (ruleBaseParameters == null || ruleBaseParameters.Length == 0)
          {
            return;
          }

          ruleBase.SetParametersNull();
          // parameterValues is read as pairs, so it must have an even length; SetParameter
          // positions are 1-based, giving values j, j+1 positions j+1, j+2.
          for (int j = 0; j < parameterValues.Length; j += 2)
          {
            ruleBase.SetParameter(j + 1, parameterValues[j]);
            ruleBase.SetParameter(j + 2, parameterValues[j + 1]);
          }

          featureClass.Connection.RuleBases.Update(ruleBase);
          return;
        }
      }
    }

    /// <summary>
    /// Reads an embedded file for the given manifest tag from the file system
    /// and returns a Stream instance.
    /// </summary>
    /// <param name="resourceName">
    /// The internal tag, used for embedding the resource to the update assembly.
    /// </param>
    /// <exception cref="StructureUpdateException">
    /// Thrown if the stream could not be read.
    /// </exception>
    /// <exception cref="ArgumentException">
    /// resourceName must neither be null nor an empty string.
    /// </exception>
    /// <returns>
    /// Stream instance with the requested file's content or null if File
    /// is not embedded.
    /// </returns>
    [CanBeNull]
    internal static Stream ReadEmbeddedFileStream([NotNull] string resourceName)
    {
      if (string.IsNullOrEmpty(resourceName))
      {
        throw new ArgumentException("Parameter must neither be null nor an empty string", nameof(resourceName));
      }

      // A missing resource yields null rather than an exception; only assembly load failures are
      // wrapped.
      try
      {
        return typeof(VersionUtils).Assembly.GetManifestResourceStream(resourceName);
      }
      catch (BadImageFormatException e)
      {
        throw new StructureUpdateException(Properties.Resources.error_ResourceRetrievalFailed(resourceName), e);
      }
      catch (FileLoadException e)
      {
        throw new StructureUpdateException(Properties.Resources.error_ResourceRetrievalFailed(resourceName), e);
      }
      catch (FileNotFoundException e)
      {
        throw new StructureUpdateException(Properties.Resources.error_ResourceRetrievalFailed(resourceName), e);
      }
    }

    /// <summary>
    /// Use reflection to find any version-specific post-update routine which should be run after each structure step.
    /// If any are found, attach it to the standard update pipeline regardless of the version number.
    /// </summary>
    /// <param name="plotUpdatePlugIn">The currently executing plot structure update plug-in</param>
    /// <param name="versionEvents"><see cref="XmlBasedUpdatePlugIn.VersionEvents"/> for pplot, already filled by <see cref="PlotUpdatePlugIn"/></param>
    internal static void AttachPostVersionUpdates([NotNull] PlotUpdatePlugIn plotUpdatePlugIn, [NotNull] IDictionary<Version, XmlBasedStructureVersionEvents> versionEvents)
    {
      const string versionClassSuffixOracle = VersionClassSuffixOracle;
      const string versionClassSuffixSqlServer = VersionClassSufficSqlServer;
      const string versionClassSuffixCommon = VersionClassSuffixCommon;
      string versionClassSuffix = null;
      TBConnection tbConnection = plotUpdatePlugIn.TBConnection;
      if (tbConnection == null)
      {
        // The plot update plug-in should never be called without a connection.
        // It just makes more sense to throw an Exception at this point over passing null around.
        throw new InvalidOperationException("Cannot execute this structure update if no connection to an Enterprise Industry Model is available");
      }

      // Oracle is detected by comparing the type against the suffix text "Oracle" itself.
      if (string.Equals(versionClassSuffixOracle, tbConnection.Identifier.DatabaseType, StringComparison.OrdinalIgnoreCase))
      {
        versionClassSuffix = versionClassSuffixOracle;
      }
      else if (string.Equals("SQL Server", tbConnection.Identifier.DatabaseType, StringComparison.OrdinalIgnoreCase))
      {
        versionClassSuffix = versionClassSuffixSqlServer;
      }
      else if (tbConnection.EnterpriseMode)
      {
        versionClassSuffix = versionClassSuffixCommon;
      }

      if (string.IsNullOrWhiteSpace(versionClassSuffix))
      {
        // Cannot determine the DB type => No post-update class can be matched.
        throw new InvalidOperationException();
      }

      var unversionedUpdateSteps = new HashSet<Type>();
      var processedBaseClassNames = new HashSet<string>();
      Type plotType = typeof(PlotUpdatePlugIn);
      Type[] plotTypes = plotType.Assembly.GetTypes();
      foreach (Type type in plotTypes)
      {
        // Only concrete types implementing IVersionUpdatePostStep are considered.
        if (!typeof(IVersionUpdatePostStep).IsAssignableFrom(type) || type.IsAbstract)
        {
          continue;
        }

        // In general:
        // If post-update class suffix matches what is currently running => Attach event to the plot.
        //
        // Skip post-update classes with version suffix specific to another version.
        // Skip post-update classes with the same name base (i.e. w/o version suffix) as any _matching_ version class.
        //
        // If there is any template-independent (not specific for a certain version) post-update class, collect it
        // so we can afterwards (when all versioned classes have been found) attach this to the rest of the event-pipeline generically.
        string className = type.Name;
        // A class ending in the active database suffix is attached and its base name recorded, so
        // a generic class of that base name is not attached as well.
        if (className.EndsWith(versionClassSuffix, StringComparison.Ordinal))
        {
          AttachPostUpdateEvent(plotUpdatePlugIn, type, versionEvents);
          string classNameWithoutVersionSuffix = className.Substring(0, className.Length - versionClassSuffix.Length);
          processedBaseClassNames.Add(classNameWithoutVersionSuffix);
        }
        else if (Regex.IsMatch(className, "[0-9]$") && !processedBaseClassNames.Contains(className))
        {
          unversionedUpdateSteps.Add(type);
        }
      }

      // Type order in the assembly is not fixed, so generic classes found before their
      // database-specific counterpart are removed here.
      unversionedUpdateSteps.RemoveWhere(x => processedBaseClassNames.Contains(x.Name));
      foreach (Type unversionedUpdateStep in unversionedUpdateSteps)
      {
        AttachPostUpdateEvent(plotUpdatePlugIn, unversionedUpdateStep, versionEvents);
      }
    }

    private static void AttachPostUpdateEvent(PlotUpdatePlugIn plotUpdatePlugIn, Type versionType, IDictionary<Version, XmlBasedStructureVersionEvents> versionEvents)
    {
      // Each post step type needs a public parameterless constructor and must derive from
      // DocumentStructureUpdateVersionBase.
      var targetVersionUpdate = (DocumentStructureUpdateVersionBase)Activator.CreateInstance(versionType);
      VersionNumber plotVersionNumber = targetVersionUpdate.Version;
      var postUpdateVersion = new Version(plotVersionNumber.Major, plotVersionNumber.Minor, plotVersionNumber.SubVersion);
      // The indexer throws if no event entry exists for this version number; the step runs after
      // that version's structure update and is initialised lazily at that time.
      versionEvents[postUpdateVersion].AfterStructureUpdate += (_, _) =>
      {
        targetVersionUpdate.Init(plotUpdatePlugIn);
        ((IVersionUpdatePostStep) targetVersionUpdate).RunPostInit();
      };
    }
  }
}
