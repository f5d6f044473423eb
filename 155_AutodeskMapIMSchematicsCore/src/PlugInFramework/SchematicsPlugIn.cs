/*
 * Plug-ins derive from SchematicsPlugIn to hook in before and after the initialize, condition and
 * layout steps; every hook is empty by default, and only CalculateNeededSubsteps must be
 * implemented. SchematicsPlugInManager is a single shared instance that maps each registered
 * plug-in to the name of the document it was registered for. Register also registers the plug-in
 * type's settings with the facade, built from the document's connection. The Unregister overloads
 * drop one plug-in, all plug-ins of a document, or everything, and GetAllRegistered reports which
 * plug-ins belong to a document name.
 */
using Autodesk.Map.IM.Schematics.Core.BusinessObjects;
using Autodesk.Map.IM.Schematics.Core.Commands;
using Autodesk.Map.IM.Schematics.Core.WorkflowSteps;
using JetBrains.Annotations;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.Sys;

namespace Autodesk.Map.IM.Schematics.Core.PlugInFramework
{
    public abstract class SchematicsPlugIn : ISchematicWorkflowStep
    {
        public abstract int CalculateNeededSubsteps(SchematicCommand command, SchematicWorkflowStepTypes step);

        public virtual void PreInitializing(InitializeCommand command)
        {
        }
        
        public virtual void PostInitializing(InitializeCommand command)
        {
        }
                
        public virtual void PreConditioning(ConditionCommand command)
        {
        }
                
        public virtual void PostConditioning(ConditionCommand command)
        {
        }

        public virtual void PreLayouting(LayoutCommand command)
        {
        }                

        public virtual void PostLayouting(LayoutCommand command)
        {
        }
    }


    public class SchematicsPlugInManager
    {
        /// <summary>
        /// Each plug-in maps to exactly one document name, so the same instance cannot be
        /// registered for two documents at once.
        /// </summary>
        [NotNull]
        private Dictionary<SchematicsPlugIn, string> schematicsPlugInList = new Dictionary<SchematicsPlugIn, string>();

        // Singleton: Hide constructor and instantiate class with property
        private SchematicsPlugInManager()
        { }

        /// <summary>
        /// The document's name is read before any check, so a null document throws, while a null
        /// plug-in or an unnamed document is ignored. An already registered plug-in keeps its first
        /// document name, but its settings are registered again on every call.
        /// </summary>
        public void Register(SchematicsPlugIn schematicsPlugIn, Document document)
        {
            var documentName = document.Name;
            if(schematicsPlugIn == null) return;
            if (string.IsNullOrEmpty(documentName)) return;

            if (!schematicsPlugInList.ContainsKey(schematicsPlugIn))
                this.schematicsPlugInList.Add(schematicsPlugIn, documentName);

            Facade.Instance.RegisterSettings(new SchemaSettingList<SchemaSetting>(document.TBConnection), schematicsPlugIn.GetType());
        }

        /// <summary>
        /// Entfernt alle Registrierungen vom Schematics-Plugin-Manager.
        /// </summary>
        public void Unregister()
        {
            this.schematicsPlugInList.Clear();
        }

        /// <summary>
        /// Entfernt alle Registrierungen für ein bestimmtes Dokument vom Schematics-Plugin-Manager.
        /// </summary>
        public void Unregister(Document document)
        {
            var documentName = document.Name;
            if (string.IsNullOrEmpty(documentName)) return;

            // Matches are collected first because removing from the dictionary while enumerating
            // it throws InvalidOperationException.
            var unregisterPiList = new List<SchematicsPlugIn>();

            foreach (var kvp in schematicsPlugInList)
            {
                if(kvp.Value == documentName)
                    unregisterPiList.Add(kvp.Key);
            }

            foreach (var plugIn in unregisterPiList)
            {
                Unregister(plugIn);
            }
        }

        /// <summary>
        /// Entfernt die Registrierung eines bestimmten Schematics-Plugins vom Schematics-Plugin-Manager.
        /// </summary>
        public void Unregister(SchematicsPlugIn schematicsPlugIn)
        {
            if(schematicsPlugIn == null) return;

            if (schematicsPlugInList.ContainsKey(schematicsPlugIn))
            {
                schematicsPlugInList.Remove(schematicsPlugIn);
            }
        }

        /// <summary>
        /// Returns null, not an empty list, for an empty name or when no plug-in is registered for
        /// it.
        /// </summary>
        public List<SchematicsPlugIn> GetAllRegistered(string documentName)
        {
            if (string.IsNullOrEmpty(documentName)) return null;

            var returnList = new List<SchematicsPlugIn>();
            foreach (var kvp in this.schematicsPlugInList)
            {
                if (kvp.Value == documentName)
                    returnList.Add(kvp.Key);
            }
            if(returnList.Count == 0) return null;
            return returnList;
        }

        public static SchematicsPlugInManager Instance
        {
            get { return SingletonCreator.CreatorInstance; }
        }

        /// <summary>
        /// The instance is built by this nested type's static initializer, which the runtime runs
        /// at most once even with concurrent callers.
        /// </summary>
        private sealed class SingletonCreator
        {
            private SingletonCreator()
            { }

            public static SchematicsPlugInManager CreatorInstance
            {
                get { return instance; }
            }

            private static readonly SchematicsPlugInManager instance = new SchematicsPlugInManager();
        }
    }
}
