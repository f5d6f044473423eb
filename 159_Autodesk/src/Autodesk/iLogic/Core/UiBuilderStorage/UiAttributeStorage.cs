/*
 * Keeps each form of an Inventor document in its own attribute set, named "iLogicInternalUi_" plus
 * the form name encoded with Base64String.ToBase64Safe. Each set holds up to three byte-array
 * attributes: FormSpec, FormState and Customization. State and customization are written only into
 * a set that already exists, so a form spec must be saved first. Form names are recovered by
 * decoding the set names, and sets that do not decode are skipped. Write access is always
 * reported, while read-only status follows whether the document can be modified.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Autodesk.iLogic.Common.Utility;
using Autodesk.iLogic.UiBuilder;
using Autodesk.iLogic.UiBuilderCore.Data;
using Autodesk.iLogic.UiBuilderCore.Storage;

using Inventor;

using Attribute = Inventor.Attribute;
using Convert = System.Convert;

namespace Autodesk.iLogic.Core.UiBuilderStorage
{
	/// <summary>
	/// Stores the form specifications within a document.
	/// </summary>
	public class UiAttributeStorage : UiAttributeStorageBase, iLogic.UiBuilder.UiStorage
	{
		public UiAttributeStorage( Document doc )
		: base( doc )
		{
		}

		public Document Document
		{
			get
			{
				return document;
			}
		}

		public bool IsGlobal
		{
			get
			{
				return false;
			}
		}

		public bool HaveWriteAccess
		{
			get
			{
				return true;
			}
		}

		public bool FormSpecificationExists(string formName)
		{
			return FindAttributeSet( formName ) != null;
		}

		/// <summary>
		/// The form name is not used; the answer depends only on the document.
		/// </summary>
		public bool IsReadOnly( string formName )
		{
			return !document.IsModifiable;
		}

		public void DeleteFormSpecification( string formName )
		{
			AttributeSet attribSet = FindAttributeSet( formName );
			if(attribSet != null)
				attribSet.Delete();
		}

		/// <summary>
		/// The comparison is ordinal because set names come from the exact form name. A rename that
		/// only changes letter case therefore leaves a separate old set to remove.
		/// </summary>
		public void DeleteOldFormSpecification( iLogic.UiBuilder.NameChange nameChange )
		{
			if(!string.Equals( nameChange.OldName, nameChange.NewName, StringComparison.Ordinal ))
				DeleteFormSpecification( nameChange.OldName );
		}

		public void DeleteAll()
		{
			// The matching sets are gathered first and deleted afterwards, so the document's
			// AttributeSets collection is not changed while it is being enumerated.
			List<AttributeSet> sets = new List<AttributeSet>( document.AttributeSets.Count );
			foreach(AttributeSet attributeSet in document.AttributeSets)
				if(attributeSet.Name.StartsWith( AttributeSetNamePrefix, StringComparison.Ordinal ))
					sets.Add( attributeSet );

			foreach(AttributeSet set in sets)
				set.Delete();
		}

		public FormSpecification LoadFormSpecification( string formName )
		{
			AttributeSet attribSet = FindAttributeSet( formName );
			Attribute attrib = GetAttribute( formName, FormSpecXmlAttributeName );
			// A form with no stored spec yields a fresh FormSpecification with that name, never
			// null.
			if(attrib == null)
				return new FormSpecification( formName );

			var bytes = (byte[]) attrib.Value;
			return FormSpecification.RestoreFromByteArray<FormSpecification>( bytes );
		}

		public void SaveFormSpecification( FormSpecification formSpec )
		{
			Core.iLogicCentral.Instance.EventsConnector.BeforeAddingiLogicObject( document );

			// GUIDs are filled in before serialization so that the saved bytes carry them.
			formSpec.EnsureGuids();

			byte[] bytes = formSpec.SaveToByteArray();
			AttributeSet attribSet = FindAttributeSet( formSpec.Name );
			// A set created just now cannot hold the attribute yet, so WriteAttributeData adds it
			// without checking NameIsUsed.
			bool justCreated = false;
			if(attribSet == null)
			{
				attribSet = CreateAttributeSet( formSpec.Name );
				justCreated = true;
			}
			WriteAttributeData( attribSet, justCreated, FormSpecXmlAttributeName, bytes );
			// When customization is not allowed, any stored customization is removed at each save.
			if(!formSpec.AllowCustomization)
				DeleteCustomization( formSpec );
		}


		public ICollection<string> UsedNames( string nameToExclude )
		{
			// Names are compared case-insensitively with the invariant culture, so names that
			// differ only in case count as one.
			HashSet<string> combined = new HashSet<string>( StringComparer.Create( CultureInfo.InvariantCulture, true ) );
			foreach(AttributeSet attributeSet in document.AttributeSets)
			{
				if(!attributeSet.Name.StartsWith( AttributeSetNamePrefix, StringComparison.Ordinal ))
					continue;

				string name = FormName( attributeSet.Name );
				if(string.IsNullOrEmpty( name ))
					continue;

				// A null nameToExclude keeps every name. String.Empty excludes nothing, because
				// empty names were already skipped.
				if(nameToExclude == null || !name.Equals( nameToExclude, StringComparison.OrdinalIgnoreCase ))
					combined.Add( name );
			}
			return combined;
		}

		public ICollection<string> FormNames
		{
			get
			{
				return UsedNames( FormSpecification.LauncherUiName );
			}
		}

		public void Rename( string oldFormName, string newFormName )
		{
			// RenameForm saves the spec, state and customization under the new name before the old
			// set is deleted. The ordinal check prevents deleting the set that was just written
			// when the two names are identical.
			UiStorageCommon.RenameForm( this, oldFormName, newFormName );

			if(!string.Equals( oldFormName, newFormName, StringComparison.Ordinal ))
				DeleteFormSpecification( oldFormName );
		}

		public void SaveFormState( FormSpecification formSpec, FormStatePersist formSize )
		{
			byte[] bytes = formSize.SaveToByteArray();
			AttributeSet attribSet = FindAttributeSet( formSpec.Name );

			// State for a form whose spec was never saved is dropped silently.
			if(attribSet == null)
				return;

			WriteAttributeData( attribSet, false, FormStateXmlAttributeName, bytes );
		}

		public FormStatePersist LoadFormState( FormSpecification formSpec )
		{
			Attribute attrib = GetAttribute( formSpec.Name, FormStateXmlAttributeName );
			if(attrib == null)
				return new FormStatePersist();

			var bytes = (byte[]) attrib.Value;
			return FormStatePersist.RestoreFromByteArray( bytes );
		}


		public void SaveCustomization( FormSpecification formSpec,
		CustomizationStorage customizationStorage )
		{
			byte[] bytes = customizationStorage.SaveToByteArray();
			SaveCustomization( formSpec, bytes );
		}

		public void SaveCustomization( FormSpecification formSpec, byte[] bytes )
		{
			AttributeSet attribSet = FindAttributeSet( formSpec.Name );

			if(attribSet == null)
				return;

			WriteAttributeData( attribSet, false, CustomizationAttributeName, bytes );
		}

		public bool LoadCustomization( FormSpecification formSpec, CustomizationStorage customizationStorage )
		{
			var bytes = LoadCustomization( formSpec );
			// Four bytes or fewer, including the empty array returned when the attribute is
			// missing, counts as no customization, and RestoreFromByteArray is not called.
			if(bytes.Length <= 4)
				return false;

			return customizationStorage.RestoreFromByteArray( bytes );
		}

		public byte[] LoadCustomization( FormSpecification formSpec )
		{
			Attribute attrib = GetAttribute( formSpec.Name, CustomizationAttributeName );
			// An empty array, not null, signals that no customization is stored.
			if(attrib == null)
				return new byte[0];
			return (byte[]) attrib.Value;
		}

		public void DeleteCustomization( FormSpecification formSpec )
		{
			Attribute attrib = GetAttribute( formSpec.Name, CustomizationAttributeName );
			if(attrib != null)
				attrib.Delete();
		}


		public void ResetFormState( FormSpecification formSpec )
		{
			UiStorageCommon.ResetFormState( this, formSpec );
		}

		public void ResetStateAndCustomization( FormSpecification formSpec )
		{
			UiStorageCommon.ResetStateAndCustomization( this, formSpec );
		}

		private const string AttributeSetNamePrefix = "iLogicInternalUi_";
		private const string FormSpecXmlAttributeName = "FormSpec";
		private const string FormStateXmlAttributeName = "FormState";
		private const string CustomizationAttributeName = "Customization";

		#region UiAttributeStorage specific methods

		/// <summary>
		/// Returns the first form with ShowOnPlaceComponent set, or null if there is none. Because
		/// the names come from a HashSet, which of several such forms is found first is not
		/// specified. The launcher form is skipped by an exact, case-sensitive match.
		/// </summary>
		internal FormSpecification FindShowOnPlaceComponentForm()
		{
			var names = UsedNames( String.Empty );
			foreach(var name in names)
			{
				if(name == FormSpecification.LauncherUiName)
					continue;

				var spec = LoadFormSpecification( name );
				if(spec.ShowOnPlaceComponent)
					return spec;
			}

			return null;
		} // FindShowOnPlaceComponentForm


		/// <summary>
		/// A linear scan over all attribute sets with an exact ordinal name match.
		/// </summary>
		private AttributeSet FindAttributeSet( string formName )
		{
			string name = AttributeSetName( formName );
			foreach(AttributeSet attributeSet in document.AttributeSets)
			{
				if(attributeSet.Name == name)
					return attributeSet;
			}
			return null;
		} // FindAttributeSet


		private AttributeSet CreateAttributeSet( string formName )
		{
			string name = AttributeSetName( formName );
			return document.AttributeSets.Add( name, false );
		} // CreateAttributeSet


		/// <summary>
		/// FormName reverses this encoding by stripping the prefix and calling
		/// Base64String.FromBase64Safe.
		/// </summary>
		private string AttributeSetName( string formName )
		{
			return AttributeSetNamePrefix + Base64String.ToBase64Safe( formName );
		} // AttributeSetName


		private static void WriteAttributeData( AttributeSet attribSet, bool newlyCreated,
		string attributeName, byte[] bytes )
		{
			// An existing attribute is overwritten in place; otherwise a new byte-array attribute
			// is added.
			if(!newlyCreated && attribSet.NameIsUsed[attributeName])
			{
				attribSet[attributeName].Value = bytes;
			}
			else
			{
				attribSet.Add( attributeName, ValueTypeEnum.kByteArrayType, bytes );
			}
		} // WriteAttributeData


		/// <summary>
		/// Returns null when either the set or the named attribute is absent.
		/// </summary>
		private Attribute GetAttribute( string formName, string attributeName )
		{
			AttributeSet attribSet = FindAttributeSet( formName );

			Attribute attrib = null;
			if(attribSet != null && attribSet.NameIsUsed[attributeName])
				attrib = attribSet[attributeName];

			return attrib;
		} // GetAttribute


		private string FormName( string attributeSetName )
		{
			int fixLength = AttributeSetNamePrefix.Length;
			// A name that is no longer than the prefix has nothing to decode. For this and for
			// undecodable names the empty string is returned, which callers treat as not a form.
			if(attributeSetName.Length <= fixLength)
				return string.Empty;

			try
			{
				return Base64String.FromBase64Safe( attributeSetName.Substring( fixLength ) );
			}
			catch(FormatException)
			{
				return string.Empty;
			}
		} // FormName

		#endregion UiAttributeStorage specific methods
	} // class UiAttributeStorage
} // namespace Autodesk.iLogic.Core.UiBuilderStorage
