using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.iLogic.Common.InventorUtils;
using Inventor;

namespace iLogic
{
    /// <summary>
    /// Finds components and documents of an assembly by the names that rules give them.
    /// </summary>
    internal static class CadAssemblyUtil
    {
        /// <summary>
        /// A component named by a string ("Bolt:1"), or by a path of names (a string array, top
        /// level first). With inTopLevelContext a single name is looked for at the top level
        /// only, else at every level. parentDoc gets the assembly that holds the component.
        /// </summary>
        internal static ComponentOccurrence FindComponentOccurrence(Document rootDoc, object componentName, bool throwIfNotFound,
            bool inTopLevelContext, out Document parentDoc, bool needFactory)
        {
            parentDoc = null;
            ComponentOccurrence found = null;
            var asmDoc = rootDoc as AssemblyDocument;
            if (asmDoc != null)
            {
                var path = componentName as string[];
                if (path != null)
                    found = FindByPath(asmDoc, path, out parentDoc);
                else if (componentName is string name)
                    found = FindByName(asmDoc.ComponentDefinition.Occurrences, asmDoc, name, !inTopLevelContext, out parentDoc);
            }
            if (found == null && throwIfNotFound)
                throw new ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture,
                    Autodesk.iLogic.Core.Resources.ExceptionMsgs.ComponentNotFound, "FindComponentOccurrence", ComponentNameToString(componentName)));
            return found;
        }

        /// <summary>
        /// A component of the root document by name or path, as the rule objects that change a
        /// component's member row look for it.
        /// </summary>
        internal static ComponentOccurrence FindIComponentOccurrence(Document rootDoc, InventorServerObject app, object componentName,
            bool throwIfNotFound, out Document parentDoc, bool needFactory)
        {
            return FindComponentOccurrence(rootDoc, componentName, throwIfNotFound, true, out parentDoc, needFactory);
        }

        internal static ComponentOccurrence FindComponentOccurrence(Document rootDoc, object componentName)
        {
            Document parentDoc;
            return FindComponentOccurrence(rootDoc, componentName, false, true, out parentDoc, false);
        }

        static ComponentOccurrence FindByPath(AssemblyDocument asmDoc, string[] path, out Document parentDoc)
        {
            parentDoc = asmDoc;
            IEnumerable level = asmDoc.ComponentDefinition.Occurrences;
            ComponentOccurrence current = null;
            for (int i = 0; i < path.Length; i++)
            {
                current = null;
                foreach (ComponentOccurrence occ in level)
                {
                    if (string.Equals(occ.Name, path[i], StringComparison.OrdinalIgnoreCase))
                    {
                        current = occ;
                        break;
                    }
                }
                if (current == null)
                    return null;
                if (i < path.Length - 1)
                {
                    parentDoc = DocFromComponentOccurrence(current, false);
                    level = current.SubOccurrences;
                }
            }
            return current;
        }

        static ComponentOccurrence FindByName(IEnumerable occurrences, Document owner, string name, bool allLevels, out Document parentDoc)
        {
            parentDoc = null;
            foreach (ComponentOccurrence occ in occurrences)
            {
                if (string.Equals(occ.Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    parentDoc = owner;
                    return occ;
                }
            }
            if (allLevels)
            {
                foreach (ComponentOccurrence occ in occurrences)
                {
                    var sub = occ.SubOccurrences;
                    if (sub == null || sub.Count == 0)
                        continue;
                    var found = FindByName(sub, DocFromComponentOccurrence(occ, false), name, true, out parentDoc);
                    if (found != null)
                        return found;
                }
            }
            return null;
        }

        /// <summary>
        /// The definition of a component; null for no component.
        /// </summary>
        internal static ComponentDefinition DefinitionFromComponentOccurrence(ComponentOccurrence compo)
        {
            return compo?.Definition;
        }

        /// <summary>
        /// The document of a component; null for no component.
        /// </summary>
        internal static Document DocFromComponentOccurrence(ComponentOccurrence compo, bool needFactory)
        {
            return compo?.Definition?.Document as Document;
        }

        /// <summary>
        /// A document referenced by the root document (at any depth when recursive) whose file
        /// name (with extension) is the given one; the root itself counts too.
        /// </summary>
        internal static Document DocFindDisplayName(Document rootDoc, string fileName, bool recursive)
        {
            return DocFindDisplayName(rootDoc, fileName, recursive, new HashSet<Document>());
        }

        static Document DocFindDisplayName(Document doc, string fileName, bool recursive, HashSet<Document> visited)
        {
            if (doc == null || !visited.Add(doc))
                return null;
            if (string.Equals(DocumentUtils.DisplayNameExt(doc), fileName, StringComparison.OrdinalIgnoreCase))
                return doc;
            var referenced = doc.ReferencedDocuments;
            if (referenced == null)
                return null;
            foreach (Document refDoc in referenced)
            {
                if (!recursive)
                {
                    if (string.Equals(DocumentUtils.DisplayNameExt(refDoc), fileName, StringComparison.OrdinalIgnoreCase))
                        return refDoc;
                    continue;
                }
                var found = DocFindDisplayName(refDoc, fileName, true, visited);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// The open document with that file name (with extension); null when none.
        /// </summary>
        internal static Document DocsFindDisplayName(Documents docs, string fileName)
        {
            foreach (Document doc in docs)
            {
                if (string.Equals(DocumentUtils.DisplayNameExt(doc), fileName, StringComparison.OrdinalIgnoreCase))
                    return doc;
            }
            return null;
        }

        /// <summary>
        /// A component name for messages: a path of names is shown as "a|b".
        /// </summary>
        /// <summary>
        /// A model entity that a rule names in a component (or, with no component, in the root
        /// document): a work feature by name, else a face, edge or vertex given that name. In a
        /// component it is the entity's proxy in the root assembly. Names are held by the entities
        /// themselves, so a flat pattern's entity is found by its own name as well.
        /// </summary>
        internal static object FindComponentEntity(Document rootDoc, bool inFlatPattern, Autodesk.iLogic.Types.ComponentArgument component,
            string entityName, string callerName)
        {
            return FindComponentEntity(rootDoc, component, entityName, callerName);
        }

        internal static object FindComponentEntity(Document rootDoc, Autodesk.iLogic.Types.ComponentArgument component,
            string entityName, string callerName)
        {
            CadCompoOrDoc compoOrDoc = ComponentOrRoot(rootDoc, component, callerName);
            object entity = CadMeasure.GetEntityByNameInCompDef(new CadComponentDefinition(compoOrDoc.Document), entityName);
            if (entity == null)
                throw new ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture,
                    Autodesk.iLogic.Core.Resources.ExceptionMsgs.EntityNotFound, entityName,
                    Autodesk.iLogic.Types.ComponentArgument.IsContainingAssembly(component) ? compoOrDoc.Document.DisplayName : component.ToString()));
            return ProxyInRoot(compoOrDoc.Component, entity);
        }

        /// <summary>
        /// A part feature of a component by its name (or of the root document, with no component):
        /// in a component, the feature's proxy in the root assembly.
        /// </summary>
        internal static object FindPartComponentFeature(Document rootDoc, Autodesk.iLogic.Types.ComponentArgument component,
            string featureName, string callerName)
        {
            CadCompoOrDoc compoOrDoc = ComponentOrRoot(rootDoc, component, callerName);
            PartFeature feature = CadDocUtil.GetFeature(rootDoc, ComponentNameOrBlank(component), featureName, false, callerName, ref compoOrDoc);
            return ProxyInRoot(compoOrDoc.Component, feature);
        }

        static object ComponentNameOrBlank(Autodesk.iLogic.Types.ComponentArgument component)
        {
            return Autodesk.iLogic.Types.ComponentArgument.IsContainingAssembly(component) ? string.Empty : component.Value;
        }

        static CadCompoOrDoc ComponentOrRoot(Document rootDoc, Autodesk.iLogic.Types.ComponentArgument component, string callerName)
        {
            object name = ComponentNameOrBlank(component);
            var compoOrDoc = new CadCompoOrDoc(rootDoc, name);
            if (compoOrDoc.Document == null)
                throw new ArgumentException(compoOrDoc.DocumentNotFoundMessage(callerName, name));
            return compoOrDoc;
        }

        static object ProxyInRoot(ComponentOccurrence occurrence, object entity)
        {
            if (occurrence == null)
                return entity;
            occurrence.CreateGeometryProxy(entity, out object proxy);
            return proxy;
        }

        /// <summary>
        /// The component a rule names (by name or path) in the root assembly; throws, naming the
        /// calling function, when there is none.
        /// </summary>
        internal static ComponentOccurrence FindComponent(Document rootDoc, Autodesk.iLogic.Types.ComponentArgument component, string callerName)
        {
            ComponentOccurrence found = component == null ? null : FindComponentOccurrence(rootDoc, component.Value);
            if (found == null)
                throw new ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture,
                    Autodesk.iLogic.Core.Resources.ExceptionMsgs.ComponentNotFound, callerName, Autodesk.iLogic.Types.ComponentArgument.GetDisplayName(component)));
            return found;
        }

        /// <summary>
        /// The component that holds the named entity (an iMate, a face); null when the rule names
        /// none that exists, so that the caller can skip it.
        /// </summary>
        internal static ComponentOccurrence FindComponent(Document rootDoc, Autodesk.iLogic.Types.ComponentArgument component, string callerName, string entityName)
        {
            return component == null ? null : FindComponentOccurrence(rootDoc, component.Value);
        }

        /// <summary>
        /// A component of the root assembly by name; null when there is none.
        /// </summary>
        internal static ComponentOccurrence FindComponent(Document rootDoc, string name)
        {
            return FindComponentOccurrence(rootDoc, name);
        }

        /// <summary>
        /// A component pattern of the assembly by name: the exact name when the name is strict,
        /// else ignoring case; null when there is none.
        /// </summary>
        internal static OccurrencePattern FindComponentPattern(AssemblyDocument rootDoc, string patternName, bool isNameStrict = true)
        {
            StringComparison comparison = isNameStrict ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            foreach (OccurrencePattern pattern in rootDoc.ComponentDefinition.OccurrencePatterns)
            {
                if (string.Equals(pattern.Name, patternName, comparison))
                    return pattern;
            }
            return null;
        }

        internal static string ComponentNameToString(object componentName)
        {
            var path = componentName as string[];
            if (path != null)
                return string.Join("|", path);
            return Convert.ToString(componentName, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
