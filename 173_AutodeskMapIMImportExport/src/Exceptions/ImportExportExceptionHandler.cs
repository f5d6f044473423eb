/*
 * Turns import/export exceptions into localized error messages, each shown through ShowError from
 * the base class. The base class calls HandleDerived, which checks the exception type in a fixed
 * order. Validation exceptions come first, then the ImportExportException families: data import
 * data, deserialization, document setting, export node not found, XML structure and XML content.
 * Within a family, each known subclass gets its own resource-based message, which is filled with
 * the names the exception carries and formatted with the invariant culture. Any exception this
 * method does not recognise returns false, so it stays unhandled here and is not shown. Three
 * private helpers build the messages shared by several branches: XML parse position, XML structure
 * text, and update-XML validation text.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;

using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.ExceptionDialog;
using Autodesk.Map.IM.ImportExport.Exceptions;
using Autodesk.Map.IM.ImportExport.Properties;
using Autodesk.Map.IM.Update.Xml;

using Topobase = Autodesk.Map.IM.Forms;

namespace Autodesk.Map.IM.ImportExport.Exceptions
{
	/// <summary>
	/// Adds no state of its own. All behaviour beyond the base class lives in the HandleDerived
	/// override and its helpers.
	/// </summary>
	public class ImportExportExceptionHandler : ExceptionHandlerBase
	{
		#region Constructors

		/// <summary>
		/// Each constructor hands its arguments unchanged to the matching base constructor. The
		/// owner, whether none, the application or a window, and the initiateCER flag are kept only
		/// by the base.
		/// </summary>
		public ImportExportExceptionHandler(bool initiateCER)
			: base(initiateCER)
		{ }

		public ImportExportExceptionHandler(Topobase.Application topobaseApp, bool initiateCER)
			: base(topobaseApp, initiateCER)
		{ }

		public ImportExportExceptionHandler(IWin32Window ownerWindow, bool initiateCER)
			: base(ownerWindow, initiateCER)
		{ }

		#endregion

		/// <summary>
		/// Returns true only when a message was shown. Returns false for any exception outside the
		/// branches below, including an unknown subclass of a known family. Subclasses are tested
		/// before falling through to their family's else branch, so adding a new subclass needs its
		/// own branch here or it will be reported as unhandled.
		/// </summary>
		protected override bool HandleDerived(System.Exception sysEx)
		{
			// Tested before the ImportExportException cast because it is handled on its own,
			// outside that family. Reaching the handler directly selects the export wording
			// (importing = false). When it arrives wrapped in a DeserializationFailedException,
			// the import wording is used instead.
			if (sysEx is ValidationException)
			{
				HandleUpdateXmlValidationException((ValidationException)sysEx, false);
				return true;
			}

			// The 'as' cast yields null for every other exception type, and those fall straight
			// out as unhandled.
			ImportExportException importExportException = sysEx as ImportExportException;
			if (importExportException == null)
			{
				return false;
			}

			// first: all specific exceptions
			if (importExportException is DataImportDataException)
			{
				if (importExportException is DomainNotFoundException)
				{
					ShowError(string.Format(CultureInfo.InvariantCulture, Resources.ErrorDomainNotFound, ((DomainNotFoundException)importExportException).DomainName));
				}
				else if (importExportException is NoAttributeMatchException)
				{
					NoAttributeMatchException noAttributeMatchException = (NoAttributeMatchException)importExportException;

					string tableName = noAttributeMatchException.TableName;
					string attributeName = noAttributeMatchException.AttributeName;
					// Both names are needed for the table-plus-attribute message. Otherwise the
					// message falls back to one that takes only the table name, which may then be
					// empty. The exception's constructor turns a null into an empty string, so
					// IsNullOrEmpty here is in effect a test for empty.
					if (!string.IsNullOrEmpty(tableName) && !string.IsNullOrEmpty(attributeName))
					{
						ShowError(string.Format(CultureInfo.InvariantCulture, Resources.ErrorAttributeForTableNotFound, noAttributeMatchException.TableName, noAttributeMatchException.AttributeName));
					}
					else
					{
						ShowError(string.Format(CultureInfo.InvariantCulture, Resources.ErrorAttributeNotFoundInDestination, tableName));
					}
				}
				else if (importExportException is NoRelationMatchException)
				{
					NoRelationMatchException relationException = (NoRelationMatchException)importExportException;
					string parentTableName = relationException.ParentTableName;
					string parentAttributeName = relationException.ParentAttributeName;
					string childTableName = relationException.ChildTableName;
					string childAttributeName = relationException.ChildAttributeName;
					// If any one of the four names is empty, a fixed message with no names is
					// shown. This is the case, for example, for an instance built with only empty
					// strings.
					if (string.IsNullOrEmpty(parentTableName) || string.IsNullOrEmpty(parentAttributeName) || string.IsNullOrEmpty(childTableName) || string.IsNullOrEmpty(childAttributeName))
					{
						ShowError(Resources.ErrorRelationDefInvalid);
					}
					else
					{
						ShowError(string.Format(CultureInfo.InvariantCulture, Resources.ErrorRelationNotFound, parentTableName, parentAttributeName, childTableName, childAttributeName));
					}
				}
				else if (importExportException is NoTableMatchFoundException)
				{
					NoTableMatchFoundException noTableMatchException = (NoTableMatchFoundException)importExportException;
					string tableName = noTableMatchException.TableName;
					// This exception stores its table name as given, so it may be null as well as
					// empty. Both cases pick the message without a table name.
					if (string.IsNullOrEmpty(tableName))
					{
						ShowError(Resources.ErrorNoTableMatchNoTableName);
					}
					else
					{
						ShowError(string.Format(CultureInfo.InvariantCulture, Resources.ErrorNoTableMatch, tableName));
					}
				}
				else if (importExportException is ReferenceRowAttributeMissingException)
				{
					ReferenceRowAttributeMissingException refRowMissingAttException = (ReferenceRowAttributeMissingException)importExportException;
					string xmlRefRowName = refRowMissingAttException.XmlReferenceRowName;
					string tableName = refRowMissingAttException.TableName;
					string attributeName = refRowMissingAttException.AttributeName;
					// Always shows all three names, even when some are empty strings, because no
					// emptiness check is made for this exception.
					ShowError(string.Format(CultureInfo.InvariantCulture, Resources.ErrorReferenceRowAttributeNotFound, xmlRefRowName, tableName, attributeName));
				}
				else if (importExportException is ReferenceRowExistsException)
				{
					ReferenceRowExistsException refRowExistsException = (ReferenceRowExistsException)importExportException;
					ShowError(string.Format(CultureInfo.InvariantCulture, Resources.ErrorReferenceRowExists, refRowExistsException.ReferenceRowName, refRowExistsException.TableName));
				}
				else if (importExportException is ReferenceRowNotFoundException)
				{
					ReferenceRowNotFoundException refRowNotFoundException = (ReferenceRowNotFoundException)importExportException;
					ShowError(string.Format(CultureInfo.InvariantCulture, Resources.ErrorReferenceRowNotFound, refRowNotFoundException.ReferenceRowName, refRowNotFoundException.TableName));
				}
				else if (importExportException is ReferenceRowNotWriteableException)
				{
					ReferenceRowNotWriteableException notWriteableException = (ReferenceRowNotWriteableException)importExportException;
					ShowError(string.Format(CultureInfo.InvariantCulture, Resources.ErrorReferenceRowNotWritable, notWriteableException.ReferenceRowName, notWriteableException.TableName));
				}
				else
				{
					// A DataImportDataException subclass with no branch above is left unhandled.
					return false;
				}
			}
			else if (importExportException is DeserializationFailedException)
			{
				DeserializationFailedException deserializationException = ((DeserializationFailedException)importExportException);
				// The message depends on the inner exception. A deserialization failure with no
				// inner exception gets the generic "not deserializable" text.
				System.Exception innerException = deserializationException.InnerException;
				if (innerException == null)
				{
					ShowError(Resources.ErrorXmlNotDeserializable);
				}
				else if (innerException is IOException)
				{
					ShowError(Resources.ErrorXmlFileNotReadIn);
				}
				else if (innerException is InvalidOperationException)
				{
					// The specific cause sits one level deeper, as the inner exception of the
					// InvalidOperationException. An InvalidXmlStructureException or XmlException
					// there gets its detailed message, and anything else gets the generic one.
					System.Exception innerInvalidOperationException = innerException.InnerException;
					if (innerInvalidOperationException == null)
					{
						ShowError(Resources.ErrorXmlNotDeserializable);
					}
					else if (innerInvalidOperationException is InvalidXmlStructureException)
					{
						HandleInvalidXmlStructureException(((InvalidXmlStructureException)innerInvalidOperationException));
					}
					else if (innerInvalidOperationException is XmlException)
					{
						HandleXmlException((XmlException)innerInvalidOperationException);
					}
					else
					{
						ShowError(Resources.ErrorXmlNotDeserializable);
					}
				}
				else if (innerException is Autodesk.Map.IM.Update.Xml.ValidationException)
				{
					// Passes true so the import wording is used. This is the one path where a
					// validation exception is reported as an import error.
					HandleUpdateXmlValidationException((ValidationException)innerException, true);
				}
				else if (innerException is XmlException)
				{
					HandleXmlException((XmlException)innerException);
				}
				else
				{
					ShowError(Resources.ErrorXmlNotDeserializable);
				}
			}
			else if (importExportException is DocumentSettingException)
			{
				// subclasses of document settings exception
				if (importExportException is DocumentVersionMismatchException)
				{
					ShowError(Resources.ErrorDocumentVersionMismatch);
				}
				else if (importExportException is ModuleCodeNotFoundException)
				{
					ModuleCodeNotFoundException moduleCodeNotFoundException = (ModuleCodeNotFoundException)importExportException;
					ShowError(string.Format(CultureInfo.InvariantCulture, Resources.ErrorModuleCodeNotDefined, moduleCodeNotFoundException.MissingModuleCode));
				}
				else if (importExportException is ModuleCodeVersionMismatchException)
				{
					ModuleCodeVersionMismatchException moduleCodeVersionMismatchException = (ModuleCodeVersionMismatchException)importExportException;
					ShowError(string.Format(CultureInfo.InvariantCulture, Resources.ErrorModuleCodeVersionMismatch, moduleCodeVersionMismatchException.ModuleCode));
				}
				else if (importExportException is SrsMismatchException)
				{
					ShowError(Resources.ErrorSrsMismatch);
				}
				else if (importExportException is TbsysVersionMismatchException)
				{
					ShowError(Resources.ErrorTbSysVersionMismatch);
				}
				else if (importExportException is UnitMismatchException)
				{
					UnitMismatchException unitMismatchException = (UnitMismatchException)importExportException;
					MeasuringUnitType measuringUnitType = unitMismatchException.SourceUnitType;
					// The unit type carried by the exception is looked up in UnitTypeDefinitions.
					// Its DefaultCaption, not the enum value, goes into the message shown to the
					// user.
					Data.UnitSupport.UnitTypeDefinition unitTypeDefinition = Data.UnitSupport.UnitTypeDefinitions.UnitTypeDef(measuringUnitType);
					ShowError(string.Format(CultureInfo.InvariantCulture, Resources.ErrorUnitMismatch, unitTypeDefinition.DefaultCaption));
				}
				else
				{
					// A DocumentSettingException subclass with no branch above is left unhandled.
					return false;
				}
			}
			else if (importExportException is ExportNodeNotFoundException)
			{
				// subclasses of export node not found exception
				if (importExportException is AttributeDefinitionNodeNotFoundException)
				{
					AttributeDefinitionNodeNotFoundException attDefNodeNotFoundException = (AttributeDefinitionNodeNotFoundException)importExportException;
					ShowError(string.Format(CultureInfo.InvariantCulture, Resources.ErrorXmlAttributeNotDefined, attDefNodeNotFoundException.TableName, attDefNodeNotFoundException.AttributeName));
				}
				else if (importExportException is AttributeValueNotFoundException)
				{
					AttributeValueNotFoundException attributeValueNotFoundException = (AttributeValueNotFoundException)importExportException;
					ShowError(string.Format(CultureInfo.InvariantCulture, Resources.ErrorXmlAttributeValueNotFound, attributeValueNotFoundException.TableName, attributeValueNotFoundException.AttributeName));
				}
				else if (importExportException is DataRowNotFoundException)
				{
					DataRowNotFoundException dataRowNotFoundException = (DataRowNotFoundException)importExportException;
					string tableName = dataRowNotFoundException.TableName;
					long recordId = dataRowNotFoundException.RecordId;
					// A missing table name takes precedence over any record id. A recordId of zero
					// or less is treated as having no id. For example, recordId 0 with table
					// "PIPE" shows the table-only message, and recordId 42 with "PIPE" shows the
					// message naming record 42 in "PIPE".
					if (string.IsNullOrEmpty(tableName))
					{
						ShowError(Resources.ErrorRowNotFoundNoTableName);
					}
					else if (recordId <= 0)
					{
						ShowError(string.Format(CultureInfo.InvariantCulture, Resources.ErrorRowNotFoundInTable, tableName));
					}
					else
					{
						ShowError(string.Format(CultureInfo.InvariantCulture, Resources.ErrorRowNotFound, recordId, tableName));
					}
				}
				else if (importExportException is TableAttributesNotFoundException)
				{
					TableAttributesNotFoundException tableAttributesNotFoundException = (TableAttributesNotFoundException)importExportException;
					ShowError(string.Format(CultureInfo.InvariantCulture, Resources.ErrorAttributeInfoNotFoundForTable, tableAttributesNotFoundException.TableName));
				}
				else if (importExportException is TableNodeNotFoundException)
				{
					TableNodeNotFoundException tableNodeNotFoundException = (TableNodeNotFoundException)importExportException;
					ShowError(string.Format(CultureInfo.InvariantCulture, Resources.ErrorTableDefNotFound, tableNodeNotFoundException.TableName));
				}
				else
				{
					// An ExportNodeNotFoundException subclass with no branch above is left
					// unhandled.
					return false;
				}
			}
			else if (importExportException is InvalidXmlStructureException)
			{
				// This type is checked here, at the top level, and also inside the deserialization
				// branch. Both paths use the same helper, so the text is the same either way.
				HandleInvalidXmlStructureException((InvalidXmlStructureException)importExportException);
			}
			else if (importExportException is XmlContentException)
			{
				// subclasses of xml content exception
				if (importExportException is DuplicateAttributeNameException)
				{
					DuplicateAttributeNameException duplicateAttNoException = (DuplicateAttributeNameException)importExportException;
					ShowError(string.Format(CultureInfo.InvariantCulture, Resources.ErrorMultipleXmlAttributes, duplicateAttNoException.TableName, duplicateAttNoException.AttributeName));
				}
				else if (importExportException is DuplicateRowException)
				{
					DuplicateRowException duplicateRowsException = (DuplicateRowException)importExportException;
					ShowError(string.Format(CultureInfo.InvariantCulture, Resources.ErrorDuplicateRows, duplicateRowsException.TableName));
				}
				else if (importExportException is DuplicateTableNameException)
				{
					DuplicateTableNameException duplicateTableDefsException = (DuplicateTableNameException)importExportException;
					ShowError(string.Format(CultureInfo.InvariantCulture, Resources.ErrorMultipleTableDefs, duplicateTableDefsException.TableName));
				}
				else if (importExportException is InvalidAttributeValueException)
				{
					InvalidAttributeValueException invalidAttValueException = (InvalidAttributeValueException)importExportException;
					// The one-argument constructor stores an empty attribute name. Exceptions
					// built that way therefore get the table-only message, and the two-argument
					// form gets the table-and-attribute message.
					if (string.IsNullOrEmpty(invalidAttValueException.AttributeName))
					{
						ShowError(string.Format(CultureInfo.InvariantCulture, Resources.ErrorInvalidTableData, invalidAttValueException.TableName));
					}
					else
					{
						ShowError(string.Format(CultureInfo.InvariantCulture, Resources.ErroInvalidTableDataForAtt, invalidAttValueException.TableName, invalidAttValueException.AttributeName));
					}
				}
				else if (importExportException is InvalidImportExportMetaInformationException)
				{
					ShowError(Resources.ErrorInvalidXmlMetaInformation);
				}
				else if (importExportException is InvalidKeyException)
				{
					InvalidKeyException invalidKeyException = (InvalidKeyException)importExportException;
					ShowError(string.Format(CultureInfo.InvariantCulture, Resources.ErrorInvalidKeyValues, invalidKeyException.TableName));
				}
				else if (importExportException is UnresolvedInternalReferenceException)
				{
					UnresolvedInternalReferenceException unresolvedInternalReferenceException = (UnresolvedInternalReferenceException)importExportException;
					ShowError(string.Format(CultureInfo.InvariantCulture, Resources.ErrorUnresolvedInternalRef, unresolvedInternalReferenceException.TableName));
				}
				else
				{
					// An XmlContentException subclass with no branch above is left unhandled.
					return false;
				}
			}
			else
			{
				return false;
			}
			// Reached only after some branch has called ShowError, or a helper that calls it.
			// Every unmatched path has already returned false.
			return true;
		}

		/// <summary>
		/// Puts the parser's line and column into the message. XmlException reports 0 for both when
		/// it has no position information, so such errors show position 0, 0.
		/// </summary>
		private void HandleXmlException(XmlException xmlException)
		{
			int line = xmlException.LineNumber;
			int column = xmlException.LinePosition;
			ShowError(string.Format(CultureInfo.InvariantCulture, Resources.ErrorXmlNotDeserializableInvalidContent, line, column));
		}

		/// <summary>
		/// An empty or null Message gets the fixed "no further error" text. Otherwise the
		/// exception's Message is embedded, as the extra information from validation.
		/// </summary>
		private void HandleInvalidXmlStructureException(InvalidXmlStructureException xmlStructureException)
		{
			string message = xmlStructureException.Message;
			if (string.IsNullOrEmpty(message))
			{
				ShowError(Resources.ErrorInvalidXmlNoError);
			}
			else
			{
				ShowError(string.Format(CultureInfo.InvariantCulture, Resources.ErrorInvalidXmlAdditionalError, message));
			}
		}

		/// <summary>
		/// A null Message is replaced with the "no additional information" resource, so the
		/// formatted text never has an empty slot from a null. The importing flag only chooses
		/// between the import and export resource strings.
		/// </summary>
		private void HandleUpdateXmlValidationException(ValidationException validationException, bool importing)
		{
			string additionalInformation = validationException.Message ?? Resources.MessageNoAdditionalInformation;
			if (importing)
			{
				ShowError(string.Format(CultureInfo.InvariantCulture, Resources.ErrorUpdateXmlValidationExceptionImport, additionalInformation));
			}
			else
			{
				ShowError(string.Format(CultureInfo.InvariantCulture, Resources.ErrorUpdateXmlValidationExceptionExport, additionalInformation));
			}
		}
	}
}
