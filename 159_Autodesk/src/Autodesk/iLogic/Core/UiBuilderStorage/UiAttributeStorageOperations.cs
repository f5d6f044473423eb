/*
 * Renames a parameter or rule wherever it is referenced by forms stored in a document.
 * RenameInventorObject loads every form through a UiAttributeStorage and applies the rename
 * delegate to each one. It saves a form back only when the delegate reports a change, and returns
 * the GUIDs of the forms it changed.
 */
using System;
using System.Collections.Generic;

using Autodesk.iLogic.UiBuilder;
using Autodesk.iLogic.UiBuilderCore.Data;

using Inventor;

namespace Autodesk.iLogic.Core.UiBuilderStorage
{
	/// <summary>
	///  Methods for manipulating form data stored in an Inventor document.
	/// </summary>
	public static class UiAttributeStorageOperations
	{
		public static ICollection<Guid> RenameParameter( Document doc, string oldName, string newName )
		{
			return RenameInventorObject( RenameParameterInForm, doc, oldName, newName );
		}

		public static ICollection<Guid> RenameRule( Document doc, string oldName, string newName )
		{
			return RenameInventorObject( RenameRuleInForm, doc, oldName, newName );
		}


		private static ICollection<Guid> RenameInventorObject(
		Func<FormSpecification, string, string, bool> renameFunction,
		Document doc, string oldName, string newName )
		{
			var referringFormGuids = new List<Guid>();

			UiAttributeStorage storage = new UiAttributeStorage( doc );

			// Passing String.Empty excludes no real name, so the launcher form is included.
			var referringFormNames = storage.UsedNames( string.Empty );
			foreach(string formName in referringFormNames)
			{
				FormSpecification spec = storage.LoadFormSpecification( formName );

				if(renameFunction( spec, oldName, newName ))
				{
					// SaveFormSpecification calls EnsureGuids, so the GUID read next is filled in
					// even for a spec that had none.
					storage.SaveFormSpecification( spec );
					referringFormGuids.Add( spec.Guid );
				}
			}

			return referringFormGuids;
		}

		public static bool RenameParameterInForm( FormSpecification formSpec,
		string oldName, string newName )
		{
			return formSpec.RenameParameter( oldName, newName );
		}

		public static bool RenameRuleInForm( FormSpecification formSpec,
		string oldName, string newName )
		{
			return formSpec.RenameRule( oldName, newName );
		} // RenameRuleInForm


		/// <summary>
		/// Quickly checks whether a document potentially has forms in it.
		/// </summary>
		public static bool HasAnyForms( Document doc )
		{
			// Documents that DocumentHasiLogicInterest rejects are not scanned for attribute sets.
			if(!global::iLogic.Utility.DocOfInterest.DocumentHasiLogicInterest( doc ))
				return false;

			UiAttributeStorage storage = new UiAttributeStorage( doc );
			return storage.ContainsForms;
		} // HasAnyForms
	} // UiAttributeStorageOperations
} // namespace Autodesk.iLogic.Core.UiBuilderStorage
