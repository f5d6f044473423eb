/*
 * Loads a file-operations implementation by reflection on first use and keeps it in one static
 * field, so every later call reuses that instance until UnloadFileOperationsImpl disposes it and
 * clears the field. GetReferences forwards each query to that instance, then drops cloud entries
 * from its answer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.FileSystem.FOS;

namespace Autodesk.DataManagement.Client.Framework.Vault.Services
{
    public static class FileOperationsService
    {
        private static IFileOperationsService _impl;

        public static GetReferencesResult GetReferences(string file, string fosIpjPath)
        {
            if (_impl == null) _impl = LoadFileOperationsImpl();

            GetReferencesResult result = _impl.GetReferences(file, fosIpjPath);

            // remove cloud files from result
            HashSet<string> removals = new HashSet<string>(result.References.Where(r => r.IsCloud).Select(r => r.Child));
            // With no cloud children, the implementation's own result object is returned
            // unchanged; otherwise a new, filtered result is built.
            if(removals.Any()) result = new GetReferencesResult(result.References.Where(r => removals.Contains(r.Child) == false).ToArray(), result.Errors.Where(e => removals.Contains(e.FileName) == false).ToArray());

            return result;
        }

        /// <summary>
        /// Disposes and clears the reference, so a later GetReferences loads a new instance.
        /// </summary>
        public static void UnloadFileOperationsImpl()
        {
            if (_impl != null) _impl.Dispose();
            _impl = null;
        }

        private static IFileOperationsService LoadFileOperationsImpl()
        {
            return (IFileOperationsService)Assembly.Load("Autodesk.DataManagement.Client.Framework.FOS").CreateInstance("Autodesk.DataManagement.Client.Framework.FOS.FileOperationsService");
        }
    }
}
