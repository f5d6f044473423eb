using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;

namespace Autodesk.DataManagement.Client.Framework.Vault.Internal.CopyDesign
{
    /// <summary>
    /// This class handles data manipulation that is specific to BOM generation
    /// Internal use only
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    internal class BomData
    {
        /// <summary>
        /// Attribute values are matched to this property by its moniker; the lookup compares it
        /// case-insensitively.
        /// </summary>
        private const string PARTNUMBER_MONIKER = "Part Number!{32853F0F-3444-11D1-9E93-0060B03C1CA6}!nvarchar";
        /// <summary>
        /// Cleared or set together with the part number so both attributes of a component stay in
        /// step.
        /// </summary>
        private const string EQUIVALENCE_MONIKER = "EquivalenceValue!{32853F0F-3444-11D1-9E93-0060B03C1CA6}!nvarchar";
        private Connectivity.WebServices.BOM m_bom;
        private IEnumerable<IEntity> m_fileList;
        private Dictionary<long, long> m_iterationsToMasterIds;

        /// <summary>
        /// The file list is copied, so later changes to the caller's list are not seen; the BOM and
        /// the id map are kept by reference and edited in place.
        /// </summary>
        public BomData(Connectivity.WebServices.BOM bom, List<IEntity> fileList, Dictionary<long, long> iterationsToMasterIds)
        {
            m_bom = bom;
            m_fileList = new List<IEntity>(fileList);
            m_iterationsToMasterIds = iterationsToMasterIds;
        }

        public Connectivity.WebServices.BOM UpdateBOM(CopyDesignEntityDefinition copyDef, ConcurrentDictionary<CopyDesignEntityDefinition, IEntity> originalDefinitionToUploadedEntity, bool updatePartNumber = true)
        {
            // Drawings carry no structure to rename, so the BOM is handed back untouched.
            if (copyDef.IsDrawing)
            {
                return m_bom;
            }
            IEntity uploadedEntity = copyDef.Entity;
            // The root is the uploaded file itself, so only it gets the caller's part number
            // choice; children below are renamed but never get a new part number.
            UpdateBomWithPartNumber(uploadedEntity, copyDef, true, updatePartNumber);
            foreach (CopyDesignReference childRef in copyDef.ChildReferences)
            {
                if (!childRef.Child.IsDrawing)
                {
                    // Children not yet uploaded have no entry here and are skipped, leaving their
                    // components as they were.
                    originalDefinitionToUploadedEntity.TryGetValue(childRef.Child, out uploadedEntity);
                    if (uploadedEntity != null)
                        UpdateBomWithPartNumber(uploadedEntity, childRef.Child, false, false);
                }
            }
            return m_bom;
        }

        /// <summary>
        /// This method supports upload of all design data as a single operation.
        /// </summary>
        /// <param name="file">File to update bom with</param>
        /// <param name="copyDef">Copy definition to update bom with</param>
        /// <param name="isUpdateRootComponent">Whether or not we are updating the details of the root component of the BOM with the new name from the definition</param>
        public void UpdateBomWithPartNumber(IEntity file, CopyDesignEntityDefinition copyDef, bool isUpdateRootComponent, bool isUpdatePartNumber)
        {
            int compIndex = -1;
            if (isUpdateRootComponent)
            {
                // The root component stands for the file being uploaded, so no name search is
                // needed.
                compIndex = BomUtils.GetRootComponentIndex(m_bom); //Get the root component... which is the file we are uploading.
            }
            else
            {
                // Components may be named with or without the extension, so the full new name is
                // tried first and the bare name second, e.g. "Bracket.ipt" then "Bracket".
                compIndex = BomUtils.FindComponentIndex(m_bom, copyDef.Entity.EntityIterationId, copyDef.Entity.EntityMasterId, copyDef.NewName, m_iterationsToMasterIds);
                if (compIndex == -1)
                    compIndex = BomUtils.FindComponentIndex(m_bom, copyDef.Entity.EntityIterationId, copyDef.Entity.EntityMasterId, System.IO.Path.GetFileNameWithoutExtension(copyDef.NewName), m_iterationsToMasterIds);
            }
            // A component that cannot be found or lies outside the array is left alone; nothing
            // below runs.
            if (compIndex == -1 || !BomUtils.ValidateComponentIndex(m_bom, compIndex))
                return;

            string newComponentNameWithoutExtension = System.IO.Path.GetFileNameWithoutExtension(copyDef.NewName);
            if (isUpdatePartNumber)
            {
                UpdatePartNumber(BomUtils.GetComponentDefId(m_bom, compIndex), newComponentNameWithoutExtension);
            }

            // Only copied or changed entries get a new name and file reference; the phantom
            // refresh below runs either way.
            if (copyDef.IsCopy || copyDef.IsAutoCopied() || copyDef.IsEdited())
            {
                // Without properties and attributes the BOM cannot hold part numbers, and the
                // component is then named without its extension.
                bool isBomSupportsParts = m_bom.PropArray != null && m_bom.CompAttrArray != null;
                //DWG files: since they will not be copied, we are keeping the part number created for them during upload.
                if (isBomSupportsParts && copyDef.NewName.EndsWith(".dwg", StringComparison.OrdinalIgnoreCase) )
                {
                    // A DWG keeps the extension in its name only when the BOM really has a part
                    // number property.
                    isBomSupportsParts = false;
                    for (int index = 0; index < m_bom.PropArray.Length; index++)
                    {
                        if (m_bom.PropArray[index].Moniker == PARTNUMBER_MONIKER)
                        {
                            isBomSupportsParts = true;
                            break;
                        }
                    }
                }
                if (isBomSupportsParts)
                    CopyBOMNode(compIndex, copyDef.NewName, newComponentNameWithoutExtension, file.EntityIterationId, isUpdatePartNumber);
                else
                    CopyBOMNode(compIndex, newComponentNameWithoutExtension, newComponentNameWithoutExtension, file.EntityIterationId, isUpdatePartNumber);

            }
            RefreshBOMFromPhantom(file.EntityIterationId, compIndex);
        }

        /// <summary>
        /// Writes the value into both the part number and the equivalence attribute of one
        /// component definition; missing arrays make it a no-op.
        /// </summary>
        private void UpdatePartNumber(long compId, string newPartNumber)
        {
            if (m_bom == null || m_bom.PropArray == null || m_bom.CompAttrArray == null) return;
            bool foundPartNumberMoniker = false;
            bool foundEquivalenceMoniker = false;
            for (int prop = 0; prop < m_bom.PropArray.Length; prop++)
            {
                BOMProp checkBomProp = m_bom.PropArray[prop];
                if (string.Compare(checkBomProp.Moniker, PARTNUMBER_MONIKER, true) == 0)
                {
                    UpdatePropertyValue(checkBomProp, compId, newPartNumber);
                    foundPartNumberMoniker = true;
                }
                else if (string.Compare(checkBomProp.Moniker, EQUIVALENCE_MONIKER, true) == 0)
                {
                    UpdatePropertyValue(checkBomProp, compId, newPartNumber);
                    foundEquivalenceMoniker = true;
                }
                // Stops once both properties have been handled, since each moniker is expected
                // once.
                if (foundPartNumberMoniker && foundEquivalenceMoniker)
                    break;
            }
        }

        /// <summary>
        /// Update value of the moniker property
        /// </summary>
        /// <param name="bomProp"></param>
        /// <param name="compId"></param>
        /// <param name="newValue"></param>
        private void UpdatePropertyValue(BOMProp bomProp, long compId, string newValue)
        {
            //This logical backwards search is meant to optimize against the fact equivalance values
            //are placed just after part numbers in the CompAttrArray.
            for (int i = m_bom.CompAttrArray.Length - 1; i >= 0; i--)
            {
                BOMCompAttr attr = m_bom.CompAttrArray[i];
                // Only the first match from the end is changed; a component is assumed to have at
                // most one attribute per property.
                if (bomProp.Id == attr.PropId && compId == attr.CompId)
                {
                    m_bom.CompAttrArray[i].Val = newValue;
                    break;
                }
            }
        }

        /// <summary>
        /// Make a component copy with new component name and new XRefId
        /// </summary>
        /// <param name="compIndex"></param>
        /// <param name="newComponentName">Value for the name of the component.</param>
        /// <param name="newCompNameWithoutExt">Updated part number to be used when NOT copying, but instead updating part number (i.e release version upload).</param>
        /// <param name="xRefId"></param>
        /// <param name="updatePartNumber">Whether or not to update the part number with a new value.</param>
        private void CopyBOMNode(int compIndex, string newComponentName, string newCompNameWithoutExt, long xRefId, bool updatePartNumber)
        {
            if (!BomUtils.ValidateComponentIndex(m_bom, compIndex))
                return;

            // A part number is either set to the new name or cleared, never kept from the source
            // component.
            if (updatePartNumber)
            {
                UpdatePartNumber(BomUtils.GetComponentDefId(m_bom, compIndex), newCompNameWithoutExt);
            }
            else
            {
                //  When not updating the Part Number, it means this a Copy operation and the new 
                //  file won't have the same Part Number as the file being copied.  So at this point, remove 
                //  the Part Number from the new copy.
                RemovePartNumber(BomUtils.GetComponentDefId(m_bom, compIndex));
            }

            // An XRefId of -1 marks a component with no file reference, and it is kept that way.
            if (BomUtils.GetComponentXRefID(m_bom, compIndex) != -1)
                BomUtils.SetComponentXRefID(ref m_bom, compIndex, xRefId);

            BomUtils.SetComponentName(ref m_bom, compIndex, newComponentName);
        }

        /// <summary>
        /// Removes the Part Number and Equivalence Value properties from the component.
        /// </summary>
        /// <param name="compId">The component Id</param>
        public void RemovePartNumber(long compId)
        {
            if (m_bom == null || m_bom.PropArray == null || m_bom.CompAttrArray == null)
                return;
            bool foundPartNumberMoniker = false;
            bool foundEquivalenceMoniker = false;
            for (int prop = 0; prop < m_bom.PropArray.Length; prop++)
            {
                BOMProp checkBomProp = m_bom.PropArray[prop];
                if (string.Compare(checkBomProp.Moniker, PARTNUMBER_MONIKER, true) == 0)
                {
                    ClearProperty(checkBomProp, compId);
                    foundPartNumberMoniker = true;
                }
                else if (string.Compare(checkBomProp.Moniker, EQUIVALENCE_MONIKER, true) == 0)
                {
                    ClearProperty(checkBomProp, compId);
                    foundEquivalenceMoniker = true;
                }
                if (foundPartNumberMoniker && foundEquivalenceMoniker)
                    break;
            }
        }

        /// <summary>
        /// Clears the value of the property for the provided component
        /// </summary>
        /// <param name="bomProp">The property to clear</param>
        /// <param name="compId">The component Id</param>
        private void ClearProperty(BOMProp bomProp, long compId)
        {
            //This logical backwards search is meant to optimize against the fact equivalance values
            //are placed just after part numbers in the CompAttrArray.
            for (int i = m_bom.CompAttrArray.Length - 1; i >= 0; i--)
            {
                BOMCompAttr attr = m_bom.CompAttrArray[i];
                if (bomProp.Id == attr.PropId && compId == attr.CompId)
                {
                    // The attribute stays in the array with an empty value rather than being
                    // removed.
                    attr.Val = string.Empty;
                    break;
                }
            }
        }

        /// <summary>
        /// Refreshes the BOM from a phantom, if the component is a phantom.
        /// </summary>
        /// <param name="fileIterationId">The file Id of the phantom</param>
        /// <param name="compIndex">The index of the component</param>
        private void RefreshBOMFromPhantom(long fileIterationId, int compIndex)
        {
            // Internal phantoms have no separate file, so only external ones are rebuilt from
            // their phantom entry.
            if (BomUtils.IsPhantom(m_bom, compIndex) && !BomUtils.IsComponentInternal(m_bom, compIndex))
                RefreshPhantom(compIndex, fileIterationId);
        }

        /// <summary>
        /// Redo-creates the BOM information for nested phantoms.
        /// </summary>
        /// <param name="compIndex">The component index of the phantom</param>
        /// <param name="newXRefId">The file Id for the phantoms new location.</param>
        private void RefreshPhantom(int compIndex, long newXRefId)
        {
            if (!BomUtils.ValidateComponentIndex(m_bom, compIndex)) return;

            if (m_bom == null) 
                return;
            BOMComp currentComp = m_bom.CompArray[compIndex];

            foreach (BOMComp c in m_bom.CompArray)
            {
                // The phantom's own entry is the external-read component with no file reference
                // that shares this UniqueId; only the first such entry is used.
                if (c.XRefId == -1 && c.XRefTyp == XRefTypeEnum.External && currentComp.UniqueId == c.UniqueId)
                {
                    RefreshPhantom(currentComp, c, newXRefId);
                    break;
                }
            }
        }

        /// <summary>
        /// Children are removed before the copy so the old and new structure never mix under this
        /// component.
        /// </summary>
        private void RefreshPhantom(BOMComp currentComp, BOMComp phantomComp, long newXRefId)
        {
            //Remove the children of the current component
            RemovePhantomChildren(currentComp);
            currentComp.Name = phantomComp.Name;
            currentComp.XRefId = newXRefId;

            //Copy the children of the phantom component to the current component
            CopyPhantomChildren(currentComp.Id, phantomComp.Id);
        }

        /// <summary>
        /// Removes the children from nested phantoms.
        /// </summary>
        /// <param name="bomComp"></param>
        private void RemovePhantomChildren(BOMComp bomComp)
        {
            Dictionary<long, long> componentsToDelete = new Dictionary<long, long>();

            if (m_bom.InstArray != null)
            {
                List<BOMInst> phantomChildren = BomUtils.GetPhantomInstances(m_bom, bomComp);
                List<BOMInst> instances = new List<BOMInst>(m_bom.InstArray);
                foreach (BOMInst inst in phantomChildren)
                {
                    // The dictionary is used as a set of child ids; the value is never read.
                    componentsToDelete[inst.CldId] = 1;
                    instances.Remove(inst);
                }
                m_bom.InstArray = instances.ToArray();
            }

            if (componentsToDelete.Count > 0)
            {
                //Remove any still necessary data present in previous instances from the parent list
                foreach (BOMInst remainingInstance in m_bom.InstArray)
                {
                    if (componentsToDelete.ContainsKey(remainingInstance.CldId))
                        componentsToDelete.Remove(remainingInstance.CldId);
                    else
                        if (componentsToDelete.ContainsKey(remainingInstance.ParId))
                        componentsToDelete.Remove(remainingInstance.ParId);
                }

                foreach (long compId in componentsToDelete.Keys)
                    RemoveComponent(compId);
            }
        }

        /// <summary>
        /// Instances and attributes go first so nothing is left pointing at a removed definition.
        /// </summary>
        private void RemoveComponent(long compId)
        {
            RemoveInstances(compId);
            RemoveComponentAttributes(compId);
            RemoveSchemeOccurrences(compId);
            RemoveComponentDefinition(compId);
        }

        /// <summary>
        /// Removes all instances with the provided ComponentId from the BOM's collection
        /// </summary>
        /// <param name="compId">The ComponentId of the instances to be removed</param>
        private void RemoveInstances(long compId)
        {
            if (m_bom.InstArray == null)
                return;

            List<BOMInst> newInstanceList = new List<BOMInst>(m_bom.InstArray);
            // Walking backwards keeps the indexes of the copy aligned with the array while
            // removing.
            for (int i = m_bom.InstArray.Length - 1; i > -1; i--)
            {
                BOMInst instance = m_bom.InstArray[i];
                // Instances where the component is parent or child are both dropped.
                if (instance.CldId == compId || instance.ParId == compId)
                    newInstanceList.RemoveAt(i);
            }
            m_bom.InstArray = newInstanceList.ToArray();
        }

        /// <summary>
        /// Removes all component attributes with the provided ComponentId from the BOM's collection
        /// </summary>
        /// <param name="compId">The ComponentId of the attributes to be removed</param>
        public void RemoveComponentAttributes(long compId)
        {
            if (m_bom.CompAttrArray == null)
                return;

            List<BOMCompAttr> compAttrList = new List<BOMCompAttr>(m_bom.CompAttrArray);
            for (int i = compAttrList.Count - 1; i > -1; i--)
            {
                if (compAttrList[i].CompId == compId)
                {
                    compAttrList.RemoveAt(i);
                }
            }
            m_bom.CompAttrArray = compAttrList.ToArray();
        }

        /// <summary>
        /// Removes all scheme occurrences with the provided compId from the BOM's collection
        /// </summary>
        /// <param name="compId">The ComponentId of the scheme occurrences to be removed</param>
        private void RemoveSchemeOccurrences(long compId)
        {
            if (m_bom.SchmOccArray == null)
            {
                return;
            }

            List<BOMSchmOccur> schemeOccurrences = new List<BOMSchmOccur>(m_bom.SchmOccArray);
            for (int i = schemeOccurrences.Count - 1; i > -1; i--)
            {
                if (schemeOccurrences[i].CompId == compId)
                {
                    schemeOccurrences.RemoveAt(i);
                }
            }
            m_bom.SchmOccArray = schemeOccurrences.ToArray();
        }

        /// <summary>
        /// Removes the component definition with the provided ComponentId from the BOM's collection of component definitions
        /// </summary>
        /// <param name="compId">The ComponentId of the component definition to remove</param>
        private void RemoveComponentDefinition(long compId)
        {
            if (m_bom.CompArray == null)
            {
                return;
            }

            for (int i = m_bom.CompArray.Length - 1; i > -1; i--)
            {
                if (m_bom.CompArray[i].Id == compId)
                {
                    List<BOMComp> compList = new List<BOMComp>(m_bom.CompArray);
                    compList.RemoveAt(i);
                    m_bom.CompArray = compList.ToArray();
                    break;
                }
            }
        }

        /// <summary>
        /// Copies the children of the component "copyFromCompId" to the component "copyToCompId"
        /// </summary>
        /// <param name="copyToCompId"></param>
        /// <param name="copyFromCompId"></param>
        private void CopyPhantomChildren(long copyToCompId, long copyFromCompId)
        {
            if (m_bom.InstArray == null)
                return;

            // Guards against handling the same component twice when several instances share one
            // child.
            Dictionary<BOMComp, bool> handledComponents = new Dictionary<BOMComp, bool>();

            foreach (BOMInst inst in m_bom.InstArray)
            {
                if (inst.ParId == copyFromCompId)
                {
                    BOMComp phantomComp = CopyPhantomComponent(inst.CldId);
                    if (phantomComp != null && !handledComponents.ContainsKey(phantomComp))
                    {
                        handledComponents[phantomComp] = true;

                        // The source instances keep their place; new instances are added so the
                        // phantom's own structure stays intact.
                        CopyChildInstances(copyToCompId, phantomComp.Id, copyFromCompId, inst.CldId);
                        // Nested phantoms are copied level by level by recursing into them.
                        if (phantomComp.BOMStruct == BOMStructureEnum.BOM_STRUCTURE_PHANTOM)
                            CopyPhantomChildren(phantomComp.Id, inst.CldId);
                    }
                }
            }
        }

        /// <summary>
        /// This create new instances to segregate phantom instances from actual instances
        /// </summary>
        /// <param name="copyToParentId">Value for the parent instance to copy to</param>
        /// <param name="copyToChildId">Value for the child instance to copy to</param>
        /// <param name="copyFromParentId">Value for the parent instance to copy from</param>
        /// <param name="copyFromChildId">Value for the child instance to copy from</param>
        private void CopyChildInstances(long copyToParentId, long copyToChildId, long copyFromParentId, long copyFromChildId)
        {
            List<BOMInst> instancesToAdd = new List<BOMInst>();
            foreach (BOMInst inst in m_bom.InstArray)
            {
                if (inst.CldId == copyFromChildId && inst.ParId == copyFromParentId)
                {
                    BOMInst newInst = BomUtils.CloneInstance(inst);
                    newInst.ParId = copyToParentId;
                    newInst.CldId = copyToChildId;
                    instancesToAdd.Add(newInst);
                }
            }
            AddInstances(instancesToAdd);
        }

        /// <summary>
        /// This create new instances to segregate phantom instances from actual instances
        /// </summary>
        /// <param name="instancesToAdd">List of instances to add to the array</param>
        private void AddInstances(List<BOMInst> instancesToAdd)
        {
            List<BOMInst> instances = new List<BOMInst>(m_bom.InstArray);
            // New ids continue from the next free id, e.g. next id 40 with three instances gives
            // 40, 41, 42.
            long instId = BomUtils.GetNextInstanceId(m_bom);
            foreach (BOMInst inst in instancesToAdd)
            {
                inst.Id = instId++;
                instances.Add(inst);
            }
            m_bom.InstArray = instances.ToArray();
        }

        /// <summary>
        /// This copy phantom component of the BOM
        /// </summary>
        /// <param name="copyFromId">Value for the id of what is being copied from</param>
        private BOMComp CopyPhantomComponent(long copyFromId)
        {
            BOMComp copyFromComp = BomUtils.GetComponentFromId(m_bom, copyFromId);
            if (copyFromComp == null)
                return null;

            BOMComp newComp = null;

            // If the child's file was uploaded in this copy, its existing component is reused and
            // pointed at that file instead of being cloned.
            int foundPhantomCompId = FindPhantomComponent(m_bom, copyFromComp.XRefId, copyFromComp.Name);

            if (foundPhantomCompId == -1)
            {
                List<BOMComp> bomCompArray = new List<BOMComp>(m_bom.CompArray);
                newComp = BomUtils.CloneComponent(copyFromComp);
                newComp.Id = BomUtils.GetNextComponentId(m_bom);
                // A clone is marked as a download reference so it is not taken for the phantom's
                // read-only source.
                newComp.XRefTyp = XRefTypeEnum.External;
                bomCompArray.Add(newComp);
                m_bom.CompArray = bomCompArray.ToArray();

                CopyCompAttributesFromBOM(newComp.Id, copyFromId);
            }
            else
            {
                newComp = m_bom.CompArray[foundPhantomCompId];

                newComp.XRefId = copyFromComp.XRefId;
                newComp.Name = copyFromComp.Name;
            }

            return newComp;
        }

        /// <summary>
        /// This copy component attributes of the BOM
        /// </summary>
        /// <param name="copyToCompId">Value of the component ID to copy to</param>
        /// <param name="copyFromCompId">Value of the component ID to copy from</param>
        private void CopyCompAttributesFromBOM(long copyToCompId, long copyFromCompId)
        {
            if (m_bom == null || m_bom == null || m_bom.PropArray == null || m_bom.CompAttrArray == null)
                return;

            if (m_bom.PropArray == null || m_bom.CompAttrArray == null)
                return;

            List<BOMProp> bomPropArray = new List<BOMProp>(m_bom.PropArray);
            Dictionary<long, long> oldToNewPropIds = new Dictionary<long, long>();

            long nextPropId = BomUtils.GetNextPropertyId(m_bom);
            foreach (BOMProp bomProperty in m_bom.PropArray)
            {
                // Each property is mapped to an equivalent one where it exists, otherwise a new
                // property is added with the next free id.
                BOMProp bomEquivalentProperty = BomUtils.FindEquivalentProperty(m_bom, bomProperty);

                if (bomEquivalentProperty != null)
                {
                    oldToNewPropIds[bomProperty.Id] = bomEquivalentProperty.Id;
                }
                else
                {
                    oldToNewPropIds[bomProperty.Id] = nextPropId;

                    bomEquivalentProperty = new BOMProp();
                    bomEquivalentProperty.Id = nextPropId;

                    bomEquivalentProperty.Moniker = bomProperty.Moniker;
                    bomEquivalentProperty.Name = bomProperty.Name;
                    bomEquivalentProperty.DispName = bomProperty.DispName;
                    bomEquivalentProperty.PropId = bomProperty.PropId;
                    bomEquivalentProperty.PropSetId = bomProperty.PropSetId;
                    bomEquivalentProperty.Typ = bomProperty.Typ;

                    bomPropArray.Add(bomEquivalentProperty);
                    nextPropId++;
                }
            }
            m_bom.PropArray = bomPropArray.ToArray();

            List<BOMCompAttr> compAttrArray = new List<BOMCompAttr>(m_bom.CompAttrArray);
            long nextCompAttrId = BomUtils.GetNextComponentAttributeId(m_bom);
            // Only the source component's attributes are duplicated, each with a fresh id and the
            // mapped property id.
            foreach (BOMCompAttr bomCompAttr in m_bom.CompAttrArray)
            {
                if (bomCompAttr.CompId == copyFromCompId)
                {
                    BOMCompAttr newCompAttr = new BOMCompAttr();
                    newCompAttr.CompId = copyToCompId;
                    newCompAttr.Id = nextCompAttrId++;
                    newCompAttr.PropId = oldToNewPropIds.ContainsKey(bomCompAttr.PropId) ? oldToNewPropIds[bomCompAttr.PropId] : bomCompAttr.PropId;
                    newCompAttr.Val = bomCompAttr.Val;
                    compAttrArray.Add(newCompAttr);
                }
            }
            m_bom.CompAttrArray = compAttrArray.ToArray();
        }

        /// <summary>
        /// Finds the index of the component for the file whose iteration id matches the phantom XRefId
        /// </summary>
        /// <param name="bom">The BOM to search</param>
        /// <param name="phantomXRef">The XRefId of the phantom</param>
        /// <param name="phantomName">The name of the phantom</param>
        /// <returns>The component index, or -1 if none was found</returns>
        private int FindPhantomComponent(BOM bom, long phantomXRef, string phantomName)
        {
            int result = -1;
            // Only entries that are file iterations can be matched; the loop stops at the first
            // with this iteration id.
            foreach (FileIteration file in m_fileList)
            {
                if (file.EntityIterationId == phantomXRef)
                {
                    result = BomUtils.FindComponentIndex(bom, file.EntityIterationId, file.EntityMasterId, file.EntityName, m_iterationsToMasterIds);
                    break;
                }
            }
            return result;
        }        
    }
}
