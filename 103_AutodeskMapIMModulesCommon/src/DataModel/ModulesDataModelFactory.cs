/*
 * Keeps a static registry of module data model factories, keyed first by module name and then by
 * database type, filled by each factory's plug-in init method. Callers ask by connection,
 * connection identifier or database type plus a module name. They get the factory for that exact
 * database type, else the module's Common factory, else null. Every lookup first makes sure
 * database plug-ins are loaded so that their registrations have run.
 */
using System;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.TbpReader;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Common.DataModel
{
    /// <summary>
    /// This factory should be used to provide DataModel classes that are dependent on the DataModel.
    /// </summary>
    public abstract class ModulesDataModelFactory
    {
        /// <summary>
        /// Inner registry key under which this factory is stored inside its module's map.
        /// </summary>
        [NotNull]
        protected internal abstract String DatabaseType { get; }

        [NotNull]
        protected abstract String ModuleName { get; }

        /// <summary>
        /// Database type under which a module registers its fallback factory, used when no factory
        /// exists for the requested type.
        /// </summary>
        public static readonly String CommonDatabase = "Common";

        /// <summary>
        /// Marked as a plug-in init method; it stores this factory under ModuleName and then
        /// DatabaseType, so factories with the same pair share one slot. The module's inner map is
        /// created on first registration.
        /// </summary>
        [PlugInInit, UsedImplicitly]
        protected virtual  void Register([NotNull] PlugInDefinition definition)
        {
            HashMap<String, ModulesDataModelFactory> module2RegisteredModuleFactories;
            if (!registeredFactories.TryGetValue(ModuleName, out module2RegisteredModuleFactories))
            {
                module2RegisteredModuleFactories = new HashMap<string, ModulesDataModelFactory>();
                registeredFactories.Add(ModuleName, module2RegisteredModuleFactories);
            }
            if (module2RegisteredModuleFactories != null)
            {
                module2RegisteredModuleFactories.Put(DatabaseType, this);
            }
        }


        [CanBeNull, DelegationMethod]
        public static ModulesDataModelFactory GetInstance([NotNull] Connection connection, String moduleName)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            // Both Connection overloads resolve connection.Identifier and then use its
            // DatabaseType.
            return GetInstance(connection.Identifier, moduleName);
        }

        [CanBeNull, DelegationMethod]
        public static T GetInstance<T>([NotNull] Connection connection, String moduleName) where T : ModulesDataModelFactory
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            return GetInstance<T>(connection.Identifier, moduleName);
        }

        [CanBeNull, DelegationMethod]
        public static ModulesDataModelFactory GetInstance([NotNull] ConnectionIdentifier identifier, String moduleName)
        {
            if (identifier == null)
            {
                throw new ArgumentNullException("identifier");
            }
            return GetInstance(identifier.DatabaseType, moduleName);
        }

        [CanBeNull, DelegationMethod]
        public static T GetInstance<T>([NotNull] ConnectionIdentifier identifier, String moduleName) where T : ModulesDataModelFactory
        {
            if (identifier == null)
            {
                throw new ArgumentNullException("identifier");
            }
            return GetInstance<T>(identifier.DatabaseType, moduleName);
        }

        [CanBeNull]
        public static T GetInstance<T>([NotNull] String databaseType, String moduleName) where T : ModulesDataModelFactory
        {
            // The as cast gives null when the found factory is not a T, for example when the
            // Common fallback is of another type.
            return GetInstance(databaseType, moduleName) as T;
        }

        [CanBeNull]
        public static ModulesDataModelFactory GetInstance([NotNull] String databaseType, String moduleName)
        {
            // Empty strings count as missing and raise ArgumentNullException as well.
            if (string.IsNullOrEmpty(databaseType))
            {
                throw new ArgumentNullException("databaseType");
            }
            if (string.IsNullOrEmpty(moduleName))
            {
                throw new ArgumentNullException("moduleName");
            }
            HashMap<String, ModulesDataModelFactory> factories;
            // The module name selects the outer map here.
            if (TryGet(moduleName, out factories))
            {
                ModulesDataModelFactory factory;
                if (!factories.TryGetValue(databaseType, out factory))
                {
                    // Fallback example: a module registered for Common and one other type returns
                    // the Common factory for any third type; without a Common entry it returns
                    // null.
                    if (!factories.TryGetValue(CommonDatabase, out factory))
                    {
                        return null;
                    }
                }
                return factory;
            }
            return null;
        }

        /// <summary>
        /// Shared by all connections and instances: module name → (database type → factory).
        /// </summary>
        private static readonly HashMap<String, HashMap<String, ModulesDataModelFactory>> registeredFactories =
            new HashMap<String, HashMap<String, ModulesDataModelFactory>>();

        private static bool TryGet([NotNull] String databaseType, out HashMap<string, ModulesDataModelFactory> registeredModuleFactories)
        {
            // Loading database plug-ins first triggers their Register calls, so the registry is
            // populated before it is read.
            PlugInSupport.EnsurePlugInsLoaded(PlugInType.Type_Database);
            if (registeredFactories == null || !registeredFactories.TryGetValue(databaseType, out registeredModuleFactories))
            {
                registeredModuleFactories = null;
                return false;
            }
            return true;
        }
    }
}
