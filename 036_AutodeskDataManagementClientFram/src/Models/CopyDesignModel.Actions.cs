using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Internal.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Results;

namespace Autodesk.DataManagement.Client.Framework.Vault.Models
{
    using File = Autodesk.Connectivity.WebServices.File;
    using PropertyDefinition = Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.PropertyDefinition;

    /// <summary>
    /// What the copy does to each file beside the file store copy: the rules that choose the
    /// properties written back, the associations, the BOM and the properties of the new version.
    /// </summary>
    public sealed partial class CopyDesignModel
    {
        /// <summary>
        /// Chooses the rules of each copied file: the rules of the copy-all rule set without
        /// conditions apply to every file; a file without rules falls back to the first rule.
        /// </summary>
        private void EvaluateRuleConditionCriteria(IEnumerable<FileIteration> files)
        {
            m_fileToRule.Clear();
            if (CopyAllPropertiesRuleSet == null)
                return;

            var unconditionalRules = CopyAllPropertiesRuleSet.Rules.Where(r => r.Conditions == null || !r.Conditions.Any()).ToList();
            if (!unconditionalRules.Any())
                return;

            foreach (FileIteration file in files.Where(f => f != null))
            {
                if (!m_fileToRule.ContainsKey(file))
                    m_fileToRule.Add(file, new List<Rule>(unconditionalRules));
            }
        }

        /// <summary>
        /// The content properties to write into the copy of the file: the values modified in the
        /// model, through the file's rule; propertyItems gets the vault properties to set
        /// afterwards.
        /// </summary>
        private List<PropWriteReq> GetPropertiesForWriteBack(string newName, string originalName, FileIteration file, long cntSrcId,
            out List<PropertyItem> propertyItems, string classId, string propertiesDateMappingOption)
        {
            var values = m_modifiedValues.GetValues(file).ToDictionary(pair => pair.Key, pair => pair.Value.Value);

            List<Rule> rules;
            Rule rule = m_fileToRule.TryGetValue(file, out rules) && rules.Any()
                ? rules[0]
                : CopyAllPropertiesRuleSet == null ? null : CopyAllPropertiesRuleSet.Rules.FirstOrDefault();

            return PropertyUtils.GetPropertiesToWriteBack(m_connection, file, cntSrcId, values, rule,
                out propertyItems, false, classId, propertiesDateMappingOption);
        }

        /// <summary>
        /// Puts the written values on the root component of the BOM too, so the BOM shows what
        /// the file now holds.
        /// </summary>
        private void UpdateBomProperties(List<PropWriteReq> propWriteRequests, BOM bom)
        {
            if (bom == null || bom.PropArray == null || bom.CompAttrArray == null || propWriteRequests == null)
                return;

            int rootIndex = BomUtils.GetRootComponentIndex(bom);
            if (rootIndex < 0)
                return;
            long rootId = bom.CompArray[rootIndex].Id;

            foreach (PropWriteReq request in propWriteRequests)
            {
                BOMProp prop = bom.PropArray.FirstOrDefault(p => string.Equals(p.Moniker, request.Moniker, StringComparison.OrdinalIgnoreCase));
                if (prop == null)
                    continue;
                foreach (BOMCompAttr attr in bom.CompAttrArray.Where(a => a.CompId == rootId && a.PropId == prop.Id))
                    attr.Val = request.Val == null ? null : Convert.ToString(request.Val, System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// The associations of the new version: one for each child reference that is not removed,
        /// to the uploaded copy of the child where there is one, else to the child's file.
        /// </summary>
        private List<FileAssocParam> CreateFileAssociationsFromReferences(CopyDesignEntityDefinition definition,
            IDictionary<CopyDesignEntityDefinition, IEntity> originalDefinitionToUploadedEntity)
        {
            var associations = new List<FileAssocParam>();
            foreach (CopyDesignReference reference in definition.ChildReferences)
            {
                if (reference.Status == CopyDesignReference.StatusEnum.Remove || reference.Child == null)
                    continue;

                IEntity child;
                if (!originalDefinitionToUploadedEntity.TryGetValue(reference.Child, out child))
                    child = reference.Child.Entity;
                var childFile = child as FileIteration;
                if (childFile == null)
                    continue;

                var relationship = reference.EntityRelationship as EntityRelationship;
                associations.Add(new FileAssocParam
                {
                    CldFileId = childFile.EntityIterationId,
                    RefId = relationship == null ? null : relationship.RefId,
                    Source = relationship == null ? null : relationship.RelationshipType,
                    Typ = reference.IsAttachment ? AssociationType.Attachment : AssociationType.Dependency,
                    ExpectedVaultPath = reference.Child.FolderPath + "/" + (reference.Child.NewName ?? reference.Child.Name),
                });
            }
            return associations;
        }

        /// <summary>
        /// Gives the new version the category that the property items ask for, when it differs.
        /// </summary>
        private File UpdateBehavior(File addedFile, List<PropertyItem> propertyItems)
        {
            PropertyItem categoryItem = propertyItems.FirstOrDefault(item =>
                item.PropertyDefinition != null
                && string.Equals(item.PropertyDefinition.SystemName, PropertyUtils.SystemName_CategoryName, StringComparison.OrdinalIgnoreCase));
            if (categoryItem == null || categoryItem.Value == null)
                return addedFile;

            EntityCategory category = m_connection.CategoryManager.FindCategory(EntityClassIds.Files, categoryItem.Value.ToString(), true);
            if (category == null || (addedFile.Cat != null && addedFile.Cat.CatId == category.ID))
                return addedFile;

            File[] updated = m_connection.WebServiceManager.DocumentServiceExtensions.UpdateFileCategories(
                new[] { addedFile.MasterId }, new[] { category.ID }, Resource.CopyDesign_UpdatedProperties);
            return updated != null && updated.Length > 0 ? updated[0] : addedFile;
        }

        /// <summary>
        /// Sets the vault properties of the new version: the file is checked out, its property
        /// values set and checked in again with its associations.
        /// </summary>
        private File UpdateVaultProperties(File addedFile, List<FileAssocParam> fileAssociations, string comment, List<PropertyItem> propertyItems)
        {
            var items = propertyItems.Where(item => item.PropertyDefinition != null && item.PropertyDefinition.Id > 0).ToList();
            if (!items.Any())
                return addedFile;

            var documentService = m_connection.WebServiceManager.DocumentService;
            ByteArray downloadTicket;
            File checkedOut = documentService.CheckoutFile(addedFile.Id, CheckoutFileOptions.Master, Environment.MachineName, string.Empty, comment, out downloadTicket);

            var values = new PropInstParamArray
            {
                Items = items.Select(item => new PropInstParam { PropDefId = item.PropertyDefinition.Id, Val = item.Value }).ToArray()
            };
            documentService.UpdateFileProperties(new[] { checkedOut.MasterId }, new[] { values });

            return documentService.CheckinUploadedFile(checkedOut.MasterId, comment, false, DateTime.UtcNow,
                fileAssociations != null ? fileAssociations.ToArray() : null, null, true, checkedOut.Name,
                checkedOut.FileClass, checkedOut.Hidden, null);
        }

        /// <summary>
        /// Renames the file's BOM for its copy: the root gets the new name and part number, the
        /// children the uploaded copies.
        /// </summary>
        private void UpdateBom(ref BOM bom, List<IEntity> files, CopyDesignEntityDefinition definition, CopyDesignResult result,
            Dictionary<long, long> masterIdToIterationId)
        {
            if (bom == null)
                return;

            var iterationToMasterId = masterIdToIterationId == null
                ? new Dictionary<long, long>()
                : masterIdToIterationId.ToDictionary(pair => pair.Value, pair => pair.Key);
            var bomData = new BomData(bom, files, iterationToMasterId);
            bom = bomData.UpdateBOM(definition, result.OriginalDefinitionToUploadedEntity);
        }
    }
}
