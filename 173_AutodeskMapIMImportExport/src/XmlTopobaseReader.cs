using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.ImportExport.Exceptions;
using Autodesk.Map.IM.Update.Xml;

namespace Autodesk.Map.IM.ImportExport
{
	/// <summary>
	/// Generic class to read XML that's been created by compatible Autodesk Map 3D 2006 - Cadastral software
	/// into a memory structure holding all data.
	/// </summary>
	public class XmlTopobaseReader<T> where T : class, IExportRootNode, new()
	{
		#region Fields

		// maintained to prevent reusing this instance after a call to
		// method ReadIn() has been made
		private Boolean exhausted;

		private TBConnection tbConnection;

		private T rootNode;

		private ExportRootNodeHandler rootHandler;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of XmlTopobaseReader&lt;&gt;.
		/// </summary>
		/// <param name="tbConnection">
		/// An open TBConnection instance. The connection is being kept open because
		/// the database structure is being queried to check for dependent data when
		/// method ReadIn is being called later on.
		/// Thus, the passed-in instance must stay open during the lifetime of this
		/// XmlTopobaseReader instance.
		/// </param>
		/// <exception cref="ArgumentNullException">
		/// ArgumentNullException is thrown when the 'tbConnection' parameter is null.
		/// </exception>
		public XmlTopobaseReader(TBConnection tbConnection)
		{
			if (null == tbConnection)
			{
				throw new ArgumentNullException("tbConnection");
			}

			this.tbConnection = tbConnection;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Reads in the input that's been passed in and validates
		/// the XML contents against the schema.
		///
		/// Should non-conformance with the underlying database be detected,
		/// then a DeserializationFailedException is thrown holding additional
		/// information about the reason why the document is not to be approved.
		/// </summary>
		/// <param name="xmlReader">
		/// The input stream to deserialize from.
		/// </param>
		/// <exception cref="Autodesk.Map.IM.ImportExport.Exceptions.DeserializationFailedException">
		/// A DeserializationFailedException is thrown when an exception occurs during
		/// the process - either during the deserialization or when reading the input.
		///
		/// Inspect the InnerException member for more information using the base Exception
		/// class.
		/// </exception>
		public T ReadIn(XmlReader xmlReader)
		{
			return ReadIn(xmlReader, true);
		}

		/// <summary>
		/// Deserializes one document and optionally checks it against the connected database. An
		/// instance can be read only once, and that holds even when the read fails.
		/// </summary>
		public T ReadIn(XmlReader xmlReader, Boolean verifyPrerequisites)
		{
			VerifyNotExhausted();

			if (null == xmlReader)
			{
				throw new ArgumentNullException("xmlReader");
			}

			try
			{
				XmlSerializer serializer = new XmlSerializer(typeof(T));

				// Set before deserializing, so a failed read still marks the instance as used and
				// a second call throws InvalidOperationException.
				exhausted = true;
				rootNode = (T)serializer.Deserialize(xmlReader);
				// The handler is built only after deserialization succeeds, so the accessors below
				// have nothing to return until then.
				rootHandler = new ExportRootNodeHandler(rootNode, tbConnection);

				// When verification is skipped, the returned document has not been checked against
				// the database.
				if (verifyPrerequisites)
				{
					rootHandler.VerifyPrerequisites();
				}

				return rootNode;
			}
			catch (InvalidOperationException ioe)
			{
				// XmlSerializer wraps errors raised while reading in InvalidOperationException.
				// The chain is searched so that a ValidationException at any depth becomes the
				// reported cause; without one, the outer exception is wrapped as it is.
				for (System.Exception innerException = ioe.InnerException; innerException != null; innerException = innerException.InnerException)
				{
					if (innerException is ValidationException)
					{
						throw new DeserializationFailedException(innerException);
					}
				}
				throw new DeserializationFailedException(ioe);
			}
			catch (XmlException xe)
			{
				throw new DeserializationFailedException(xe);
			}
			catch (IOException ioe)
			{
				throw new DeserializationFailedException(ioe);
			}
		}

		/// <summary>
		/// Checks if all prerequisites of this import instance are present and are as expected.
		/// </summary>
		/// <param name="attributeType">
		/// The type of prerequisite that is to be checked for.
		/// Must denote a type that's assignable to typeof(PrerequisiteAttribute).
		///
		/// Call this method in between a call to ReadIn() and Import().
		/// </param>
		/// <returns>
		/// 'true' if all prerequisites for that particular aspect are met,
		/// 'false' otherwise.
		///
		/// The missing prerequisites are exposed by the exception thrown when
		/// Import() is called on WorkspaceImport.
		/// </returns>
		public Boolean IsPrerequisiteMet(Type attributeType)
		{
			// The type must be PrerequisiteAttribute or a type derived from it, and a document
			// must already have been read.
			if (null == attributeType)
			{
				throw new ArgumentNullException("attributeType");
			}
			if (!typeof(PrerequisiteAttribute).IsAssignableFrom(attributeType))
			{
				throw new ArgumentException(
					"The passed Type instance does not denote a type assignable to typeof(PrerequisiteAttribute)",
					"attributeType");
			}
			VerifyRootNodeExists();
			return rootHandler.IsPrerequisiteMet(attributeType);
		}

		/// <summary>
		/// Returns the TableHandler instance available after a call to ReadIn().
		/// </summary>
		/// <returns>
		/// Returns the TableHandler that's part of the info-graph that has
		/// been read in by calling ReadIn().
		/// </returns>
		public TableHandler GetTableHandler()
		{
			VerifyRootNodeExists();

			return rootHandler.TableHandler;
		}

		/// <summary>
		/// Returns the FeatureClassHandler instance available after a call to ReadIn().
		/// </summary>
		/// <returns>
		/// Returns the FeatureClassHandler that's part of the info-graph that has
		/// been read in by calling ReadIn().
		/// </returns>
		public FeatureClassHandler GetFeatureClassHandler()
		{
			VerifyRootNodeExists();

			return rootHandler.FeatureClassHandler;
		}

		/// <summary>
		/// Returns the DomainHandler instance available after a call to ReadIn().
		/// </summary>
		/// <returns>
		/// Returns the DomainHandler that's part of the info-graph that has
		/// been read in by calling ReadIn().
		/// </returns>
		public DomainHandler GetDomainHandler()
		{
			VerifyRootNodeExists();

			return rootHandler.DomainHandler;
		}

		/// <summary>
		/// Returns the ReferenceRowHandler instance available after a call to ReadIn().
		/// </summary>
		/// <returns>
		/// Returns the ReferenceRowHandler that's part of the info-graph that has
		/// been read in by calling ReadIn().
		/// </returns>
		public ReferenceRowHandler GetReferenceRowHandler()
		{
			VerifyRootNodeExists();

			return rootHandler.ReferenceRowHandler;
		}

		/// <summary>
		/// Returns the RelationHandler instance available after a call to ReadIn().
		/// </summary>
		/// <returns>
		/// Returns the RelationHandler that's part of the info-graph that has
		/// been read in by calling ReadIn().
		/// </returns>
		public RelationHandler GetRelationHandler()
		{
			VerifyRootNodeExists();

			return rootHandler.RelationHandler;
		}

		/// <summary>
		/// Returns the DictionaryHandler instance available after a call to ReadIn().
		/// </summary>
		/// <returns>
		/// Returns the DictionaryHandler that's part of the info-graph that has
		/// been read in by calling ReadIn().
		/// </returns>
		public DictionaryHandler GetDictionaryHandler()
		{
			VerifyRootNodeExists();

			return rootHandler.DictionaryHandler;
		}

		private void VerifyNotExhausted()
		{
			if (exhausted)
			{
				throw new InvalidOperationException("This XmlTopobaseReader instance has already been used");
			}
		}

		/// <summary>
		/// Guards every accessor. rootNode stays null until a ReadIn call has deserialized a
		/// document.
		/// </summary>
		private void VerifyRootNodeExists()
		{
			if (null == rootNode)
			{
				throw new InvalidOperationException("No instance of type IExportRootNode is available - call ReadIn() first");
			}
		}

		#endregion
	}
}
