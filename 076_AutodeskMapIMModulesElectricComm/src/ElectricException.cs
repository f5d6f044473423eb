/*
 * Defines the exceptions the electric module throws, as a tree rooted at the abstract
 * ElectricException, which extends the platform's IndustryModelException and fixes AbortAction as
 * the response for every descendant. Below it sit category bases for cross sections, segments,
 * templates, snappoints, position numbers, ducts, conductors, feature groups, template instances
 * and devices. Leaf types, mostly sealed, name specific failures, so callers can catch a whole
 * category or a single case. Many leaves build their message from Resources strings, formatting
 * feature captions, FIDs or IDs into them. TemplateInUseException stands apart: it extends the
 * metadata cancellation exception and composes its own message text.
 */
using System;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Electric.Common
{
	/// <summary>
	/// Abstract root of the module's exception tree, so it cannot be thrown directly and code
	/// raises one of the derived types. Its constructors are protected and only forward the
	/// message, inner exception or serialized state to IndustryModelException.
	/// </summary>
	[Serializable]
	public abstract class ElectricException : IndustryModelException
	{
		/// <summary>
		/// Every type derived from ElectricException inherits AbortAction as its fixed response,
		/// because no subclass here overrides it. The nullable return type would let an override
		/// report no fixed response, but this class always sets one.
		/// </summary>
		protected override Response? FixedResponse => Response.AbortAction;

		/// <summary>
		/// Deserialization constructor: the runtime calls it through reflection when it rebuilds
		/// the exception from SerializationInfo, so it must keep this exact signature, and derived
		/// classes chain to it. In this tree, non-sealed classes declare it protected so their
		/// subclasses can chain, and sealed classes declare it private.
		/// </summary>
		protected ElectricException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}
		protected ElectricException(string message) : base(message)
		{
		}

		protected ElectricException(string message, System.Exception innerException) : base(message, innerException)
		{
		}
	}

	[Serializable]
	public sealed class ModelNotFoundException: ElectricException
	{
		/// <summary>
		/// ID of the model that was not found. It is assigned once in the constructor and read
		/// through ModelID.
		/// </summary>
		private readonly long modelID;

		public long ModelID => modelID;

		private ModelNotFoundException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{		}

		public ModelNotFoundException(string message, long modelID): base(message)
		{
			this.modelID = modelID;
		}

		/// <summary>
		/// Message-only overload that delegates with -1, so ModelID reads -1 when the caller had no
		/// ID to report. For example, new ModelNotFoundException(msg).ModelID is -1.
		/// </summary>
		public ModelNotFoundException(string message) : this(message, -1)
		{
		}
	}


	[Serializable]
	public sealed class FeatureRulesNotFoundException: ElectricException
	{
		private FeatureRulesNotFoundException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

		/// <summary>
		/// The default message comes from the resource exception_FeatureRuleNotFound. The string
		/// overload below lets a caller supply specific text instead.
		/// </summary>
		public FeatureRulesNotFoundException() : base(Resources.exception_FeatureRuleNotFound)
		{
		}

		public FeatureRulesNotFoundException(string message) :base (message)
		{
		}
	}

	[Serializable]
	public class InvalidDataModelException : ElectricException
	{
		protected InvalidDataModelException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

		/// <summary>
		/// Reports a missing feature class, passing its name to the resource format as argument
		/// {0}.
		/// </summary>
		public InvalidDataModelException(string missingFClassName) :
			base(String.Format(Resources.exception_InvalidDM_FClassMissing, missingFClassName))
		{
		}

		/// <summary>
		/// The argument order differs from the parameter order: missingAttributeName is format
		/// argument {0} and fClassName is {1}. For example, ("Pole", "Height") formats with
		/// {0}=Height and {1}=Pole.
		/// </summary>
		public InvalidDataModelException(string fClassName, string missingAttributeName) :
			base(String.Format(Resources.exception_InvalidDM_AttributeMissing, missingAttributeName, fClassName))
		{
		}
	}

	/// <summary>
	/// Catching this type also catches LinesAreParallelElectricException,
	/// LinesAreNotStrightElectricException and NoInteractionException, which derive from it. It has
	/// only a message overload, with no inner exception.
	/// </summary>
	[Serializable]
	public class InvalidOperationElectricException : ElectricException
	{
		protected InvalidOperationElectricException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}
		public InvalidOperationElectricException(string message) : base(message)
		{
		}
	}

	[Serializable]
	public sealed class LinesAreParallelElectricException: InvalidOperationElectricException
	{
		private LinesAreParallelElectricException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}
		/// <summary>
		/// Both line-geometry exceptions take no arguments, so their text is fixed by the resources
		/// exception_LinesAreParallel and exception_SupportsOnlyStraits.
		/// </summary>
		public LinesAreParallelElectricException() : base(Resources.exception_LinesAreParallel)
		{
		}
	}

	[Serializable]
	public sealed class LinesAreNotStrightElectricException : InvalidOperationElectricException
	{
		private LinesAreNotStrightElectricException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}
		public LinesAreNotStrightElectricException() : base(Resources.exception_SupportsOnlyStraits)
		{
		}
	}

	[Serializable]
	public class NoInteractionException : InvalidOperationElectricException
	{
		protected NoInteractionException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}
		public NoInteractionException(string message) : base(message)
		{
		}
	}

	[Serializable]
	public sealed class FeatureClassNotFoundException : ElectricException
	{
		private FeatureClassNotFoundException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

		/// <summary>
		/// The argument is used as the message exactly as given, with no resource format around it.
		/// </summary>
		public FeatureClassNotFoundException(string name) : base(name)
		{
		}
	}

	[Serializable]
	public sealed class ElectricToolsNotFoundException : ElectricException
	{
		private ElectricToolsNotFoundException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

		public ElectricToolsNotFoundException() : base(Resources.exception_ElectricToolsNotFound)
		{
		}
	}

	[Serializable]
	public sealed class InvalidFeatureGeometryException : ElectricException
	{
		private InvalidFeatureGeometryException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

		/// <summary>
		/// The message is the resource format with the feature class caption as {0} and the FID as
		/// {1}. Both values are read before the base constructor runs, so a null feature or null
		/// FeatureClass throws NullReferenceException during construction instead of producing this
		/// exception.
		/// </summary>
		public InvalidFeatureGeometryException(Data.Feature feature) :
			base(string.Format(Resources.exception_InvalidFeature01Geometry, feature.FeatureClass.Caption, feature.FID))
		{
		}
	}

	/// <summary>
	/// Category base for cross-section failures. Besides a plain message, it accepts an inner
	/// exception to chain the underlying cause, while the two sealed not-found types below pass
	/// only a message.
	/// </summary>
	[Serializable]
	public class CrossSectionException : ElectricException
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="CrossSectionException"/> class.
        /// </summary>
        /// <param name="info">SerializationInfo object</param>
        /// <param name="context">StreamingContext object</param>
		protected CrossSectionException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="CrossSectionException"/> class.
        /// </summary>
        /// <param name="message">Message</param>
		public CrossSectionException(string message) : base(message)
		{
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="CrossSectionException"/> class.
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="innerException">Exception</param>
		public CrossSectionException(string message, System.Exception innerException) : base(message, innerException)
		{
		}
	}

	[Serializable]
	public sealed class CrossSectionNotFoundException : CrossSectionException
	{
		private CrossSectionNotFoundException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

		public CrossSectionNotFoundException(string message) : base(message)
		{
		}
	}

	[Serializable]
	public sealed class CrossSectionDuctNotFoundException : CrossSectionException
	{
		private CrossSectionDuctNotFoundException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

		public CrossSectionDuctNotFoundException(string message) : base(message)
		{
		}
	}

	/// <summary>
	/// Category base for segment failures. Its message-plus-inner-exception overload keeps the
	/// cause chained, but the derived types below use message-only constructors.
	/// </summary>
	[Serializable]
	public class SegmentException : ElectricException
	{
		protected SegmentException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

		public SegmentException(string message) : base(message)
		{
		}

		public SegmentException(string message, System.Exception innerException) : base(message, innerException)
		{
		}
	}

	[Serializable]
	public sealed class SegmentNotConsecutiveException : SegmentException
	{
		private SegmentNotConsecutiveException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

		/// <summary>
		/// SegmentNotConsecutiveException, DuctNotConsecutiveException and
		/// ConductorsNotConsecutiveException all use the resource
		/// exception_LineStringIsNotConsecutiv. Their messages therefore match, and only the type
		/// tells which kind of line was affected.
		/// </summary>
		public SegmentNotConsecutiveException() : base(Resources.exception_LineStringIsNotConsecutiv)
		{
		}
	}

	[Serializable]
	public sealed class SegmentHasNoGeometryException : SegmentException
	{
		private SegmentHasNoGeometryException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

		public SegmentHasNoGeometryException() : base(Resources.exception_SegmentHasNoGeometry)
		{
		}
	}

	[Serializable]
	public class InvalidSegmentFidException : SegmentException
	{
		protected InvalidSegmentFidException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

		public InvalidSegmentFidException(string message) : base(message)
		{
		}
	}

	[Serializable]
	public class SegmentNotSplitException : SegmentException
	{
		protected SegmentNotSplitException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

		public SegmentNotSplitException(string message) : base(message)
		{
		}

		/// <summary>
		/// The parameterless overload falls back to the resource text, and the string overload
		/// above replaces it.
		/// </summary>
		public SegmentNotSplitException() : base(Resources.exception_SegmentNotSplitException)
		{
		}
	}

	[Serializable]
	public class SegmentNoTemplateException : SegmentException
	{
		protected SegmentNoTemplateException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

		public SegmentNoTemplateException(string message) : base(message)
		{
		}

		/// <summary>
		/// Formats segment.FID into the resource as {0}. A null segment throws
		/// NullReferenceException while the base arguments are evaluated.
		/// </summary>
		public SegmentNoTemplateException(API.ISegment segment) : base(string.Format(Resources.exception_Segment0NoTemplate, segment.FID))
		{
		}
	}

	/// <summary>
	/// Category base for template problems. TemplateInUseException is not in this branch, so
	/// catching TemplateException does not catch it.
	/// </summary>
	[Serializable]
	public class TemplateException : ElectricException
	{
		protected TemplateException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}
		public TemplateException(string message) : base(message)
		{
		}
	}

	[Serializable]
	public class TemplateDoesNotMatchException : TemplateException
	{
		protected TemplateDoesNotMatchException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}
		public TemplateDoesNotMatchException(string message) : base(message)
		{
		}
	}

	/// <summary>
	/// Raised when a template is in use and cannot be deleted. It extends the
	/// metadata-operation-canceled exception instead of ElectricException, so it does not inherit
	/// the AbortAction fixed response, and it reports its own Message rather than the text passed
	/// to the base.
	/// </summary>
	[Serializable]
	public sealed class TemplateInUseException : Data.MetaData.MetaDataOperationCanceledException
	{
		/// <summary>
		/// Holds the text returned by Message. The base receives string.Empty, so the readable text
		/// lives only in this field, which the constructors assign.
		/// </summary>
		private readonly string message;

		public TemplateInUseException(Data.Doc.Templates.Template template) : base(string.Empty)
		{
			// The text is built by string interpolation from the template's Name and ID rather
			// than from Resources. A null template throws NullReferenceException here.
			message = $"The Template \"{template.Name}\" ({template.ID}) is in use and cannot be deleted.";

			Template = template;
		}

		public TemplateInUseException(Data.Doc.Templates.Template template, System.Collections.Generic.List<Data.FeatureClass> featureClasses)
			: this(template)
		{
			// Runs after this(template), so message already holds the single-template sentence and
			// Template is already set.
			FeatureClasses = featureClasses;

			// Reading Message here returns the text set by the chained constructor, which becomes
			// the first line of the combined message.
			System.Text.StringBuilder builder = new System.Text.StringBuilder(Message).AppendLine();
			builder.AppendLine(Resources.exception_FeatureClassEsWithReferenceToTheTemplate);
			foreach (var fc in featureClasses)
			{
				// Each feature class is written as Caption (Name) followed by ", ". For example,
				// Pole/POLE and Cable/CABLE give "Pole (POLE), Cable (CABLE), " before trimming.
				builder.AppendFormat("{0} ({1})", fc.Caption, fc.Name).Append(", ");
			}
			// TrimEnd drops the comma and space the loop leaves after the last entry, giving "...
			// Pole (POLE), Cable (CABLE)". With an empty list the builder ends with the resource
			// line's line break, which TrimEnd does not remove.
			message = builder.ToString().TrimEnd(',', ' ');
		}

		private TemplateInUseException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{ }
		/// <summary>
		/// Overrides Exception.Message so that the composed text is reported instead of the empty
		/// string given to the base.
		/// </summary>
		public override string Message => message;

		/// <summary>
		/// Template and FeatureClasses are assigned only in the constructors. FeatureClasses stays
		/// null when the one-argument constructor is used.
		/// </summary>
		public Data.Doc.Templates.Template Template { get; private set; }

		public System.Collections.Generic.List<Data.FeatureClass> FeatureClasses { get; private set; }
	}

	[Serializable]
	public sealed class TemplateMetaTablesNotFoundException : TemplateException
	{
		private TemplateMetaTablesNotFoundException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}
		public TemplateMetaTablesNotFoundException(string message) : base(message)
		{
		}
	}

	[Serializable]
	public sealed class TemplateNotFoundException : TemplateException
	{
		private TemplateNotFoundException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{		}

		public TemplateNotFoundException(string message) : base(message)
		{
		}

		/// <summary>
		/// The message formats the missing template id as {0}, the feature class caption as {1} and
		/// the feature FID as {2}. A null feature fails while these arguments are being built.
		/// </summary>
		public TemplateNotFoundException(long id, Data.Feature feature) : base(string.Format(Resources.exception_Template0AssociateTo12NotFound, id, feature.FeatureClass.Caption, feature.FID))
		{
		}
	}

	[Serializable]
	public sealed class NoTemplateAssociatedException : TemplateException
	{
		private NoTemplateAssociatedException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

		public NoTemplateAssociatedException() : base(Resources.exception_ThereAreNoTemplateAssociated)
		{
		}

		public NoTemplateAssociatedException(string message) : base(message)
		{
		}
	}
	/// <summary>
	/// Feature does not belong to any of the instance templates
	/// </summary>
	[Serializable]
	public sealed class FeatureNotPartOfTemplateException : TemplateException
	{
		private FeatureNotPartOfTemplateException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

		/// <summary>
		/// Only the feature's FID goes into the message, as {0}.
		/// </summary>
		public FeatureNotPartOfTemplateException(Data.Feature feature) : base(string.Format(Resources.exception_Feature0IsNotPartOfATemplate, feature.FID))
		{
		}
	}

	[Serializable]
	public sealed class TemplateNotDefinedException : TemplateException
	{
		private TemplateNotDefinedException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

		public TemplateNotDefinedException(string message) : base(message)
		{
		}
	}

	[Serializable]
	public sealed class InvalidTemplateFeatureException : TemplateException
	{
		private InvalidTemplateFeatureException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

		/// <summary>
		/// The format arguments follow parameter order: attribute is {0}, featureClass is {1} and
		/// templateFid is {2}.
		/// </summary>
		public InvalidTemplateFeatureException(string attribute, string featureClass, long templateFid) : 
            base(string.Format(Resources.exception_InvalidTemplateFeature_AttrMissing, attribute, featureClass, templateFid))
		{
		}
	}

	/// <summary>
    /// This exception arises when doing CrossSectioning over a duct not associated with the associated DuctTemplate
    /// </summary>
	[Serializable]
	public sealed class InvalidCrossSectionTemplateException : TemplateException
    {
		private InvalidCrossSectionTemplateException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

        public InvalidCrossSectionTemplateException(string message) : base(message)
        {
        }
    }

	/// <summary>
	/// This exception arises when doing CrossSectioning over a duct not associated with the associated DuctTemplate
	/// </summary>
	[Serializable]
	public sealed class InvalidDuctTemplateException : TemplateException
	{
		private InvalidDuctTemplateException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

		public InvalidDuctTemplateException(string message) : base(message)
		{
		}
	}
	/// <summary>
	/// Declared ahead of its base SnappointException, which has no effect because C# resolves types
	/// regardless of order within a namespace. It offers three overloads: the resource default
	/// text, a caller's message, or a caption and FID formatted into a second resource.
	/// </summary>
	[Serializable]
    public sealed class NoUnassignedSnappointsAvailableException : SnappointException
    {
        private NoUnassignedSnappointsAvailableException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        public NoUnassignedSnappointsAvailableException() : base(Resources.exception_ThereAreNoUnassignedSnappointsAvailable)
        {
        }

        public NoUnassignedSnappointsAvailableException(string message) : base(message)
        {
        }

		/// <summary>
		/// caption becomes {0} and fid becomes {1} in exception_NoSnappointAvailableOn01.
		/// </summary>
		public NoUnassignedSnappointsAvailableException(string caption, long fid) :
			base(string.Format(Resources.exception_NoSnappointAvailableOn01, caption, fid))
		{
		}
	}

    /// <summary>
    /// Represent issues with snappoints
    /// </summary>
	[Serializable]
    public class SnappointException : ElectricException
    {
        /// <summary>
        /// Category base for snappoint problems. It takes only a message, with no inner-exception
        /// overload.
        /// </summary>
        protected SnappointException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
		}
		public SnappointException(string message) : base(message)
        {
        }
    }

    /// <summary>
	/// Exception to use when it's not possible to get a required snappoint.
	/// </summary>
	[Serializable]
	public sealed class SnappointNotFoundException : SnappointException
	{
		private SnappointNotFoundException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

		public SnappointNotFoundException() : base(Resources.exception_SnappointsNotFound)
		{
		}

		public SnappointNotFoundException(string message) : base(message)
		{
		}
	}

	/// <summary>
	/// One snappoint has NULL as IsAssigned value. Exception transport this info.
	/// </summary>
	[Serializable]
	public sealed class NullIsAssignedSnappointException : SnappointException
	{
		private NullIsAssignedSnappointException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

		public NullIsAssignedSnappointException() : base(Resources.exception_NullIsAssignedAttribute)
		{
		}

		public NullIsAssignedSnappointException(string message) : base(message)
		{
		}
	}

	[Serializable]
	public sealed class NoPositionOrderException : SnappointException
	{
		private NoPositionOrderException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

		public NoPositionOrderException() : base(Resources.exception_NullIsAssignedAttribute)
		{
		}

		public NoPositionOrderException(string message) : base(message)
		{
		}
	}

	[Serializable]
	public sealed class NotUniquePositionOrderException : SnappointException
	{
		private NotUniquePositionOrderException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

		public NotUniquePositionOrderException(string message) : base(message)
		{
		}

		/// <summary>
		/// The duplicated position order value is formatted into the message as {0}.
		/// </summary>
		public NotUniquePositionOrderException(long repeatedPositionOrder) : base(string.Format(Resources.exception_NotUniquePositionOrder0, repeatedPositionOrder))
		{
		}
	}

	/// <summary>
	/// Category base for position-number errors. It is a separate branch from SnappointException
	/// even though some of its messages mention snappoints, so catching one does not catch the
	/// other.
	/// </summary>
	[Serializable]
	public class PositionNumberException : ElectricException
	{
		protected PositionNumberException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

		public PositionNumberException(string message) : base(message)
		{
		}
	}

	[Serializable]
	public sealed class NoPositionNumberException : PositionNumberException
	{
		private NoPositionNumberException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

		public NoPositionNumberException(string message) : base(message)
		{
		}
		/// <summary>
		/// Reports a single snappoint by its FID, as {0}.
		/// </summary>
		public NoPositionNumberException(long snappointFID) : base(string.Format(Resources.exception_ThereAreNoPositionNumberAssigned, snappointFID))
		{
		}
		/// <summary>
		/// This two-argument form puts the snappoint's template feature ID in {0} and the template
		/// feature ID in {1}, using a different resource from the one-argument form.
		/// </summary>
		public NoPositionNumberException(long snappointTemplateFeatureID, long templateFeatureID) : base(string.Format(Resources.exception_ThereAreNoPositionNumberAssignedToTheSnapPointOfTheTemplate, snappointTemplateFeatureID, templateFeatureID))
		{
		}
	}

	[Serializable]
	public sealed class
	NotUniquePositionNumberException : PositionNumberException
	{
		private NotUniquePositionNumberException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

		public NotUniquePositionNumberException(string message) : base(message)
		{
		}

		/// <summary>
		/// The repeated position number fills {0}.
		/// </summary>
		public NotUniquePositionNumberException(long repeatedPositionNumber) : base(string.Format(Resources.exception_NotUniquePositionNumber, repeatedPositionNumber))
		{
		}
	}

	/// <summary>
	/// Category base for ducts. DuctMoveException, DuctNotSplitException and
	/// DuctNotConsecutiveException derive from it.
	/// </summary>
	[Serializable]
	public class DuctException : ElectricException
	{
		protected DuctException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

		public DuctException(string message) : base(message)
		{
		}
	}

	[Serializable]
	public sealed class DuctMoveException : DuctException
	{
		private DuctMoveException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

		public DuctMoveException(string message) : base(message)
		{
		}
	}

	[Serializable]
	public class DuctNotSplitException : DuctException
	{
		protected DuctNotSplitException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

		public DuctNotSplitException(string message) : base(message)
		{
		}

		/// <summary>
		/// The parameterless overload uses the resource exception_DuctNotSplitException, and the
		/// string overload replaces that text.
		/// </summary>
		public DuctNotSplitException() : base(Resources.exception_DuctNotSplitException)
		{
		}
	}

	[Serializable]
	public sealed class DuctNotConsecutiveException : DuctException
	{
		private DuctNotConsecutiveException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

		public DuctNotConsecutiveException() : base(Resources.exception_LineStringIsNotConsecutiv)
		{
		}
	}

	/// <summary>
	/// Represent issues with conductor geometry
	/// </summary>
	[Serializable]
	public class ConductorException : ElectricException
	{
		/// <summary>
		/// Category base for conductor errors. The move, already-in-segment and not-consecutive
		/// cases derive from it.
		/// </summary>
		protected ConductorException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

		public ConductorException(string message) : base(message)
		{
		}
	}

	[Serializable]
	public sealed class ConductorMoveException : ConductorException
	{
		private ConductorMoveException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

		public ConductorMoveException(string message) : base(message)
		{
		}
	}

	[Serializable]
	public sealed class ConductorAlreadyInSegmentException : ConductorException
	{
		private ConductorAlreadyInSegmentException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

		public ConductorAlreadyInSegmentException(string message) : base(message)
		{
		}
	}

	/// <summary>
	/// Represent an exception on conductor due to conductor was not a consecutive
	/// feature in a planar graph.
	/// </summary>
	[Serializable]
	public sealed class ConductorsNotConsecutiveException : ConductorException
	{
		private ConductorsNotConsecutiveException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

		public ConductorsNotConsecutiveException() : base(Resources.exception_LineStringIsNotConsecutiv)
		{
		}
	}

	/// <summary>
	/// Feature Group exception
	/// </summary>
	[Serializable]
	public class FeatureGroupException : ElectricException
	{
		/// <summary>
		/// Category base for feature groups. Only FeatureGroupNotFoundException derives from it
		/// here.
		/// </summary>
		protected FeatureGroupException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

		public FeatureGroupException(string message) : base(message)
		{
		}
	}

	/// <summary>
	/// Exception to use when it's not possible to get a required FeatureGroup.
	/// </summary>
	[Serializable]
	public sealed class FeatureGroupNotFoundException : FeatureGroupException
	{
		private FeatureGroupNotFoundException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

		public FeatureGroupNotFoundException(string message) : base(message)
		{
		}

		public FeatureGroupNotFoundException() : base(Resources.exception_FeatureGroupNotFound)
		{
		}
	}

	/// <summary>
	/// Template Instance exception
	/// </summary>
	[Serializable]
	public class TemplateInstanceException : ElectricException
	{
		/// <summary>
		/// Category base for template instances. It is separate from TemplateException, so catching
		/// one does not catch the other.
		/// </summary>
		protected TemplateInstanceException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

		public TemplateInstanceException(string message) : base(message)
		{
		}
	}

	/// <summary>
	/// Exception to use when it's not possible to get a required TemplateInstance.
	/// </summary>
	[Serializable]
	public sealed class TemplateInstanceNotFoundException : TemplateInstanceException
	{
		private TemplateInstanceNotFoundException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

		public TemplateInstanceNotFoundException(string message) : base(message)
		{
		}

		public TemplateInstanceNotFoundException() : base(Resources.exception_TemplateInstanceNotFound)
		{
		}
	}

    /// <summary>
    /// Device exception
    /// </summary>
    [Serializable]
    public class DeviceException : ElectricException
    {
        /// <summary>
        /// Category base for device errors. Only MultipleDevicesFoundException derives from it
        /// here.
        /// </summary>
        protected DeviceException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        public DeviceException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Unlike most of its siblings, it has no default-message overload, so the caller supplies all
    /// the text.
    /// </summary>
    public sealed class MultipleDevicesFoundException : DeviceException
    {
        private MultipleDevicesFoundException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        public MultipleDevicesFoundException(string message) : base(message)
        {
        }
    }
}
