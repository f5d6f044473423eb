/*
 * Imports a parsed takeoff template tree into the active project, creating or merging groups and
 * items along with their user fields, catalog parameters, assemblies and colors. ImportTemplate is
 * the only public method. It builds a private instance, runs CollectData and the index and
 * dependency checks, then shows the item-selection, catalog-split and currency dialogs. After that
 * it finds collisions with existing entities, walks the tree through ImportItem, and finishes with
 * ResolveAssemblies, ResolveColors, the database update and the UI notifications. The instance
 * fields carry state between these steps, so the order matters; for example, ResolveAssemblies
 * needs mAddedObjects from ImportItem and mAssemblyRefs from CollectData.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Calculate;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Commands.Undoable;
using Autodesk.Takeoff.Core.Commands.Undoable.PropertyModifyCommands;
using Autodesk.Takeoff.Core.Entities;
using Autodesk.Takeoff.Core.Import;
using Autodesk.Takeoff.Core.ImportExport;
using Autodesk.Takeoff.Core.ImportExport.UI;
using Autodesk.Takeoff.Core.Properties;
using Autodesk.Takeoff.Core.Framework;
using Autodesk.Takeoff.Core.Tools.Hatch;
using Autodesk.Takeoff.Core.Utilities;
using Autodesk.Takeoff.Core.Assign;
using Autodesk.Takeoff.DataModel;
using Autodesk.Takeoff.DataModel.Values;
using Autodesk.Takeoff.Plugin;
using Autodesk.Takeoff.Plugin.UI;
using Autodesk.Takeoff.Utilities.Diagnostics;
using Autodesk.Takeoff.Utilities.UOM;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Autodesk.Takeoff.Utilities;
using System.Globalization;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities.Color;
using System.Drawing;
using System.Collections;

namespace Autodesk.Takeoff.Core.Import
	{
	/// <summary>
	/// Holds the state of one import; outside subclasses, instances come only from ImportTemplate
	/// because the constructor is protected.
	/// </summary>
	public class ImportUtilities
		{
		/// <summary>
		/// Static, so it is shared by every import; StartProgress sets it on the progress thread,
		/// ShowProgress reads it from the import thread, and EndProgress clears it.
		/// </summary>
		private static ProgressDlg mProgress;
		/// <summary>
		/// Template tree being imported; the validation methods return false while it is null.
		/// </summary>
		private TakeoffTemplateImportRoot mRoot;


		#region TemplateCollisionNodes Class
		//Template piece hierarchy
		public class TemplateCollisionNodes:IEnumerable<TemplateCollisionNodes>
			{
			/// <summary>
			/// Direct children only; enumerating a node yields these and never deeper descendants,
			/// so callers recurse themselves.
			/// </summary>
			List<TemplateCollisionNodes> mChildren;
			/// <summary>
			/// WBS and Name are read through this entity, so a node built with a null template
			/// entity throws from those getters.
			/// </summary>
			TakeoffTemplateImportEntity mTemplateEntity;
			TemplateCollisionNodes mParent;
			/// <summary>
			/// Existing project entity that the template entity collided with; ImportItem reuses or
			/// skips it depending on the merge choice.
			/// </summary>
			ITakeoffEntity mITakeoffEntity;
			public TemplateCollisionNodes Parent { get { return mParent; } set { mParent = value; } }
			public string WBS { get { return mTemplateEntity.WBS; } }
			public string Name { get { return mTemplateEntity.Name; } }
			public ITakeoffEntity ITakeoffEntity { get { return mITakeoffEntity; } set { mITakeoffEntity = value; } }
			public int ChildCount { get { return mChildren.Count; } }

			/// <summary>
			/// Each node pairs one template entity with the existing entity of the same WBS and
			/// kind; the root node pairs the template root with the project root entity.
			/// </summary>
			public TemplateCollisionNodes( TakeoffTemplateImportEntity templateEntity, TemplateCollisionNodes parent, ITakeoffEntity toe )
				{
				mChildren = new List<TemplateCollisionNodes>( );
				mTemplateEntity = templateEntity;
				mParent = parent;
				mITakeoffEntity = toe;
				}

			public void AddChild( TemplateCollisionNodes templateEntity )
				{
				mChildren.Add( templateEntity );
				}
			#region IEnumerable<TemplateCollisionNodes> Members

			public IEnumerator<TemplateCollisionNodes> GetEnumerator( )
				{
				return mChildren.GetEnumerator( );
				}

			#endregion

			#region IEnumerable Members

			IEnumerator IEnumerable.GetEnumerator( )
				{
				return mChildren.GetEnumerator( );
				}

			#endregion
			}
		#endregion

		protected TakeoffTemplateImportRoot Root { get { return mRoot; } set { mRoot = value; } }
		/// <summary>
		/// Filled by ValidateCollisions and passed to ImportItem as the first parent for collision
		/// lookups.
		/// </summary>
		TemplateCollisionNodes mCollisionsRoot;
		protected TemplateCollisionNodes CollisionsRoot { get { return mCollisionsRoot; } set { mCollisionsRoot = value; } }
		//DbID if needle
		Dictionary<string, List<string>> mAssemblyRefs;
		/// <summary>
		/// Existing items reused during a merge whose template entry lists no components, each
		/// paired with a list of its current components; ResolveAssemblies deletes those
		/// components.
		/// </summary>
		IList<KeyValuePair<ITakeoffItem, IList<ITakeoffComponent>>> mNeedlessAssembly;
		//All ids
		List<string> mIndexes;
		//Template id, imported itemtype object, takeoff object
		Dictionary<string, KeyValuePair<TakeoffTemplateImportItem, ITakeoffItem>> mAddedObjects;
		//List of new TakeoffEntities, used to update UI
		IList<ITakeoffEntity> mTopLevelNewEnities;
		protected IList<ITakeoffEntity> TopLevelNewEnities { get { return mTopLevelNewEnities; } set { mTopLevelNewEnities = value; } }
		//List of all new Takeoff entities, used to update UI
		IList<int> mCollectEntitiesID;
		protected IList<int> CollectEntitiesID { get { return mCollectEntitiesID; } set { mCollectEntitiesID = value; } }
		//List of updated entities
		IList<ITakeoffEntity> mUpdateEntities;
		protected IList<ITakeoffEntity> UpdateEntities { get { return mUpdateEntities; } set { mUpdateEntities = value; } }
		/// <summary>
		/// Currency multiplier applied to every imported unit cost; it stays 1.0 unless the
		/// currency conversion dialog is accepted.
		/// </summary>
		private double mRate = 1.0;

		protected ImportUtilities( )
			{
			}

		#region Methods
			#region Protected Methods

		/// <summary>
		/// Resets the id and assembly collections before walking from the root, so a second call
		/// starts from empty instead of seeing every id as a duplicate.
		/// </summary>
		protected void CollectData()
			{
			mIndexes = new List<string>( );
			mAssemblyRefs = new Dictionary<string, List<string>>( );
			mNeedlessAssembly = new List<KeyValuePair<ITakeoffItem, IList<ITakeoffComponent>>>( );
			CollectData( mRoot );
			}

		/// <summary>
		/// Walks the template tree depth first. It records every item Id in mIndexes and, for items
		/// that list components, stores their component keys under that Id in mAssemblyRefs. It
		/// returns false on the first Id seen twice, and a false from a child stops the whole walk
		/// at once.
		/// </summary>
		protected bool CollectData( TakeoffTemplateImportEntity ent )
			{
			if ( null == mIndexes )
				return false;
			if ( null == mAssemblyRefs )
				return false;

			// The exact-type test plus IsSubclassOf accepts the group class and anything derived
			// from it, which includes the template root.
			if ( ent.GetType( ) == typeof( TakeoffTemplateImportGroup ) || ent.GetType( ).IsSubclassOf( typeof( TakeoffTemplateImportGroup ) ) )
				{
				TakeoffTemplateImportGroup group = ent as TakeoffTemplateImportGroup;

				foreach ( TakeoffTemplateImportEntity node in group )
					{
					if ( !CollectData( node ) )
						return false;
					}
				}

			// Only subclasses qualify here, so an entity whose runtime type is exactly the base
			// item class is not indexed.
			if ( ent.GetType( ).IsSubclassOf( typeof( TakeoffTemplateImportItem ) ) )
				{
				TakeoffTemplateImportItem ti = ent as TakeoffTemplateImportItem;
				if ( mIndexes.Contains( ti.Id ) )
					return false;

				mIndexes.Add( ti.Id );

				List<KeyValuePair<string, TakeoffTemplateImportComponent>>.Enumerator components = ti.ComponentsEnumerator;
				while ( components.MoveNext( ) )
					{
					// The key is created lazily inside the loop, so an item with zero components
					// never gets an entry in mAssemblyRefs.
					if ( !mAssemblyRefs.ContainsKey( ti.Id ) )
						mAssemblyRefs.Add( ti.Id, new List<string>( ) );
					mAssemblyRefs[ ti.Id ].Add( components.Current.Key );
					}
				}

			return true;
			}

		/// <summary>
		/// Every component key must name an item Id found by CollectData; one unknown key makes
		/// ImportTemplate fail with UnrecognizedItem.
		/// </summary>
		protected bool ValidateIndexes()
			{
			if ( null == mRoot )
				return false;

			foreach ( KeyValuePair<string, List<string>> kvp in mAssemblyRefs )
				{
				foreach ( string id in kvp.Value )
					{
					if ( !mIndexes.Contains( id ) )
						return false;
					}
				}
			return true;
			}

		/// <summary>
		/// Starts a dependency chain at each item Id in turn and fails if any chain loops back. The
		/// id is removed after each test, so the list is empty again when the next one starts.
		/// </summary>
		protected bool ValidateDependencies()
			{
			if ( null == mRoot )
				return false;

			List<string> validated = new List<string>( );

			foreach ( string id in mIndexes )
				{
				validated.Add( id );
				if ( !TestDependencies( validated, id ) )
					return false;
				validated.Remove( id );
				}
			return true;
			}

		/// <summary>
		/// Depth-first cycle search in which chain holds the ids on the current path. Example: A
		/// lists B and B lists A; the chain is [A], B is added to give [A, B], then B's dependency
		/// A is found in the chain, so the result is false. An item that lists itself fails at
		/// once, and ids without components end the path.
		/// </summary>
		protected bool TestDependencies( ICollection<string> chain, string id )
			{
			if ( mAssemblyRefs.ContainsKey( id ) )
				{
				foreach ( string dependId in mAssemblyRefs[ id ] )
					{
					if ( chain.Contains( dependId ) )
						return false;

					chain.Add( dependId );
					if ( !TestDependencies( chain, dependId ) )
						return false;
					// Backtracking lets a sibling branch reach the same item again, so two items
					// sharing one dependency are not mistaken for a cycle.
					chain.Remove( dependId );
					}
				}
			return true;
			}

		/// <summary>
		/// Checks every unit string in the template against the unit system of the active project.
		/// </summary>
		protected bool ValidateUnits( ITakeoffInstance instance )
			{
			if ( null == mRoot )
				return false;

			return ValidateUnits( mRoot, instance.ActiveProject.IsMetric );
			}

		/// <summary>
		/// Recurses through groups and, for items, checks both quantity units and the dimension
		/// units of the item's kind. Count items have height, thickness and length; linear items
		/// have height and thickness; area items have thickness; volume and undefined items have no
		/// dimension units here.
		/// </summary>
		protected bool ValidateUnits( TakeoffTemplateImportEntity ent, bool metric ) {
			if ( ent.GetType( ) == typeof( TakeoffTemplateImportGroup ) || ent.GetType( ).IsSubclassOf( typeof( TakeoffTemplateImportGroup ) ) )
				{
				TakeoffTemplateImportGroup group = ent as TakeoffTemplateImportGroup;

				foreach ( TakeoffTemplateImportEntity node in group )
					{
					if ( !ValidateUnits( node, metric ) )
						return false;
					}
				}
			else if ( ent.GetType( ).IsSubclassOf( typeof( TakeoffTemplateImportItem ) ) ) {
				TakeoffTemplateImportItem ti = ent as TakeoffTemplateImportItem;
				if ( !ValidateUnit( ti.QuantityUOM1, metric ) )//quantity1
					return false;
				if ( !ValidateUnit( ti.QuantityUOM2, metric ) )//quantity2
					return false;

				TakeoffTemplateImportCountItem count = ent as TakeoffTemplateImportCountItem;
				TakeoffTemplateImportLinearItem linear = ent as TakeoffTemplateImportLinearItem;
				TakeoffTemplateImportAreaItem area = ent as TakeoffTemplateImportAreaItem;
				TakeoffTemplateImportVolumeItem volume = ent as TakeoffTemplateImportVolumeItem;

				if ( null != count )
					{
					if ( !ValidateUnit( count.HeightUOM, metric ) )	//height
						return false;
					if ( !ValidateUnit( count.ThicknessUOM, metric ) )//thickness
						return false;
					if ( !ValidateUnit( count.LengthUOM, metric ) )	//length
						return false;
					}
				else if ( null != linear )
					{
					if ( !ValidateUnit( linear.HeightUOM, metric ) )//height
						return false;
					if ( !ValidateUnit( linear.ThicknessUOM, metric ) )//thickness
						return false;
					}
				else if ( null != area )
					{
					if ( !ValidateUnit( area.ThicknessUOM, metric ) )//thickness
						return false;
					}
				else
					{
					//nothing todo
					}




				List<KeyValuePair<string, TakeoffTemplateImportComponent>>.Enumerator components = ti.ComponentsEnumerator;
				while ( components.MoveNext( ) )
					{
					ValidateUnit( components.Current.Value.Units, metric );
					}
				}

			return true;
			}

		/// <summary>
		/// Null or empty units pass. Any other string, lowercased, must be one of the listed
		/// spellings: imperial ones fail in a metric project, metric ones fail otherwise, "ea"
		/// passes in both, and anything unlisted fails. Example: "Sq. Ft" becomes "sq. ft" and is
		/// invalid only when metric is true.
		/// </summary>
		protected bool ValidateUnit ( string unitVal, bool metric )
			{
			if ( unitVal == null || string.Empty == unitVal )
				{
				return true;
				}

			bool valid = true;

			switch ( unitVal.ToLowerInvariant( ) )
				{
				case "ft":
				case "in":
				case "yd":
				case "cubic ft":
				case "cubic in":
				case "cubic yd":
				case "sq. ft":
				case "sq. in":
				case "sq. yd":
				case "ea/in":
				case "ea/sq.in":
				case "ea/cu.in":
				case "ea/ft":
				case "ea/sq.ft":
				case "ea/cu.ft":
				case "ea/yd":
				case "ea/sq.yd":
				case "ea/cu.yd":
					{
					if ( metric )
						{
						valid = false;
						}
					break;
					}
				case "m":
				case "cm":
				case "dm":
				case "mm":
				case "cubic m":
				case "cubic cm":
				case "cubic dm":
				case "cubic mm":
				case "sq. m":
				case "sq. cm":
				case "sq. dm":
				case "sq. mm":
				case "ea/mm":
				case "ea/sq.mm":
				case "ea/cu.mm":
				case "ea/cm":
				case "ea/sq.cm":
				case "ea/cu.cm":
				case "ea/dm":
				case "ea/sq.dm":
				case "ea/cu.dm":
				case "ea/m":
				case "ea/sq.m":
				case "ea/cu.m":
					{
					if ( !metric )
						{
						valid = false;
						}
					break;
					}
				case "ea":
					{
					break;
					}
				default:
					{
					valid = false;
					break;
					}
				} //end switch

			return valid;
			}

		/// <summary>
		/// Returns the merge choice to use, which is Merge at once when the project has no root
		/// entity. Otherwise it builds the collision tree under mCollisionsRoot. The round-trip
		/// dialog runs only when collisions exist and prompt is false, and its output replaces
		/// defaultMerge, so a Cancel chosen there stops ImportTemplate.
		/// </summary>
		protected MergeChoice ValidateCollisions( ITakeoffEntityProcessor tep, bool prompt, MergeChoice defaultMerge, IWin32Window owner )
			{
			ITakeoffEntity te = tep.RootEntity;
			if ( null == te )
				return MergeChoice.Merge;

			ValidateCollisions( mRoot, te, mCollisionsRoot );
			MergeChoice mc = defaultMerge;

			if ( mCollisionsRoot.ChildCount != 0 && !prompt )
				{
				// The progress dialog runs on another thread and is hidden for the length of this
				// modal dialog.
				ShowProgress( false );
				TemplateRoundTripping roundtrippingDlg = new TemplateRoundTripping( );
				roundtrippingDlg.Run( mCollisionsRoot, owner, out mc );
				ShowProgress( true );
				}

			return mc;
			}

		/// <summary>
		/// For each template entity, takes the first existing child with the same WBS and matching
		/// kind, records the pair under parent and, for groups, descends both trees together. A
		/// template entity with no match gets no node, so nothing beneath it is compared. Example:
		/// template group "03" matched to existing group "03" gets a node whose children are
		/// compared only with that group's children.
		/// </summary>
		protected void ValidateCollisions( TakeoffTemplateImportGroup ttGroup, ITakeoffEntity toe, TemplateCollisionNodes parent )
			{
			if ( null == ttGroup || null == toe || null == parent )
				return;

			foreach ( TakeoffTemplateImportEntity tteEntity in ttGroup )
				{
				foreach ( ITakeoffEntity child in toe.Children )
					{
					if ( child.WBS == tteEntity.WBS && CheckType( tteEntity, child ) )
						{
						TemplateCollisionNodes tcNode = new TemplateCollisionNodes( tteEntity, parent, child );
						parent.AddChild( tcNode );

						TakeoffTemplateImportGroup childGroup = tteEntity as TakeoffTemplateImportGroup;
						if ( null != childGroup )
							ValidateCollisions( childGroup, child, tcNode );

						// Only the first matching existing child is paired; later children with
						// the same WBS are not considered.
						break;
						}
					}
				}
			}

		/// <summary>
		/// Compares the exact runtime type of the template entity, so a subclass of one of these
		/// template classes matches no existing entity.
		/// </summary>
		protected bool CheckType( TakeoffTemplateImportEntity tmpEntity, ITakeoffEntity toEntity )
			{
			if ( ( tmpEntity.GetType( ) == typeof( TakeoffTemplateImportGroup ) && toEntity is ITakeoffGroup ) ||
				( tmpEntity.GetType( ) == typeof( TakeoffTemplateImportCountItem ) && toEntity is ICountTakeoffItem ) ||
				( tmpEntity.GetType( ) == typeof( TakeoffTemplateImportLinearItem ) && toEntity is ILinearTakeoffItem ) ||
				( tmpEntity.GetType( ) == typeof( TakeoffTemplateImportAreaItem ) && toEntity is IAreaTakeoffItem ) ||
				( tmpEntity.GetType( ) == typeof( TakeoffTemplateImportVolumeItem ) && toEntity is IVolumeTakeoffItem ) ||
				( tmpEntity.GetType( ) == typeof( TakeoffTemplateImportUndefinedItem ) && toEntity is IUndefinedTakeoffItem ) )
				return true;

			return false;
			}

		/// <summary>
		/// Looks only among the direct children of the given node and matches on WBS alone, since
		/// the kind was checked when the node was built. A null parent, as passed below a newly
		/// created group, always yields null.
		/// </summary>
		protected TemplateCollisionNodes GetCollisionNode( TakeoffTemplateImportEntity templateEnt, TemplateCollisionNodes CollisionParent )
			{
			if ( null != CollisionParent )
				foreach ( TemplateCollisionNodes tnCollisionNode in CollisionParent )
					{
					if (tnCollisionNode.WBS == templateEnt.WBS )
						return tnCollisionNode;
					}
			return null;
			}

		/// <summary>
		/// Returns false only for Cancel; any other dialog result counts as accepted.
		/// </summary>
		protected bool DisplayDlg( Form mForm, IWin32Window owner )
			{
			// Errors from hiding or restoring the progress dialog across threads are swallowed, so
			// the modal dialog still opens and its result is still returned.
			try
				{
				ShowProgress( false );
				}
			catch
				{
				}

			DialogResult dr = mForm.ShowDialog( owner );

			try
				{
				ShowProgress( true );
				}
			catch
				{
				}

			if ( DialogResult.Cancel == dr )
				return false;
			return true;
			}




		/// <summary>
		/// Imports one template entity under entParent, and its whole subtree for groups.
		/// collisionNodes is entParent's collision node, or null when entParent was just created,
		/// in which case every descendant is created new. For groups, Merge reuses the colliding
		/// group, refreshes its remarks and WBS and rewrites its fields; Overwrite reuses it
		/// untouched; any other choice creates a new locked group. For items, Overwrite skips a
		/// colliding item, Merge reuses it, and all other cases create a new item.
		/// </summary>
		protected void ImportItem( ITakeoffInstance instance, ITakeoffEntity entParent, TakeoffTemplateImportEntity entImport,
			MergeChoice mergechoice, TemplateCollisionNodes collisionNodes )
			{
			if ( null == instance )
				return;

			TakeoffTemplateImportGroup ttGroup = entImport as TakeoffTemplateImportGroup;
			TakeoffTemplateImportItem ttItem = entImport as TakeoffTemplateImportItem;

			bool updateExisting = false;

			bool mergeUserFields = true;
			bool mergeCatalogParameters = true;

			// Root.Path is preferred; the walk up the parents runs only when it is empty.
			string templatePath = string.Empty;
			if ( !String.IsNullOrEmpty( Root.Path ) )
				templatePath = Root.Path;
			else
				templatePath = this.GetTemplatePath( entImport );

			if ( null != ttGroup )
				{
				ITakeoffGroup itgroup = null;
				TakeoffTemplateImportGroup ttImportGroup = ttGroup;
				TemplateCollisionNodes tnCollisionNode = null;
				bool isNewEntity = true;

				if ( MergeChoice.Merge == mergechoice )
					{
					if ( null != ( tnCollisionNode = GetCollisionNode( ttImportGroup, collisionNodes ) ) )
						{
						itgroup = tnCollisionNode.ITakeoffEntity as ITakeoffGroup;
						SetCommonPropertity( ttImportGroup, itgroup );

						if(!UpdateEntities.Contains(itgroup))
							this.UpdateEntities.Add( itgroup );
						isNewEntity = false;
						}
					}
				// isNewEntity is still true here only when Merge found no collision or the choice
				// is not Merge, so a group found under Merge is never handled twice.
				if ( isNewEntity && MergeChoice.Overwrite == mergechoice )
					{
					if ( null != ( tnCollisionNode = GetCollisionNode( ttImportGroup, collisionNodes ) ) )
						{
						itgroup = tnCollisionNode.ITakeoffEntity as ITakeoffGroup;
						isNewEntity = false;
						// Overwrite keeps the existing group as it is, including its user fields
						// and catalog parameters; only its children are imported.
						mergeUserFields = false; 
                        mergeCatalogParameters = false;
						}
					}
				if ( isNewEntity )
					{
					itgroup = TakeoffEntityBuilder.CreateGroup( instance, entImport.Name );
					itgroup.Locked = true;

					// use Id value in template only if item doesn't exist already
					if(!String.IsNullOrEmpty(ttImportGroup.Id) && 
						!instance.ActiveProject.EntityProcessor.AllID.Contains(ttImportGroup.Id))
						itgroup.ID = ttImportGroup.Id;

					itgroup.TemplatePath = templatePath;
					SetCommonPropertity( entImport, itgroup );
					// AddChild stores the group in the database before the user fields and catalog
					// parameters below are written against its DatabaseID.
					AddChild( instance, entParent, itgroup );
					}


				// updateExisting makes the field imports clear the old values first; it is set
				// only when Merge reused an existing group.
				if(MergeChoice.Merge == mergechoice && null != tnCollisionNode)
					updateExisting = true;

				if(mergeUserFields)
					this.ImportUserFields(instance, entImport, itgroup, updateExisting);

			    if (mergeCatalogParameters)
			        this.ImportCatalogParameters(instance, entImport, itgroup, updateExisting);
				// Children receive tnCollisionNode, which is null for a new group, so nothing
				// below a new group is matched against existing entities.
				foreach ( TakeoffTemplateImportEntity child in ttImportGroup )
					ImportItem( instance, itgroup, child, mergechoice, tnCollisionNode );
				}
			else if ( null != ttItem )
				{

				ITakeoffItem itItem = null;
				TakeoffTemplateImportItem tInput = ttItem;
				TakeoffTemplateImportCountItem ttcItem = tInput as TakeoffTemplateImportCountItem;
				TakeoffTemplateImportLinearItem ttlItem = tInput as TakeoffTemplateImportLinearItem;
				TakeoffTemplateImportAreaItem ttaItem = tInput as TakeoffTemplateImportAreaItem;
				TakeoffTemplateImportVolumeItem ttvItem = tInput as TakeoffTemplateImportVolumeItem;
				TakeoffTemplateImportUndefinedItem ttuItem = tInput as TakeoffTemplateImportUndefinedItem;
				TemplateCollisionNodes tcChild = null;
				bool bImportingExisting = false;
				// Under Overwrite, an existing item with the same WBS is left unchanged and this
				// template item is dropped entirely, including its fields, costs and assembly.
				if ( MergeChoice.Overwrite == mergechoice )
					{
					if ( null != ( tcChild = GetCollisionNode( ttItem, collisionNodes ) ) )
						return;
					}
				// Each kind below follows one pattern: reuse the colliding item on Merge,
				// otherwise create a new locked item of that kind, then copy the dimensions that
				// kind carries.
				if ( null != ttcItem )
					{
					ITakeoffItem ctItem = null;
					TakeoffTemplateImportCountItem ttImportCountItem = ttcItem;
					if ( MergeChoice.Merge == mergechoice )
						{
						if ( null != ( tcChild = GetCollisionNode( ttItem, collisionNodes ) ) )
							{
							ctItem = tcChild.ITakeoffEntity as ICountTakeoffItem;
							bImportingExisting = true;
							}
						else
							{
							ctItem = TakeoffEntityBuilder.CreateTakeoffItem( instance, TakeoffEntityType.Count, ttItem.Name );
							ctItem.Locked = true;
							}
						}
					else
						{
						ctItem = TakeoffEntityBuilder.CreateTakeoffItem( instance, TakeoffEntityType.Count, ttItem.Name );
						ctItem.Locked = true;
						}

					ctItem.Symbol = ttImportCountItem.Symbol;
					ctItem.SymbolSize = ttImportCountItem.SymbolSize;

					// For each dimension, the base value is built from the template number and
					// unit. It is passed through Transform with the project's current unit when
					// InvalidImportUnit reports the unit as unset or from the other system. The
					// value set on the item is a fresh one kept in the template's unit. Example: a
					// length of 10 ft in a metric project gives a transformed base value and an
					// item value of 10 ft.
					UnitOfMeasurement uom = UOMStringConverter.ConvertStringToUOMForSys( ttImportCountItem.LengthUOM );
					IOverridableValue v = ValueFactory.CreateLinearValue( ttImportCountItem.Length, uom );
					if ( InvalidImportUnit( uom, instance ) )
						v.Transform( ProjectUOMManager.GetCurrentLengthUOM( ) );
					ctItem.SetBaseDimensionValue( TakeoffValueType.Length, v );	//backup old value
					v = ValueFactory.CreateLinearValue( ttImportCountItem.Length, uom );
					ctItem.SetValue( TakeoffValueType.Length, v );

					uom = UOMStringConverter.ConvertStringToUOMForSys( ttImportCountItem.HeightUOM );
					IOverridableValue h = ValueFactory.CreateLinearValue( ttImportCountItem.Height, uom );
					if ( InvalidImportUnit( uom, instance ) )
						h.Transform( ProjectUOMManager.GetCurrentHeightUOM( ) );
					ctItem.SetBaseDimensionValue( TakeoffValueType.Height, h );	//backup old value
					h = ValueFactory.CreateLinearValue( ttImportCountItem.Height, uom );
					ctItem.SetValue( TakeoffValueType.Height, h );

					uom = UOMStringConverter.ConvertStringToUOMForSys( ttImportCountItem.ThicknessUOM );
					IOverridableValue t = ValueFactory.CreateLinearValue( ttImportCountItem.Thickness, uom );
					if ( InvalidImportUnit( uom, instance ) )
						t.Transform( ProjectUOMManager.GetCurrentThicknessUOM( ) );
					ctItem.SetBaseDimensionValue( TakeoffValueType.Thickness, t );	//backup old value
					t = ValueFactory.CreateLinearValue( ttImportCountItem.Thickness, uom );
					ctItem.SetValue( TakeoffValueType.Thickness, t );

					itItem = ctItem;
					}
				else if ( null != ttlItem )
					{
					ITakeoffItem ctItem = null;
					TakeoffTemplateImportLinearItem ttImportLinearItem = ttlItem;
					if ( MergeChoice.Merge == mergechoice )
						{
						if ( null != ( tcChild = GetCollisionNode( ttItem, collisionNodes ) ) )
							{
							ctItem = tcChild.ITakeoffEntity as ILinearTakeoffItem;
							bImportingExisting = true;
							}
						else
							{
							ctItem = TakeoffEntityBuilder.CreateTakeoffItem( instance, TakeoffEntityType.Linear, ttItem.Name );
							ctItem.Locked = true;
							}
						}
					else
						{
						ctItem = TakeoffEntityBuilder.CreateTakeoffItem( instance, TakeoffEntityType.Linear, ttItem.Name );
						ctItem.Locked = true;
						}


					UnitOfMeasurement uom = UOMStringConverter.ConvertStringToUOMForSys( ttImportLinearItem.HeightUOM );
					IOverridableValue h = ValueFactory.CreateLinearValue( ttImportLinearItem.Height, uom );
					if ( InvalidImportUnit( uom, instance ) )
						h.Transform( ProjectUOMManager.GetCurrentHeightUOM( ) );
					ctItem.SetBaseDimensionValue( TakeoffValueType.Height, h );	//backup old value
					h = ValueFactory.CreateLinearValue( ttImportLinearItem.Height, uom );
					ctItem.SetValue( TakeoffValueType.Height, h );

					uom = UOMStringConverter.ConvertStringToUOMForSys( ttImportLinearItem.ThicknessUOM );
					IOverridableValue t = ValueFactory.CreateLinearValue( ttImportLinearItem.Thickness, uom );
					if ( InvalidImportUnit( uom, instance ) )
						t.Transform( ProjectUOMManager.GetCurrentThicknessUOM( ) );
					ctItem.SetBaseDimensionValue( TakeoffValueType.Thickness, t );	//backup old value
					t = ValueFactory.CreateLinearValue( ttImportLinearItem.Thickness, uom );
					ctItem.SetValue( TakeoffValueType.Thickness, t );


					itItem = ctItem;
					}
				else if ( null != ttaItem )
					{
					ITakeoffItem ctItem = null;
					TakeoffTemplateImportAreaItem ttImportAreaItem = ttaItem;
					if ( MergeChoice.Merge == mergechoice )
						{
						if ( null != ( tcChild = GetCollisionNode( ttItem, collisionNodes ) ) )
							{
							ctItem = tcChild.ITakeoffEntity as IAreaTakeoffItem;
							bImportingExisting = true;
							}
						else
							{
							ctItem = TakeoffEntityBuilder.CreateTakeoffItem( instance, TakeoffEntityType.Area, ttItem.Name );
							ctItem.Locked = true;
							}
						}
					else
						{
						ctItem = TakeoffEntityBuilder.CreateTakeoffItem( instance, TakeoffEntityType.Area, ttItem.Name );
						ctItem.Locked = true;
						}

					UnitOfMeasurement uom = UOMStringConverter.ConvertStringToUOMForSys( ttImportAreaItem.ThicknessUOM );
					IOverridableValue t = ValueFactory.CreateLinearValue( ttImportAreaItem.Thickness, uom );
					if ( InvalidImportUnit( uom, instance ) )
						t.Transform( ProjectUOMManager.GetCurrentThicknessUOM( ) );
					ctItem.SetBaseDimensionValue( TakeoffValueType.Thickness, t );	//backup old value
					t = ValueFactory.CreateLinearValue( ttImportAreaItem.Thickness, uom );
					ctItem.SetValue( TakeoffValueType.Thickness, t );

					// hatch properties
					IAreaTakeoffItem atItem = ctItem as IAreaTakeoffItem;
					// Hatch settings are copied only when the item is an area item that has a
					// hatch object; the scale goes through UpdateScale, which falls back to the
					// default when the value is out of range.
					if ( null != atItem && null != atItem.Hatch )
						{
						atItem.Hatch.Data = AutoCADHatchDataReader.GetTakeoffHatchData( ttImportAreaItem.Hatch );
						atItem.Hatch.Angle = ttImportAreaItem.Angle;						
						atItem.Hatch.Scale = UpdateScale(ttImportAreaItem.Scale);
						}

					itItem = atItem;
					}
				else if ( null != ttvItem )
					{
					ITakeoffItem ctItem = null;
					if ( MergeChoice.Merge == mergechoice )
						{
						if ( null != ( tcChild = GetCollisionNode( ttItem, collisionNodes ) ) )
							{
							ctItem = tcChild.ITakeoffEntity as IVolumeTakeoffItem;
							bImportingExisting = true;
							}
						else
							{
							ctItem = TakeoffEntityBuilder.CreateTakeoffItem( instance, TakeoffEntityType.Volume, ttItem.Name );
							ctItem.Locked = true;
							}
						}
					else
						{
						ctItem = TakeoffEntityBuilder.CreateTakeoffItem( instance, TakeoffEntityType.Volume, ttItem.Name );
						ctItem.Locked = true;
						}
					// Volume items take no dimensions from the template here.
					itItem = ctItem;
					}
				else if ( null != ttuItem )
					{
					ITakeoffItem itUIItem = null;
					if ( MergeChoice.Merge == mergechoice )
						{
						if ( null != ( tcChild = GetCollisionNode( ttItem, collisionNodes ) ) )
							{
							itUIItem = tcChild.ITakeoffEntity as IUndefinedTakeoffItem;
							bImportingExisting = true;
							}
						else
							{
							itUIItem = TakeoffEntityBuilder.CreateTakeoffItem( instance, TakeoffEntityType.Undefined, ttItem.Name );
							itUIItem.Locked = true;
							}
						}
					else
						{
						itUIItem = TakeoffEntityBuilder.CreateTakeoffItem( instance, TakeoffEntityType.Undefined, ttItem.Name );
						itUIItem.Locked = true;
						}
					itItem = itUIItem;
					}

				// itItem is null only when the template item is none of the five kinds, or a
				// reused entity does not cast to the expected interface; such entries import
				// nothing further.
				if ( null != itItem )
					{
					// The template Id is kept only when no entity in the project already has it;
					// otherwise the item keeps the id it was given at creation.
					if ( !String.IsNullOrEmpty( ttItem.Id ) &&
						!instance.ActiveProject.EntityProcessor.AllID.Contains( ttItem.Id ) )
						itItem.ID = ttItem.Id;

					itItem.TemplatePath = templatePath;
					// Keyed by template Id so that ResolveAssemblies can find both the template
					// entry and the project item, and so that FixColorCollisions can tell imported
					// items from existing ones.
					mAddedObjects.Add( ttItem.Id, new KeyValuePair<TakeoffTemplateImportItem, ITakeoffItem>( ttItem, itItem ) );
					SetCommonPropertity( ttItem, itItem );
					SetQuantityFromImportItem( itItem, ttItem );
					itItem.Time.UnitTime = ttItem.TimeCost;
					itItem.Time.UOM = ConvertTimeUom2TimeUnit( ttItem.TimeUom );

					// Costs are scaled by the currency rate; with a rate of 1.25, a template unit
					// cost of 10 becomes 12.5.
					itItem.MaterialCost.UnitCost = ttItem.UnitCost * this.mRate;
					itItem.LaborCost.UnitCost = ttItem.LaborCost * this.mRate;
					itItem.SubcontractorCost.UnitCost = ttItem.SubcontractorCost * this.mRate;
					itItem.EquipmentCost.UnitCost = ttItem.EquipmentCost * this.mRate;
					itItem.Color = ttItem.Color;

					// Reused items are only queued for a later database update, while new items
					// are attached to the parent and stored now.
					if ( MergeChoice.Merge == mergechoice && tcChild != null)
						{
						if (!UpdateEntities.Contains(itItem))
						   this.UpdateEntities.Add(itItem);
						updateExisting = true;
						}
					else
						{
						AddChild( instance, entParent, itItem );
						}

					// A reused item whose template entry lists no components would otherwise keep
					// its old assembly, so its current components are queued for ResolveAssemblies
					// to delete. Items that do have template components are rebuilt through
					// mAssemblyRefs instead.
					if ( bImportingExisting && null != itItem.Assembly && !mAssemblyRefs.ContainsKey( ttItem.Id ) )
						{
						List<ITakeoffComponent> list = new List<ITakeoffComponent>( );
						foreach ( ITakeoffComponent component in itItem.Assembly.Components )
							{
							list.Add( component );
							}
						mNeedlessAssembly.Add( new KeyValuePair<ITakeoffItem, IList<ITakeoffComponent>>( itItem, list ) );
						}

					// Unlike groups, items always import their fields; updateExisting is true only
					// for an item reused under Merge, whose old fields are cleared first.
					this.ImportUserFields( instance, entImport, itItem, updateExisting );
					this.ImportCatalogParameters( instance, entImport, itItem, updateExisting );
					}
				}
				}



		/// <summary>
		/// Clear the old user entity and add user entity from imported entity to takeoff entity.
		/// </summary>
		/// <param name="impEntity">The imported entity.</param>
		/// <param name="newEntity">New imported entity.</param>
		protected virtual void ImportUserFields( ITakeoffInstance instance, TakeoffTemplateImportEntity impEntity, ITakeoffEntity newEntity, bool bUpdatingExisting )
			{
			// Clearing first on update leaves the entity with exactly the template's fields
			// instead of a mix of old and new ones.
			if ( bUpdatingExisting )
				{
				instance.TakeoffCore.TakeoffEntityDbHelper.ClearUserDefinedProperties( newEntity.DatabaseID );
				}
			Dictionary<string, TakeoffTemplateImportItemField>.Enumerator ute = impEntity.UserFieldsEnumerator;
			List<string> goodAddList = new List<string>( );
			List<UserDefinedField> uddList = new List<UserDefinedField>( );

			while ( ute.MoveNext( ) )
				{
				KeyValuePair<string, TakeoffTemplateImportItemField> fieldPair = ute.Current;
				if ( !goodAddList.Contains( fieldPair.Key ) )
					{
					goodAddList.Add( fieldPair.Key );
					bool added = instance.TakeoffCore.TakeoffEntityDbHelper.AddUserDefinedProperty( newEntity.DatabaseID,
						   fieldPair.Key, fieldPair.Value.Value );
					// Only fields the database helper reports as added go into the list that then
					// replaces the entity's user-defined list, so an empty template replaces it
					// with an empty list.
					if ( added )
						uddList.Add( new UserDefinedField( newEntity.DatabaseID, fieldPair.Key, fieldPair.Value.Value ) );
					}
				}
			if ( uddList != null )
				newEntity.UserDefinedList = uddList;
			}


		/// <summary>
		/// Clear the old catalog parameter and add catalog parameter from imported entity to takeoff entity.
		/// </summary>
		/// <param name="impEntity">The imported entity.</param>
		/// <param name="newEntity">New imported entity.</param>
		protected virtual void ImportCatalogParameters( ITakeoffInstance instance, TakeoffTemplateImportEntity impEntity, ITakeoffEntity newEntity, bool bUpdatingExisting )
		    {
            // Clearing first on update leaves the entity with exactly the template's catalog
            // parameters.
            if (bUpdatingExisting)
                {
                instance.TakeoffCore.TakeoffEntityDbHelper.ClearCatalogParameters( newEntity.DatabaseID );						
                }
            
            Dictionary<string, TakeoffTemplateImportItemCatalogParameter>.Enumerator ute = impEntity.CatalogParametersEnumerator;
			List<string> goodAddList = new List<string>( );
			List<CatalogParameter> catParamList = new List<CatalogParameter>( );

			while ( ute.MoveNext( ) )
				{
				KeyValuePair<string, TakeoffTemplateImportItemCatalogParameter> pair = ute.Current;
				if ( !goodAddList.Contains( pair.Key ) )
					{
					goodAddList.Add( pair.Key );
					bool added = instance.TakeoffCore.TakeoffEntityDbHelper.AddCatalogParameter( newEntity.DatabaseID, pair.Key,
						   pair.Value.Value, pair.Value.Units, pair.Value.Type );
					// Only parameters the helper reports as stored go into the list that replaces
					// the entity's catalog parameters.
					if ( added )
						catParamList.Add( new CatalogParameter( newEntity.DatabaseID, pair.Key,
						   pair.Value.Value, pair.Value.Units, pair.Value.Type ) );
					}
				}
			if ( catParamList != null )
				newEntity.CatalogParameters = catParamList;
		    }

		/// <summary>
		/// The name is reset against the parent before the entity is attached, and DatabaseID is
		/// read only after StoreInDatabase. A child counts as top level when its parent is neither
		/// a collected new entity nor already in the list. For example, a new group under an
		/// existing group is top level, but items created inside it are not, because the group's id
		/// was collected first.
		/// </summary>
		protected void AddChild( ITakeoffInstance instance, ITakeoffEntity parent, ITakeoffEntity child )
			{
			if ( null == instance )
				throw new ArgumentNullException( "instance" );

			instance.ActiveProject.EntityProcessor.ResetNameForChild( child, parent );
			instance.ActiveProject.EntityProcessor.AddEntity( parent, child );
			child.StoreInDatabase( );

			if ( !CollectEntitiesID.Contains( child.DatabaseID ) )
				{
				CollectEntitiesID.Add( child.DatabaseID );
				if ( !CollectEntitiesID.Contains( parent.DatabaseID ) && !TopLevelNewEnities.Contains( parent ) )
					TopLevelNewEnities.Add( child );
				}
			}

		/// <summary>
		/// Rewrites assemblies only after every item exists, because components link items found
		/// through mAddedObjects by template Id. All deletions and additions go into one
		/// GroupCommand that runs once at the end. It returns early when there are no template
		/// components and no queued assemblies to empty.
		/// </summary>
		protected void ResolveAssemblies( ITakeoffInstance instance )
			{
			if ( ( null == mAssemblyRefs || mAssemblyRefs.Count == 0 ) &&
				( null == mNeedlessAssembly || mNeedlessAssembly.Count == 0 ) )
				return;

			GroupCommand grpCmd = new GroupCommand( instance, true, true, false );

			if ( null != mNeedlessAssembly )
				{
				foreach ( KeyValuePair<ITakeoffItem, IList<ITakeoffComponent>> needlessPair in mNeedlessAssembly )
					{
					// Empty lists are skipped, so no delete command is built for an item that had
					// no components.
					if ( null != needlessPair.Key && null != needlessPair.Value && 0 < needlessPair.Value.Count )
						{
						TakeoffAssemblyDeleteComponentCmd dacc = new TakeoffAssemblyDeleteComponentCmd( instance, needlessPair.Key, needlessPair.Value );
						grpCmd.AddCommand( dacc );
						}
					}
				}

			// Entries whose item was not imported, such as items skipped under Overwrite, have no
			// mAddedObjects entry and are left alone.
			foreach ( KeyValuePair<string, List<string>> pair in mAssemblyRefs )
				{
				if ( mAddedObjects.ContainsKey( pair.Key ) )
					{
					KeyValuePair<TakeoffTemplateImportItem, ITakeoffItem> importItem = mAddedObjects[ pair.Key ];
					ITakeoffItem addedItem = importItem.Value;
					IList<ITakeoffComponent> deleteList = new List<ITakeoffComponent>( );
					IList<ITakeoffComponent> addList = new List<ITakeoffComponent>( );
					// All existing components are queued for deletion, so the assembly ends up
					// holding only the template's components.
					if ( null != addedItem.Assembly )
						{
						foreach ( ITakeoffComponent removeMe in addedItem.Assembly.Components )
							{
							deleteList.Add( removeMe );
							}
						}

					// For each referenced id, the template component with that key supplies the
					// formulas and units; a component is created only when the referenced item was
					// itself imported in this run.
					foreach ( string dependId in pair.Value )
						{
						List<KeyValuePair<string, TakeoffTemplateImportComponent>>.Enumerator components = importItem.Key.ComponentsEnumerator;
						while ( components.MoveNext( ) )
							{
							KeyValuePair<string, TakeoffTemplateImportComponent> component = components.Current;
							if ( component.Key == dependId && mAddedObjects.ContainsKey( dependId ) )
								{
								KeyValuePair<TakeoffTemplateImportItem, ITakeoffItem> dependItem = mAddedObjects[ dependId ];
								ITakeoffComponent com = instance.ActiveProject.EntityProcessor.CreateComponent( addedItem, dependItem.Value );
								if ( null != com )
									{
									com.EntityHelper = new Core.EntityHelper.TakeoffComponentHelper( instance );
									com.Quantity1.Formula = component.Value.Formula;
									com.Quantity1.UpdateUOM( component.Value.Units );
									com.Quantity2.Formula = component.Value.Formula2;
									com.Quantity2.UpdateUOM( component.Value.Units2 );
									addList.Add( com );
									}
								}
							}
						}
					if ( 0 < deleteList.Count )
						{
						TakeoffAssemblyDeleteComponentCmd dacc = new TakeoffAssemblyDeleteComponentCmd( instance, addedItem, deleteList );
						grpCmd.AddCommand( dacc );
						}
					if ( 0 < addList.Count )
						{
						TakeoffAssemblyAddComponentCmd aacc = new TakeoffAssemblyAddComponentCmd( instance, addedItem, addList );
						grpCmd.AddCommand( aacc );
						}
					}
				}

			// Runs the grouped delete and add commands together; for each item, its delete command
			// was added before its add command.
			grpCmd.DoExecute( );
			}

		/// <summary>
		/// Resolves the colors of all imported items. If two items have the same color, the user will
		/// be asked if they want to automatically have TLP change the color of one of them.
		/// </summary>
		/// <param name="tep">The TEP.</param>
		protected void ResolveColors( ITakeoffInstance takeoffInstance, ITakeoffEntityProcessor tep )
			{
			// The same dictionary goes to the collision data and later to FixColorCollisions, and
			// it is cleared before the second scan.
			Dictionary<Color, bool> usedColors = new Dictionary<Color, bool>( );
			ColorCollisionData data = new ColorCollisionData( usedColors );

			// First, find which colors ARE used
			ResolveColors( tep.RootEntity, data );

			// The scan covers the whole project tree, so a repeat between an imported item and an
			// existing one also raises the prompt.
			if ( data.ColorCollision )
				{
				ShowProgress( false );
				DialogResult dr = MessageBox.Show( Autodesk.Takeoff.Core.Properties.Resources.STR_TLP_COLORADJUSTALERT_CONTENT_PART1 + Autodesk.Takeoff.Core.Properties.Resources.STR_TLP_COLORADJUSTALERT_CONTENT_PART2,
							Autodesk.Takeoff.Core.Properties.Resources.STR_TLP_COLORADJUSTALERT_TITLE, MessageBoxButtons.YesNo,
							MessageBoxIcon.None, MessageBoxDefaultButton.Button1 );

				if ( dr == DialogResult.Yes )
					{
					FixColorCollisions( takeoffInstance, tep, usedColors );

					usedColors.Clear( );
					// Rescans after fixing to rebuild the used-color set; the collision flag is
					// not reset before the rescan.
					ResolveColors( tep.RootEntity, data );
					}
				ShowProgress( true );
				}
			}

		/// <summary>
		/// Recursively traverses the enities and checks to see if they are being used.
		/// </summary>
		/// <param name="te">The ITakeoffEntity to start with.</param>
		/// <param name="ccd">The color collision data; records the used colors and whether two items have the same color.</param>
		protected void ResolveColors( ITakeoffEntity te, ColorCollisionData ccd )
			{
			// Only items carry colors; groups are only walked through for their children.
			ITakeoffItem childItem = te as ITakeoffItem;
			if ( null != childItem )
				{
				if ( ccd.IsColorUsed( childItem.Color ) )
					{
					// The flag is only ever set here and never cleared, so one repeat anywhere in
					// the tree is enough.
					ccd.ColorCollision = true;
					}

				ccd.SetColorUsed( childItem.Color );
				}

			foreach ( ITakeoffEntity child in te.Children )
				{
				ResolveColors( child, ccd );
				}
			}

		/// <summary>
		/// Fixes color collisions between all imported items.
		/// </summary>
		/// <param name="takeoffInstance"></param>
		/// <param name="tep">The TEP.</param>
		/// <param name="usedColors">The used colors.</param>
		protected void FixColorCollisions( ITakeoffInstance takeoffInstance, ITakeoffEntityProcessor tep, Dictionary<Color, bool> usedColors )
			{
			// Starts at the root's children with the flag cleared; the result of the walk is
			// discarded.
			bool allUniqueColorsUsed = false; // so we don't slow down too much
			FixColorCollisions( takeoffInstance, tep.RootEntity.Children, usedColors, allUniqueColorsUsed );
			}

		/// <summary>
		/// Fixes color collisions this between a list of entities.
		/// Returns true if the fixing should continue.
		/// </summary>
		/// <param name="entities">The entities.</param>
		/// <param name="usedColors">The used colors.</param>
		protected bool FixColorCollisions( ITakeoffInstance takeoffInstance, IEnumerable<ITakeoffEntity> entities, Dictionary<Color, bool> usedColors, bool allUniqueColorsUsed )
			{
			// Only items found in mAddedObjects, that is, items created or reused by this import,
			// are recolored. The walk returns false as soon as the color wheel reports that all
			// unique colors are used, and that false ends every enclosing level.
			if ( allUniqueColorsUsed )
				return false;

			foreach ( ITakeoffEntity toEntity in entities )
				{
				ITakeoffGroup childGroup = toEntity as ITakeoffGroup;
				ITakeoffItem childItem = toEntity as ITakeoffItem;

				if ( null != childGroup )
					{
					// The flag is passed by value, so a nested walk can report exhaustion only
					// through its false return.
					if ( FixColorCollisions( takeoffInstance, childGroup.Children, usedColors, allUniqueColorsUsed ) )
						continue;
					else
						return false;

					}
				else if ( null != childItem )
					{
					bool bFound = false;
					// A linear search over the imported items, repeated for every item visited.
					foreach(KeyValuePair<TakeoffTemplateImportItem,ITakeoffItem> item in this.mAddedObjects.Values)
						{
                        if(item.Value == childItem)
							{
							bFound = true;
							break;
							}
						}
                    
					if(bFound)
						{
                        ChangeItemColor( takeoffInstance, takeoffInstance.ActiveProject.EntityProcessor, usedColors, childItem, ref allUniqueColorsUsed );
						if ( allUniqueColorsUsed )
							return false;
						}
					}
				}
			return true;
			}

		/// <summary>
		/// Changes the color of an item to a new, unused color if it's current color is being used.
		/// </summary>
		/// <param name="tep">The TEP.</param>
		/// <param name="usedColors">The dictionary containing the colors that are being used as keys.</param>
		/// <param name="item">The ITakeoffItem to check the color of.</param>
		private void ChangeItemColor( ITakeoffInstance takeoffInstance, ITakeoffEntityProcessor tep, Dictionary<Color, bool> usedColors, ITakeoffItem item, ref bool allUniqueColorsUsed )
			{
			// Recolors the item only when its current color is already recorded and the wheel is
			// not exhausted. The new color is the wheel color with alpha 77, applied through a
			// color modify command, and the item is then queued for a database update.
			if ( !allUniqueColorsUsed && usedColors.ContainsKey( item.Color ) )
				{
				if ( usedColors.Count == 1 )
					{
					// With only one recorded color, the wheel is advanced once before a color is
					// chosen, and the result of that advance becomes the exhaustion flag.
					allUniqueColorsUsed = ColorWheel.MoveToNextColor( );
					}

				Color newColor = Color.FromArgb( 77, NextUniqueColor( usedColors, ref allUniqueColorsUsed ) );
				TakeoffItemColorModifyCmd tiClrMod = new TakeoffItemColorModifyCmd( takeoffInstance, item, item.Color, newColor );
				tiClrMod.DoExecute( );
				if (!UpdateEntities.Contains(item))
					UpdateEntities.Add( item );
				allUniqueColorsUsed = ColorWheel.MoveToNextColor( );
				}

			// mark the color as used!
			usedColors[ item.Color ] = true;
			}

		/// <summary>
		/// Gets the next color that has not been used from <see cref="ColorWheel"/>.
		/// </summary>
		/// <param name="colorsUsed">The dictionary containing all the used colors (as keys).</param>
		/// <returns>A new <see cref="Color"/> that is not in <see langword="colorsUsed"/>.</returns>
		private Color NextUniqueColor( Dictionary<Color, bool> colorsUsed, ref bool allUniqueUsed )
			{
			Color newColor;

			if ( allUniqueUsed )
				{ // shortcut this or WE WILL POP!
				newColor = ColorWheel.CurrentColor;
				allUniqueUsed = ColorWheel.MoveToNextColor( );
				}
			else
				{
				// Each step updates allUniqueUsed from the wheel, but the loop stops only when it
				// reaches a color not yet recorded.
				while ( colorsUsed.ContainsKey( ColorWheel.CurrentColor ) )
					{
					allUniqueUsed = ColorWheel.MoveToNextColor( );
					}
				newColor = ColorWheel.CurrentColor;
				}
			return newColor;
			}
			#endregion

			#region Private Static Methods
		/// <summary>
		/// Runs on the progress thread: it creates the dialog, publishes it in mProgress and runs a
		/// message loop until the dialog closes.
		/// </summary>
		private static void StartProgress( Object args )
			{
			ProgressThreadParams ptp = (ProgressThreadParams)args;

			mProgress = new ProgressDlg( ptp.Caption, ptp.Message );


			Application.Run( mProgress );

			}
		/// <summary>
		/// Closes the dialog through Invoke on its own thread, then disposes it and clears the
		/// field, so any later ShowProgress call does nothing.
		/// </summary>
		private static void EndProgress( )
			{
			if ( mProgress != null )
				{
				if ( false == mProgress.IsDisposed )
					{
					mProgress.Invoke( new EventHandler( mProgress.KillMe ) );

					}
				mProgress.Dispose( );
				mProgress = null;
				}
			}
		/// <summary>
		/// Does nothing when there is no live dialog; otherwise Invoke runs the show or hide call
		/// on the progress thread and waits for it to finish.
		/// </summary>
		private static void ShowProgress( bool show )
			{
			if ( mProgress == null )
				return;

			if ( mProgress.IsDisposed )
				return;

			if ( show )
				mProgress.Invoke( new EventHandler( mProgress.ShowMe ) );
			else
				mProgress.Invoke( new EventHandler( mProgress.HideMe ) );
			}

		/// <summary>
		/// Writes the WBS, name, Id and a Locked value of true for one node. Items also write each
		/// catalog parameter as a formula with its units and type name.
		/// </summary>
		private static void SendExportData( OptionFileWriter writer, TakeoffTemplateImportEntity entity )
			{
			writer.SendData( TakeoffExporterNodeDataItem.WBS, entity.WBS );
			writer.SendData( TakeoffExporterNodeDataItem.Name, entity.Name );
			writer.SendData( TakeoffExporterNodeDataItem.ID, entity.Id );
			writer.SendData( TakeoffExporterNodeDataItem.Locked, true );

			TakeoffTemplateImportItem item = entity as TakeoffTemplateImportItem;
			if ( null != item )
				{
				Dictionary<string, TakeoffTemplateImportItemCatalogParameter>.Enumerator parameters = item.CatalogParametersEnumerator;
				while ( parameters.MoveNext( ) )
					{
					KeyValuePair<string, TakeoffTemplateImportItemCatalogParameter> pair = parameters.Current;
					writer.AddFormula( pair.Key, pair.Value.Value, pair.Value.Units, pair.Value.Type.ToString( ) );
					}
				}
			}

		/// <summary>
		/// Writes a node's data, then its children, between BeginNode and EndNode, so the output
		/// nests like the template tree. The node type is Group or UndefinedItem, and None for
		/// every other item kind.
		/// </summary>
		private static void ExportNode( OptionFileWriter writer, TakeoffTemplateImportEntity entity )
			{
			TakeoffTemplateImportGroup group = entity as TakeoffTemplateImportGroup;
			TakeoffTemplateImportUndefinedItem undefinedItem = entity as TakeoffTemplateImportUndefinedItem;
			TakeoffExporterNodeType nodeType = TakeoffExporterNodeType.None;
			if ( null != group )
				nodeType = TakeoffExporterNodeType.Group;
			else if ( null != undefinedItem )
				nodeType = TakeoffExporterNodeType.UndefinedItem;

			writer.BeginNode( entity.Name, nodeType );
			SendExportData( writer, entity );
			writer.DataSendComplete( );

			if ( null != group )
				{
				foreach ( TakeoffTemplateImportEntity child in group )
					{
					ExportNode( writer, child );
					}
				}
			writer.EndNode( );
			}

		/// <summary>
		/// Returns the first assignment, in any list, whose TemplateItemID matches, in dictionary
		/// enumeration order; null when none does.
		/// </summary>
		private static AssignmentEntity FindAssignmentEntity( string itemID, Dictionary<string, IList<AssignmentEntity>> entitesDict )
			{
			foreach ( KeyValuePair<string, IList<AssignmentEntity>> pair in entitesDict )
				{
				foreach ( AssignmentEntity assignment in pair.Value )
					{
					if ( assignment.TemplateItemID == itemID )
						return assignment;
					}
				}
			return null;
			}

		/// <summary>
		/// Applies assignment records to the template before import. For a matched item, non-empty
		/// assigned values overwrite only catalog parameters the item already has. An undefined
		/// item whose assignment names area, count, linear or volume is converted to that kind by
		/// its parent. Returns false for a null root or an empty dictionary.
		/// </summary>
		private static bool UpdateFromOptions( TakeoffTemplateImportEntity root, Dictionary<string, IList<AssignmentEntity>> entitesDict )
			{
			if ( null == root || entitesDict.Count == 0 )
				return false;

			TakeoffTemplateImportItem item = root as TakeoffTemplateImportItem;
			if ( null != item )
				{
				AssignmentEntity assignment = FindAssignmentEntity( item.Id, entitesDict );
				if ( null != assignment )
					{
					Dictionary<string, TakeoffTemplateImportItemCatalogParameter> catalogParameters = item.CatalogParameters;
					if ( null != catalogParameters && catalogParameters.Count > 0 )
						{
						foreach ( var param in assignment.CatalogParameters )
							{
							if ( !string.IsNullOrEmpty( param.Value.Value ) && item.CatalogParameters.ContainsKey( param.Key ) )
								item.CatalogParameters[ param.Key ].Value = param.Value.Value;
							}
						}

					// The conversion runs on the parent while the parent's own loop below is still
					// in progress; that loop reads children by index through GetAt.
					if ( item is TakeoffTemplateImportUndefinedItem )
						{
						string unitType = assignment.TemplateItemUnitType.ToLower( );
						if ( unitType == "area" || unitType == "count" || unitType == "linear" || unitType == "volume" )
							{
							TakeoffTemplateImportGroup parent = item.Parent as TakeoffTemplateImportGroup;
							if ( null != parent )
								parent.ConvertUndefinedChildToType( item as TakeoffTemplateImportUndefinedItem, unitType );
							}
						}
					}
				}

			TakeoffTemplateImportGroup group = root as TakeoffTemplateImportGroup;
			if ( null != group )
				{
				for ( int i = 0; i < group.Count; i++ )
					{
					UpdateFromOptions( group.GetAt( i ), entitesDict );
					}
				}
			return true;
			}
			#endregion

			#region Private Methods
		/// <summary>
		/// Climbs to the topmost entity, which must be a TakeoffTemplateImportRoot or the cast
		/// throws.
		/// </summary>
		private string GetTemplatePath( TakeoffTemplateImportEntity entImport )
			{
			TakeoffTemplateImportEntity importEntity = entImport;
			while ( importEntity.Parent != null )
				{
				importEntity = importEntity.Parent;
				}
			return ( (TakeoffTemplateImportRoot)importEntity ).Path;
			}

		/// <summary>
		/// Asks whether each name should be split into WBS and name, with the progress dialog
		/// hidden while it asks. When the user confirms, a separator that is empty after trimming
		/// becomes a single space, and every top-level entity is split recursively.
		/// </summary>
		private static void PostProcessCatalogWithoutWBS(string fileName, TakeoffTemplateImportRoot root)
		    {
			bool separate = false;
			string separator = null;

			//ask user to split item name into wbs & name or not
			ImportCatalog dlg = new ImportCatalog();
			ShowProgress(false);
			dlg.ShowDialog();
			ShowProgress(true);
			separate = dlg.bSeparate;
			//yes => separate it into wbs & name with separator

			if (separate)
				{
				separator = dlg.separator.Trim();
				if (separator.Length==0)
					separator = " ";
				foreach (TakeoffTemplateImportEntity tte in root)
					{
					SplitWBSandDescription(separator, tte);
					}
				}
		    }

		/// <summary>
		/// Splits at the first separator only: the text before it becomes the WBS and the rest
		/// becomes the name, both trimmed. Example: "03.100 - Concrete" with "-" gives WBS "03.100"
		/// and name "Concrete". A name without the separator gets an empty WBS.
		/// </summary>
		private static void SplitWBSandDescription(string separator, TakeoffTemplateImportEntity entity)
		    {
				//work with trimmed tring
			string newName = entity.Name.Trim();
			string wbsStr = string.Empty;

			if (newName.Contains(separator))
				{
				int pos = newName.IndexOf(separator);
				//characters before the first seperator is WBS
				wbsStr = newName.Substring(0, pos).Trim();
				//description is what is after the first separator
				newName = newName.Substring(pos + separator.Length).Trim();
				}
			
			entity.WBS = wbsStr;
			entity.Name = newName;

			TakeoffTemplateImportGroup group = entity as TakeoffTemplateImportGroup;
			if (null != group)
				{
				foreach (TakeoffTemplateImportEntity child in group)
					{
					SplitWBSandDescription(separator, child);
					}
				}
		    }

		/// <summary>
		/// Only names ending in att, csv or txt, ignoring case, are checked; any other file is
		/// taken to have WBS. For those three, only the first top-level entity decides, and it must
		/// have a non-empty WBS; an empty root also counts as having WBS.
		/// </summary>
		private static bool CatalogHasWBSField (string fileName, TakeoffTemplateImportRoot root)
		    {
			//test file type, only CSV & Attribute files come here
			string fileExt= fileName.Substring(fileName.Length - 3).ToLower();
			if ( "att" != fileExt && "csv" != fileExt && "txt" != fileExt )
				return true;

			IEnumerator<TakeoffTemplateImportEntity> treeNode = root.GetEnumerator( );
			treeNode.Reset( );
			if ( treeNode.MoveNext( ) )		//check the 1st item
				{
				TakeoffTemplateImportEntity item = treeNode.Current;
				if ( null != item )
					{
					bool haveValue = ! string.IsNullOrEmpty( item.WBS );
					return haveValue;
					}
				}

			return true;
			}

		/// <summary>
		/// A null Remarks clears the entity's remarks, whereas a null WBS leaves the existing WBS
		/// alone.
		/// </summary>
		private void SetCommonPropertity( TakeoffTemplateImportEntity importEntity, ITakeoffEntity entity )
			{
			if ( importEntity.Remarks != null )
				entity.Remarks = importEntity.Remarks;
			else
				entity.Remarks = string.Empty;

			if ( importEntity.WBS != null )
				entity.WBS = importEntity.WBS;
			}

		/// <summary>
		/// True when the unit is unset or its unit system differs from the project's, such as feet
		/// in a metric project.
		/// </summary>
		private bool InvalidImportUnit( UnitOfMeasurement uom, ITakeoffInstance instance )
			{
			if ( ( uom == UnitOfMeasurement.Unset ) ||
				instance.ActiveProject.IsMetric != ( UnitSystem.Metric == UnitSystemUtility.GetUnitSystem( uom ) ) )
				return true;
			return false;
			}

		/// <summary>
		/// Out-of-range scales fall back to the default; NaN needs its own test because both
		/// comparisons with NaN are false.
		/// </summary>
		private double UpdateScale( double templateScale )
			{
			double scale;

			scale = templateScale;
			if ( TakeoffUISettings.HatchScale.MinScale > templateScale || TakeoffUISettings.HatchScale.MaxScale < templateScale || Double.IsNaN( templateScale ) )
				{
				scale = TakeoffUISettings.HatchScale.DefaultScale;
				}

			return scale;
			}

		/// <summary>
		/// Sends one CreateEntity notification for the top-level new entities and selects the last
		/// of them, then one UpdateEntity notification for the modified entities.
		/// </summary>
		private void UpdateUI( ITakeoffInstance instance )
			{
			if ( null == instance )
				return;
			if ( null != TopLevelNewEnities && TopLevelNewEnities.Count > 0 )
				{
				( (IEventNotifier)instance.TakeoffCore.TakeoffEventManager ).Notify( "CreateEntity",
							new CreateEntityEventArgs( TopLevelNewEnities ) );
				ITakeoffEntity te = TopLevelNewEnities[ TopLevelNewEnities.Count - 1 ];
				instance.TakeoffCore.SelectionSet.Select<ITakeoffEntity>( te );
				}
			if ( null != UpdateEntities && UpdateEntities.Count > 0 )
				( (IEventNotifier)instance.TakeoffCore.TakeoffEventManager ).Notify( "UpdateEntity",
							new UpdateEntityEventArgs( UpdateEntities ) );
			}

		/// <summary>
		/// The formula and unit of a quantity are set only when the template gives a unit for it;
		/// the time and cost quantity types are always set.
		/// </summary>
		private void SetQuantityFromImportItem( ITakeoffItem takeoffItem, TakeoffTemplateImportItem importItem )
			{
			IQuantity iq1 = takeoffItem.Quantity1;

			if ( null != iq1 && !String.IsNullOrEmpty( importItem.QuantityUOM1 ) )
				{
				takeoffItem.Quantity1.DefaultFormula = importItem.Quantity1Type;
				iq1.UpdateUOM( importItem.QuantityUOM1 );
				}

			IQuantity iq2 = takeoffItem.Quantity2;
			if ( null != iq2 && !String.IsNullOrEmpty( importItem.QuantityUOM2 ) )
				{
				takeoffItem.Quantity2.DefaultFormula = importItem.Quantity2Type;
				iq2.UpdateUOM( importItem.QuantityUOM2 );
				}

			takeoffItem.Time.QuantityType = ConvertIndex2QuantityType( importItem.TimeQuantityIndex );
			takeoffItem.MaterialCost.QuantityType = ConvertIndex2QuantityType( importItem.MaterialQuantityIndex );
			takeoffItem.LaborCost.QuantityType = ConvertIndex2QuantityType( importItem.LaborQuantityIndex );
			takeoffItem.SubcontractorCost.QuantityType = ConvertIndex2QuantityType( importItem.SubcontractorQuantityIndex );
			takeoffItem.EquipmentCost.QuantityType = ConvertIndex2QuantityType( importItem.EquipmentQuantityIndex );
			}
			
		/// <summary>
		/// Any index other than the three listed maps to None.
		/// </summary>
		private TakeoffQuantityType ConvertIndex2QuantityType( TakeoffTemplateImportItem.BaseQuantityIndexType qty )
			{
			TakeoffQuantityType tqt = TakeoffQuantityType.None;
			if ( TakeoffTemplateImportItem.BaseQuantityIndexType.Quantity1 == qty )
				{
				tqt = TakeoffQuantityType.Quantity1;
				}
			else if ( TakeoffTemplateImportItem.BaseQuantityIndexType.Quantity2 == qty )
				{
				tqt = TakeoffQuantityType.Quantity2;
				}
			else if ( TakeoffTemplateImportItem.BaseQuantityIndexType.QuantityTake == qty )
				{
				tqt = TakeoffQuantityType.Take;
				}
			return tqt;
			}


		/// <summary>
		/// Only d, wk and mo are recognized, ignoring case; an empty or other string, such as "hr",
		/// falls back to minutes.
		/// </summary>
		private UnitOfMeasurement ConvertTimeUom2TimeUnit( string timeUom )
			{
			UnitOfMeasurement uom = UnitOfMeasurement.TimeMinute;// minute is the default 
			if ( !String.IsNullOrEmpty( timeUom ) )
				{
				timeUom = timeUom.ToLowerInvariant( );
				if ( "d" == timeUom )
					{
					uom = UnitOfMeasurement.TimeDay;
					}
				else if ( "wk" == timeUom )
					{
					uom = UnitOfMeasurement.TimeWeek;
					}
				else if ( "mo" == timeUom )
					{
					uom = UnitOfMeasurement.TimeMonth;
					}
				}

			return uom;
			}

		/// <summary>
		/// Only updated entities are written here; new ones were already stored by AddChild.
		/// </summary>
		private void StoreUpdateEntityToDataBase( )
			{
			if ( UpdateEntities != null )
				foreach ( ITakeoffEntity te in UpdateEntities )
					{
					if ( null != te )
						te.ModifyInDatabase( );
					}
			}

		/// <summary>
		/// ImportTemplate assigns this result to the project, so an import that creates and updates
		/// nothing leaves the project not dirty.
		/// </summary>
		private bool Dirty( )
			{
			bool dirty = false;
			if ( ( TopLevelNewEnities != null && TopLevelNewEnities.Count > 0 ) ||
			   ( UpdateEntities != null && UpdateEntities.Count > 0 ) )
				dirty = true;
			return dirty;
			}

		#endregion

		#region Public Static Methods
		/// <summary>
		/// Returns true only when the whole import completed. It returns false for a null instance
		/// or root, an empty template, a missing entity processor, a cancelled dialog or any
		/// exception, whose message is shown in a box. needRecalculate becomes true only when the
		/// merge choice is Merge.
		/// </summary>
		public static bool ImportTemplate( ITakeoffInstance instance, TakeoffTemplateImportRoot root, string fileName, bool prompt, MergeChoice defaultMerge, out bool needRecalculate )
			{
			bool success = false;
			needRecalculate = false;
			// Avoid error if app is closed
			if ( null == instance || null == root )
				return success;

			bool empty = true;

			// The loop only tests whether a first child exists.
			foreach ( TakeoffTemplateImportEntity child in (TakeoffTemplateImportGroup)root )
				{
				empty = false;
				break;
				}
			if (empty) //length of root=0
				return success;

			ITakeoffEntityProcessor tep = instance.ActiveProject.EntityProcessor;
			if ( null == tep )
				return success;

			ImportUtilities importClass = new ImportUtilities( );
			importClass.Root = root;
			importClass.CollisionsRoot = new TemplateCollisionNodes( root, null, instance.ActiveProject.EntityProcessor.RootEntity );
			importClass.TopLevelNewEnities = new List<ITakeoffEntity>( );
			importClass.CollectEntitiesID = new List<int>( );
			importClass.UpdateEntities = new List<ITakeoffEntity>( );
			// The progress dialog gets its own thread and message loop, apart from the thread that
			// runs the import.
			Thread pt = new Thread( new ParameterizedThreadStart( ImportUtilities.StartProgress ) );
			pt.Name = "Importing Template Progress Bar";
			pt.Start( new ProgressThreadParams( instance.TakeoffApplication.ApplicationProductName,
					string.Format( CultureInfo.CurrentCulture, Resources.STR_IMPORTPROGRESS, Path.GetFileName( fileName ) ) ) );
			// Spins until StartProgress publishes the dialog, because ShowProgress and EndProgress
			// do nothing while mProgress is null.
			do
				{
				}
			while ( mProgress == null );

			// Pushed before the try and popped in finally, so each call pops exactly the timer it
			// pushed.
			MetricMonitor.Instance.Push( new MonitorItemTimer( "ImportUtilities.ImportTemplate" ) );

			try
				{
				CIP.waypointReachedTemplate("import", fileName);

				IList<string> templateFilePath = new List<string>( );
				templateFilePath.Add( fileName );
				importClass.CollectData( );
				// Failures here throw TakeoffImportException, which the catch block reports in a
				// message box.
				if ( !importClass.ValidateIndexes( ) )
					throw new TakeoffImportException( TakeoffImportException.eError.UnrecognizedItem );
				if ( !importClass.ValidateDependencies( ) )
					throw new TakeoffImportException( TakeoffImportException.eError.CircularDependency );

				SelectItemsToImport siti = new SelectItemsToImport( importClass.mRoot );
				IWin32Window owner = null;
				if ( null != instance.TakeoffForm )
					owner = instance.TakeoffForm.Form;

				// Cancelling the item selection ends the import before any project data changes.
				if ( false == importClass.DisplayDlg( siti, owner ) )
					return success;

				// The WBS split runs after the selection dialog, on the whole root.
				if ( !CatalogHasWBSField(fileName, root) ) //if wbs is empty
					{
					PostProcessCatalogWithoutWBS(fileName, root);
					}

				string longCur = string.Empty;
				instance.ActiveProject.ProjectSettings.GetProjectSetting( "CURRENCY_LONG", ref longCur );
				string shortCur = string.Empty;
				instance.ActiveProject.ProjectSettings.GetProjectSetting( "CURRENCY_SHORT", ref shortCur );

				string templateCurrency = root.TemplateCurrency;
				// A template currency that matches neither the project's long nor short name,
				// ignoring case, needs a conversion rate. Cancelling ends the import, and an
				// accepted rate scales every cost in ImportItem.
				if ( !longCur.Equals( templateCurrency, StringComparison.OrdinalIgnoreCase )
						&& !shortCur.Equals( templateCurrency, StringComparison.OrdinalIgnoreCase ) )
				{ 
					CurrencyConversionForm cc = new CurrencyConversionForm( instance.ActiveProject.Currency, templateCurrency ); 
					if ( importClass.DisplayDlg( cc, owner ) )
					{
						importClass.mRate = cc.RateNumber;						
					}
					else
						return success;
				}

				MergeChoice mergeChoice = importClass.ValidateCollisions( tep, prompt, defaultMerge, owner );
				// Cancel ends the import here, and only Merge asks the caller to recalculate.
				if ( mergeChoice == MergeChoice.Cancel )
					return success;
				else if ( mergeChoice == MergeChoice.Merge )
					needRecalculate = true;

				// Update assignment cache file
				AssignmentManager.Instance.SaveAssignmentRecords( root.Path );

				// Records are saved for the template path and then read back for the file name,
				// before UpdateFromOptions applies them to the tree.
				AssignmentManager.Instance.ReadAssignmentRecords( templateFilePath );
				// Update imported entities
				// This call does nothing if the root doesn't have any Id in the assignment record
				UpdateFromOptions( root, AssignmentManager.Instance.EntitiesDictionary );


				// Created only after every dialog that can end the import has passed.
				importClass.mAddedObjects = new Dictionary<string, KeyValuePair<TakeoffTemplateImportItem, ITakeoffItem>>( );

				// An empty project root is locked when the import is about to fill it.
				if ( tep.RootEntity.Count == 0 && importClass.mRoot.Count != 0 )
					tep.RootEntity.Locked = true;

				foreach ( TakeoffTemplateImportEntity child in importClass.mRoot )
					{
					// Each top-level template entity is imported under the project root, with the
					// collision root as its collision parent.
					importClass.ImportItem( instance, tep.RootEntity, child, mergeChoice, importClass.CollisionsRoot );
					}
				// Assemblies are rebuilt only after all items exist, and colors are checked
				// afterwards.
				importClass.ResolveAssemblies( instance );
				importClass.ResolveColors( instance, tep );

				// Database updates for modified entities and the UI notifications come after all
				// changes are made.
				importClass.StoreUpdateEntityToDataBase( );
				importClass.UpdateUI( instance );
				instance.ActiveProject.IsDirty = importClass.Dirty( );
				success = true;
				}
			catch ( Exception e )
				{
				// Display an error message if an exception occurred while importing the
				// template
				string strMessage = e.Message;
				MessageBox.Show( strMessage );
				}
			finally
				{
				// Runs on every path, including the early returns inside the try: it closes the
				// progress dialog, aborts its thread and pops the timer.
				EndProgress( );
				pt.Abort( );
				MetricMonitor.Instance.Pop( );
				}
			return success;
			}
			#endregion
		#endregion
		}
	}
