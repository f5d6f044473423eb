/*
 * Wraps one configured extension whose instances are handed out as T. The constructor copies the
 * type name, runtime and key/value settings from its configuration entry. The first NewInstance
 * call requires the owning ExtensionAssembly to have loaded successfully, then resolves and caches
 * the type; later calls reuse it. Each instance comes from a public static GetInstance method if
 * the type has one, otherwise from a constructor matching the arguments. The outcome, exception
 * and time of creation are recorded and can be cleared with ResetCreateInitialInstanceData.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace Autodesk.Connectivity.Extensibility.Framework
{
    public sealed class Extension<T> : Extension
        where T : class
    {
        /// <summary>
        /// A list keeps configuration order and keeps duplicate keys as separate pairs.
        /// </summary>
        private readonly List<KeyValuePair<string, string>> m_settings = new List<KeyValuePair<string, string>>();
        private Type m_extensionType;

        public ICollection<KeyValuePair<string, string>> Settings { get { return m_settings; } }
        internal Extension(VcetExtension extxml, ExtensionAssembly assembly)
        {
            // NotAttempted also marks the first creation attempt, which NewInstance uses to decide
            // whether to record timing.
            CreateInitialInstanceStatus = LoadStatusEnum.NotAttempted;
            m_extxml = extxml;
            this.ExtensionAssembly = assembly;
            ExtensionTypeString = extxml.Type;
            m_extensionType = null;
            this.ExtensionInterface = typeof(T);
            this.Runtime = extxml.Runtime;
            this.DotNameRuntime = extxml.DotNameRuntime;
            if (extxml.Setting != null)
            {
                foreach (VcetSetting setting in extxml.Setting)
                {
                    KeyValuePair<string, string> kvp = new KeyValuePair<string, string>(setting.Key, setting.Value);
                    m_settings.Add(kvp);
                }
            }
        }

        public LoadStatusEnum CreateInitialInstanceStatus { get; private set; }
        public Exception CreateInitialInstanceException { get; private set; }
        public TimeSpan? CreateInitialInstanceTimeSpan { get; private set; }

        public void ResetCreateInitialInstanceData()
        {
            CreateInitialInstanceStatus = LoadStatusEnum.NotAttempted;
            CreateInitialInstanceException = null;
            CreateInitialInstanceTimeSpan = null;
        }

        /// <summary>
        /// Throws only when the assembly has not loaded successfully; if type lookup or creation
        /// fails, it records the failure and returns null.
        /// </summary>
        public T NewInstance(object[] args = null)
        {
            if (m_extensionType == null)
            {
                // Checked only while the type is unresolved, so after caching, the assembly status
                // is not re-examined.
                if (this.ExtensionAssembly.LoadStatus != LoadStatusEnum.Success)
                {
                    Exception ex = new Exception("Assembly failed to load.");
                    // Chooses the most specific exception: a not-yet-loaded message, the stored
                    // load failure, or the generic message.
                    if (this.ExtensionAssembly.LoadStatus == LoadStatusEnum.NotAttempted)
                    {
                        ex = new Exception("Attempting to create an Extension class before loading the assembly");
                    }
                    else if (this.ExtensionAssembly.LoadStatus == LoadStatusEnum.Failure && this.ExtensionAssembly.LoadFailureEx != null)
                    {
                        ex = this.ExtensionAssembly.LoadFailureEx;
                    }
                    var logger = ExtensionLogger.GetInstance();
                    logger.LogError(ex.ToString());
                    throw ex;
                }
                try
                {
                    // A failed lookup leaves m_extensionType null, so the next call tries the
                    // lookup again.
                    m_extensionType = Type.GetType(this.ExtensionTypeString, true);
                }
                catch (Exception ex)
                {
                    this.CreateInitialInstanceException = ex;
                    this.CreateInitialInstanceStatus = LoadStatusEnum.Failure;
                    var logger = ExtensionLogger.GetInstance();
                    logger.LogError(ex);
                }
            }
            T ret = default(T);
            if (m_extensionType != null)
            {
                Stopwatch stopwatch = new Stopwatch();
                // Read before the attempt overwrites the status, so timing is kept only for the
                // first attempt or the first after a reset.
                bool isFirstTime = this.CreateInitialInstanceStatus == LoadStatusEnum.NotAttempted;
                try
                {
                    // SingleOrDefault throws when several public static methods share this name,
                    // and the catch below records that as a failure.
                    MemberInfo getInstanceMethod = m_extensionType.GetMethods(BindingFlags.Public | BindingFlags.Static).SingleOrDefault(m => m.Name == "GetInstance");
                    using (new StopwatchStartAndStop(stopwatch))
                    {
                        System.Object retValue = null;
                        if (getInstanceMethod != null)
                        {
                            retValue = m_extensionType.InvokeMember(getInstanceMethod.Name, BindingFlags.Public | BindingFlags.Static | BindingFlags.InvokeMethod, null, null, args);
                        }
                        else
                        {
                            // The true argument ignores case in the type name; args selects the
                            // constructor.
                            retValue = m_extensionType.Assembly.CreateInstance(m_extensionType.FullName, true, BindingFlags.CreateInstance, null, args, null, null);
                        }
                        // An object that is not a T becomes null, yet the status below still
                        // becomes Success.
                        ret = retValue as T;
                    }
                    this.CreateInitialInstanceStatus = LoadStatusEnum.Success;
                }
                catch (Exception ex)
                {
                    this.CreateInitialInstanceException = ex;
                    this.CreateInitialInstanceStatus = LoadStatusEnum.Failure;
                    var logger = ExtensionLogger.GetInstance();
                    logger.LogError(ex);
                }

                if (isFirstTime)
                {
                    // The stopwatch ran only inside the using block, so only the GetInstance call
                    // or constructor is measured, not the method lookup.
                    this.CreateInitialInstanceTimeSpan = stopwatch.Elapsed;
                }
            }
            return ret;
        }
    }
}
