/*
 * Holds logic shared by the document and project storages, written only against the UiStorage
 * interface. Renaming copies a form's spec, state and customization to the new name but leaves
 * deleting the old entry to the caller. Resetting invalidates the stored size and, if asked, drops
 * the customization.
 */
using System.Collections.Generic;

using Autodesk.iLogic.UiBuilder;
using Autodesk.iLogic.UiBuilderCore.Data;
using Autodesk.iLogic.UiBuilderCore.Storage;

namespace Autodesk.iLogic.Core.UiBuilderStorage
{
	/// <summary>
	/// Reusable pieces of the UI storage subsystem.
	/// </summary>
	public static class UiStorageCommon
	{
		public static void RenameForm( UiStorage storage, string oldName, string newName )
		{
			// State and customization are read while the spec still has its old name, because both
			// are located by the spec's name.
			var spec = storage.LoadFormSpecification( oldName );
			var oldSize = storage.LoadFormState( spec );
			var oldCustomization = storage.LoadCustomization( spec );

			spec.Name = newName;
			storage.SaveFormSpecification( spec );

			// State is copied only when its size is valid, and customization only when non-empty.
			// A state-only or customization-only form therefore loses nothing real.
			if(oldSize.SizeIsValid)
				storage.SaveFormState( spec, oldSize );

			if(oldCustomization != null && oldCustomization.Length > 0)
				storage.SaveCustomization( spec, oldCustomization );
		} // RenameForm


		/// <summary>
		/// Finds an unambiguous name for a form based on a base name.
		/// </summary>
		public static string GetAvailableName( ICollection<string> usedNames,
		string baseName, bool tryWithoutNumber )
		{
			// Find number to start search from.
			int length = usedNames.Count;
			string name = baseName;
			int number = 0;
			// With used names {"Form", "Form 1", "Form 2"} and no try without a number, the search
			// starts at 3 and returns "Form 3". With tryWithoutNumber it tries "Form", "Form 1"
			// and "Form 2", then returns "Form 3". Matching follows the collection's own comparer,
			// which is case-insensitive for sets returned by UsedNames.
			if(!tryWithoutNumber)
			{
				number = length;
				if(number == 0)
					++number;
				name = AddNumberToName( baseName, number );
			}

			while(usedNames.Contains( name ))
			{
				++number;
				name = AddNumberToName( baseName, number );
			}

			return name;
		} // GetAvailableName


		internal static string AddNumberToName( string baseName, int number )
		{
			return baseName + " " + number.ToString();
		} // AddNumberToName


		public static void ResetFormState( UiStorage storage, FormSpecification formSpec )
		{
			// With attribute storage, nothing is saved if the form has no attribute set.
			var state = storage.LoadFormState( formSpec );
			state.InvalidateSize();
			storage.SaveFormState( formSpec, state );
		} // ResetFormState


		public static void ResetStateAndCustomization( UiStorage storage, FormSpecification formSpec )
		{
			// Customization is deleted before the state is reset. The two steps do not depend on
			// each other's result.
			storage.DeleteCustomization( formSpec );
			ResetFormState( storage, formSpec );
		} // ResetStateAndCustomization
	} // class UiStorageCommon
} // namespace Autodesk.iLogic.Core.UiBuilderStorage
