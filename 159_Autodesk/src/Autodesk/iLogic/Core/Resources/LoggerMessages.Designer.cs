namespace Autodesk.iLogic.Core.Resources {
    using System;

    /// <summary>
    /// The texts of the iLogic log.
    /// </summary>
    internal class LoggerMessages {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal LoggerMessages() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Autodesk.iLogic.Core.Resources.LoggerMessages", typeof(LoggerMessages).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string EnteringExternalRule {
            get {
                return ResourceManager.GetString("EnteringExternalRule", resourceCulture);
            }
        }

        internal static string EnteringRule {
            get {
                return ResourceManager.GetString("EnteringRule", resourceCulture);
            }
        }

        internal static string ExitingExternalRule {
            get {
                return ResourceManager.GetString("ExitingExternalRule", resourceCulture);
            }
        }

        internal static string ExitingRule {
            get {
                return ResourceManager.GetString("ExitingRule", resourceCulture);
            }
        }

        internal static string RunningExternalRuleStatus {
            get {
                return ResourceManager.GetString("RunningExternalRuleStatus", resourceCulture);
            }
        }

        internal static string RunningRuleStatus {
            get {
                return ResourceManager.GetString("RunningRuleStatus", resourceCulture);
            }
        }

        internal static string TriggerByEvent {
            get {
                return ResourceManager.GetString("TriggerByEvent", resourceCulture);
            }
        }

        internal static string TriggerByParameter {
            get {
                return ResourceManager.GetString("TriggerByParameter", resourceCulture);
            }
        }

        internal static string UpdateNotDone {
            get {
                return ResourceManager.GetString("UpdateNotDone", resourceCulture);
            }
        }
    }
}
