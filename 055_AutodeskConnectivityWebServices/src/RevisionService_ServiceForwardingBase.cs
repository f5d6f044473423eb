/*
 * Wraps an IRevisionServiceWebService behind IRevisionService. Each public virtual member calls a
 * protected underscore twin, and the twin calls the same-named method on the inherited ForwardTo
 * with the arguments in unchanged order. The definition calls carry three sequence ids and a
 * separator character, while the sequence calls carry a name, labels and a start index.
 * AddRevisionDefinitionAndSequence_ takes both sets of arguments in one call. No state is kept
 * here, and results and exceptions come straight from the wrapped service.
 */
using System;

namespace Autodesk.Connectivity.WebServices
{
	public abstract class RevisionService_ServiceForwardingBase : ServiceForwardingBase<IRevisionServiceWebService>, IRevisionService
	{
		protected RevisionService_ServiceForwardingBase(IRevisionServiceWebService forwardTo) : base(forwardTo)
		{
		}

		/// <summary>
		/// The separator character and the primary, secondary and tertiary sequence ids are
		/// forwarded in that order; UpdateRevisionDefinition_ calls the same character delimiter
		/// but passes it in the matching slot.
		/// </summary>
		protected RevDef AddRevisionDefinition_(String name, String descr, Char separator, Int64 primarySeqId, Int64 secondarySeqId, Int64 tertiarySeqId, String[] comments)
		{
			return ForwardTo.AddRevisionDefinition(name, descr, separator, primarySeqId, secondarySeqId, tertiarySeqId, comments);
		}

		/// <summary>
		/// Takes the arguments of a definition and of a sequence together: labels and startIndex
		/// are passed just as AddRevisionSequence_ passes them, and the result is a single
		/// RevDefInfo.
		/// </summary>
		protected RevDefInfo AddRevisionDefinitionAndSequence_(String defName, String defDescription, Char delimiter, String seqName, String[] labels, Int32 startIndex)
		{
			return ForwardTo.AddRevisionDefinitionAndSequence(defName, defDescription, delimiter, seqName, labels, startIndex);
		}

		protected RevSeq AddRevisionSequence_(String name, String[] labels, Int32 startIndex)
		{
			return ForwardTo.AddRevisionSequence(name, labels, startIndex);
		}

		/// <summary>
		/// Removes one definition by id, whereas sequences are deleted in arrays;
		/// GetRevisionDefinitionDeleteRestrictionsById_ takes the same single id and can be called
		/// beforehand.
		/// </summary>
		protected void DeleteRevisionDefinition_(Int64 revDefId)
		{
			ForwardTo.DeleteRevisionDefinition(revDefId);
		}

		protected void DeleteRevisionSequences_(Int64[] revSeqIds)
		{
			ForwardTo.DeleteRevisionSequences(revSeqIds);
		}

		protected RevDefInfo GetAllRevisionDefinitionInfo_()
		{
			return ForwardTo.GetAllRevisionDefinitionInfo();
		}

		/// <summary>
		/// The masterIds and revDefIds arrays are forwarded together unchanged; any pairing between
		/// them is up to the service.
		/// </summary>
		protected StringArray[] GetNextRevisionNumbersByMasterIds_(Int64[] masterIds, Int64[] revDefIds)
		{
			return ForwardTo.GetNextRevisionNumbersByMasterIds(masterIds, revDefIds);
		}

		protected BhvDelRestric[] GetRevisionDefinitionDeleteRestrictionsById_(Int64 revDefId)
		{
			return ForwardTo.GetRevisionDefinitionDeleteRestrictionsById(revDefId);
		}

		protected Int64[] GetRevisionDefinitionIdsByMasterIds_(Int64[] masterIds)
		{
			return ForwardTo.GetRevisionDefinitionIdsByMasterIds(masterIds);
		}

		/// <summary>
		/// Returns one RevDefInfo for the whole id array rather than one per id, exactly as the
		/// service builds it.
		/// </summary>
		protected RevDefInfo GetRevisionDefinitionInfoByIds_(Int64[] revDefIds)
		{
			return ForwardTo.GetRevisionDefinitionInfoByIds(revDefIds);
		}

		/// <summary>
		/// Has the same arguments as AddRevisionDefinition_ plus the id of the definition to
		/// change, all forwarded in order.
		/// </summary>
		protected RevDef UpdateRevisionDefinition_(Int64 revDefId, String name, String descr, Char delimiter, Int64 primarySeqId, Int64 secondarySeqId, Int64 tertiarySeqId, String[] comments)
		{
			return ForwardTo.UpdateRevisionDefinition(revDefId, name, descr, delimiter, primarySeqId, secondarySeqId, tertiarySeqId, comments);
		}

		protected RevSeq UpdateRevisionSequence_(Int64 revSeqenceId, String name, String[] labels, Int32 startIndex)
		{
			return ForwardTo.UpdateRevisionSequence(revSeqenceId, name, labels, startIndex);
		}

		/// <summary>
		/// The interface members start here; each virtual method only calls its underscore twin, so
		/// an override must call that twin to keep reaching the service.
		/// </summary>
		public virtual RevDef AddRevisionDefinition(String name, String descr, Char separator, Int64 primarySeqId, Int64 secondarySeqId, Int64 tertiarySeqId, String[] comments)
		{
			return this.AddRevisionDefinition_(name, descr, separator, primarySeqId, secondarySeqId, tertiarySeqId, comments);
		}

		public virtual RevDefInfo AddRevisionDefinitionAndSequence(String defName, String defDescription, Char delimiter, String seqName, String[] labels, Int32 startIndex)
		{
			return this.AddRevisionDefinitionAndSequence_(defName, defDescription, delimiter, seqName, labels, startIndex);
		}

		public virtual RevSeq AddRevisionSequence(String name, String[] labels, Int32 startIndex)
		{
			return this.AddRevisionSequence_(name, labels, startIndex);
		}

		public virtual void DeleteRevisionDefinition(Int64 revDefId)
		{
			this.DeleteRevisionDefinition_(revDefId);
		}

		public virtual void DeleteRevisionSequences(Int64[] revSeqIds)
		{
			this.DeleteRevisionSequences_(revSeqIds);
		}

		public virtual RevDefInfo GetAllRevisionDefinitionInfo()
		{
			return this.GetAllRevisionDefinitionInfo_();
		}

		public virtual StringArray[] GetNextRevisionNumbersByMasterIds(Int64[] masterIds, Int64[] revDefIds)
		{
			return this.GetNextRevisionNumbersByMasterIds_(masterIds, revDefIds);
		}

		public virtual BhvDelRestric[] GetRevisionDefinitionDeleteRestrictionsById(Int64 revDefId)
		{
			return this.GetRevisionDefinitionDeleteRestrictionsById_(revDefId);
		}

		public virtual Int64[] GetRevisionDefinitionIdsByMasterIds(Int64[] masterIds)
		{
			return this.GetRevisionDefinitionIdsByMasterIds_(masterIds);
		}

		public virtual RevDefInfo GetRevisionDefinitionInfoByIds(Int64[] revDefIds)
		{
			return this.GetRevisionDefinitionInfoByIds_(revDefIds);
		}

		public virtual RevDef UpdateRevisionDefinition(Int64 revDefId, String name, String descr, Char delimiter, Int64 primarySeqId, Int64 secondarySeqId, Int64 tertiarySeqId, String[] comments)
		{
			return this.UpdateRevisionDefinition_(revDefId, name, descr, delimiter, primarySeqId, secondarySeqId, tertiarySeqId, comments);
		}

		/// <summary>
		/// Overriding this still needs UpdateRevisionSequence_ to send the change to the wrapped
		/// service.
		/// </summary>
		public virtual RevSeq UpdateRevisionSequence(Int64 revSeqenceId, String name, String[] labels, Int32 startIndex)
		{
			return this.UpdateRevisionSequence_(revSeqenceId, name, labels, startIndex);
		}
	}
}
