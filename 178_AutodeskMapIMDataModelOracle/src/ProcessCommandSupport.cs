/*
 * Deploys a server-side jar package by running dropjava.bat and then loadjava.bat from the tbsys
 * directory under the installation root. It runs them first for an optional localized jar and then
 * for the main jar. DeployServerPackage finds the files through GetJarFiles, splits one status
 * display into a slice per command, and passes each slice to RunCommand. RunCommand starts the
 * batch file, sends its output to the log and moves the slice's progress forward. Any failing or
 * cancelled step stops the sequence and returns false.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using JetBrains.Annotations;

using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.DataModel.Oracle.Properties;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Tools.Logging;
using Autodesk.Map.IM.Tools.ProcessCalling;

using log4net;

namespace Autodesk.Map.IM.DataModel.Oracle
{
	internal static class ProcessCommandSupport
	{
		private const string defaultJarFileName = "EnterprisePackage";
		private const string defaultJarFileExtension = ".jar";
		private const string tbsysDirectoryName = "tbsys";
		private const string defaultLocalizedJarFileDir = "resource";
		private static string defaultJarFile = defaultJarFileName + defaultJarFileExtension;

		[JetBrains.Annotations.NotNull]
			private static string TbsysDirectory
			=>
			Path.Combine(InstallationInfo.RootDirectory.FullName, tbsysDirectoryName);

		// ReSharper disable once InconsistentNaming
		private static readonly ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Returns true only when every drop and load command completes. It returns false if the
		/// main jar is missing, a command fails, or a cancel is seen before a drop step.
		/// </summary>
		internal static bool DeployServerPackage([JetBrains.Annotations.CanBeNull] IStatusDisplay status, [NotNull] ILogger log, [NotNull] ConnectionIdentifier.Oracle oracleUserIdentifier)
		{
			string jarFile;
			string localizedJarFile;

			if (!GetJarFiles(out jarFile, out localizedJarFile))
			{
				log.Log(LogLevel.Error, Resources.ServerSidePackageNotFound, defaultJarFile, Environment.CurrentDirectory, TbsysDirectory);
				return false;
			}

			double[] estimatedMilliSeconds;

			// Holds one weight per command slice: four when a localized jar is present, two
			// otherwise. This matches the number of NextTask calls below, so SelectedTask always
			// indexes inside the array.
			if (!string.IsNullOrEmpty(localizedJarFile))
				estimatedMilliSeconds = new[] { 350d, 1000d, 350d, 1000d };
			else
				estimatedMilliSeconds = new[] { 350d, 1000.0d };

			var taskSlicer = new StatusDisplaySequence(status, estimatedMilliSeconds)
							 {
								 Maximum = 100
							 };

			if (!string.IsNullOrEmpty(localizedJarFile))
			{
				// The quotes keep a path that contains spaces as one argument once RunCommand
				// joins all arguments with spaces.
				localizedJarFile = "\"" + localizedJarFile + "\"";

				if (taskSlicer.CancelRequested) return false;

				taskSlicer.NextTask();
				// The slice's weight is passed as the predicted line count, so it becomes this
				// slice's progress maximum, for example 350 for a drop step.
				if (!RunCommand("dropjava.bat", taskSlicer, (int)estimatedMilliSeconds[taskSlicer.SelectedTask!.Value], log, "-u", oracleUserIdentifier.FullConnectionString, "-stdout", "-verbose", localizedJarFile))
					return false;

				taskSlicer.NextTask();
				if (!RunCommand("loadjava.bat", taskSlicer, (int)estimatedMilliSeconds[taskSlicer.SelectedTask!.Value], log, "-u", oracleUserIdentifier.FullConnectionString, "-stdout", "-v", "-r", "-g", "public", localizedJarFile))
					return false;
			}

			jarFile = "\"" + jarFile + "\"";

			if (taskSlicer.CancelRequested) return false;

			taskSlicer.NextTask();
			if (!RunCommand("dropjava.bat", taskSlicer, (int)estimatedMilliSeconds[taskSlicer.SelectedTask!.Value], log, "-u", oracleUserIdentifier.FullConnectionString, "-stdout", "-verbose", jarFile))
				return false;

			taskSlicer.NextTask();
			if (!RunCommand("loadjava.bat", taskSlicer, (int)estimatedMilliSeconds[taskSlicer.SelectedTask!.Value], log, "-u", oracleUserIdentifier.FullConnectionString, "-stdout", "-v", "-r", "-g", "public", jarFile))
				return false;

			return true;
		}

		/// <returns>False if the EnterprisePackage.jar file can't be found</returns>
		private static bool GetJarFiles([CanBeNull] out string jarFile, [CanBeNull] out string localizedJarFile)
		{
			// Looks in the current working directory first and falls back to the tbsys directory.
			var file = defaultJarFile;

			if (File.Exists(file))
			{
				jarFile = Path.GetFullPath(file);
			}
			else
			{
				jarFile = Path.Combine(TbsysDirectory, file);
				if (!File.Exists(jarFile))
				{
					jarFile = null!;
					localizedJarFile = null!;
					return false;
				}
			}

			localizedJarFile = null!;
			var localizedJarFileDirectory = Path.Combine(TbsysDirectory, defaultLocalizedJarFileDir);
			if (Directory.Exists(localizedJarFileDirectory))
			{
				try
				{
					var files = Directory.GetFiles(localizedJarFileDirectory, $"*{defaultJarFileExtension}");
					// The match is case-insensitive and not anchored at the start, so any file
					// name like "EnterprisePackage_de.jar" or "EnterprisePackage_de-AT.jar"
					// counts. The first match in the order GetFiles returns wins.
					var pattern = ".*?" + defaultJarFileName + @"_[a-zA-Z]{2}([\-_][a-zA-Z]{2})?" + @"\" + defaultJarFileExtension;
					var regex = new Regex(pattern, RegexOptions.IgnoreCase);

					foreach (var f in files)
					{
						if (regex.IsMatch(f))
						{
							localizedJarFile = f;
							break;
						}
					}
				}
				catch (UnauthorizedAccessException e)
				{
					// Access or I/O errors only leave the localized jar unset. The main jar was
					// already found, so the method still returns true.
					logger.Warn(e.Message, e);
				}
				catch (IOException e)
				{
					logger.Warn(e.Message, e);
				}
			}

			return true;
		}

		private static bool RunCommand([NotNull] string commandToRun, [CanBeNull] IStatusDisplay status, int? predictedNumberOfOutputLines, [CanBeNull] ILogger log, [NotNull] params string[] arguments)
		{
			if (commandToRun == null) throw new ArgumentNullException(nameof(commandToRun));
			if (arguments == null) throw new ArgumentNullException(nameof(arguments));

			// Zero or negative values are rejected because the value becomes the status maximum
			// that output lines fill.
			if (predictedNumberOfOutputLines.HasValue && predictedNumberOfOutputLines.Value <= 0)
				throw new ArgumentOutOfRangeException(nameof(predictedNumberOfOutputLines), predictedNumberOfOutputLines.Value, "The predicted number of output lines has to be higher than 0, if set.");

			if (status == null)
				status = new DummyStatusDisplay();
			else if (predictedNumberOfOutputLines.HasValue)
				status.Maximum = predictedNumberOfOutputLines.Value;

			if (log == null)
				log = new NullLogger();

			var workingDirectory = TbsysDirectory;
			var fileToRun = commandToRun;

			log.Log(LogLevel.Info, Resources.LogInfoMsgExecutingFile, fileToRun);
			var asyncOperation = new ProcessCaller(null) { WorkingDirectory = workingDirectory, FileName = fileToRun };

			asyncOperation.Arguments = string.Join(" ", arguments);

			var outputHandler = new GenericDelegate<LogLevel, string>((level, text) =>
			{
				// Once the display asks to cancel, the process is cancelled a single time, and
				// that output chunk is dropped without being logged.
				if (status.CancelRequested && !asyncOperation.CancelRequested)
				{
					asyncOperation.Cancel();
					return;
				}

				if (string.IsNullOrEmpty(text))
					return;

				log.Log(level, text);

				// A chunk with no newline counts as one line. For example, "a\nb" adds 2. If Value
				// is 349 of a Maximum of 350, 350 > 351 fails, so Value is clamped to 350.
				var count = text.Count(c => c == '\n') + 1;

				if (status.Maximum > status.Value + count)
					status.Value += count;
				else
					status.Value = status.Maximum;
			});

			asyncOperation.StdErrReceived += (sender, args) => outputHandler(LogLevel.Error, args.Text);
			asyncOperation.StdOutReceived += (sender, args) => outputHandler(LogLevel.Info, args.Text);

			asyncOperation.Start();

			// A failure that carries an exception is rethrown wrapped. Otherwise, the method
			// reports false.
			if (!asyncOperation.WaitUntilDone())
			{
				if (asyncOperation.FailedExceptionObject != null)
				{
					throw new BackgroundThreadException(string.Format(CultureInfo.InvariantCulture, "Failed to execute {0}", fileToRun), asyncOperation.FailedExceptionObject);
				}

				return false;
			}

			// Fills the bar on success, even if fewer lines arrived than predicted.
			status.Value = status.Maximum;
			return true;
		}
	}
}
