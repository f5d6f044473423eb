/*
 * Exception type with a parameterless constructor plus the protected serialization constructor
 * used when a serialized instance is read back.
 */
using System;
using System.Runtime.Serialization;

namespace b
{
	[Serializable]
	internal class OpenMPWithMultipleAppdomainsException : Exception
	{
		protected OpenMPWithMultipleAppdomainsException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		public OpenMPWithMultipleAppdomainsException()
		{
		}
	}
}
