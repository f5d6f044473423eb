using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using Autodesk.Connectivity.WebServices;

namespace Autodesk.DataManagement.Client.Framework.Vault.Internal
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    internal static class BomUtils
    {
        /// <summary>
        /// Gets a BOM component's XRefID
        /// </summary>
        /// <param name="bom">The BoM containing the target component</param>
        /// <param name="compIndex">The target component's index</param>
        /// <returns>The XRefID</returns>
        public static long GetComponentXRefID(BOM bom, int compIndex)
        {
            // The index is checked against the component array; -1 is returned for an out-of-range
            // index.
            if (ValidateComponentIndex(bom, compIndex))
                return bom.CompArray[compIndex].XRefId;
            return -1;
        }
        /// <summary>
        /// Sets a BOM component's XRef ID. Does nothing if the bom or the key is null
        /// </summary>
        /// <param name="bom">The BoM containing the target component</param>
        /// <param name="compIndex">The target component's index</param>
        /// <param name="refID">The new XRefID value</param>
        public static void SetComponentXRefID(ref BOM bom, int compIndex, long refID)
        {
            if (ValidateComponentIndex(bom, compIndex))
                bom.CompArray[compIndex].XRefId = refID;
        }
        /// <summary>
        /// Sets a BOM component's name. Does nothing id the bom or the key is null or
        /// refers to an unexistent component
        /// </summary>
        /// <param name="bom">The BoM containing the target component</param>
        /// <param name="compIndex">The target component's index</param>
        /// <param name="newName">The new name</param>
        public static void SetComponentName(ref BOM bom, int compIndex, string newName)
        {
            if (newName != null && ValidateComponentIndex(bom, compIndex))
                bom.CompArray[compIndex].Name = newName;
        }
        /// <summary>
        /// Determines whether a component is phantom. Returns false if either the bom or the key are null,
        /// or the BoM is not consistent.
        /// </summary>
        /// <param name="bom">The BoM containing the target component</param>
        /// <param name="compIndex">The target component's index</param>
        /// <returns>True if the component is phantom</returns>
        public static bool IsPhantom(BOM bom, int compIndex)
        {
            // An out-of-range index yields false rather than throwing.
            return ValidateComponentIndex(bom, compIndex) && bom.CompArray[compIndex].BOMStruct == BOMStructureEnum.BOM_STRUCTURE_PHANTOM;
        }
        /// <summary>
        /// Makes a full copy of a BOMComp
        /// </summary>
        /// <param name="copyComp">The BOMComp to copy</param>
        /// <returns>The new object</returns>
        public static BOMComp CloneComponent(BOMComp copyComp)
        {
            return new BOMComp()
            {
                Id = copyComp.Id,
                XRefId = copyComp.XRefId,
                XRefTyp = copyComp.XRefTyp,
                UniqueId = copyComp.UniqueId,
                Name = copyComp.Name,
                CompTyp = copyComp.CompTyp,
                BaseUOM = copyComp.BaseUOM,
                BaseQty = copyComp.BaseQty,
                BOMStruct = copyComp.BOMStruct
            };
        }
        /// <summary>
        /// Makes a full copy of a BOMInst
        /// </summary>
        /// <param name="copyInst">The BOMComp to copy</param>
        /// <returns>The new object</returns>
        public static BOMInst CloneInstance(BOMInst copyInst)
        {
            return new BOMInst()
            {
                Id = copyInst.Id,
                CldId = copyInst.CldId,
                ParId = copyInst.ParId,
                Quant = copyInst.Quant,
                QuantOverde = copyInst.QuantOverde
            };
        }
        /// <summary>
        /// Finds the index of a component based on the best matching criterion based on the best-fit principle:
        /// 1. Exact match of XRefID
        /// 2. Match of the name, if the ref is internal
        /// 3. The component is an iteration of one of the masters in the "MasterId" list passed as a parameter
        /// </summary>
        /// <param name="bom">The BoM to search</param>
        /// <param name="xRefId">The component's XRefID</param>
        /// <param name="masterId">The component's master Id</param>
        /// <param name="name">The component's filename</param>
        /// <param name="iterationsToMasterIds">Iteration Id to master Id mapping</param>
        /// <returns>The BoM index. -1 if not found</returns>
        public static int FindComponentIndex(BOM bom, long xRefId, long masterId, string name, Dictionary<long, long> iterationsToMasterIds)
        {
            // An exact xref match anywhere in the array is searched for first; otherwise components
            // are tested in array order, and the first one that passes the remaining tests wins.
            int retVal = -1;
            //First chance: exact match of xrefs
            if (bom != null)
            {
                for (int i = 0; i < bom.CompArray.Length; ++i)
                {
                    if (bom.CompArray[i].XRefId == xRefId)
                        return i;
                }
                for (int i = 0; i < bom.CompArray.Length; ++i)
                {
                    BOMComp comp = bom.CompArray[i];
                    long curXRefId = comp.XRefId;
                    if (curXRefId == xRefId)
                    {
                        retVal = i;
                        break;
                    }

                    //If no xref match, see if it's an internal ref
                    if (comp.XRefTyp == XRefTypeEnum.Internal)
                    {
                        // Names are compared ignoring case.
                        if (string.Compare(comp.Name, name, true) == 0)
                        {
                            retVal = i;
                            break;
                        }
                    }
                    //Last chance. See if this is an iteration of master id.
                    else
                    {
                        // An xref that is not in the iteration map is skipped rather than looked
                        // up.
                        if (curXRefId > 0 && iterationsToMasterIds.ContainsKey(curXRefId) && iterationsToMasterIds[curXRefId] == masterId)
                        {
                            retVal = i;
                            break;
                        }
                    }
                }
            }
            return retVal;
        }
        /// <summary>
        /// Gets a valid ID for a new component in a BOM
        /// </summary>
        /// <param name="bom">A BOM</param>
        /// <returns>The next available component id</returns>
        public static long GetNextComponentId(BOM bom)
        {
            // Returns one more than the highest existing id, or 0 for an empty array; ids 1, 4 and
            // 2 give 5. Gaps left by removed entries are not reused.
            long nextId = 0;
            foreach (BOMComp comp in bom.CompArray)
            {
                if (comp.Id >= nextId)
                    nextId = comp.Id + 1;
            }
            return nextId;
        }
        /// <summary>
        /// Gets a valid ID for a new attribute in a BOM
        /// </summary>
        /// <param name="bom">A BOM</param>
        /// <returns>The next available attribute id</returns>
        public static long GetNextComponentAttributeId(BOM bom)
        {
            long nextId = 0;
            foreach (BOMCompAttr attr in bom.CompAttrArray)
            {
                if (attr.Id >= nextId)
                {
                    nextId = attr.Id + 1;
                }
            }
            return nextId;
        }
        /// <summary>
        /// Tries to find a BOMProp equivalent to the given one, based on the best-fit principle
        /// 1. if the moniker is not empty: equal to the moniker of the given prop
        /// 2. if the moniker is empty, equal values for id and setId, and equal types
        /// </summary>
        /// <param name="bom">The BoM to search on</param>
        /// <param name="copyProp">The prop to use as basis for the search</param>
        /// <returns>The best matching property</returns>
        public static BOMProp FindEquivalentProperty(BOM bom, BOMProp copyProp)
        {
            foreach (BOMProp prop in bom.PropArray)
            {
                // The moniker is compared only when both properties have one; otherwise the id,
                // set id and type must all match.
                if (!string.IsNullOrEmpty(copyProp.Moniker) && !string.IsNullOrEmpty(prop.Moniker))
                {
                    if (copyProp.Moniker == prop.Moniker)
                        return prop;
                }
                else if (copyProp.PropId == prop.PropId && copyProp.PropSetId == prop.PropSetId && copyProp.Typ == prop.Typ)
                {
                    return prop;
                }
            }
            return null;
        }
        /// <summary>
        /// Gets a BOM component from its Id
        /// </summary>
        /// <param name="bom">A BOM</param>
        /// <param name="compId">Component Id</param>
        /// <returns>The BOM component.</returns>
        /// <remarks>Component id is not guaranteed to be unique.</remarks>
        public static BOMComp GetComponentFromId(BOM bom, long compId)
        {
            // When ids repeat, the first component in array order is returned.
            foreach (BOMComp comp in bom.CompArray)
                if (comp.Id == compId)
                    return comp;
            return null;
        }
        /// <summary>
        /// Gets a valid ID for a BOM instance
        /// </summary>
        /// <param name="bom">A BOM</param>
        /// <returns>The next valid instance id</returns>
        public static long GetNextInstanceId(BOM bom)
        {
            long nextId = 0;
            // A BOM with no instance array gets id 0.
            if (bom.InstArray != null)
            {
                foreach (BOMInst inst in bom.InstArray)
                {
                    if (inst.Id >= nextId)
                        nextId =inst.Id + 1;
                }
            }
            return nextId;
        }
        /// <summary>
        /// Builds a list of the instances that are phantom descendants of a BOM component
        /// </summary>
        /// <param name="bom">The BOM Structure containg the component</param>
        /// <param name="bomComp">The BOM component at the root of the descendant tree</param>
        /// <returns>The complete list of instances that are descendant from a particular BOM component</returns>
        public static List<BOMInst> GetPhantomInstances(BOM bom, BOMComp bomComp)
        {
            List<BOMInst> instList = new List<BOMInst>();
            // Recurses only into phantom children; a cycle of phantom components would recurse
            // without end.
            foreach (BOMInst inst in bom.InstArray)
            {
                if (inst.ParId == bomComp.Id)
                {
                    instList.Add(inst);
                    BOMComp cComp = GetComponentFromId(bom, inst.CldId);
                    if (cComp != null && cComp.BOMStruct == BOMStructureEnum.BOM_STRUCTURE_PHANTOM)
                    {
                        instList.AddRange(GetPhantomInstances(bom, cComp));
                    }
                }
            }
            return instList;
        }
        /// <summary>
        /// Determines whether a BOM component references an internal design. Performs no validation on the bom or the key
        /// </summary>
        /// <param name="bom">The BoM containing the target component</param>
        /// <param name="compIndex">The target component's index</param>
        /// <returns>True if the target component references an internal design</returns>
        public static bool IsComponentInternal(BOM bom, int compIndex)
        {
            return ValidateComponentIndex(bom, compIndex) && bom.CompArray[compIndex].XRefTyp == XRefTypeEnum.Internal;
        }
        /// <summary>
        /// Gets a valid ID for a new BOM property
        /// </summary>
        /// <param name="bom">A BOM</param>
        /// <returns>The next valid property id</returns>
        public static long GetNextPropertyId(BOM bom)
        {
            long nextId = 0;
            foreach (BOMProp prop in bom.PropArray)
            {
                if (prop.Id >= nextId)
                    nextId = prop.Id + 1;
            }
            return nextId;
        }
        /// <summary>
        /// Whether the component is the root of the BoM, the one that is no instance's child.
        /// </summary>
        public static bool IsParent(this BOMComp comp, BOM bom)
        {
            int rootIndex = GetRootComponentIndex(bom);
            return rootIndex >= 0 && bom.CompArray[rootIndex] == comp;
        }

        /// <summary>
        /// Determines the component index of the root component of a BoM. Returns -1 if the bom is empty or cannot be determined.
        /// </summary>
        /// <param name="bom">The BOM.</param>
        /// <returns>The root component index</returns>
        public static int GetRootComponentIndex(BOM bom)
        {
            if (bom == null || bom.CompArray == null)
                return -1;
            // The root is the single component that is never the child of any instance; zero or
            // several candidates give -1.
            HashSet<int> rootCandidates = new HashSet<int>();
            Dictionary<long, int> compIdToIndexMap = new Dictionary<long, int>();
            for (int i = 0; i < bom.CompArray.Length; ++i)
            {
                BOMComp comp = bom.CompArray[i];
                rootCandidates.Add(i);
                // When two components share an id, the first one in array order is kept in the map.
                if (!compIdToIndexMap.ContainsKey(comp.Id))
                    compIdToIndexMap.Add(comp.Id, i);
            }
            if (bom.InstArray != null)
            {
                foreach (BOMInst instance in bom.InstArray)
                {
                    int childIndex;
                    // Instances whose child id names no component are ignored.
                    if (compIdToIndexMap.TryGetValue(instance.CldId, out childIndex))
                    {
                        rootCandidates.Remove(childIndex);
                    }
                }
            }
            if (rootCandidates.Count == 1)
                return rootCandidates.First();
            return -1;
        }
        /// <summary>
        /// Returns a BOM component's Id
        /// </summary>
        public static long GetComponentDefId(BOM bom, int compIndex)
        {
            // An out-of-range index gives 0, which is also a valid component id.
            long retVal = 0;
            if (ValidateComponentIndex(bom, compIndex))
                retVal = bom.CompArray[compIndex].Id;
            return retVal;
        }

        public static bool ValidateComponentIndex(BOM bom, int compIndex)
        {
            // Only the index is checked; the bom and its component array must not be null.
            return compIndex >= 0 && compIndex < bom.CompArray.Length;
        }
    }
}
