/*
 * Represents one extension configuration and the single assembly that all of its extensions must
 * come from. Create builds it from the configuration, turning each entry into a typed Extension
 * through reflection. It collects problems as ExtensionException values instead of throwing, and
 * returns null when no extension remains. Load, called afterwards, inspects the assembly file
 * reflection-only, checks its name and build, loads it for execution, reads its company, product,
 * description, API version and ID attributes, and validates them when required.
 * Extension.NewInstance refuses to create objects unless LoadStatus is Success.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace Autodesk.Connectivity.Extensibility.Framework
{
    public sealed class ExtensionAssembly
    {
        private readonly List<Extension> m_extensions = new List<Extension>();
        /// <summary>
        /// Set from the first extension's assembly string in Create; CheckSettings uses its Name in
        /// error messages.
        /// </summary>
        private AssemblyName m_assemblyName;
        private VcetConfiguration m_vcetConfile;

        public string Folder { get; private set; }
        public ICollection<Extension> Extensions { get { return m_extensions; } }
        public string Company { get; private set; }
        public string ProductName { get; private set; }
        public string Description { get; private set; }
        public Guid ExtensionId { get; private set; }
        public string ApiVersion { get; private set; }
        public Extension.LoadStatusEnum LoadStatus { get; internal set; }
        public TimeSpan? LoadTimeSpan { get; internal set; }
        public Exception LoadFailureEx { get; internal set; }
        public bool RequireAssemblyAttributes { get; internal set; }
        /// <summary>
        /// Path of the configuration file this instance was built from.
        /// </summary>
        public string RegistrationCfgFile => m_vcetConfile.File;

        /// <summary>
        /// Private, so instances come only from Create.
        /// </summary>
        private ExtensionAssembly()
        {
        }

        /// <summary>
        /// errors is always assigned and may hold entries for skipped extensions even when a
        /// non-null instance is returned.
        /// </summary>
        internal static ExtensionAssembly Create(VcetConfiguration config, bool RequireAssemblyAttributes, out List<ExtensionException> errors)
        {
            errors = new List<ExtensionException>();
            ExtensionAssembly extensionAssembly = new ExtensionAssembly();
            extensionAssembly.Company = null;
            extensionAssembly.ProductName = null;
            extensionAssembly.Description = null;
            extensionAssembly.ExtensionId = Guid.Empty;
            extensionAssembly.m_vcetConfile = config;
            extensionAssembly.Folder = config.Folder;
            extensionAssembly.RequireAssemblyAttributes = RequireAssemblyAttributes;
            extensionAssembly.LoadStatus = Extension.LoadStatusEnum.NotAttempted;

            if (config.ExtensionSettings != null && config.ExtensionSettings.Extension != null)
            {
                Runtime fwRuntime;
                // Pointer size gives the bitness of the running process: 4 bytes means x86,
                // anything else x64.
                if (IntPtr.Size == 4)
                    fwRuntime = Runtime.x86;
                else
                    fwRuntime = Runtime.x64;

                string assemblyPath = null;
                foreach (VcetExtension extension in config.ExtensionSettings.Extension)
                {
                    // Entries marked Any fit either process; a mismatched entry is recorded and
                    // skipped while the others continue.
                    if (extension.Runtime != Runtime.Any && extension.Runtime != fwRuntime)
                    {
                        ExtensionException ee = new ExtensionException(ErrorCodes.LoadError, "Incompatible Runtime");
                        ee.ConfigurationFilePath = config.File;
                        ee.ConfigurationFile = config;
                        ee.ExtensionConfiguration = extension;
                        ee.Parameters = new string[] { config.File };
                        errors.Add(ee);
                        continue;
                    }

                    Type t;
                    try
                    {
                        t = Type.GetType(extension.Interface, true);
                        // The non-public static generic Create is closed over the interface type
                        // named in the configuration, so the result is built for that type; a bad
                        // type name or a failing call lands in the catch below.
                        Extension e = typeof(Extension).GetMethod("Create", BindingFlags.Static | BindingFlags.NonPublic).MakeGenericMethod(t).Invoke(null, new object[] { extension, extensionAssembly }) as Extension;
                        if (e != null)
                        {
                            if (assemblyPath == null)
                            {
                                assemblyPath = AssemblyLoadingUtils.GetAssemblyString(e.ExtensionTypeString);
                                extensionAssembly.m_assemblyName = new AssemblyName(assemblyPath);
                            }
                            else if (assemblyPath != AssemblyLoadingUtils.GetAssemblyString(e.ExtensionTypeString))
                            {
                                ExtensionException eee = new ExtensionException(ErrorCodes.LoadError, "Extensions in a configuration must all be from the same assembly");
                                eee.ConfigurationFile = config;
                                eee.Parameters = new string[] { config.File };
                                // A mismatch discards every extension gathered so far and stops
                                // the loop, so the count check below makes Create return null.
                                extensionAssembly.m_extensions.Clear();
                                errors.Add(eee);
                                break;
                            }
                            e.Location = config.File;
                            extensionAssembly.m_extensions.Add(e);
                        }
                    }
                    catch (Exception ex)
                    {
                        ExtensionException eee = new ExtensionException(ErrorCodes.LoadError, "Error getting interface type", ex);
                        eee.ConfigurationFilePath = config.File;
                        eee.ConfigurationFile = config;
                        eee.ErrorLoadingInterfaceName = extension.Interface;
                        eee.Parameters = new string[] { config.File };
                        errors.Add(eee);
                    }
                }
                // A null result means nothing from this configuration can be loaded; the reasons
                // are in errors.
                if (extensionAssembly.m_extensions.Count < 1)
                {
                    extensionAssembly = null;
                }
            }
            else
            {
                // Missing settings or entries produce one error and a null result.
                ExtensionException ee = new ExtensionException(ErrorCodes.LoadError, "Configuration contains no extensions");
                ee.ConfigurationFile = config;
                ee.Parameters = new string[] { config.File };
                errors.Add(ee);
                extensionAssembly = null;
            }

            return extensionAssembly;
        }

        /// <summary>
        /// Returns false only if a load was already attempted, so the assembly is loaded at most
        /// once. Otherwise it returns true whether the load succeeded or failed, and LoadStatus and
        /// LoadFailureEx hold the outcome.
        /// </summary>
        internal bool Load()
        {
            if (this.LoadStatus != Extension.LoadStatusEnum.NotAttempted)
            {
                return false;
            }
            // Set to Failure first so any exception below leaves that status; only the last step
            // of the try sets Success.
            this.LoadStatus = Extension.LoadStatusEnum.Failure;
            Stopwatch stopwatch = new Stopwatch();
            try
            {
                // Uses the first extension; Create returns null when there are none, so at least
                // one exists here.
                string assemblyPath = AssemblyLoadingUtils.GetAssemblyString(m_extensions[0].ExtensionTypeString);
                Assembly assembly = null; 
                AssemblyName loadReferenceAssembly = new AssemblyName(assemblyPath);
                // The file name comes from the assembly name: name A in folder F reads F\A.dll,
                // loaded reflection-only so none of its code runs before the checks.
                assembly = AssemblyLoadingUtils.LoadFromAssemblyPath(Path.Combine(Folder, loadReferenceAssembly.Name + ".dll"));
                
                //initial check; the file name has to match the assembly name
                AssemblyName foundAssemblyName = new AssemblyName(assembly.FullName);
                if (!ExtensionLoader.AssemblyNameCheck(loadReferenceAssembly, foundAssemblyName))
                {
                    throw new ExtensionException(ErrorCodes.LoadError, "Assembly doesn't match config file name");
                }

                // Both checks run on the reflection-only copy, before anything is loaded for
                // execution.
                if (!ExtensionLoader.CheckPeKind(assembly))
                {
                    throw new ExtensionException(ErrorCodes.LoadError, "Assembly is the wrong build type");
                }
                using (new StopwatchStartAndStop(stopwatch))
                {
                    // Only this load is timed, so LoadTimeSpan excludes the inspection and the
                    // attribute reading.
                    assembly = Assembly.Load(foundAssemblyName);
                }
                // Each attribute is taken only when exactly one is present; otherwise the property
                // keeps its earlier value, null or Guid.Empty.
                object[] atts = assembly.GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
                if (atts != null && atts.Length == 1)
                {
                    this.Company = ((AssemblyCompanyAttribute)atts[0]).Company;
                }

                atts = assembly.GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                if (atts != null && atts.Length == 1)
                {
                    this.ProductName = ((AssemblyProductAttribute)atts[0]).Product;
                }

                atts = assembly.GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
                if (atts != null && atts.Length == 1)
                {
                    this.Description = ((AssemblyDescriptionAttribute)atts[0]).Description;
                }

                atts = assembly.GetCustomAttributes(typeof(ApiVersionAttribute), false);
                if (atts != null && atts.Length == 1)
                {
                    this.ApiVersion = ((ApiVersionAttribute)atts[0]).Version;
                }

                atts = assembly.GetCustomAttributes(typeof(ExtensionIdAttribute), false);
                if (atts != null && atts.Length == 1)
                {
                    this.ExtensionId = ((ExtensionIdAttribute)atts[0]).Id;
                }

                // An exception from CheckSettings is caught below and leaves the status at
                // Failure, even though the assembly is already loaded.
                CheckSettings();

                this.LoadStatus = Extension.LoadStatusEnum.Success;
            }
            catch (Exception ex)
            {
                // Kept so Extension.NewInstance can rethrow this exception instead of a generic
                // one.
                this.LoadFailureEx = ex;
            }
            // Set on both paths; if failure came before the timed load, the stopwatch never ran
            // and the time is zero.
            this.LoadTimeSpan = stopwatch.Elapsed;
            return true;
        }

        /// <summary>
        /// Checks API version, company, description, ID and product name in that order, throwing at
        /// the first missing or mismatched one, so a caller sees one problem at a time. It does
        /// nothing when RequireAssemblyAttributes is false.
        /// </summary>
        internal void CheckSettings()
        {
            if (!RequireAssemblyAttributes)
                return;
            ExtensionException ee;
            // Exact string comparison, so a missing attribute fails, and so does any text that
            // differs from the current version.
            if (this.ApiVersion != ExtensionLoader.CURRENT_API_VERSION)
            {
                ee = new ExtensionException(ErrorCodes.IncorrectApiVersion, String.Format("Extension {0} has an incorrect API version.  Assembly version: {1}; Required version: {2}", m_assemblyName.Name, this.ApiVersion, ExtensionLoader.CURRENT_API_VERSION));
                ee.Parameters = new string[] { m_assemblyName.Name, ExtensionLoader.CURRENT_API_VERSION };
                throw ee;
            }
            if (this.Company == null || this.Company.Length == 0)
            {
                ee = new ExtensionException(ErrorCodes.NoCompanyInformation, "No Company attribute specified for extension " + m_assemblyName.Name);
                ee.Parameters = new string[] { m_assemblyName.Name };
                throw ee;
            }
            if (this.Description == null || this.Description.Length == 0)
            {
                ee = new ExtensionException(ErrorCodes.NoDescriptionInformation, "No Description attribute specified for extension " + m_assemblyName.Name);
                ee.Parameters = new string[] { m_assemblyName.Name };
                throw ee;
            }
            if (this.ExtensionId == Guid.Empty)
            {
                ee = new ExtensionException(ErrorCodes.NoExtensionIdInformation, "No ID attribute specified for extension " + m_assemblyName.Name);
                ee.Parameters = new string[] { m_assemblyName.Name };
                throw ee;
            }
            if (this.ProductName == null || this.ProductName.Length == 0)
            {
                ee = new ExtensionException(ErrorCodes.NoProductInformation, "No ProductName attribute specified for extension " + m_assemblyName.Name);
                ee.Parameters = new string[] { m_assemblyName.Name };
                throw ee;
            }
        }
    }
}
