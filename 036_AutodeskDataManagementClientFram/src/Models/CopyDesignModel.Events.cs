/*
 * Keeps the copy-design model's bookkeeping for definitions and references, and turns recorded
 * changes into outgoing events. Adding existing or copied definitions runs one shared path: each
 * definition is marked DDM-only or not, its change events are hooked up, and an "added" entry is
 * queued rather than fired. Changes build up in an EventArgsData and are later flushed by
 * FirePendingEvents. A reset replaces every other notification; otherwise the name-changed,
 * destination-folder-changed and combined references-and-definitions events fire in that order.
 * Ids come from incrementing counters, and two property definitions are looked up on first use and
 * cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Internal.ExtensionMethods;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;

namespace Autodesk.DataManagement.Client.Framework.Vault.Models
{
	public sealed partial class CopyDesignModel
	{
		/// <summary>
		/// Public static array of nine characters; being a shared array, its contents can be
		/// changed by any code that can see it.
		/// </summary>
		public static char[] IllegalChars = {'\"', '/', '?', '<', '>', '\\', ':', '*', '|'};

		/// <summary>
		/// Maps each reference to its child definition and joins the lists returned for each child
		/// into one list. An empty input gives an empty list. If two references share a child, that
		/// child is processed twice.
		/// </summary>
		private List<CopyDesignReference> RemoveChildDefinitionsFromUnreferencedExistingDefinitionsIfNecessaryAndReturnNewReferencesRecursively(
            IEnumerable<CopyDesignReference> references)
        {
            return references
                .Select(r => r.Child)
                .SelectMany(RemoveDefinitionFromUnreferencedExistingDefinitionsIfNecessaryAndReturnNewReferencesRecursively)
                .ToList();
        }

		/// <summary>
		/// Stores the new definitions keyed by each definition's Entity, then runs the shared add
		/// path. The sequence is enumerated again in OnAddDefinitions, so callers should pass a
		/// materialized collection rather than a lazy query.
		/// </summary>
		private void AddExistingDefinitions(IEnumerable<CopyDesignEntityDefinition> newDefinitions)
		{
			m_entityToExistingDefinitions.AddRange(newDefinitions, (CopyDesignEntityDefinition d) => d.Entity);

			OnAddDefinitions(newDefinitions);
		}

		private void AddCopiedDefinition(CopyDesignEntityDefinition copiedDefinition)
		{
			m_copiedDefinitions.Add(copiedDefinition);

			// Wraps the single definition in a one-item sequence so copied definitions go through
			// the same add path as existing ones.
			OnAddDefinitions(copiedDefinition.ToSingleItemEnumerable());
		}

		private void OnAddDefinitions(IEnumerable<CopyDesignEntityDefinition> newDefinitions)
		{
			// The key is true when the definition has no references with a child definition
			// outside drawing design mode. For example, a definition reached only through drawing
			// references lands under true. A missing key in the lookup yields an empty sequence,
			// so either group may be empty.
			var groups = newDefinitions.ToLookup(d => !GetReferencesWithChildDefinition_ForMode(
													  d,
													  drawingDesignMode: false).Any());

			IEnumerable<CopyDesignEntityDefinition> definitionsForDDM_Only = groups[true];
			// Both groups are set explicitly, so every new definition gets a DDM-only status, true
			// or false.
			SetDefinitionsDDMOnlyStatus(definitionsForDDM_Only, true);

			IEnumerable<CopyDesignEntityDefinition> definitionsForNonDDM_Only = groups[false];
			SetDefinitionsDDMOnlyStatus(definitionsForNonDDM_Only, false);

			// Subscribing happens before the added event is queued, so a later IsAutoCopied or
			// RequiresEdit change is recorded as a modification.
			SubscribeToModifyingDefinitionEvents(newDefinitions);

			PendingEvent_DefinitionsAdded(newDefinitions);
		}

		private void SubscribeToModifyingDefinitionEvents(
			IEnumerable<CopyDesignEntityDefinition> definitions)
		{
			foreach (CopyDesignEntityDefinition definition in definitions)
			{
				SubscribeToModifyingDefinitionEvents(definition);
			}
		}

		private void SubscribeToModifyingDefinitionEvents(
			CopyDesignEntityDefinition definition)
		{
			// Both events share one handler; UnsubscribeToModifyingDefinitionEvents must remove
			// that same method, or the model keeps receiving events from the definition.
			definition.IsAutoCopiedChanged +=
				definition_IsAutoCopiedOrRequiresEditChanged;
			definition.RequiresEditChanged +=
				definition_IsAutoCopiedOrRequiresEditChanged;
		}

		private void UnsubscribeToModifyingDefinitionEvents(
			CopyDesignEntityDefinition definition)
		{
			definition.IsAutoCopiedChanged -=
				definition_IsAutoCopiedOrRequiresEditChanged;
			definition.RequiresEditChanged -=
				definition_IsAutoCopiedOrRequiresEditChanged;
		}

		private void definition_IsAutoCopiedOrRequiresEditChanged(
			object sender, CopyDesignEntityDefinition.DefinitionModifiedEventArgs e)
		{
			// The definition is taken from the event args, not from sender, and is only queued
			// here; handlers see it when pending events are flushed.
			CopyDesignEntityDefinition definition = e.Definition;
			PendingEvent_DefinitionModified(definition);
		}

		private void AssertDefinitionsAreReferenced(
			IEnumerable<CopyDesignEntityDefinition> definitions, string methodName)
		{
			var bob = string.Format(
				"Calling {0} with a definition that is not currently referenced",
				methodName);
		}

		private void AssertReferencesAreReferenced(
			IEnumerable<CopyDesignReference> references, string methodName)
		{
			var bob = string.Format(
				"Calling {0} with a reference that is not currently referenced", methodName);
		}

		/// <summary>
		/// Post-increment returns the current counter and then advances it, so ids are handed out
		/// in sequence from the counter's starting value. In the default unchecked context the
		/// counter wraps to zero after uint.MaxValue.
		/// </summary>
		private uint GenerateReferenceId()
		{
			return m_nextReferenceId++;
		}

		private uint GenerateDefinitionId()
		{
			return m_nextDefinitionId++;
		}

		private CopyDesignEntityDefinition CreateDefinition(
			IEntity entity, CopyDesignEntityDefinition.IDefinitionInfo definitionInfo)
		{
			// The id is drawn before construction, so a constructor that throws still uses up that
			// id.
			uint id = GenerateDefinitionId();
			return new CopyDesignEntityDefinition(this, id, entity, definitionInfo);
		}

		private CopyDesignReference CreateReference(
			IEntityRelationship entityRelationship, CopyDesignReference.IReferenceInfo referenceInfo, 
			CopyDesignEntityDefinition parent, CopyDesignEntityDefinition child)
		{
			// The reference id is generated while the constructor arguments are evaluated, one id
			// per created reference.
			return new CopyDesignReference(GenerateReferenceId(), entityRelationship, referenceInfo, parent, child);
		}

		private PropertyDefinition GetHasModelStateProperty()
		{
			// Caches the lookup result. If the lookup returns null, nothing is cached and the
			// lookup runs again on the next call.
			if (m_propertyDefinitionHasModelState == null)
			{
				m_propertyDefinitionHasModelState =
					m_connection.PropertyManager.GetPropertyDefinitionBySystemName(
						"HasModelState");
			}

			return m_propertyDefinitionHasModelState;
		}

		private PropertyDefinition GetIsTrueModelStateProperty()
		{
			// Same lazy caching as GetHasModelStateProperty, stored in m_proeprtyIsTrueModelState.
			if (m_proeprtyIsTrueModelState == null)
			{
				m_proeprtyIsTrueModelState =
					m_connection.PropertyManager.GetPropertyDefinitionBySystemName(
						"IsTrueModelState");
			}

			return m_proeprtyIsTrueModelState;
		}

		/// <summary>
		/// These factories return disposable scopers meant for using blocks; the scoper's work is
		/// tied to its construction and disposal.
		/// </summary>
		private IDisposable ModifyingActionScoper_()
		{
			return new ModifyingActionScoper(this);
		}

		private IDisposable BeginEndEventsScoper_(string copyToFolder = null)
		{
			return new BeginEndEventsScoper(this, copyToFolder);
		}

		private IDisposable TrackCopyParentsAutomaticallyScoper_()
		{
			return new TrackCopyParentsAutomaticallyScoper(this, null);
		}

		private void FirePendingEvents(EventArgsData pendingEventArgsData)
		{
			// A reset short-circuits the flush: only Reset fires, and name, folder and reference
			// or definition changes gathered in the same batch produce no events.
			if (pendingEventArgsData.Reset)
			{
				FireResetEvent();
				return;
			}

			FireDefinitionsNameChangedEvent(pendingEventArgsData.DefinitionsNameChanged);
			FireDefinitionsDestinationFolderChangedEvent(
				pendingEventArgsData.DefinitionsDestinationFolderChanged);
			FireReferencesAndDefinitionsChanged(pendingEventArgsData);
		}

		private void FireReferencesAndDefinitionsChanged(EventArgsData pendingEventArgsData)
		{
			// Copying the delegate to a local keeps the null check and the call on the same
			// instance. Returning early also skips all the Calculate work when nobody is
			// subscribed.
			EventHandler<ReferencesAndDefinitionChangesEventArgs> referencesAndDefinitionsChanged = ReferencesAndDefinitionsChanged;
			if (referencesAndDefinitionsChanged == null)
			{
				return;
			}

			// Each calculated set is materialized once, so the Any checks and the Contains filters
			// below all work on the same snapshot.
			var referencesAdded = pendingEventArgsData.CalculateReferencesAddedForCurrentMode().ToList();
			var referencesRemoved = pendingEventArgsData.CalculateReferencesRemovedForCurrentMode().ToList();
			var modifiedReferences = pendingEventArgsData.CalculateReferencesModifiedForCurrentMode().ToList();
			var definitionsAdded = pendingEventArgsData.CalculateDefinitionsAddedForCurrentMode().ToList();
			var definitionsRemoved = pendingEventArgsData.CalculateDefinitionsRemovedForCurrentMode().ToList();
			var definitionModified = pendingEventArgsData.CalculateDefinitionsModifiedForCurrentMode().ToList();

			//Only fire the event if there are actual changes
			if (!referencesAdded.Any() && !referencesRemoved.Any() && !modifiedReferences.Any() && !definitionsAdded.Any() && !definitionsRemoved.Any() && !definitionModified.Any())
			{
				return;
			}

			//Filter out the modified references that have also been added or removed
			modifiedReferences = modifiedReferences.Where(mr => !referencesAdded.Contains(mr.Reference) && !referencesRemoved.Contains(mr.Reference)).ToList();
			//Filter out the modified definitions that have also been added or removed
			definitionModified = definitionModified.Where(md => !definitionsAdded.Contains(md) && !definitionsRemoved.Contains(md)).ToList();

			// For example, a definition both added and modified in one batch is reported only in
			// definitionsAdded, and a reference both removed and modified only in
			// referencesRemoved.
			ReferencesAndDefinitionChangesEventArgs args =
				new ReferencesAndDefinitionChangesEventArgs(
					referencesAdded, referencesRemoved, modifiedReferences, 
					definitionsAdded, definitionsRemoved, definitionModified);

			referencesAndDefinitionsChanged(this, args);
		}

		private void FireDefinitionsNameChangedEvent(
			IEnumerable<CopyDesignEntityDefinition> definitionsNameChanged)
		{
			// An empty set fires nothing, even when handlers are attached.
			if (!definitionsNameChanged.Any())
				return;

			var definitionsNameChangedHandler = DefinitionsNameChanged;
			if (definitionsNameChangedHandler == null)
				return;

			CopyDesignDefinitionsEventArgs eventArgs =
				new CopyDesignDefinitionsEventArgs(definitionsNameChanged);
			definitionsNameChangedHandler(this, eventArgs);
		}

		private void FireDefinitionsDestinationFolderChangedEvent(
			IEnumerable<CopyDesignEntityDefinition> definitionsDestinationFolderChanged)
		{
			if (!definitionsDestinationFolderChanged.Any())
				return;

			// Despite its name, this local holds the DefinitionsDestinationFolderChanged handler.
			var definitionsNameChangedHandler = DefinitionsDestinationFolderChanged;
			if (definitionsNameChangedHandler == null)
				return;

			CopyDesignDefinitionsEventArgs eventArgs =
				new CopyDesignDefinitionsEventArgs(definitionsDestinationFolderChanged);
			definitionsNameChangedHandler(this, eventArgs);
		}

		private void FireResetEvent()
		{
			var resetHandler = Reset;
			if (resetHandler == null)
				return;

			resetHandler(this, EventArgs.Empty);
		}

		/// <summary>
		/// BeginEvents and EndEvents follow the same copy, check and invoke pattern as Reset, with
		/// empty event args.
		/// </summary>
		private void FireBeginEvents()
		{
			var resetHandler = BeginEvents;
			if (resetHandler == null)
				return;

			resetHandler(this, EventArgs.Empty);
		}

		private void FireEndEvents()
		{
			var resetHandler = EndEvents;
			if (resetHandler == null)
				return;

			resetHandler(this, EventArgs.Empty);
		}

		[System.Diagnostics.Conditional("DEBUG")]
		private void DebugPrintEvent(string eventName, string eventDetails)
		{
		}

		private string DebugString(IEnumerable<ReferencesAndDefinitionChangesEventArgs.ModifiedReference> modifiedReferences)
		{
			// The list overloads join per-item strings with Environment.NewLine; an empty sequence
			// gives an empty string.
			return string.Join(Environment.NewLine,
				modifiedReferences.Select(mr => DebugString(mr)));
		}

		private string DebugString(ReferencesAndDefinitionChangesEventArgs.ModifiedReference modifiedReference)
		{
			string referenceString = DebugString(modifiedReference.Reference);
			string previousChildString = DebugString(modifiedReference.PreviousChildDefinition);
			string newChildHasEquivalentReferencestString = modifiedReference.NewChildDefinitionHasEquivalentReferencesToPreviousChild.ToString();

			return string.Format(
				"Modified Reference: [{0}], Previous Child: [{1}], New Child Has Equivalent References: [{2}]",
				referenceString, previousChildString, newChildHasEquivalentReferencestString);
		}

		private string DebugString(IEnumerable<CopyDesignEntityDefinition> definitions)
		{
			return string.Join(Environment.NewLine,
				definitions.Select(d => DebugString(d)));
		}

		private string DebugString(CopyDesignEntityDefinition definition)
		{
			return string.Format("Id: {0}, Name: {1}", definition.Id, definition.Name);
		}

		private string DebugString(IEnumerable<CopyDesignReference> references)
		{
			return string.Join(Environment.NewLine,
				references.Select(r => DebugString(r)));
		}

		private string DebugString(CopyDesignReference reference)
		{
			// A reference without a parent definition is shown as "Root".
			string parentString = reference.Parent != null
				? DebugString(reference.Parent)
				: "Root";
			string childString = DebugString(reference.Child);
			return string.Format("Id: {0}, Parent Defininition: [{1}], Child Definition: [{2}]",
				reference.ReferenceId, parentString, childString);
		}

		private string DebugString(ReferencesAndDefinitionChangesEventArgs args)
		{
			// Each section appears only when its collection is non-empty and ends with "\n".
			// Sections are joined in the order references added, modified and removed, then
			// definitions added and removed. If every collection is empty, the result is an empty
			// string.
			string referencesAdded = args.ReferencesAdded.Any()
				? string.Format("References Added:\n{0}\n", DebugString(args.ReferencesAdded))
				: string.Empty;
			string referencesModified = args.ReferencesModified.Any()
				? string.Format("References Modified:\n{0}\n",
					DebugString(args.ReferencesModified))
				: string.Empty;
			string referencesRemoved = args.ReferencesRemoved.Any()
				? string.Format("References Removed:\n{0}\n",
					DebugString(args.ReferencesRemoved))
				: string.Empty;
			string definitionsAdded = args.DefinitionsAdded.Any()
				? string.Format("Definitions Added:\n{0}\n",
					DebugString(args.DefinitionsAdded))
				: string.Empty;
			string definitionsRemoved = args.DefinitionsRemoved.Any()
				? string.Format("Definitions Removed:\n{0}\n",
					DebugString(args.DefinitionsRemoved))
				: string.Empty;

			return referencesAdded + referencesModified + referencesRemoved + definitionsAdded + definitionsRemoved;
		}

		private sealed partial class EventArgsData
		{
			/// <summary>
			/// Each set holds one kind of change gathered between flushes; being a HashSet, a
			/// definition or reference recorded twice counts once.
			/// </summary>
			private readonly HashSet<CopyDesignEntityDefinition> m_definitionsAdded =
				new HashSet<CopyDesignEntityDefinition>();

			private readonly HashSet<CopyDesignEntityDefinition> m_definitionsRemoved =
				new HashSet<CopyDesignEntityDefinition>();

			private readonly HashSet<CopyDesignEntityDefinition> m_definitionsAddedToDDMOnly =
				new HashSet<CopyDesignEntityDefinition>();

			private readonly HashSet<CopyDesignEntityDefinition>
				m_definitionsRemovedFromDDMOnly =
					new HashSet<CopyDesignEntityDefinition>();

			private readonly HashSet<CopyDesignEntityDefinition> m_definitionsModified =
				new HashSet<CopyDesignEntityDefinition>();

			private readonly HashSet<CopyDesignEntityDefinition> m_definitionsNameChanged =
				new HashSet<CopyDesignEntityDefinition>();

			private readonly HashSet<CopyDesignEntityDefinition>
				m_definitionsDestinationFolderChanged =
					new HashSet<CopyDesignEntityDefinition>();

			private readonly HashSet<CopyDesignReference> m_referencesAdded =
				new HashSet<CopyDesignReference>();

			private readonly HashSet<CopyDesignReference> m_referencesRemoved =
				new HashSet<CopyDesignReference>();

			private readonly HashSet<CopyDesignReference> m_referencesAddedToDDMOnly =
				new HashSet<CopyDesignReference>();

			private readonly HashSet<CopyDesignReference> m_referencesRemovedFromDDMOnly =
				new HashSet<CopyDesignReference>();

			/// <summary>
			/// Holds at most one modified-reference entry per reference id.
			/// </summary>
			private readonly Dictionary<uint, ReferencesAndDefinitionChangesEventArgs.ModifiedReference>
				m_referenceIdToModifiedReference =
					new Dictionary<uint, ReferencesAndDefinitionChangesEventArgs.ModifiedReference>();
			private readonly CopyDesignModel m_model;
			private bool m_reset;

			public EventArgsData(CopyDesignModel model)
			{
				m_model = model;
			}

			/// <summary>
			/// These properties return the live sets rather than copies, so callers add to and
			/// remove from the pending data directly.
			/// </summary>
			public HashSet<CopyDesignEntityDefinition> DefinitionsAdded
			{
				get { return m_definitionsAdded; }
			}

			public HashSet<CopyDesignEntityDefinition> DefinitionsRemoved
			{
				get { return m_definitionsRemoved; }
			}
		}
	}
}
