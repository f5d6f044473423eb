/*
 * Picks and checks names for a selected face, edge or vertex against an attribute set of names
 * already in use. AutoName keeps a name the entity already has in an EntityNameListAttributeSet.
 * Otherwise it takes a title, adds a Proxy: prefix for other set types, and has AutoNameAdjust
 * append a number. CheckName tests a typed name for forbidden characters, the prefix, clashes with
 * work plane, point and axis names, and clashes with other entries. Work feature names are read
 * once from the set's document and kept per instance.
 */
using Inventor;
using System;
using System.Collections.Generic;
using Autodesk.iLogic.Core;
using Resources = Autodesk.iLogic.Core.Resources;
using ObjectTypeEnum = Inventor.ObjectTypeEnum;

namespace iLogic.EntityNameStorage
{
    internal class EntityNaming
    {
        /// <summary>
        /// Set from the runtime type of the selection in the constructor; a selection that is not a
        /// Face, Edge or Vertex leaves it unassigned.
        /// </summary>
        private readonly ObjectTypeEnum m_selectedObjectType;
        private readonly EntityAttributeSetBase m_entityNamesSet;
        private readonly object m_entityObject;
        /// <summary>
        /// CheckName refuses double quote and backslash.
        /// </summary>
        private static readonly char[] m_invalidCharacters = new char[] { '\"', '\\' };
        /// <summary>
        /// Prefix for generated names in sets other than EntityNameListAttributeSet. CheckName
        /// rejects any name that contains it, so a typed name cannot take that form.
        /// </summary>
        public static readonly string AssemblyKeyStr = "Proxy:";
        /// <summary>
        /// Null until ConflictWithWorkFeatureName first runs; it then holds the document's work
        /// plane, point and axis names, compared without regard to case.
        /// </summary>
        private HashSet<string> m_workFeaturesNames = null;

        public EntityNaming(EntityAttributeSetBase entityNamesSet, object selectedObject)
        {
            m_entityNamesSet = entityNamesSet;
            m_entityObject = selectedObject;
            if (selectedObject is Face)
                m_selectedObjectType = ObjectTypeEnum.kFaceObject;
            else if (selectedObject is Edge)
                m_selectedObjectType = ObjectTypeEnum.kEdgeObject;
            else if (selectedObject is Vertex)
                m_selectedObjectType = ObjectTypeEnum.kVertexObject;
        }

        public string AutoName()
        {
            string baseName = string.Empty;

            // In a name-list set, an entity that already has a name keeps it instead of receiving
            // a new numbered one.
            if (m_entityNamesSet is EntityNameListAttributeSet)
            {
                string entityName = m_entityNamesSet.GetEntityName(m_entityObject);
                if (!string.IsNullOrEmpty(entityName))
                    return entityName;
            }

            switch (m_selectedObjectType)
            {
                case ObjectTypeEnum.kEdgeObject:
                    baseName = Resources.Titles.Edge;
                    break;
                case ObjectTypeEnum.kFaceObject:
                    baseName = Resources.Titles.Face;
                    break;
                case ObjectTypeEnum.kVertexObject:
                    baseName = Resources.Titles.Vertex;
                    break;
                default:
                    baseName = "Unknown object";
                    break;
            }

            // Other set types get the prefix, so a generated name reads "Proxy:" plus the title
            // plus the number that AutoNameAdjust appends.
            if (!(m_entityNamesSet is EntityNameListAttributeSet))
                baseName = AssemblyKeyStr + baseName;
            return AutoNameAdjust(baseName);
        }

        public bool CheckName(string newName)
        {
            // An empty or null name is accepted here with no further checks.
            if (string.IsNullOrEmpty(newName))
                return true;
            if (newName.IndexOfAny(m_invalidCharacters) != -1)
                return false;
            if (newName.Contains(AssemblyKeyStr))
                return false;
            // Work feature names are compared ignoring case, so a name that differs from a work
            // plane name only in case still fails.
            if (ConflictWithWorkFeatureName(newName))
                return false;
            foreach (char control in newName)
            {
                if (char.IsControl(control))
                    return false;
            }
            return CheckNameAndRef(newName);
        }

        private bool CheckNameAndRef(string newName)
        {
            string existingName = m_entityNamesSet.GetEntityName(m_entityObject);
            // Re-entering the entity's current name, even in a different case, passes. That name
            // is already in the set and would otherwise be refused as taken.
            if (existingName != null && string.Equals(existingName, newName, StringComparison.OrdinalIgnoreCase))
                return true;
            if (m_entityNamesSet.ContainsName(newName))
                return false;
            return true;
        }

        public string AutoNameAdjust(string baseName)
        {
            // Appends 0 through 999 and returns the first result that is neither in the set nor a
            // work feature name. For example, with base+"0" and base+"1" taken it returns
            // base+"2". If all 1000 are taken, base+"a" is returned without any check.
            for (int i = 0; i < 1000; ++i)
            {
                string name = baseName + i.ToString(System.Globalization.CultureInfo.InvariantCulture);
                if (!m_entityNamesSet.ContainsName(name) && !ConflictWithWorkFeatureName(name))
                    return name;
            }
            return baseName + "a";
        }

        public bool ConflictWithWorkFeatureName(string name)
        {
            // The list is built on the first call and reused afterwards, so work features added
            // later are not seen by this instance. For a document that is neither a part nor an
            // assembly the list stays empty and nothing conflicts.
            if (m_workFeaturesNames == null)
            {
                m_workFeaturesNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

                PartDocument doc1 = m_entityNamesSet.Document as PartDocument;
                if (doc1 != null)
                {
                    var doc = doc1.ComponentDefinition;
                    foreach (WorkPlane workPlane in doc.WorkPlanes)
                    {
                        m_workFeaturesNames.Add(workPlane.Name);
                    }
                    foreach (WorkPoint workPoint in doc.WorkPoints)
                    {
                        m_workFeaturesNames.Add(workPoint.Name);
                    }
                    foreach (WorkAxis workAxis in doc.WorkAxes)
                    {
                        m_workFeaturesNames.Add(workAxis.Name);
                    }
                }
                else
                {
                    AssemblyDocument assemblyDoc = m_entityNamesSet.Document as AssemblyDocument;
                    if (assemblyDoc != null)
                    {
                        var doc = assemblyDoc.ComponentDefinition;
                        foreach (WorkPlane workPlane in doc.WorkPlanes)
                        {
                            m_workFeaturesNames.Add(workPlane.Name);
                        }
                        foreach (WorkPoint workPoint in doc.WorkPoints)
                        {
                            m_workFeaturesNames.Add(workPoint.Name);
                        }
                        foreach (WorkAxis workAxis in doc.WorkAxes)
                        {
                            m_workFeaturesNames.Add(workAxis.Name);
                        }
                    }
                }
            }

            return m_workFeaturesNames.Contains(name);
        }
    }
}
