using System;
using System.Globalization;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Tracing.Data;
using Autodesk.Map.IM.Tracing.Properties;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Tracing.Algorithms
{
	/// <summary>
	/// The exception that is thrown whenever one of the arguments to a trace is invalid.
	/// </summary>
	[Serializable]
	public class InvalidTracingArgumentException : ArgumentException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="InvalidTracingArgumentException"/> class
		/// with a specified error message.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		public InvalidTracingArgumentException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// Deserialisation constructor; the serializable subclasses chain theirs through it.
		/// </summary>
		protected InvalidTracingArgumentException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}

	/// <summary>
	/// The exception that is thrown whenever the passed values or their
	/// number don't meet the requirements of the supported direction.
	/// </summary>
	[Serializable]
	public class DirectionNotSupportedException : InvalidTracingArgumentException
	{
		public DirectionNotSupportedException()
			: base(Resources.DirectionNotSupported)
		{
		}

		protected DirectionNotSupportedException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}

	/// <summary>
	/// The exception that is thrown whenever the passed values or their
	/// number don't meet the requirements of supported edges.
	/// </summary>
	[Serializable]
	public class EdgesNotSupportedException : InvalidTracingArgumentException
	{
		public EdgesNotSupportedException()
			: base(Resources.EdgesNotSupported)
		{
		}

		protected EdgesNotSupportedException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}

	/// <summary>
	/// Derives from ArgumentException through InvalidTracingArgumentException, so handlers for
	/// ArgumentException also catch the wrong-count errors.
	/// </summary>
	[Serializable]
	public class InvalidNumberOfStartItemsException : InvalidTracingArgumentException
	{
		/// <summary>
		/// The message text is read from the resource file, as in the other argument exceptions.
		/// </summary>
		public InvalidNumberOfStartItemsException()
			: base(Resources.InvalidNumberOfStartItems)
		{
		}

		protected InvalidNumberOfStartItemsException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}

	[Serializable]
	public class InvalidNumberOfEndItemsException : InvalidTracingArgumentException
	{
		public InvalidNumberOfEndItemsException()
			: base(Resources.InvalidNumberOfEndItems)
		{
		}

		protected InvalidNumberOfEndItemsException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}

	/// <summary>
	/// The exception that is thrown when a Dijkstra's algorithm shortest
	/// path tracing function finds an edge with a negative cost.
	/// </summary>
	[Serializable]
	public class NegativeCostsNotSupportedException : IndustryModelException
	{
        /// <summary>
        /// Unlike the argument exceptions, this derives from IndustryModelException, so
        /// ArgumentException handlers do not catch it.
        /// </summary>
        private long id;

		/// <summary>
		/// Initializes a new instance of the <see cref="NegativeCostsNotSupportedException"/> class.
		/// </summary>
		/// <param name="item">The item with negative costs.</param>
		public NegativeCostsNotSupportedException([NotNull] ITopologyItem item)
			: base(
				string.Format(CultureInfo.CurrentCulture, Resources.NegativeCostsNotSupported, item.Id))
		{
			// For a Node, item.Id is the unsigned Id, so the stop-feature sign never reaches the
			// exception. A null item throws while the message is formatted. The resource text may
			// use only placeholder {0}; any higher index makes string.Format throw FormatException
			// here.
			id = item.Id;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="NegativeCostsNotSupportedException"/> class
		/// with serialized data.
		/// </summary>
		/// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object 
		/// data about the exception being thrown.</param>
		/// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about the source or destination.</param>
		protected NegativeCostsNotSupportedException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

        /// <summary>
        /// Returns the Id of the item with negative costs
        /// </summary>
        public long Id
        {
            get
            {
                return id;
            }
        }
	}

	/// <summary>
	/// The exception that is thrown when an item with connections is passed where tracing is not supported.
	/// </summary>
	[Serializable]
	public class ConnectionsNotSupportedException : IndustryModelException
	{
        private long id;

		/// <summary>
		/// Initializes a new instance of the <see cref="ConnectionsNotSupportedException"/> class.
		/// </summary>
		/// <param name="item">The item with connections.</param>
		public ConnectionsNotSupportedException([NotNull] ITopologyItem item)
			: base(
				string.Format(CultureInfo.CurrentCulture, Resources.ConnectionsNotSupported, item.Id))
		{
			// Same pattern as NegativeCostsNotSupportedException: the id is formatted with the
			// current culture and also kept for Id.
			id = item.Id;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ConnectionsNotSupportedException"/> class
		/// with serialized data.
		/// </summary>
		/// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
		/// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about the source or destination.</param>
		protected ConnectionsNotSupportedException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

        /// <summary>
        /// Returns the Id of the item with connections
        /// </summary>
        public long Id
        {
            get
            {
                return id;
            }
        }
	}
}
