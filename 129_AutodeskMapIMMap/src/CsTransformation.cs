using System.Collections.Generic;
using Autodesk.Map.IM.CoordinateSystem.API;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Map.Properties;
using Autodesk.Map.IM.Data.Doc;
using System;
using System.Text;

namespace Autodesk.Map.IM.Map
{
	/// <summary>
	/// One instance of this class encapsulates an operation that transforms geometries and messages that result from this operation.
	/// </summary>
	public class CsTransformation : IDisposable
	{
		#region private / protected members
		private readonly MapInterface callingInterface;
		private readonly TBConnection docConnection;

		/// <summary>
		/// Despite the name, true makes AddMessage write each message through the calling
		/// MapInterface right away, with the context in front.
		/// </summary>
		private readonly bool emitOnDispose;
		private List<string> messages = new List<string>();
		private readonly bool isValid;
		private ITransformation transformable;

		/// <summary>
		/// False either when no conversion is needed or when creation failed. On a valid instance
		/// the Handle overloads then leave input untouched and return true.
		/// </summary>
		private readonly bool doTransform;

		private readonly ICoordinateSystem from;
		private readonly ICoordinateSystem to;

		private bool disposed;

		/// <summary>
		/// Never null. Both setters fall back to DefaultContextDelegate, so Context can always
		/// invoke it.
		/// </summary>
		private ProvideContextDelegate contextDelegate = DefaultContextDelegate;
		#endregion

		#region ctor/dtor

		/// <summary>
		/// Creates an new instance of the CsTransformation class.
		/// </summary>
		/// <param name="mapInterface">the calling MapInterface</param>
		/// <param name="sourceCs">The source coordinate system.</param>
		/// <param name="targetCs">The target coordinate system.</param>
		/// <param name="emitOnDispose">a flag to control whether messages should be written immediately using the calling MapInterface</param>
		public CsTransformation(MapInterface mapInterface, ICoordinateSystem sourceCs, ICoordinateSystem targetCs, bool emitOnDispose)
		{
			if (null == (callingInterface = mapInterface))
			{
				throw new ArgumentNullException("mapInterface");
			}

			if (null == sourceCs)
			{
				throw new ArgumentNullException("sourceCs");
			}

			if (null == targetCs)
			{
				throw new ArgumentNullException("targetCs");
			}

			// Checked before anything is created, so a MapInterface lacking any AllCs member fails
			// here rather than during a conversion.
			if ((mapInterface.ImplementedMembers & MapInterface.ImplementedMask.AllCs) != MapInterface.ImplementedMask.AllCs)
			{
				throw new ArgumentException("The calling MapInterface instance does not support all methods required by MapInterface.ImplementedMask.AllCs");
			}

			this.emitOnDispose = emitOnDispose;

			try
			{
				// A null result counts as a failure, not as "no conversion needed". Only the
				// document constructor yields a valid instance without a transformation.
				transformable = callingInterface.Transformations.Create(sourceCs, targetCs, false);

				doTransform = (null != transformable);
				if (!(isValid = doTransform))
				{
					AddMessage(string.Format(Resources.msgUnableToCreateConversion, sourceCs.Name, targetCs.Name));
				}
			}
			catch (InitializeException except)
			{
				Autodesk.Map.IM.Map.MapInterface.logger.Error("The CS transformation API could not initialize the CS API Lib.", except);

				AddMessage(Resources.msgCsInitFailed);

				isValid = false;
			}
			catch (CoordinateSystemException except)
			{
				Autodesk.Map.IM.Map.MapInterface.logger.Error("The CS transformation API was not able to create a conversion instance. The API seems to be initialized.", except);

				AddMessage(string.Format(Resources.msgUnableToCreateConversion, sourceCs.Name, targetCs.Name));

				isValid = false;
			}

			this.from = sourceCs;
			this.to = targetCs;
		}
		/// <summary>
		/// Creates an new instance of the CsTransformation class.
		/// </summary>
		/// <param name="mapInterface">the calling MapInterface</param>
		/// <param name="sourceCs">The source coordinate system.</param>
		/// <param name="targetCs">The target coordinate system.</param>
		/// <param name="context">an additional context message to emit on failures</param>
		public CsTransformation(MapInterface mapInterface, ICoordinateSystem sourceCs, ICoordinateSystem targetCs, string context)
			: this(mapInterface, sourceCs, targetCs, !string.IsNullOrEmpty(context))
		{
			// Assigned after the chained constructor returns, so messages raised during
			// construction are written and stored without this context. emitOnDispose is true only
			// for a non-empty context.
			Context = context;
		}

		/// <summary>
		/// Creates an new instance of the CsTransformation class.
		/// </summary>
		/// <param name="mapInterface">The MapInterface instance to operate on.</param>
		/// <param name="docConnection">The affected document.</param>
		/// <param name="docToGlobal">Flag indicating whether or not the transformation should transform from the document coordinate system to the globally assigned one (or vice versa).</param>
		/// <param name="emitOnDispose">a flag to control whether messages should be written immediately using the calling MapInterface</param>
		public CsTransformation(MapInterface mapInterface, TBConnection docConnection, bool docToGlobal, bool emitOnDispose)
		{
			if (null == (callingInterface = mapInterface))
			{
				throw new ArgumentNullException("mapInterface");
			}

			if (null == (this.docConnection = docConnection))
			{
				throw new ArgumentNullException("docConnection");
			}

			if ((mapInterface.ImplementedMembers & MapInterface.ImplementedMask.AllCs) != MapInterface.ImplementedMask.AllCs)
			{
				throw new ArgumentException("The calling MapInterface instance does not support all methods required by MapInterface.ImplementedMask.AllCs");
			}

			this.emitOnDispose = emitOnDispose;

			try
			{
				// When no conversion is needed, the instance is valid, Transformation returns null
				// and the Handle overloads pass input through.
				if (callingInterface.IsConversionNeeded(docConnection, docToGlobal, !this.emitOnDispose))
				{
					doTransform = (null != (transformable = callingInterface.CreateTransformation(docConnection, docToGlobal, !this.emitOnDispose)));
					isValid = doTransform;
				}
				else
				{
					this.isValid = true;
				}
			}
			catch (CsValidationStateException)
			{
				AddMessage(Resources.msgCsConfigurationInvalid);

				isValid = false;
			}
			catch (CurrentConfigInvalidException except)
			{
				// One message is added per localized configuration error, in the dictionary's
				// enumeration order.
				var errors = MapInterface.LocalizeCsConfigurationErrors(except.ConfigurationError);
				foreach (var dictEntry in errors)
				{
					AddMessage(dictEntry.Value);
				}

				isValid = false;
			}
			catch (InitializeException except)
			{
				Autodesk.Map.IM.Map.MapInterface.logger.Error("The CS transformation API could not initialize the CS API Lib.", except);

				AddMessage(Resources.msgCsInitFailed);

				isValid = false;
			}
			catch (CoordinateSystemException except)
			{
				Autodesk.Map.IM.Map.MapInterface.logger.Error("The CS transformation API was not able to create a conversion from a documents connection to the currently assigned global CS. The API seems to be initialized.", except);

				AddMessage(Resources.msgCsInitFailed);

				isValid = false;
			}
		}

		/// <summary>
		/// Creates an new instance of the CsTransformation class.
		/// </summary>
		/// <param name="mapInterface">The MapInterface instance to operate on.</param>
		/// <param name="docConnection">The affected document.</param>
		/// <param name="docToGlobal">Flag indicating whether or not the transformation should transform from the document coordinate system to the globally assigned one (or vice versa).</param>
		/// <param name="context">an additional context message to emit on failures</param>
		public CsTransformation(MapInterface mapInterface, TBConnection docConnection, bool docToGlobal, string context)
			: this(mapInterface, docConnection, docToGlobal, !string.IsNullOrEmpty(context))
		{
			Context = context;
		}

		/// <summary>
		/// Dtor.
		/// </summary>
		~CsTransformation()
		{
			Dispose(false);
		}

		#endregion

		#region public properties
		/// <summary>
		/// Gets a value indicating whether this instance is in a valid state to be used.
		/// </summary>
		/// <remarks>If this value is <c>false</c> you must not use this instance for any operations. In such a case you might inspect <see cref="P:Messages"/>.</remarks>
		public bool Valid 
		{
			// isValid is readonly and set only by the constructor, so an instance is either usable
			// for its whole life or never.
			get { return this.isValid; }
		}

		/// <summary>
		/// Gets a copy of the messages that were emitted by operations of this instance.
		/// </summary>
		/// <exception cref="ObjectDisposedException">If this property is accessed after this instance was disposed.</exception>
		public List<string> Messages
		{
			get
			{
				// Dispose sets messages to null, so reading afterwards throws rather than
				// returning nothing.
				if (disposed)
				{
					throw new ObjectDisposedException(GetHashCode().ToString());
				}

				// Returns a copy, so callers cannot add to or clear the internal list.
				return new List<string>(messages);
			}
		}

		/// <summary>
		/// Gets the encapsulated <c>ITransformation</c>. Returns null, if no conversion is necessary.
		/// </summary>
		/// <exception cref="InvalidMapStateException">If this property is accessed, when <see cref="P:Valid"/> is <c>false</c>.</exception>
		public ITransformation Transformation
		{
			get
			{
				EnsureValid();

				// Null for a valid instance whose document constructor found no conversion needed.
				return transformable;
			}
		}

		#endregion // public properties

		#region public methods
		/// <summary>
		/// Transforms the given geometry. If the geometry could not be transformed and such a process is requested, a message is emitted.
		/// </summary>
		/// <exception cref="ArgumentNullException">if <paramref name="geometry"/> is null and <paramref name="lenient"/> is <c>false</c>.</exception>
		/// <exception cref="InvalidMapStateException">If this method is accessed, when <see cref="P:Valid"/> is <c>false</c>.</exception>
		public bool Handle(ref Geometry geometry, bool lenient)
		{
			EnsureValid();

			bool ret;

			if (null != geometry)
			{
				if (doTransform)
				{
					try
					{
						// The geometry is reassigned only on success. If Transform throws, the
						// caller keeps the original reference.
						geometry = transformable.Transform(geometry);

						ret = true;
					}
					catch (UnsupportedGeometryException except)
					{
						AddMessage(string.Format(Resources.msgUnsupportedGeometry, except.GeometryType));

						ret = false;
					}
					catch (InvalidConversionException)
					{
						AddMessage(string.Format(Resources.msgInvalidConversion, transformable.From.Name, transformable.To.Name));

						ret = false;
					}
				}
				else
				{
					ret = true;
				}
			}
			else if (lenient)
			{
				// A null geometry with lenient set counts as success and stays null.
				ret = true;
			}
			else
			{
				throw new ArgumentNullException("geometry", "Parameter geometry must not be null if lenient is false");
			}

			return ret;
		}

		/// <summary>
		/// Handles a rectangle geometry defined in terms of lower left and upper right coordinates. If the required transformation on this geometry failed, a message is emitted.
		/// </summary>
		/// <exception cref="InvalidMapStateException">If this method is accessed, when <see cref="P:Valid"/> is <c>false</c>.</exception>
		public bool Handle(ref double minEasting, ref double minNorthing, ref double maxEasting, ref double maxNorthing)
		{
			EnsureValid();

			bool ret;
			if (doTransform)
			{
				try
				{
					// Corners are converted one after another in place. If the max corner fails,
					// the min corner has already been converted.
					Utils.ConvertEastingNorthing(ref minEasting, ref minNorthing, transformable);
					Utils.ConvertEastingNorthing(ref maxEasting, ref maxNorthing, transformable);

					ret = true;
				}
				catch (UnsupportedGeometryException except)
				{
					AddMessage(string.Format(Resources.msgUnsupportedGeometry, except.GeometryType));

					ret = false;
				}
				catch (InvalidConversionException)
				{
					AddMessage(string.Format(Resources.msgInvalidConversion, transformable.From.Name, transformable.To.Name));

					ret = false;
				}
			}
			else
			{
				ret = true;
			}

			return ret;
		}

		/// <summary>
		/// Handles a single coordinate. If the required transformation on this coordinate failed, a message is emitted.
		/// </summary>
		/// <exception cref="InvalidMapStateException">If this method is accessed, when <see cref="P:Valid"/> is <c>false</c>.</exception>
		public bool Handle(ref double easting, ref double northing)
		{
			EnsureValid();

			bool ret;
			if (doTransform)
			{
				try
				{
					Utils.ConvertEastingNorthing(ref easting, ref northing, transformable);

					ret = true;
				}
				catch (UnsupportedGeometryException except)
				{
					AddMessage(string.Format(Resources.msgUnsupportedGeometry, except.GeometryType));

					ret = false;
				}
				catch (InvalidConversionException)
				{
					AddMessage(string.Format(Resources.msgInvalidConversion, transformable.From.Name, transformable.To.Name));

					ret = false;
				}
			}
			else
			{
				ret = true;
			}

			return ret;
		}

		/// <summary>
		/// Transforms the given bounding cube into the destination coordinate system. 
		/// If the transformation could not be accomplished, a message is emitted (if this is requested).
		/// </summary>
		/// <param name="boundingCube">the bounding cube to transform</param>
		/// <param name="lenient">if <paramref name="boundingCube"/> is null and <paramref name="lenient"/> is true, this methods returns <c>true</c>.</param>
		/// <returns><c>false</c> only when the transformation fails</returns>
		public bool Handle(ref BoundingCube boundingCube, bool lenient)
		{
			EnsureValid();

			bool ret;

			if (null != boundingCube)
			{
				if (doTransform)
				{
					// Works on local copies, so the caller's cube is replaced only when both
					// corners convert and is left as it was on failure.
					var minEasting   = boundingCube.MinX;
					var minNorthing  = boundingCube.MinY;
					var maxEasting   = boundingCube.MaxX;
					var maxNorthing  = boundingCube.MaxY;

					try
					{
						Utils.ConvertEastingNorthing(ref minEasting, ref minNorthing, transformable);
						Utils.ConvertEastingNorthing(ref maxEasting, ref maxNorthing, transformable);

						boundingCube = new BoundingCube(minEasting, minNorthing, maxEasting, maxNorthing);

						ret = true;
					}
					catch (UnsupportedGeometryException except)
					{
						AddMessage(string.Format(Resources.msgUnsupportedGeometry, except.GeometryType));

						ret = false;
					}
					catch (InvalidConversionException)
					{
						AddMessage(string.Format(Resources.msgInvalidConversion, transformable.From.Name, transformable.To.Name));

						ret = false;
					}
				}
				else
				{
					ret = true;
				}
			}
			else if (lenient)
			{
				ret = true;
			}
			else
			{
				throw new ArgumentNullException("boundingCube", "Parameter boundingCube must not be null, if lenient is false");
			}

			return ret;
		}

		/// <summary>
		/// Catches system exceptions and emits appropriate messages, if the exception is known and handleable.
		/// </summary>
		/// <exception cref="System.Exception">If <paramref name="sysEx"/> is not a CoordinateSystemException.</exception>
		public void CatchInContext(System.Exception sysEx)
		{
			CoordinateSystemException csEx;

			if (null != (csEx = sysEx as CoordinateSystemException))
			{
				// Other CoordinateSystemException subtypes are absorbed without adding a message.
				if (csEx is UnsupportedGeometryException)
				{
					AddMessage(string.Format(Resources.msgUnsupportedGeometry, ((UnsupportedGeometryException)csEx).GeometryType));
				}

				else if (csEx is InvalidConversionException)
				{
					InvalidConversionException ex = (InvalidConversionException)csEx;

					AddMessage(string.Format(Resources.msgInvalidConversion, ex.SourceCsName, ex.TargetCsName));
				}
			}
			else
			{
				// Anything that is not a CoordinateSystemException is logged and then rethrown to
				// the caller.
				MapInterface.logger.Error("An exception unhandleable by CatchInContext occurred trying to transform a geometry.", sysEx);

				throw sysEx;
			}
		}

		/// <summary>
		/// Sets the context message in a scope ensuring that the previous context message is restored afterwards
		/// and calls <see cref="CatchInContext"/>
		/// </summary>
		/// <param name="sysEx">the exception to handle</param>
		/// <param name="context">the new context message</param>
		public void CatchInContext(string context, System.Exception sysEx)
		{
			// Reading Context invokes the current delegate. Restoring goes through the setter, so
			// a custom ContextDelegate is afterwards replaced by the string it returned here, or
			// by the default when that string was empty.
			string prevContext = Context;

			Context = context;

			try
			{
				CatchInContext(sysEx);
			}
			finally
			{
				Context = prevContext;
			}
		}

		/// <summary>
		/// Defines an optional a string that provides some context information about what is transformed by this operation.
		/// The context message is emitted, if a transformation could not be accomplished. 
		/// </summary>
		/// <remarks><para>
		/// Note, that it is the caller's responsibility to provide a localized string if this should be some time later 
		/// showed to users.
		/// </para><para>
		/// The context is always empty as long as no context string exists/was defined. It is not possible to determine whether there was no reason to
		/// define a context message or we were unable to access it.
		/// </para></remarks>
		public string Context
		{
			get
			{
				// The delegate runs on every read. AddMessage reads it only when emitOnDispose is
				// set, so an expensive delegate runs only for messages that are written.
				string ret = contextDelegate();

				if (null == ret)
				{
					ret = string.Empty;
				}

				return ret;
			}
			set
			{
				if (string.IsNullOrEmpty(value))
				{
					contextDelegate = DefaultContextDelegate;
				}
				else
				{
					// The closure captures this value, so the context stays fixed until the next
					// set.
					contextDelegate = delegate() { return value; };
				}
			}
		}

		/// <summary>
		/// Defines an optional delegate that is invoked to query the actual context, when messages are about to be emitted.
		/// This is the most lazy way to defer an expensive context message determination as long as possible. For example, in 
		/// a loop iterating over a given number of objects only one message--depending on the object the loop is on--would 
		/// eventually emitted in fact and thus the context message is determined only once.
		/// </summary>
		/// <remarks>Setting the delegate to null restores the default delegate. Take a look at <see cref="P:Context"/> for further details.</remarks>
		public ProvideContextDelegate ContextDelegate
		{
			set
			{
				if (null == value)
				{
					contextDelegate = DefaultContextDelegate;
				}
				else
				{
					contextDelegate = value;
				}
			}
		}

		#endregion

		#region IDisposable Members

		/// <summary>
		/// Overridable dispose routine. Releases the encapsulated transformation and the collected messages.
		/// </summary>
		/// <param name="disposing">indicates whether or not this method was called explicitly by a call to <see cref="M:Dispose()"/>.</param>
		protected virtual void Dispose(bool disposing)
		{
			// The transformation and messages are released only on an explicit Dispose. The
			// finalizer path touches no managed objects and only marks the instance disposed.
			if (!disposed && disposing)
			{
				try
				{
					if (null != transformable)
					{
						transformable.Dispose();
						transformable = null;
					}

					if (null != messages)
					{
						messages.Clear();
						messages = null;
					}
				}
				finally
				{
				}
			}

			disposed = true;
		}

		/// <summary>
		/// Releases this instance.
		/// After disposing, you are not allowed to access any members.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			// After an explicit release the finalizer has nothing left to do, so it is suppressed.
			GC.SuppressFinalize(this);
		}

		#endregion

		#region private methods
		private void EnsureValid()
		{
			if (!this.isValid)
			{
				throw new InvalidMapStateException("This CsOperation instance must not be used for any operations");
			}
		}

		private void AddMessage(string message)
		{
			// The context is joined to the message with a blank line. For example, context "Pipe
			// 12" and message "Invalid conversion" give "Pipe 12\n\nInvalid conversion", and that
			// joined text is also what gets stored.
			if (emitOnDispose)
			{
				string context = Context;
				if (!string.IsNullOrEmpty(context))
				{
					message = new StringBuilder(context).Append("\n\n").Append(message).ToString();
				}

				callingInterface.WriteMessage(message, true);
			}

			// Empty messages are not stored. With emitOnDispose set they are written anyway, and a
			// non-empty context makes them non-empty before this check.
			if (!string.IsNullOrEmpty(message))
			{
				messages.Add(message);
			}
		}
		#endregion

        /// <summary>
        /// Static so the instance field initializer for contextDelegate can refer to it. It returns
        /// empty, never null.
        /// </summary>
        private static CsTransformation.ProvideContextDelegate DefaultContextDelegate = () => string.Empty;
		public delegate string ProvideContextDelegate();
	}
}
