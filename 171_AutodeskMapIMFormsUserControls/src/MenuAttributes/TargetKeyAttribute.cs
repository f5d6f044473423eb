/*
 * Names a target key on a method, and a method may carry several. Two attributes are equal when
 * their targets match ignoring case under the invariant culture.
 */
using System;
using System.Diagnostics;

using JetBrains.Annotations;

namespace Autodesk.Map.IM.Forms.UserControls.MenuAttributes {
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    [DebuggerDisplay("Target = {Target}")]
    public class TargetKeyAttribute : Attribute, IEquatable<TargetKeyAttribute> {
        private readonly string target;

        public TargetKeyAttribute(string target) {
            this.target = target;
        }

        public string Target {
            get {
                return target;
            }
        }

        public override bool Equals(object obj) {
            return Equals(obj as TargetKeyAttribute);
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        public bool Equals(TargetKeyAttribute other) {
            // A null other is never equal, while two null targets compare as equal.
            return other != null && string.Equals(target, other.target, StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
