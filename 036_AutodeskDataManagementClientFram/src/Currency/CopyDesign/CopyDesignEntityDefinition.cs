using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Models;
using Autodesk.DataManagement.Client.Framework.Interfaces;
using Autodesk.DataManagement.Client.Framework.Internal.ExtensionMethods;
using Connectivity.Shared.Utilities;
using System.ComponentModel;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	public sealed class CopyDesignEntityDefinition
	{
		private readonly CopyDesignModel m_model;
		private readonly DefinitionCopyInfo m_copyInfo;
		private DefinitionAutoCopyInfo m_autoCopiedInfo;
		private readonly UInt32 m_definitionId;
		private IDefinitionInfo m_definitionInfo;
		private IEntity m_entity;
		private bool m_doNotEdit;
		private bool? m_isAutoCopied;
		private bool? m_requiresEdit;
		private List<CopyDesignReference> m_childReferences= new List<CopyDesignReference>();

        public string Name
        {
            get
            {
                if (m_copyInfo != null) return m_copyInfo.Name;
                if (m_autoCopiedInfo != null) return m_autoCopiedInfo.Name;
                return Entity.EntityName;
            }
        }

        public string NewName { get; set; }

        /// <summary>
        /// The revision of the entity: 0 for an entity without revisions.
        /// </summary>
        public long RevisionNumber
        {
            get
            {
                var file = Entity as FileIteration;
                return file == null || file.RevisionInfo == null ? 0 : file.RevisionInfo.RevisionId;
            }
        }

        public UInt32 Id
        {
            get
            {                
                return m_definitionId;
            }
        }

		public IEntity Entity
		{
			get
			{
                return m_entity;
			}
		}

        public bool IsDrawing
        {
            get
            {
                return m_definitionInfo.IsDrawing;
            }
        }

		public string FolderPath
		{
			get
			{
				if (m_copyInfo != null)
				{
					return m_copyInfo.DestinationFolderPath;
				}
				if (m_autoCopiedInfo != null)
				{
					return m_autoCopiedInfo.DestinationFolderPath;
				}
				return m_definitionInfo.FolderPath;
			}
		}

        public string OriginalFolderPath { get; private set; }

        public IEnumerable<CopyDesignReference> ChildReferences { get { return m_childReferences; } }
        	            
        public bool IsAutoCopied()
        {
            CalculateAndSetAutoCopiedIfInvalid();
            return m_isAutoCopied.Value;
        }

        public bool IsEdited()
        {            
            if (!IsCopy || !IsAutoCopied())
            {
                if (!IsDoNotEdit)
                {
                    return RequiresEdit();
                }                
            }
            return false;
        }

        public bool RequiresEdit()
        {
            CalculateAndSetRequiresEditIfInvalid();
            return m_requiresEdit.Value;
        }

		public bool IsDoNotEdit
		{
			get
			{
				return !IsCopy && m_doNotEdit;
			}
			internal set
			{
                m_doNotEdit = value;
                m_requiresEdit = null;
                m_requiresEdit = CalculateRequiresEdit();
			}
		}

		public DefinitionCopyInfo CopyInfo
		{
			get
			{
				return m_copyInfo;
			}
		}

		public DefinitionAutoCopyInfo AutoCopiedInfo
		{
			get
			{
				return m_autoCopiedInfo;
			}
		}

        public bool IsCopy
        {
            get
            {
                return m_copyInfo != null;
            }
        }

		internal event EventHandler<DefinitionModifiedEventArgs> IsAutoCopiedChanged;
		internal event EventHandler<DefinitionModifiedEventArgs> AutoCopiedInfoChanged;
        internal event EventHandler<CopyDesignDefinitionsEventArgs> AutoCopiedNameChanged;
        internal event EventHandler<CopyDesignDefinitionsEventArgs> AutoCopiedFolderChanged;
		internal event EventHandler<DefinitionModifiedEventArgs> RequiresEditChanged;

		internal CopyDesignEntityDefinition(CopyDesignModel model, UInt32 definitionId, IEntity entity, IDefinitionInfo definitionInfo)
		{
			if (model == null) throw new ArgumentNullException("model");
			if (definitionInfo == null) throw new ArgumentNullException("definitionInfo");
			if (entity == null) throw new ArgumentNullException("entity");
            
			m_model = model;
			m_definitionId = definitionId;			
			m_entity = entity;
			m_definitionInfo = definitionInfo;
            m_model.DefinitionsNameChanged += copyDesignModel_DefinitionsNameChanged;
            m_model.DefinitionsDestinationFolderChanged += copyDesignModel_DefinitionsDestinationFolderChanged;
            OriginalFolderPath = FolderPath;
            
            m_copyInfo = null;
            m_autoCopiedInfo = null;
			m_isAutoCopied = false;
			m_requiresEdit = false;
		}

        private bool IsAutoCopiedInfoToBeUpdated(CopyDesignDefinitionsEventArgs e, out CopyDesignEntityDefinition newDef)
        {
            newDef = null;
            if (m_autoCopiedInfo == null || e.Definitions == null ||  !e.Definitions.Any())
            {
                return false;
            }

            foreach (var t in e.Definitions)
            {
                if ((t.CopyInfo != null || t.AutoCopiedInfo != null))
                {
                    if (m_autoCopiedInfo.ChildDefUsedToCalculateName == t)
                    {
                        newDef = t;
                        return true;
                    }
                }
            }
            return false;
        }

        private void copyDesignModel_DefinitionsDestinationFolderChanged(object sender, CopyDesignDefinitionsEventArgs e)
        {
            CopyDesignEntityDefinition newDef = null;
            if (IsAutoCopiedInfoToBeUpdated(e, out newDef) && newDef != null)
            {
                m_autoCopiedInfo.OnFolderChangedOfChildDef(newDef.FolderPath);
                FireAutoCopiedFolderChanged();
                FireIsAutoCopiedChanged();                
            }                                                               
        }

        private void copyDesignModel_DefinitionsNameChanged(object sender, CopyDesignDefinitionsEventArgs e)
        {            
            CopyDesignEntityDefinition newDef = null;
            if (IsAutoCopiedInfoToBeUpdated(e, out newDef) && newDef != null)
            {
                m_autoCopiedInfo.OnNameChangedOfChildDef(newDef.Name);
                FireAutoCopiedNameChanged();
                FireIsAutoCopiedChanged();                
            }                        
        }

        private void childDefinition_AutoCopiedNameChanged(object sender, CopyDesignDefinitionsEventArgs e)
        {
            CopyDesignEntityDefinition newDef = null;
            if (IsAutoCopiedInfoToBeUpdated(e, out newDef) && newDef != null)
            {
                m_autoCopiedInfo.OnNameChangedOfChildDef(newDef.Name);
                FireAutoCopiedNameChanged();
                FireIsAutoCopiedChanged();
            }            
        }

        private void childDefinition_AutoCopiedFolderChanged(object sender, CopyDesignDefinitionsEventArgs e)
        {
            CopyDesignEntityDefinition newDef = null;
            if (IsAutoCopiedInfoToBeUpdated(e, out newDef) && newDef != null)
            {
                m_autoCopiedInfo.OnFolderChangedOfChildDef(newDef.FolderPath);
                FireAutoCopiedFolderChanged();
                FireIsAutoCopiedChanged();                
            }
        }

		internal void SetChildReferences(IEnumerable<CopyDesignReference> references)
		{
			m_childReferences = new List<CopyDesignReference>();

			AddChildReferences(references);
		}

		internal void AddChildReferences(IEnumerable<CopyDesignReference> references)
		{
		    if (references == null)
		    {
				throw new ArgumentNullException("references");		        
		    }
		    if (!references.Any())
		    {
				return;
		    }
		    m_childReferences = m_childReferences.Concat(references).ToList();

			SubscribeToChildEvents(references);
            RecalculateIsAutoCopiedAndRequiresEditAndSendNotificationIfChanged();
		}

		internal void UpdateEntityAndDefinitionInfo(IEntity entity, IDefinitionInfo definitionInfo)
		{			
			if (entity.EntityMasterId != m_entity.EntityMasterId)
			{
				throw new InvalidOperationException("Updating the entity of a definition with an entity with a different master Id");
			}
			m_entity = entity;
			m_definitionInfo = definitionInfo;
		}

		private void RemoveChildReferences(IEnumerable<CopyDesignReference> references)
		{
		    if (references == null)
		    {
				throw new ArgumentNullException("references");		        
		    }
		    m_childReferences = m_childReferences.Except(references).ToList();

			UnsubscribeToChildEvents(references);
		}

        private void SubscribeToChildEvents(IEnumerable<CopyDesignReference> references)
        {
            foreach (var reference in references)
            {
                SubscribeToChildEvents(reference);
            }
        }

		private void UnsubscribeToChildEvents(IEnumerable<CopyDesignReference> references)
		{
			foreach (var reference in references)
			{
				UnsubscribeToChildEvents(reference);
			}
		}

		private void SubscribeToChildEvents(CopyDesignReference reference)
		{
			reference.ChildChanged += childReference_ChildChanged;
			reference.IsRemovedChanged += childReference_IsRemovedChanged;
			var childDefinition = reference.Child;
            SubscribeAutoCopiedChanged(childDefinition);			
		}

		private void UnsubscribeToChildEvents(CopyDesignReference reference)
		{
			reference.ChildChanged -= childReference_ChildChanged;
			reference.IsRemovedChanged -= childReference_IsRemovedChanged;
			var childDefinition = reference.Child;
			UnsubscribeAutoCopiedChanged(childDefinition);
		}
        
        private void SubscribeAutoCopiedChanged(CopyDesignEntityDefinition definition)
        {
            definition.IsAutoCopiedChanged += childDefinition_IsAutoCopiedChanged;
            definition.AutoCopiedInfoChanged += childDefinition_AutoCopiedInfoChanged;
            definition.AutoCopiedNameChanged += childDefinition_AutoCopiedNameChanged;
            definition.AutoCopiedFolderChanged += childDefinition_AutoCopiedFolderChanged;            
        }

        private void UnsubscribeAutoCopiedChanged(CopyDesignEntityDefinition definition)
        {
            definition.IsAutoCopiedChanged -= childDefinition_IsAutoCopiedChanged;
            definition.AutoCopiedInfoChanged -= childDefinition_AutoCopiedInfoChanged;
            definition.AutoCopiedNameChanged -= childDefinition_AutoCopiedNameChanged;
            definition.AutoCopiedFolderChanged -= childDefinition_AutoCopiedFolderChanged;            
        }

		private void childReference_IsRemovedChanged(object sender, EventArgs e)
		{
            RecalculateIsAutoCopiedAndRequiresEditAndSendNotificationIfChanged();
		}

		private void childDefinition_IsAutoCopiedChanged(object sender, EventArgs e)
		{
            RecalculateIsAutoCopiedAndRequiresEditAndSendNotificationIfChanged();
		}

        private void childDefinition_AutoCopiedInfoChanged(object sender, DefinitionModifiedEventArgs e)
		{
            RecalculateIsAutoCopiedAndSendNotificationIfChanged();
            UpdateAutoCopiedInfo(e.Definition);
		}

		private void childReference_ChildChanged(object sender, CopyDesignReference.ChildChangedEventArgs e)
		{
            var reference = e.Reference;
            var previousChild = e.PreviousChild;                       

			var child = reference.Child;
            UnsubscribeAutoCopiedChanged(previousChild);
            SubscribeAutoCopiedChanged(child);                        
		    RecalculateIsAutoCopiedAndRequiresEditAndSendNotificationIfChanged();
            UpdateAutoCopiedInfo();
		}
        
        internal CopyDesignEntityDefinition CreateCopy(UInt32 definitionId, NumberingScheme numberingScheme, ReferenceReadonly<Folder> referenceToDefaultDestinationFolder, string destinationFolderPathOverride, Func<UInt32> funcReferenceIdGenerator)
        {            
            return new CopyDesignEntityDefinition(m_model, definitionId, this, numberingScheme, referenceToDefaultDestinationFolder, destinationFolderPathOverride, funcReferenceIdGenerator);
        }


        internal void InvalidateAutoCopiedAndRequiresEdit()
		{
            m_isAutoCopied = null;
            m_autoCopiedInfo = null;
            m_requiresEdit = null;
		}

        internal void CalculateAutoCopiedAndRequiresEditIfInvalid()
        {
            CalculateAndSetRequiresEditIfInvalid();
            CalculateAndSetAutoCopiedIfInvalid();
            UpdateAutoCopiedInfo();
        }
        
        private CopyDesignEntityDefinition(CopyDesignModel model, UInt32 definitionId, CopyDesignEntityDefinition source, NumberingScheme numberingScheme, ReferenceReadonly<Folder> referenceToDefaultDestinationFolder, string destinationFolderPathOverride, Func<UInt32> funcReferenceIdGenerator)
		{
			if (model == null)
            {
                throw new ArgumentNullException("model");
            }            
			if (source == null)
			{
				throw new ArgumentNullException("source");
			}
			if (numberingScheme == null)
			{
				throw new ArgumentNullException("numberingScheme");
			}

            m_model = model;
            m_definitionId = definitionId;
            var fileIteration = source.Entity as FileIteration;
            m_entity = fileIteration != null ? (FileIteration) fileIteration.Clone() : source.Entity;            
            m_definitionInfo = source.m_definitionInfo;
            OriginalFolderPath = FolderPath;
            m_doNotEdit = false; //A copy counts as modified, so it is no longer a do not edit.            
			m_copyInfo = new DefinitionCopyInfo(source, numberingScheme, referenceToDefaultDestinationFolder, destinationFolderPathOverride);
			m_isAutoCopied = false;
			m_requiresEdit = false;

            var copyReferences = source.ChildReferences.Select(cr => cr.CreateCopyOfReferenceWithNewParent(funcReferenceIdGenerator(), this));             
            this.AddChildReferences(copyReferences.ToList());
		}        

        private IEnumerable<CopyDesignEntityDefinition> GetChildDefinitions()
        {
            return m_childReferences.Select(cr => cr.Child);            
        }

        private void CalculateAndSetRequiresEditIfInvalid()
        {
            if (m_requiresEdit != null) return;            
            m_requiresEdit = CalculateRequiresEdit();
        }

        private void CalculateAndSetAutoCopiedIfInvalid()
        {
            if (m_isAutoCopied != null) return;            
            m_isAutoCopied = CalculateIsAutoCopied();
        }

        private void RecalculateIsAutoCopiedAndRequiresEditAndSendNotificationIfChanged()
        {
            RecalculateRequiresEditAndSendNotificationIfChanged();
            RecalculateIsAutoCopiedAndSendNotificationIfChanged();
        }

        private void RecalculateIsAutoCopiedAndSendNotificationIfChanged()
        {            
            var autoCopiedPrevious = m_isAutoCopied;
            m_isAutoCopied = CalculateIsAutoCopied();
            if (m_isAutoCopied != autoCopiedPrevious)
            {
                FireIsAutoCopiedChanged();
            }            
        }

		private void FireIsAutoCopiedChanged()
		{
			var handler = IsAutoCopiedChanged;
            if (handler == null) return;            
            var args = new DefinitionModifiedEventArgs(this);
            handler(this, args);						
		}

        private void FireAutoCopiedInfoChanged()
        {
            var handler = AutoCopiedInfoChanged;
            if (handler == null) return;
            var args = new DefinitionModifiedEventArgs(this);
            handler(this, args);
        }

		private void FireAutoCopiedNameChanged()
		{
			var handler = AutoCopiedNameChanged;
			if (handler == null) return;
			var args = new CopyDesignDefinitionsEventArgs(this.ToSingleItemEnumerable());
			handler(this, args);
		}
        
        private void FireAutoCopiedFolderChanged()
        {
            var handler = AutoCopiedFolderChanged;
            if (handler == null) return;
            var args = new CopyDesignDefinitionsEventArgs(this.ToSingleItemEnumerable());
            handler(this, args);
        }

        private void RecalculateRequiresEditAndSendNotificationIfChanged()
        {            
            var requiresEditPrevious = m_requiresEdit;
            m_requiresEdit = CalculateRequiresEdit();
            if (m_requiresEdit != requiresEditPrevious)
            {
                FireRequiresEditChanged();                
            }            
        }

        private void FireRequiresEditChanged()
        {
            var handler = RequiresEditChanged;
            if (handler == null) return;            
            var args = new DefinitionModifiedEventArgs(this);
            handler(this, args);
        }
        
        private void UpdateAutoCopiedInfo()
        {
            if (m_isAutoCopied == true)
            {
                if (m_autoCopiedInfo != null && m_model.IsDefinitionAlreadyCopiedOrReplaced(m_autoCopiedInfo.ChildDefUsedToCalculateName))
                {
                    return;
                }

                var childDefinition = m_model.FindTheFirstCopiedOrReplacedChildDefinition(ChildReferences);
                if (childDefinition != null)
		        {
				    if ((m_autoCopiedInfo == null) || (m_autoCopiedInfo.ChildDefUsedToCalculateName != childDefinition))
				    {
                        m_autoCopiedInfo = CreateAutoCopy(childDefinition);
                        FireAutoCopiedInfoChanged();
				    }
		        }
            }
            else
            {
                if (m_autoCopiedInfo != null)
                {
                    m_autoCopiedInfo = null;
                    FireAutoCopiedInfoChanged();
                }                
            }
        }

        private void UpdateAutoCopiedInfo(CopyDesignEntityDefinition childDefToBeUsedForAutoCopyInfo)
        {
            if (childDefToBeUsedForAutoCopyInfo == null)
            {
                throw new ArgumentNullException("childDefToBeUsedForAutoCopyInfo");
            }
            if (m_isAutoCopied == true)
            {
                if (m_autoCopiedInfo != null && childDefToBeUsedForAutoCopyInfo != null && m_model.IsDefinitionAlreadyCopiedOrReplaced(childDefToBeUsedForAutoCopyInfo))
                {
                    return; 
                }                

                if ((m_autoCopiedInfo == null) || (m_autoCopiedInfo.ChildDefUsedToCalculateName != childDefToBeUsedForAutoCopyInfo))
                {
                    m_autoCopiedInfo = CreateAutoCopy(childDefToBeUsedForAutoCopyInfo);
                    FireAutoCopiedInfoChanged();
                }   
            }
            else
            {
                if (m_autoCopiedInfo != null)
                {
                    m_autoCopiedInfo = null;
                    FireAutoCopiedInfoChanged();
                }
            }
        }

        private DefinitionAutoCopyInfo CreateAutoCopy(CopyDesignEntityDefinition sourceDef)
        {
			return new DefinitionAutoCopyInfo(m_model, this, sourceDef);
        }

		private bool CalculateIsAutoCopied()
		{
            if (!m_model.LinkDrawingsAndModel)
            {
                return false;
            }
            if (IsCopy)
            {
                return false;
            }
			if (!IsDrawing)
			{
				return false;
			}
			if (IsDoNotEdit)
			{
				return false;
			}
			if (m_childReferences.Count == 0)
			{
				return false;
			}
		    if (m_childReferences.Any(cr => 
                cr.Status == CopyDesignReference.StatusEnum.Copy 
                || (cr.Status != CopyDesignReference.StatusEnum.Remove && cr.Child.IsAutoCopied())))
		    {
		        return true;
		    }
			return false;
		}

		private bool CalculateRequiresEdit()
		{
			if (IsDoNotEdit)
			{
				return false;
			}
            var isAddedEntity = m_model.IsAddedEntity(Entity);
			
			if (IsDrawing && !isAddedEntity)
			{
				return false;
			}
			if (m_childReferences.Count == 0)
			{
				return false;
			}
            if (m_childReferences.Any(cr => cr.Status != CopyDesignReference.StatusEnum.Original || cr.Child.IsAutoCopied()))
			{
				return true;
			}
			return false;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public sealed class DefinitionCopyInfo
		{
			private readonly CopyDesignEntityDefinition m_source;
			private readonly ReferenceReadonly<Folder> m_referenceToDefaultDestinationFolder;
			private string m_destinationFolderPathOverride;            	
			private NumberingScheme m_numberingScheme;            			
			private Dictionary<NumberingSchemeField, string> m_numberingSchemeFieldValues;
			private string m_name;
            private string m_baseName = string.Empty;


			internal DefinitionCopyInfo(CopyDesignEntityDefinition source, NumberingScheme numberingScheme, ReferenceReadonly<Folder> referenceToDefaultDestinationFolder, string destinationFolderPathOverride)
			{
				if (source == null) throw new ArgumentNullException("source");
                if (numberingScheme == null) throw new ArgumentNullException("numberingScheme");
			    if (referenceToDefaultDestinationFolder == null) throw new ArgumentNullException("referenceToDefaultDestinationFolder");

                m_source = source;                
				NumberingScheme = numberingScheme;
				m_referenceToDefaultDestinationFolder = referenceToDefaultDestinationFolder;

				m_destinationFolderPathOverride = destinationFolderPathOverride ?? m_source.FolderPath;				
			}

			public NumberingScheme NumberingScheme
			{
				get
				{
					return m_numberingScheme;
				}
				internal set
				{
				    if (value == null)
				    {
				        throw new ArgumentNullException("value");
				    }
				    m_numberingScheme = value;
					var fieldToValues = m_numberingScheme.GetFieldDefaultValues();
					m_numberingSchemeFieldValues = ApplyMacroToFieldValues(fieldToValues);
				}
			}
            
            public bool IsDestinationFolderOverridden
		    {
                get
                {
                    return m_destinationFolderPathOverride != null;    
                }
		    }

			public string DestinationFolderPath
			{
                get
                {
                    return m_destinationFolderPathOverride ?? GetDefaultDestinationFolderPath();                   
                }                
			}

			public IEnumerable<string> OrderedFreeTextFields
			{
			    get
			    {
			        var fieldModels = NumberingSchemeFieldPreviews;
                    var result = new List<string>();
                    foreach (var @field in NumberingScheme.Fields)
                    {
                        if (@field is FreeTextServerNumberingSchemeField || @field is PredefinedListServerNumberingSchemeField)
                        {
			                result.Add(fieldModels[@field]);
                        }                        
                    }
                    return result;
			    }
			}

			public IDictionaryReadonly<NumberingSchemeField, string> NumberingSchemeFieldValues
			{
				get { return m_numberingSchemeFieldValues.ToDictionaryReadonly(); }
			}

			public IDictionaryReadonly<NumberingSchemeField, string> NumberingSchemeFieldPreviews
			{
				get { return m_numberingScheme.GetFieldPreviews(m_numberingSchemeFieldValues).ToDictionaryReadonly(); }
			}

			internal void SetNumberingSchemeFieldValues(IDictionary<NumberingSchemeField, string> fieldToValue)
			{
				if (fieldToValue.Any(kvp => !IsFieldValueValid(kvp.Key, kvp.Value)))
				{
					throw new InvalidOperationException("Numbering scheme field values are not valid");
				}            
				m_numberingSchemeFieldValues = new Dictionary<NumberingSchemeField, string>(fieldToValue);
			}
            
			internal void SetNumberingSchemeFieldValue(NumberingSchemeField field, string value)
			{
				if (!IsFieldValueValid(field, value))
				{
					throw new InvalidOperationException("Numbering scheme field value is not valid");
				}
				var updatedNumberingSchemeFieldValues = new Dictionary<NumberingSchemeField, string>(m_numberingSchemeFieldValues);
				updatedNumberingSchemeFieldValues[field] = value;
				m_numberingSchemeFieldValues = updatedNumberingSchemeFieldValues;
			}
            
            internal void SetDestinationFolderOverride(string folderPath)
            {
                m_destinationFolderPathOverride = folderPath;                
            }

            internal void SetNameOverride(string newName)
            {
                Name = newName;
            }

            public string Name
            {
                get
                {
                    return CalculateName();
                }
                private set
                {
                    m_name = value;
                }
            }

            public string BaseName
            {
                get
                {
                    return GetNumberingSchemePreview() + m_source?.m_definitionInfo?.NameExtension;                    
                }
            }

            public static string NumberingSchemeMacro_BaseName { get { return "|BaseName|"; } }

            private string GetDefaultDestinationFolderPath()
			{
				var destinationFolder = m_referenceToDefaultDestinationFolder.Value;
				if (destinationFolder == null)
				{
					return null;
				}
				return destinationFolder.FullName;
			}

			private Dictionary<NumberingSchemeField, string> ApplyMacroToFieldValues(Dictionary<NumberingSchemeField, string> fieldToValues)
			{
				return fieldToValues.ToDictionary(kvp => kvp.Key, kvp => ApplyMacroToFieldValue(kvp.Value));
			}


			private string ApplyMacroToFieldValue(string value)
			{				
				var baseName = m_source.m_definitionInfo.BaseName;
				return value.Replace(NumberingSchemeMacro_BaseName, baseName);
			}

			private string GetNumberingSchemePreview()
			{				
				return m_numberingScheme?.GetPreview(m_numberingSchemeFieldValues)?.TrimStart();
			}

		    private string CalculateName()
			{
				var fkeyName = GetNumberingSchemePreview();
				if (fkeyName != m_baseName)
				{
					m_baseName = fkeyName;
					m_name = fkeyName + m_source.m_definitionInfo.NameExtension;
				}
				return m_name;
			}

			private bool IsFieldValueValid(NumberingSchemeField field, string value)
			{
				if (!NumberingScheme.Fields.Contains(field))
				{
					throw new InvalidOperationException("The field is not in this numbering scheme");
				}				
				return field.IsValidValue(value);
			}
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public sealed class DefinitionAutoCopyInfo
        {
            private readonly CopyDesignModel m_model;
        	private readonly CopyDesignEntityDefinition m_source;
			private readonly CopyDesignEntityDefinition m_childDefUsedToCalculateName;
			private string m_destinationFolderPathOverride;            			
			private string m_destinationNameOverride;
            

            internal DefinitionAutoCopyInfo(CopyDesignModel model, CopyDesignEntityDefinition source, CopyDesignEntityDefinition childDef)
            {
                if (source == null) throw new ArgumentNullException("source");

				m_model = model;
                m_source = source;
			    m_childDefUsedToCalculateName = FindDefToCalculateNameName(childDef);
                m_destinationNameOverride = CalculateName(m_childDefUsedToCalculateName.Name);
				m_destinationFolderPathOverride = m_childDefUsedToCalculateName.FolderPath ?? m_source.FolderPath;											
            }

            public bool IsDestinationFolderOverridden
            {
                get
                {
                    return m_destinationFolderPathOverride != null;    
                }
            }

            public string DestinationFolderPath
            {
                get
                {
					return m_destinationFolderPathOverride ?? m_source.FolderPath;
				}
            }

            public bool IsDestinationNameOverridden
            {
                get
                {
                    return m_destinationNameOverride != null;
                }
            }

            public string DestinationName
            {
                get
                {
					return m_destinationNameOverride ?? m_source.Name;
				}
			}

            internal void SetDestinationFolderOverride(string folderPath)
            {
                m_destinationFolderPathOverride = folderPath;                
            }
            
            public string Name
            {
                get
                {
                    return DestinationName;
                }
            }                       

			public CopyDesignEntityDefinition ChildDefUsedToCalculateName { get { return m_childDefUsedToCalculateName; } }


            public string CalculateName(string nameOfChild, List<string> existingFileNames)
            {
                if (nameOfChild == null)
                {
                    return m_source.Name;
                }                
                var filename = nameOfChild.Split(new string[] {m_childDefUsedToCalculateName.m_definitionInfo.NameExtension}, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault();
                var fallbackName = filename + m_source.m_definitionInfo.NameExtension;
			    return GetUniqueName(fallbackName, existingFileNames);
            }

            private string CalculateName(string nameOfChild)
            {
                if (nameOfChild == null)
                {
                    return m_source.Name;
                }
                var existingFileNames = m_model.AllDefinitions.Where(t => (t.AutoCopiedInfo != null && !ReferenceEquals(t.AutoCopiedInfo, this))).Select(t => t.Name).ToList();
                return CalculateName(nameOfChild, existingFileNames);                
            }


            private string GetUniqueName(string fileName, List<string> existingFileNames)
			{
				Func<string, int, string> funcNameGenerator = (fileNameWithoutExt, index) => (index == 1) ? fileNameWithoutExt : string.Format("{0}({1})", fileNameWithoutExt, index);
				return FileUtilites.GetUniqueName(fileName, existingFileNames, funcNameGenerator);
			}

            public void OnNameChangedOfChildDef(string childDefName)
            {
                m_destinationNameOverride = CalculateName(childDefName);
            }

            public void OnFolderChangedOfChildDef(string childDefPath)
            {
                m_destinationFolderPathOverride = childDefPath;
            }

            private CopyDesignEntityDefinition FindDefToCalculateNameName(CopyDesignEntityDefinition childDef)
            {
				if (childDef.AutoCopiedInfo == null)
                {
                    return childDef;
                }
			    return FindDefToCalculateNameName(childDef.AutoCopiedInfo.ChildDefUsedToCalculateName);
            }
        }

        internal class DefinitionModifiedEventArgs : EventArgs
        {
            private readonly CopyDesignEntityDefinition m_definition;

            public DefinitionModifiedEventArgs(CopyDesignEntityDefinition definition)
            {
                m_definition = definition;
            }

            public CopyDesignEntityDefinition Definition { get { return m_definition; } }
        }

        public interface IDefinitionInfo
        {
            bool IsDrawing { get; }
            string BaseName { get; }
            string NameExtension { get; }
            string FolderPath { get; }
        }
    }
}
