using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Utilities.Common;

namespace Autodesk.Takeoff.Common
{
	public abstract class AUndoableCommand : ACommand
	{
		private bool mbIsChatter;
		private bool mbIsDirtying;
		private bool mbIsUndoKiller;
		private ITakeoffSelectionSet mSelectionSet;
		private ITakeoffEventManager mEventManager;
		private Dictionary<eEntityCommandData, object> mParams;

		#region Constructors

		/// <summary>
		/// A null takeoffInstance throws here. The selection set and event manager are captured
		/// once, so later changes on TakeoffCore are not seen.
		/// </summary>
		protected AUndoableCommand(ITakeoffInstance takeoffInstance, bool isChatter, bool isDirtying, bool isUndoKiller) : base(takeoffInstance)
		{
			mbIsChatter = isChatter;
			mbIsDirtying = isDirtying;
			mbIsUndoKiller = isUndoKiller;
			mSelectionSet = mTakeoffInstance.TakeoffCore.SelectionSet;
			mEventManager = mTakeoffInstance.TakeoffCore.TakeoffEventManager;
		}

		/// <summary>
		/// Constructor of the AUndoableCommand
		/// </summary>
		/// <param name="takeoffInstance"></param>
		/// <param name="isChatter">An indicator whether the command should be stopped if "Stop Chatter" button is pressed</param>
		/// <param name="isDirtying">Determines if the command should call setProjectDirty() on all its entities after undo/redo for entities to be repainted</param>
		protected AUndoableCommand(ITakeoffInstance takeoffInstance, bool isChatter, bool isDirtying)
			: this(takeoffInstance, isChatter, isDirtying, false) { }

		protected AUndoableCommand(ITakeoffInstance takeoffInstance, bool isChatter)
			: this(takeoffInstance, isChatter, false) { }

		protected AUndoableCommand(ITakeoffInstance takeoffInstance)
			: this(takeoffInstance, false) { }

		/// <summary>
		/// Leaves the instance, selection set and event manager null, and all flags false.
		/// </summary>
		protected AUndoableCommand()
		{
		}

		#endregion // Constructors

		protected ITakeoffEntityProcessor EntityProcessor
		{
			get
			{
				// Looked up on every call. Returns null when there is no instance or no active
				// project.
				if (TakeoffInstance != null && TakeoffInstance.ActiveProject != null)
				{
					return TakeoffInstance.ActiveProject.EntityProcessor;
				}
				else
				{
					return null;
				}
			}
		}

		protected ITakeoffEventManager TakeoffEventManager
		{
			get
			{
				return mEventManager;
			}
		}

		protected ITakeoffSelectionSet SelectionSet
		{
			get
			{
				return mSelectionSet;
			}
		}

		#region Parameter_Related_Functions
		
		// A very simple read/write params support container.
		public void AddParam(eEntityCommandData eParamName, object Objvalue)
		{
			// The dictionary is created on first use; GetParam copes with it still being null.
			if (mParams == null)
                mParams = new Dictionary<eEntityCommandData, object>(); 

			// A repeated name overwrites, so the last value wins.
			if (mParams.ContainsKey(eParamName))
			{
				mParams[eParamName] = Objvalue;
			}
			else
			{
				mParams.Add(eParamName, Objvalue);
			}
		}

		// return null if the ParamName not exist in list.
		// otherwise, returns parametr's value.
		public object GetParam(eEntityCommandData eParamName)
		{
			object value;
			// Null means either a missing name or a stored null; callers cannot tell which.
			if (mParams != null && mParams.TryGetValue(eParamName, out value))
				return value;
			else
				return null;
		}


		#endregion

		#region Properties
		public bool isChatter
		{
			get { return mbIsChatter; }
			set { mbIsChatter = value; }
		}

		public bool isDirtying
		{
			get { return mbIsDirtying; }
			set { mbIsDirtying = value; }
		}

		public bool isUndoKiller
		{
			get { return mbIsUndoKiller; }
			set { mbIsUndoKiller = value; }
		}

		public virtual bool isDesignReviewCommand
		{
			//return if this command is to be used in a design review
			//by default this is false
			get { return false; }
		}
		#endregion // Properties
		#region Methods

		public virtual void Undo()
		{
			// Do Nothing
		}

		/// <summary>
		/// Reruns the parameterless path through Execute. Values set by AddParam are never cleared,
		/// so they remain readable on redo.
		/// </summary>
		public virtual void Redo()
		{
			Execute();
		}

		#endregion // Methods
	}
}
