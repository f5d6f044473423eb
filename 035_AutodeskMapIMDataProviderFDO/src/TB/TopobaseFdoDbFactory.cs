/*
 * Converts errors raised through the feature service wrapper for providers whose name starts with
 * "Autodesk.Topobase" into typed IM.Data exceptions. GetFdoSpecificException rejects other
 * providers and, when a native code is present, first passes the message text to
 * ExtractJavaExceptionInfo. That method scans the ORA-nnnnn markers from the end of the message
 * and may replace the code with a more specific one, also yielding a caller component, a server
 * message and parameters. The resulting code is mapped by GetOracleSpecificException through range
 * checks and switches to a concrete exception type. Database exceptions then get the extracted
 * details attached, and the result is logged.
 */
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Data.Provider.Common;
using Autodesk.Map.IM.Data.Provider.FDO.FeatureServiceWrapper;
using System.Globalization;
using Autodesk.Map.IM.Exception;
using System.Text.RegularExpressions;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Exception.DbException.Connectivity;
using Autodesk.Map.IM.Exception.DbException.Spatial;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Data.Provider.FDO.TB
{
	/// <summary>
	/// A Oracle specific implementation of FdoDbFactory.
	/// </summary>
	internal class TopobaseFdoDbFactory : FdoDbFactory
	{
		/// <summary>
		/// Convert a native Topobase exception into a specific IM.Data exception.
		/// This method only throws if the given exception does not come from a Topobase provider.
		/// </summary>
		/// <param name="wrapperException">Native relational Topobase database exception to be converted into a specific IM.Data exception if possible.</param>
		/// <param name="data">Additional connection/command data that may be needed.</param>
		/// <param name="exArgs">Additional arguments that may be useful to convert the given exception into a specific IM.Data exception. The arguments are specified by the caller and 
		/// are different dependent on the called method. These information may be null.</param>
		/// <returns>A specific IM.Data exception that represents the cause of the thrown native relational Topobase database exception.</returns>
		protected override System.Exception GetFdoSpecificException(FeatureServiceWrapperException wrapperException, ExceptionData data, params object[] exArgs)
		{
			System.Exception imException;
			long? errorCode = wrapperException.NativeErrorCode;
			// These stay null unless ExtractJavaExceptionInfo assigns them, which only happens for
			// a recognised code range in the message.
			IMExceptionCaller? caller = null;
			string serverMessage = null;
			string[] serverParameters = null;
			int? errorLocation = null;

			// An ordinal prefix check on the provider name. Any other provider throws here instead
			// of producing a result, so callers must route only Topobase-provider errors to this
			// override.
			if (!wrapperException.ProviderName.StartsWith("Autodesk.Topobase", StringComparison.Ordinal))
			{
				throw new ArgumentException("OracleFdoDbFactory can only handle Oracle database exceptions.");
			}

			if (errorCode == null)
			{
				Log.Error("Unable to get specific exception because the original exception doesn't provide a native error code. This may break Map 3D functionality.", wrapperException);
				imException = new UnspecificDbException(wrapperException.DetailedMessage, wrapperException);
			}
			else
			{
				// The nullable code is copied into a plain long so it can be passed by ref.
				// ExtractJavaExceptionInfo may overwrite it with a code found in the message, and
				// that updated value is written back so both the mapping and
				// SetJavaExceptionDetails use it.
				long nativeErrorCode = errorCode.Value;
				ExtractJavaExceptionInfo(wrapperException.Message, ref caller, ref nativeErrorCode, out serverMessage, out serverParameters);
				errorCode = nativeErrorCode;

				// The plain Message, not DetailedMessage, is passed here, and the wrapper
				// exception itself becomes the inner exception of whatever type is chosen.
				imException = GetOracleSpecificException(errorCode.Value, wrapperException.Message, wrapperException, data, exArgs);
			}
			// Only exceptions deriving from DatabaseException can carry the caller, code, server
			// message and parameters. Other results are returned without them.
			if (imException is DatabaseException val)
			{
				val.SetJavaExceptionDetails(caller.GetValueOrDefault(), errorCode.GetValueOrDefault(), serverMessage, serverParameters, errorLocation.GetValueOrDefault());
			}
			// Logged at debug level for every converted error, including the unspecific fallbacks.
			Log.Debug("The following database exception occurred while executing a SQL statement.", imException);
			return imException;
		}

		/// <summary>
		/// Converts the given native Oracle exception into a specific IM.Data exception
		/// </summary>
		/// <param name="errorNumber">The Oracle database error number</param>
		/// <param name="message">The original, not fully qualified with the exception type, message</param>
		/// <param name="ex">The original <see cref="System.Exception"/>, has to be included as a inner exception</param>
		/// <param name="data">The <see cref="ExceptionData"/> holding the command and connection</param>
		/// <param name="exArgs">Any further exception arguments</param>
		/// <returns>The specific exception</returns>
		[NotNull]
		private System.Exception GetOracleSpecificException(long errorNumber, [NotNull] string message, [NotNull] System.Exception ex, ExceptionData data, [NotNull] params object[] exArgs)
		{
			// 12519 is tested before the 12500–12629 range check. Otherwise it would fall into
			// that block's default branch and become a generic DatabaseConnectivityException.
			if (errorNumber == 12519)
			{
				// Nearly every branch uses this pattern: the command text is attached when
				// data.Command is set, otherwise a constructor without it is used. data itself is
				// dereferenced unchecked, so it must not be null.
				return data.Command != null
					? new NoAppropriateServiceHandlerFoundException(ex, data.Command.CommandText)
					: new NoAppropriateServiceHandlerFoundException(ex);
			}

			// Listener and connectivity range, 12500 through 12629. Codes in it without their own
			// case become DatabaseConnectivityException. Codes such as 12154 and 12899 lie outside
			// the range and are handled in the final switch.
			if (errorNumber >= 12500 && errorNumber < 12630)
			{
				switch (errorNumber)
				{
					case 12514:
					case 12560:
						return data.Command != null
							? new DatabaseNotRunningException(message, ex, data.Command.CommandText)
							: new DatabaseNotRunningException(message, ex);
					case 12528:
						return data.Command != null
							? new ListenerBlockingNewConnectionsException(message, ex, data.Command.CommandText)
							: new ListenerBlockingNewConnectionsException(message, ex);
					case 12541:
						return data.Command != null
							? new ListenerNotRunningException(message, ex, data.Command.CommandText)
							: new ListenerNotRunningException(message, ex);
					default:
						return data.Command != null
							? new DatabaseConnectivityException(ex, data.Command.CommandText)
							: new DatabaseConnectivityException(ex);
				}
			}

			// Server-side application error range, 20000 through 20999. Because the check is
			// exclusive at 21000, every code here returns from this block, and none reaches the
			// later switches.
			if (errorNumber >= 20000 && errorNumber < 21000)
			{
				// The first hundred codes, 20000–20099, all map to one third-party type regardless
				// of the exact number.
				if (errorNumber <= 20099)
				{
					return data.Command != null
						? new ThirdPartyUserDefinedServerException(message, ex, data.Command.CommandText)
						: new ThirdPartyUserDefinedServerException(message, ex);
				}

				switch (errorNumber)
				{
					case 20100:
						return data.Command != null
							? new NoSuchJobFoundException(ex, data.Command.CommandText)
							: new NoSuchJobFoundException(ex);
					case 20101:
						return data.Command != null
							? new RootJobIsReadOnlyException(ex, data.Command.CommandText)
							: new RootJobIsReadOnlyException(ex);
					case 20102:
						return data.Command != null
							? new NoJobSelectedException(ex, data.Command.CommandText)
							: new NoJobSelectedException(ex);
					case 20103:
						return data.Command != null
							? new JobIsReadOnlyException(ex, data.Command.CommandText)
							: new JobIsReadOnlyException(ex);
					case 20104:
						return data.Command != null
							? new FeatureClassNotModifiableInJobException(ex, data.Command.CommandText)
							: new FeatureClassNotModifiableInJobException(ex);
					case 20105:
						return data.Command != null
							? new FeatureClassNotInJobException(ex, data.Command.CommandText)
							: new FeatureClassNotInJobException(ex);
					case 20106:
						return data.Command != null
							? new NoSuchFeatureException(ex, data.Command.CommandText)
							: new NoSuchFeatureException(ex);
					case 20107:
						return data.Command != null
							? new HistoricalViewIsReadOnlyException(ex, data.Command.CommandText)
							: new HistoricalViewIsReadOnlyException(ex);
					case 20108:
						return data.Command != null
							? new VPDNotSupportedException(ex, data.Command.CommandText)
							: new VPDNotSupportedException(ex);
					case 20109:
						return data.Command != null
							? new FeatureLockedException(ex, data.Command.CommandText)
							: new FeatureLockedException(ex);
					case 20110:
						return data.Command != null
							? new LockedFeaturesFoundException(ex, data.Command.CommandText)
							: new LockedFeaturesFoundException(ex);
					case 20148:
						return data.Command != null
							? new TableAlreadyDefinedException(message, ex, data.Command.CommandText)
							: new TableAlreadyDefinedException(message, ex);
					case 20158:
						return data.Command != null
							? new TopicNameExistsException(message, ex, data.Command.CommandText)
							: new TopicNameExistsException(message, ex);
					case 20166:
						return data.Command != null
							? new InvalidSqlInLabelDefinitionException(ex, data.Command.CommandText)
							: new InvalidSqlInLabelDefinitionException(ex, null);
					case 20201:
						return data.Command != null
							? new FeatureHasChildrenException(ex, data.Command.CommandText)
							: new FeatureHasChildrenException(ex);
					case 20202:
						return data.Command != null
							? new UndeterminedDimensionalityException(ex, data.Command.CommandText)
							: new UndeterminedDimensionalityException(ex);
					case 20212:
						// These cases ignore data.Command entirely and never attach command text.
						return new MissingLabelTextException(ex);
					case 20214:
						return new InvalidParameterCountException(message, ex);
					case 20215:
						return data.Command != null
							? new InvalidTriggerException(message, ex, data.Command.CommandText)
							: new InvalidTriggerException(message, ex);
					case 20261:
						return data.Command != null
							? new NoJobPerimeterSpecifiedException(ex, data.Command.CommandText)
							: new NoJobPerimeterSpecifiedException(ex);
					case 20262:
						return data.Command != null
							? new FeatureOutsideJobPerimeterException(ex, data.Command.CommandText)
							: new FeatureOutsideJobPerimeterException(ex);
					// Two distinct codes share one type. 20172 is listed out of numeric order, but
					// switch matching is by value, so the position has no effect.
					case 20172:
					case 20263:
						return data.Command != null
							? new FeatureIsInvalidException(ex, data.Command.CommandText)
							: new FeatureIsInvalidException(ex);
					case 20301:
						return new IncrementRangeIsFullException(ex);
					// Any 20100–20999 code without its own case, for example 20500, becomes
					// UserDefinedServerException with the message kept.
					default:
						return data.Command != null
							? new UserDefinedServerException(message, ex, data.Command.CommandText)
							: new UserDefinedServerException(message, ex);
				}
			}

			// Spatial codes: 13300 through 13498, plus two individual codes below that range.
			// 13226 is outside all of these and is mapped in the final switch instead.
			if ((errorNumber >= 13300 && errorNumber < 13499) || errorNumber == 13035 || errorNumber == 13050)
			{
				switch (errorNumber)
				{
					case 13035:
						return data.Command != null
							? new ArcsNotSupportedInGeodeticCsException(message, ex, data.Command.CommandText)
							: new ArcsNotSupportedInGeodeticCsException(message, ex);
					case 13050:
						return data.Command != null
							? new SpatialObjectConstructionException(message, ex, data.Command.CommandText)
							: new SpatialObjectConstructionException(message, ex);
					case 13365:
						return data.Command != null
							? new SRIDDoesNotMatchException(message, ex, data.Command.CommandText)
							: new SRIDDoesNotMatchException(message, ex);
					default:
						return data.Command != null
							? new SpatialException(message, ex, data.Command.CommandText)
							: new SpatialException(message, ex);
				}
			}

			// Everything not caught by the range blocks above, including codes outside every
			// range, is matched individually here.
			switch (errorNumber)
			{
				case 1:
					return data.Command != null
						? new UniqueConstraintViolatedException(message, ex, data.Command.CommandText)
						: new UniqueConstraintViolatedException(message, ex);
				case 18:
					return new MaximumNumberOfSessionsExceededException(ex);
				// Session and connection errors such as 28 and 3114 attach the connection's
				// SafeConnectionString instead of command text, and only when data.Connection is
				// set.
				case 28:
					return data.Connection != null
						? new DbSessionKilledException(ex, data.Connection.Identifier.SafeConnectionString)
						: new DbSessionKilledException(ex);
				case 54:
					return data.Command != null
						? new ResourceBusyException(message, ex, data.Command.CommandText)
						: new ResourceBusyException(message, ex);
				case 900:
					return data.Command != null
						? new InvalidSqlStatementException(message, ex, data.Command.CommandText)
						: new InvalidSqlStatementException(message, ex);
				case 903:
					return data.Command != null
						? new InvalidTableNameException(message, ex, data.Command.CommandText)
						: new InvalidTableNameException(message, ex);
				case 904:
					return data.Command != null
						? new MissingOrInvalidColumnNameException(message, ex, data.Command.CommandText)
						: new MissingOrInvalidColumnNameException(message, ex);
				case 911:
					return data.Command != null
						? new InvalidCharacterException(message, ex, data.Command.CommandText)
						: new InvalidCharacterException(message, ex);
				case 936:
					return data.Command != null
						? new MissingExpressionException(message, ex, data.Command.CommandText)
						: new MissingExpressionException(message, ex);
				case 942:
					return data.Command != null
						? new TableViewNotExistsException(message, ex, data.Command.CommandText)
						: new TableViewNotExistsException(message, ex);
				case 955:
					return data.Command != null
						? new NameAlreadyUsedException(message, ex, data.Command.CommandText)
						: new NameAlreadyUsedException(message, ex);
				case 988:
					return data.Command != null
						? new MissingOrInvalidPasswordException(message, ex, data.Command.CommandText)
						: new MissingOrInvalidPasswordException(message, ex);
				case 998:
					return data.Command != null
						? new ColumnAliasRequiredToCreateViewException(message, ex, data.Command.CommandText)
						: new ColumnAliasRequiredToCreateViewException(message, ex);
				case 1005:
					return new NullPasswordGivenException(ex);
				case 1012:
					return new NotLoggedOnException(ex);
				case 1017:
					return new InvalidUsernamePasswordException(ex);
				case 1031:
					return data.Command != null
						? new InsufficientDbPrivilegesException(ex, data.Command.CommandText)
						: new InsufficientDbPrivilegesException(ex);
				case 1089:
				case 1092:
					return new DatabaseHasbeenShutDownException(ex);
				case 1114:
					return new IOErrorWritingBlockToFileException(ex);
				case 1400:
				case 1407:
					return data.Command != null
						? new NotNullException(message, ex, data.Command.CommandText)
						: new NotNullException(message, ex);
				case 1434:
					return data.Command != null
						? new SynonymNotExistException(message, ex, data.Command.CommandText)
						: new SynonymNotExistException(message, ex);
				// Several unrelated codes, from numeric overflow to string length errors, are
				// reported as the single ValueTooLargeException type.
				case 1438:
				case 1461:
				case 1704:
				case 6502:
				case 6512:
				case 12899:
					return data.Command != null
						? new ValueTooLargeException(ex, data.Command.CommandText)
						: new ValueTooLargeException(ex);
				case 1440:
				case 1441:
					return data.Command != null
						? new CannotDecreaseColumnLengthException(ex, data.Command.CommandText)
						: new CannotDecreaseColumnLengthException(ex);
				case 1442:
					return data.Command != null
						? new ColumnAlreadyDefinedAsNotNullException(ex, data.Command.CommandText)
						: new ColumnAlreadyDefinedAsNotNullException(ex);
				case 1451:
					return data.Command != null
						? new ColumnAlreadyDefinedAsNullException(ex, data.Command.CommandText)
						: new ColumnAlreadyDefinedAsNullException(ex);
				case 1502:
					return data.Command != null
						? new IndexInUnusableStateException(message, ex, data.Command.CommandText)
						: new IndexInUnusableStateException(message, ex);
				case 1732:
				case 1733:
				case 1752:
				case 1776:
				case 1779:
					return data.Command != null
						? new UnableToUpdateViewException(ex, data.Command.CommandText)
						: new UnableToUpdateViewException(ex);
				case 1873:
					return data.Command != null
						? new PrecisionTooSmallException(message, ex, data.Command.CommandText)
						: new PrecisionTooSmallException(message, ex);
				case 1918:
					return data.Command != null
						? new UserDoesNotExistException(message, ex, data.Command.CommandText)
						: new UserDoesNotExistException(message, ex);
				case 1920:
					return data.Command != null
						? new UserAlreadyExistsException(message, ex, data.Command.CommandText)
						: new UserAlreadyExistsException(message, ex);
				case 1927:
					return data.Command != null
						? new UngrantedPrivilegesRevokeException(message, ex, data.Command.CommandText)
						: new UngrantedPrivilegesRevokeException(message, ex);
				case 1940:
					return data.Command != null
						? new UserCurrentlyInUseException(message, ex, data.Command.CommandText)
						: new UserCurrentlyInUseException(message, ex);
				case 2396:
					return new ExceededMaximumIdleTimeException(ex);
				case 2399:
					return new ExceededMaximumConnectTimeException(ex);
				case 2443:
					return data.Command != null
						? new ConstraintNotExistException(message, ex, data.Command.CommandText)
						: new ConstraintNotExistException(message, ex);
				case 3113:
					return data.Command != null
						? new EndOfFileOnCommunicationChannelException(ex, data.Command.CommandText)
						: new EndOfFileOnCommunicationChannelException(ex);
				case 3114:
					return data.Connection != null
						? new NotConnectedToDbException(data.Connection.Identifier.SafeConnectionString, ex)
						: new NotConnectedToDbException(ex);
				case 3135:
					return new ConnectionLostException(ex);
				case 4030:
				case 4031:
					// The cast to string picks the constructor overload that takes command text
					// and passes null explicitly.
					return data.Command != null
						? new DatabaseOutOfMemoryException(ex, data.Command.CommandText)
						: new DatabaseOutOfMemoryException(ex, (string)null);
				case 4044:
				case 6553:
					return data.Command != null
						? new ItemNotAllowedHereException(message, ex, data.Command.CommandText)
						: new ItemNotAllowedHereException(message, ex);
				case 4063:
					return data.Command != null
						? new StoredProcedureOrViewHasErrorsException(message, ex, data.Command.CommandText)
						: new StoredProcedureOrViewHasErrorsException(message, ex);
				case 4068:
				case 29549:
					return data.Command != null
						? new ServersidePackageInvalidatedException(message, ex, data.Command.CommandText)
						: new ServersidePackageInvalidatedException(message, ex);
				case 4098:
					return data.Command != null
						? new InvalidTriggerException(message, ex, data.Command.CommandText)
						: new InvalidTriggerException(message, ex);
				case 6550:
					return data.Command != null
						? new StoredProcedureException(message, ex, data.Command.CommandText)
						: new StoredProcedureException(message, ex);
				case 12154:
					return data.Command != null
						? new ServiceNameInvalidException(message, ex, data.Command.CommandText)
						: new ServiceNameInvalidException(message, ex);
				case 13226:
					return data.Command != null
						? new MissingSpatialIndexException(ex, data.Command.CommandText)
						: new MissingSpatialIndexException(ex);
				// For 22053 the attribute name comes from exArgs, but only when exactly one
				// non-null argument was supplied. Otherwise the placeholder "UNKNOWN ATTRIBUTE" is
				// used, and a missing command yields an empty string rather than null.
				case 22053:
					if (exArgs.Length == 1 && exArgs[0] != null)
					{
						return new ColumnOverflowException(exArgs[0].ToString(), ex, data.Command != null ? data.Command.CommandText : string.Empty);
					}
					return new ColumnOverflowException("UNKNOWN ATTRIBUTE", ex, data.Command != null ? data.Command.CommandText : string.Empty);
				case 24381:
					return data.Command != null
						? new BulkStatementFailedException(ex, data.Command.CommandText)
						: new BulkStatementFailedException(ex);
				case 28000:
					return new AccountLockedException(ex);
				case 28001:
					return data.Command != null
						? new PasswordExpiredException(message, ex, data.Command.CommandText)
						: new PasswordExpiredException(message, ex);
				case 29532:
					return data.Command != null
						? new UncaughtJavaException(message, ex, data.Command.CommandText)
						: new UncaughtJavaException(message, ex);
				case 29861:
					return data.Command != null
						? new InvalidSpatialIndexException(ex, data.Command.CommandText)
						: new InvalidSpatialIndexException(ex);
				case 65146:
					return data.Command != null
						? new AccountCannotBeUnlockedInPdbException(message, ex, data.Command.CommandText)
						: new AccountCannotBeUnlockedInPdbException(message, ex);
				// Unmapped codes are logged at info level with the number, so codes without a
				// dedicated type can be seen in the log, and then wrapped as
				// UnspecificDbException.
				default:
					Log.Info(string.Format(CultureInfo.InvariantCulture, "OracleException with no specific exception type (Oracle Number: {0})", errorNumber), ex);
					return data.Command != null
						? new UnspecificDbException(message, ex, data.Command.CommandText)
						: new UnspecificDbException(message, ex);
			}
		}

		/// <summary>
		/// Extracts Java stack information from the given Oracle exception's message and fills the given info into the given out-parameters.
		/// As the number of the out parameters is large we make it all at once instead of delegating it to multiple methods (to avoid <see cref="Regex"/> recalculation).
		/// </summary>
		/// <param name="errorMessage">The error message of the Oracle exception from which the Java stack info shall be extracted</param>
		/// <param name="caller">The <see cref="IMExceptionCaller"/> in parameter/out value</param>
		/// <param name="nativeErrorCode">The Oracle Error code in parameter/out value</param>
		/// <param name="serverMessage">The final server message</param>
		/// <param name="serverParameters">The final server message's parameters</param>
		/// <exception cref="ArgumentNullException"><paramref name="errorMessage"/> must not be <see langword="null"/></exception>
		private static void ExtractJavaExceptionInfo([NotNull] string errorMessage, ref IMExceptionCaller? caller, ref long nativeErrorCode,
			[CanBeNull] out string serverMessage, [CanBeNull] out string[] serverParameters)
		{
			// The message is required because the regex split below needs a non-null input.
			if (errorMessage == null)
				throw new ArgumentNullException(nameof(errorMessage));

			// The out parameters are cleared first, so they stay null whenever no recognised code
			// is found. The ref values caller and nativeErrorCode keep whatever the caller passed
			// in that case.
			serverMessage = null;
			serverParameters = null;

			Regex oraRegex = new Regex(@"ORA-(?<nr>\d{5}):\s*");
			string[] oraParts = oraRegex.Split(errorMessage);

			//loop reversed to find the innermost ORA exception
			for (int i = oraParts.Length - 1; i > 0; i -= 2)
			{
				long errno;
				string oraErrStr = oraParts[i - 1];
				// Codes equal to 6512 are skipped, so the scan moves on to the next earlier
				// marker. In the example above, 06512 is passed over and 20103 is used.
				if (long.TryParse(oraErrStr, out errno) && errno != 6512)
				{
					// Only 13300–13399 is taken over here, a narrower range than the 13300–13498
					// spatial block in GetOracleSpecificException. A message code such as 13450 is
					// ignored, and the scan continues.
					if (errno >= 13300 && errno < 13400)
					{
						caller = IMExceptionCaller.COMPONENT_OSM;
						nativeErrorCode = errno;
						serverMessage = oraParts[i];
						break;
					}

					// Codes 20000–20999 mark the caller as COMPONENT_TA. Codes outside both
					// ranges, for example 00942, never change caller or nativeErrorCode, so the
					// wrapper's own native code is kept.
					if (errno >= 20000 && errno < 21000)
					{
						caller = IMExceptionCaller.COMPONENT_TA;
						nativeErrorCode = errno;
						serverMessage = oraParts[i];
						// The text before "|@" is split into message and '@'-separated parameters.
						// "Job @J1@X|@ tail" gives message "Job " and parameters ["J1", "X"].
						int argPos = serverMessage.IndexOf("|@", StringComparison.Ordinal);
						if(argPos != -1)
						{
							serverMessage = serverMessage.Substring(0, argPos);

							int insPos = serverMessage.IndexOf("@", StringComparison.Ordinal);
							// insPos must be greater than zero, so text starting with '@' keeps
							// the whole prefix as the message and leaves serverParameters null.
							if(insPos > 0)
							{
								serverParameters = serverMessage.Substring(insPos + 1).Split('@');
								serverMessage = serverMessage.Substring(0, insPos);
							}
						}

						// The scan stops at the first matching marker from the end, so earlier ORA
						// codes in the message are not examined.
						break;
					}
				}
			}
		}
	}
}
