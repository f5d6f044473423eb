using System;
using System.Collections.Generic;
using System.Diagnostics;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Properties;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Data
{
	/// <summary>
	/// Represents a workflow.
	/// </summary>
	[DebuggerDisplay("{Name}, Priority: {Priority}")]
	[Field(Workflow.ATTR_ID, typeof(long), HasIndex= true, IndexIsUnique = true, IsReadOnly = true)]
	[Field(Workflow.ATTR_CAPTION, typeof(string))]
	[Field(Workflow.ATTR_IS_SYSTEM, typeof(bool))]
	[Field(Workflow.ATTR_NAME, typeof(string), HasIndex = true, IndexIsUnique = true, IndexNormalizer = typeof(InvariantCultureUppercaseNormalizer))]
	[Field(Workflow.ATTR_PARENT_ID, typeof(long))]
	[Field(Workflow.ATTR_PICTURE, typeof(string))]
	[Field(Workflow.ATTR_PRIORITY, typeof(long))]
	[Field(Workflow.ATTR_SCRIPTCODE, typeof(string))]
	[Field(Workflow.ATTR_TARGET, typeof(string))]
	public class Workflow : MetaDataEntry
	{
		internal const string ATTR_ID = "ID";
		internal const string ATTR_CAPTION = "CAPTION";
		internal const string ATTR_IS_SYSTEM = "IS_SYSTEM";
		internal const string ATTR_NAME = "NAME";
		internal const string ATTR_PARENT_ID = "PARENT_ID";
		internal const string ATTR_PICTURE = "PICTURE";
		internal const string ATTR_PRIORITY = "PRIORITY";
		internal const string ATTR_SCRIPTCODE = "SCRIPTCODE";
		internal const string ATTR_TARGET = "TARGET";
		internal const string cSequenceName = "tb_workflow_s";

		private const string cTargetClient = "C";
		private const string cTargetWeb = "W";
		private const string cTargetAll = "A";

		private readonly TBConnection _tbConnection;

		internal Workflow([NotNull]TBConnection connection)
		{
			if (connection == null)
				throw new ArgumentNullException("connection");
			_tbConnection = connection;
		}

		/// <summary>
		/// Constructor of <see cref="Workflow"/>.
		/// </summary>
		/// <param name="connection">A database connection.</param>
		/// <param name="name">The unique name of the workflow.</param>
		/// <param name="caption">The caption of the workflow.</param>
		/// <param name="parentId">ID of the parent workflow (0 if there is no parent workflow).</param>
		/// <param name="picture">The picture of the workflow, if any.</param>
		/// <param name="priority">The priority number of the workflow.</param>
		/// <param name="scriptCode">The script, which defines the workflow steps.</param>
		public Workflow([NotNull]TBConnection connection, [NotNull]string name, [NotNull]string caption, long parentId, [CanBeNull]string picture, long priority, [CanBeNull]string scriptCode)
			: this(connection, name, caption, parentId, picture, priority, scriptCode, false)
		{
		}

		/// <summary>
		/// Constructor of <see cref="Workflow"/>.
		/// </summary>
		/// <param name="connection">A database connection.</param>
		/// <param name="name">The unique name of the workflow.</param>
		/// <param name="caption">The caption of the workflow.</param>
		/// <param name="parentId">ID of the parent workflow (0 if there is no parent workflow).</param>
		/// <param name="picture">The picture of the workflow, if any.</param>
		/// <param name="priority">The priority number of the workflow.</param>
		/// <param name="scriptCode">The script, which defines the workflow steps.</param>
		/// <param name="isSystem">A value indicating whether the workflow ist system dependant.</param>
		public Workflow([NotNull]TBConnection connection, [NotNull]string name, [NotNull]string caption, long parentId, [CanBeNull]string picture, long priority, [CanBeNull]string scriptCode, bool isSystem)
			: this(connection, name, caption, parentId, picture, priority, scriptCode, isSystem, ExecutionTarget.Client)
		{
		}

		/// <summary>
		/// Constructor of <see cref="Workflow"/>.
		/// </summary>
		/// <param name="connection">A database connection.</param>
		/// <param name="name">The unique name of the workflow.</param>
		/// <param name="caption">The caption of the workflow.</param>
		/// <param name="parentId">ID of the parent workflow (0 if there is no parent workflow).</param>
		/// <param name="picture">The picture of the workflow, if any.</param>
		/// <param name="priority">The priority number of the workflow.</param>
		/// <param name="scriptCode">The script, which defines the workflow steps.</param>
		/// <param name="isSystem">A value indicating whether the workflow ist system dependant.</param>
		/// <param name="target">The target application on which the workflow should be executed.</param>
		public Workflow([NotNull]TBConnection connection, [NotNull]string name, [NotNull]string caption, long parentId, [CanBeNull]string picture, long priority, [CanBeNull]string scriptCode, bool isSystem, ExecutionTarget target)
			: this(connection)
		{
			// Empty strings are rejected here with ArgumentNullException, the same as nulls.
			// Whitespace-only values are rejected later by the property setters after trimming.
			if (string.IsNullOrEmpty(name))
				throw new ArgumentNullException("name");
			if (string.IsNullOrEmpty(caption))
				throw new ArgumentNullException("caption");
			// Casts of undefined integers to ExecutionTarget are rejected before any field is
			// written.
			if (!Enum.IsDefined(typeof(ExecutionTarget), target))
				throw new ArgumentOutOfRangeException("target", target, Resources.ExceptionTextInvalidEnumValue);

			Name = name;
			Caption = caption;
			ParentWorkflowID = parentId;
			Picture = picture;
			Priority = priority;
			ScriptCode = scriptCode;
			IsSystem = isSystem;
			Target = target;
		}

		/// <summary>
		/// The ID property returns the value which identifies this entry in a unique way. This
		/// value must not be used for user output - use Caption for this.
		/// </summary>
		public long ID
		{
			// -1 is returned while the ID column is empty.
			get { return this.GetValueType(ATTR_ID, -1L); }
		}

		/// <summary>
		/// The internal name of the node and it's child nodes.
		/// </summary>
		[NotNull]
		[AttributeValidationRule("TB_WORKFLOW", "NAME")]
		public string Name
		{
			get
			{
				return this.GetObject<string>(ATTR_NAME);
			}
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				// Names are stored trimmed. Uniqueness is indexed through an invariant upper-case
				// normalizer, so names differing only in case collide.
				value = value.Trim();
				if (value.Length == 0)
					throw new ArgumentNullException("value");
				this[ATTR_NAME] = value;
			}
		}

		/// <summary>
		/// The name of the node and it's child nodes which should be displayed to the user.
		/// </summary>
		[NotNull]
		[AttributeValidationRule("TB_WORKFLOW", "CAPTION")]
		public string Caption
		{
			get
			{
				return this.GetObject(ATTR_CAPTION, String.Empty);
			}
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				value = value.Trim();
				if (value.Length == 0)
					throw new ArgumentNullException("value");
				this[ATTR_CAPTION] = value;
			}
		}

		/// <summary>
		/// Gets or sets the parent workflow as a <see cref="Workflow"/> instance.
		/// This may be <see langword="null"/> if there is no parent.
		/// </summary>
		[CanBeNull]
		public Workflow ParentWorkflow
		{
			get
			{
				var id = ParentWorkflowID;
				// The getter tests for -1, but the ParentWorkflowID getter defaults to 0 and its
				// setter clamps negatives to 0. A root workflow therefore reaches the ID lookup
				// with 0 and yields whatever that lookup returns.
				if(id == -1)
				{
					return null;
				}
				return _tbConnection.Workflows[id];
			}
			set
			{
				if (value == null)
				{
					// Clearing the parent stores 0, which is the "no parent" value documented for
					// ParentWorkflowID.
					ParentWorkflowID = 0;
				}
				else
				{
					ParentWorkflowID = value.ID;
				}
			}
		}

		/// <summary>
		/// Gets or sets the ID of parent workflow (or <c>0</c> if workflow has no parent).
		/// </summary>
		[AttributeValidationRule("TB_WORKFLOW", "PARENT_ID")]
		public long ParentWorkflowID
		{
			get
			{
				return this.GetValueType(ATTR_PARENT_ID, 0L);
			}
			set
			{
				// Negative IDs are clamped to 0, the root marker, so -1 is never stored.
				if (value < 0)
					this[ATTR_PARENT_ID] = 0;
				else
					this[ATTR_PARENT_ID] = value;
			}
		}

		/// <summary>
		/// The picture (optional).
		/// </summary>
		[NotNull]
		[AttributeValidationRule("TB_WORKFLOW", "PICTURE")]
		public string Picture
		{
			get
			{
				return this.GetObject(ATTR_PICTURE, String.Empty);
			}
			set
			{
				this[ATTR_PICTURE] = value;
			}
		}

		/// <summary>
		/// The priority.
		/// </summary>
		[AttributeValidationRule("TB_WORKFLOW", "PRIORITY")]
		public long Priority
		{
			get
			{
				return this.GetValueType(ATTR_PRIORITY, -1L);
			}
			set
			{
				// A negative priority clears the column, so the getter then reports -1. Values
				// above 9999999999 are capped at that ceiling.
				if (value < 0)
					this[ATTR_PRIORITY] = null;
				else if (value > 9999999999)
					this[ATTR_PRIORITY] = 9999999999;
				else
					this[ATTR_PRIORITY] = value;
			}
		}

		/// <summary>
		/// The script code.
		/// </summary>
		[NotNull]
		[AttributeValidationRule("TB_WORKFLOW", "SCRIPTCODE")]
		public string ScriptCode
		{
			get
			{
				return this.GetObject(ATTR_SCRIPTCODE, String.Empty);
			}
			set
			{
				this[ATTR_SCRIPTCODE] = value;
			}
		}

		/// <summary>
		/// Indicates if this workflow is a system workflow.
		/// </summary>
		[AttributeValidationRule("TB_WORKFLOW", "IS_SYSTEM")]
		public bool IsSystem
		{
			get { return this.GetValueType(ATTR_IS_SYSTEM, false); }
			set { this[ATTR_IS_SYSTEM] = value; }
		}

		/// <summary>
		/// A list of all child workflows of this entry.
		/// </summary>
		[NotNull]
		public IList<Workflow> ChildWorkflows
		{
			get
			{
				IList<Workflow> childs = new List<Workflow>();

				// The children are found with a full scan of the connection's workflow list on
				// each access, so the cost grows linearly with the number of workflows.
				long id = ID;

				foreach (Workflow wf in _tbConnection.Workflows)
				{
					if (wf.ParentWorkflowID == id)
					{
						childs.Add(wf);
					}
				}
				return childs;
			}
		}

		/// <summary>
		/// Returns all sibling <see cref="Workflow"/>s of this <see cref="Workflow"/>.
		/// </summary>
		[NotNull]
		public IList<Workflow> SiblingWorkflows
		{
			get
			{
				IList<Workflow> ret = new List<Workflow>();
				var id = ID;
				// Root workflows share parent 0, so every other root counts as a sibling of a
				// root. The workflow itself is excluded by comparing IDs.
				var parentId = ParentWorkflowID;

				foreach (Workflow workflow in _tbConnection.Workflows)
				{
					if (workflow.ParentWorkflowID == parentId && workflow.ID != id)
					{
						ret.Add(workflow);
					}
				}

				return ret;
			}
		}

		/// <summary>
		/// The target application on which the workflow should be executed.
		/// </summary>
		[AttributeValidationRule("TB_WORKFLOW", "TARGET")]
		public ExecutionTarget Target
		{
			get
			{
				string target = this.GetObject(ATTR_TARGET, String.Empty);
				// The stored codes are matched case-insensitively. An empty, unknown or missing
				// code falls back to Client.
				if (0 == (String.Compare(target, cTargetAll, StringComparison.InvariantCultureIgnoreCase)))
				{
					return ExecutionTarget.All;
				}
				else if (0 == (String.Compare(target, cTargetWeb, StringComparison.InvariantCultureIgnoreCase)))
				{
					return ExecutionTarget.Web;
				}
				else
				{
					return ExecutionTarget.Client;
				}
			}
			set
			{
				if (!Enum.IsDefined(typeof(ExecutionTarget), value))
					throw new ArgumentOutOfRangeException("value");

				// The enum is stored as the one-letter code A, W or C, which the getter maps back.
				if (value == ExecutionTarget.All)
				{
					this[ATTR_TARGET] = cTargetAll;
				}
				else if (value == ExecutionTarget.Web)
				{
					this[ATTR_TARGET] = cTargetWeb;
				}
				else
				{
					this[ATTR_TARGET] = cTargetClient;
				}
			}
		}

		/// <summary>
		/// Defines whether the workflow should be executed within the Topobase Client, Web or both.
		/// </summary>
		public enum ExecutionTarget
		{
			/// <summary>
			/// The workflow is only executable within the Topobase Client.
			/// </summary>
			Client,
			/// <summary>
			/// The workflow is only executable within Topobase Web.
			/// </summary>
			Web,
			/// <summary>
			/// The workflow is executable within the Topobase Client as well as within Topobase Web.
			/// </summary>
			All,
			/// <summary>
			/// The workflow is executed by a web service.
			/// </summary>
			WebService,
		}
	}

	/// <summary>
	/// Access to the list of Workflows.
	/// </summary>
	public class WorkflowList : MetaDataList<Workflow>
	{
		internal const string TABLE_NAME = "TB_WORKFLOW";
		private Table _table;
		private readonly TBConnection _tbConnection;

		internal WorkflowList([NotNull]TBConnection connection)
			: base(()=>new Workflow(connection))
		{
			if (connection == null)
				throw new ArgumentNullException("connection");
			_tbConnection = connection;
		}

		/// <summary>
		/// Get a workflow with the given ID.
		/// </summary>
		/// <returns>The requested <see cref="Workflow"/> object or <see langword="null"/> if the ID cannot be found.</returns>
		[CanBeNull]
		public Workflow this[long id]
		{
			get
			{
				// On a miss, TryGetWithIndex is relied on to leave the out value null, which is
				// then returned as "not found".
				TryGetWithIndex(Workflow.ATTR_ID, id, out Workflow workflow);
				return workflow;
			}
		}

		/// <summary>
		/// Returns a workflow for the specified index.
		/// </summary>
		/// <returns>The requested <see cref="Workflow"/> object or <see langword="null"/> if the specified index is out of range.</returns>
		[CanBeNull]
		public Workflow this[int index]
		{
			get
			{
				TryGetItemByIndex(index, out var Workflow);
				return Workflow;
			}
		}

		/// <summary>
		/// Returns the workflow with the specified workflow name.
		/// </summary>
		/// <returns>The requested <see cref="Workflow"/> object or <see langword="null"/> if the ID cannot be found.</returns>
		[CanBeNull]
		public Workflow this[[NotNull]string workflowName]
		{
			get
			{
				// Lookup uses the unique NAME index, so matching follows that index's upper-case
				// normalizer and is case-insensitive.
				TryGetWithIndex(Workflow.ATTR_NAME, workflowName, out Workflow workflow);
				return workflow;
			}
		}

		/// <summary>
		/// Creates a new <see cref="Workflow"/> instance with the default parent ID 0.
		/// </summary>
		/// <param name="name">The unique name of the workflow.</param>
		/// <param name="caption">The caption which should be visible to the user.</param>
		/// <param name="picture">The path to an icon (optional).</param>
		/// <param name="priority">The priority.</param>
		/// <param name="scriptCode">The script code.</param>
		/// <exception cref="ArgumentNullException"><paramref name="name"/> or
		/// <paramref name="caption"/> is <see langword="null"/>.</exception>
		[CanBeNull]
		public Workflow Add([NotNull]string name, [NotNull]string caption, [CanBeNull]string picture, long priority, [CanBeNull]string scriptCode)
		{
			return Add(name, caption, 0, picture, priority, scriptCode);
		}

		/// <summary>
		/// Creates a new <see cref="Workflow"/> instance.
		/// </summary>
		/// <param name="name">The unique name of the workflow.</param>
		/// <param name="caption">The caption which should be visible to the user.</param>
		/// <param name="parentId">The unique ID of the parent workflow.</param>
		/// <param name="picture">The path to an icon (optional).</param>
		/// <param name="priority">The priority.</param>
		/// <param name="scriptCode">The script code.</param>
		/// <exception cref="ArgumentNullException"><paramref name="name"/> or
		/// <paramref name="caption"/> is <see langword="null"/>.</exception>
		[CanBeNull]
		public Workflow Add([NotNull]string name, [NotNull]string caption,long parentId, [CanBeNull]string picture, long priority, [CanBeNull]string scriptCode)
		{

			return Add(name, caption, parentId, picture, priority, scriptCode, false);
		}

		/// <summary>
		/// Creates a new <see cref="Workflow"/> instance.
		/// </summary>
		/// <param name="name">The unique name of the workflow.</param>
		/// <param name="caption">The caption which should be visible to the user.</param>
		/// <param name="parentId">The unique ID of the parent workflow.</param>
		/// <param name="picture">The path to an icon (optional).</param>
		/// <param name="priority">The priority.</param>
		/// <param name="scriptCode">The script code.</param>
		/// <param name="isSystem">System workflow.</param>
		/// <exception cref="ArgumentNullException"><paramref name="name"/> or
		/// <paramref name="caption"/> is <see langword="null"/>.</exception>
		[CanBeNull]
		public Workflow Add([NotNull]string name, [NotNull]string caption, long parentId, [CanBeNull]string picture, long priority, [CanBeNull]string scriptCode, bool isSystem)
		{
			return Add(name, caption, parentId, picture, priority, scriptCode, isSystem, Workflow.ExecutionTarget.Client);
		}

		/// <summary>
		/// Creates a new <see cref="Workflow"/> instance.
		/// </summary>
		/// <param name="name">The unique name of the workflow.</param>
		/// <param name="caption">The caption which should be visible to the user.</param>
		/// <param name="parentId">The unique ID of the parent workflow.</param>
		/// <param name="picture">The path to an icon (optional).</param>
		/// <param name="priority">The priority.</param>
		/// <param name="scriptCode">The script code.</param>
		/// <param name="isSystem">System workflow.</param>
		/// <param name="target">The target application on which the workflow should be executed.</param>
		/// <exception cref="ArgumentNullException"><paramref name="name"/> or
		/// <paramref name="caption"/> is <see langword="null"/>.</exception>
		[CanBeNull]
		public Workflow Add([NotNull]string name, [NotNull]string caption, long parentId, [CanBeNull]string picture, long priority, [CanBeNull]string scriptCode, bool isSystem, Workflow.ExecutionTarget target)
		{

			Workflow wf = new Workflow(_tbConnection, name, caption, parentId, picture, priority, scriptCode, isSystem, target);
			// The new workflow is returned even if the base Add did not accept it.
			Add(wf);
			return wf;
		}

		/// <summary>
		/// Removes the <see cref="Workflow"/> from this list.
		/// </summary>
		/// <param name="aWorkflow">The <see cref="Workflow"/> to remove.</param>
		/// <param name="deleteChilds">Whether the childs of the workflow should be removed as well. Use <see langword="false"/>
		/// to exclude the child workflows from deletion. Note: You should take care of their consistency yourself.</param>
		/// <returns><see langword="true" /> if the <paramref name="aWorkflow"/> is successfully removed;
		/// otherwise, <see langword="false" />.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="aWorkflow"/> is <see langword="null"/>.</exception>
		public bool Remove([NotNull]Workflow aWorkflow, bool deleteChilds)
		{
			if (aWorkflow == null)
				throw new ArgumentNullException("aWorkflow");

			// Children are removed depth-first before the parent. The child list is a snapshot
			// copy, so removing items does not disturb the enumeration.
			if (deleteChilds)
			{
				foreach (Workflow wf in aWorkflow.ChildWorkflows)
				{
					Remove(wf, true);
				}
			}

			// With deleteChilds false, the children keep a PARENT_ID that points to the removed
			// workflow.
			return base.Remove(aWorkflow);
		}

		/// <summary>
		/// Checks if this list contains a specific workflow name.
		/// </summary>
		/// <param name="workflowName">The name of the Workflow we are looking for in this list.</param>
		/// <returns>True if a Workflow with <paramref name="workflowName"/> in <see cref="Workflow.Name"/>
		/// was found in this list, otherwise False.
		/// </returns>
		/// <exception cref="ArgumentNullException"><paramref name="workflowName"/> is <see langword="null"/>.</exception>
		public bool Contains([NotNull]string workflowName)
		{
			if (workflowName == null)
				throw new ArgumentNullException("workflowName");
			return this[workflowName] != null;
		}

		/// <summary>
		/// Checks if this list contains a workflow with a specific caption.
		/// </summary>
		/// <param name="workflowCaption">The caption of the Workflow we are looking for in this list.</param>
		/// <returns>True if a Workflow with <paramref name="workflowCaption"/> in <see cref="Workflow.Caption"/>
		/// was found in this list, otherwise False.
		/// </returns>
		/// <exception cref="ArgumentNullException"><paramref name="workflowCaption"/> is <see langword="null"/>.</exception>
		public bool ContainsCaption([NotNull]string workflowCaption)
		{
			return GetByCaption(workflowCaption) != null;
		}

		/// <summary>
		/// Get the workflow with the specified name from the workflow collection.
		/// </summary>
		/// <param name="workflowCaption">The caption of the Workflow we are looking for in this list.</param>
		/// <returns>The Workflow if a Workflow with <paramref name="workflowCaption"/>
		/// in <see cref="Workflow.Caption"/> was found in this list, otherwise null.
		/// </returns>
		/// <exception cref="ArgumentNullException"><paramref name="workflowCaption"/> is <see langword="null"/>.</exception>
		[CanBeNull]
		public Workflow GetByCaption([NotNull]string workflowCaption)
		{
			if (workflowCaption == null)
				throw new ArgumentNullException("workflowCaption");

			foreach (Workflow wf in this)
			{
				// Captions are matched case-insensitively, and the first match in list order wins.
				// Captions have no uniqueness rule.
				if(0 == String.Compare(wf.Caption, workflowCaption, StringComparison.InvariantCultureIgnoreCase))
				{
					return wf;
				}
			}
			return null;
		}

		/// <inheritdoc />
		[NotNull]
		protected override Table Table
		{
			get
			{
				if (_table == null)
				{
					_table = new DBTable(_tbConnection, TABLE_NAME);
				}
				return _table;
			}
		}
	}
}
