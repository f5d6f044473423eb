using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Forms.Interfaces;
using Autodesk.Map.IM.TbpReader;
using log4net;

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// The base of a login plug-in: what hands the application the user, password and connection
    /// to log in with. Application.Login asks the plug-ins that the tbp files declare with
    /// type LoginPlugIn, in their order, and uses the first whose Initialize accepts; the
    /// DefaultLoginPlugIn, the login dialog, is the fallback.
    /// </summary>
    public abstract class AbstractLoginPlugIn : ILoginPlugIn
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(AbstractLoginPlugIn));

        /// <summary>
        /// Prepares the plug-in for the application; false when it can't serve this login.
        /// </summary>
        public abstract bool Initialize(Application Application);

        /// <summary>
        /// Called when the application closes.
        /// </summary>
        public abstract void Terminate();

        /// <summary>
        /// The login for the given name (domain\user), or null when the user gives up.
        /// </summary>
        public abstract LoginInfo GetLoginInfo(string loginName);

        /// <summary>
        /// Creates one instance of each login plug-in that the tbp files declare for this program,
        /// by priority. A definition whose class can't be created, or isn't a login plug-in, is
        /// logged and skipped.
        /// </summary>
        public static List<AbstractLoginPlugIn> GetLoginPlugIns()
        {
            var definitions = new List<PlugInDefinition>();
            foreach (TbpFile tbpFile in TbpFile.GetTbpFiles())
            {
                try
                {
                    definitions.AddRange(tbpFile.GetPlugInDefinitions(PlugInType.LoginPlugIn, true));
                }
                catch (InvalidTbpFileException ex)
                {
                    logger.Error(ex.Message, ex);
                }
            }
            // A stable sort keeps the file order among plug-ins of the same priority.
            var ordered = new List<PlugInDefinition>();
            foreach (PlugInDefinition definition in definitions)
            {
                int index = ordered.FindLastIndex(d => d.Priority <= definition.Priority);
                ordered.Insert(index + 1, definition);
            }

            var result = new List<AbstractLoginPlugIn>();
            foreach (PlugInDefinition definition in ordered)
            {
                try
                {
                    var plugIn = definition.CreateInstance(definition.GetOrLoadAssembly()) as AbstractLoginPlugIn;
                    if (plugIn == null)
                    {
                        logger.Error(string.Format("The login plug-in '{0}' does not derive from AbstractLoginPlugIn.", definition));
                        continue;
                    }
                    result.Add(plugIn);
                }
                catch (InvalidTbpFileException ex)
                {
                    logger.Error(string.Format("The login plug-in '{0}' could not be created.", definition), ex);
                }
            }
            return result;
        }
    }
}
