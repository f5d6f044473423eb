namespace Autodesk.iLogic.Types
{
    /// <summary>
    /// How a rule names a component of an assembly: by name ("Bolt:1"), or by a path of names (top
    /// level first). An empty name (or none) is the assembly that holds the rule.
    /// </summary>
    public class ComponentArgument
    {
        private ComponentArgument(string name, string[] path)
        {
            Name = name;
            Path = path;
        }

        public string Name { get; }

        public string[] Path { get; }

        /// <summary>
        /// The name or path as the component searches take it: a string or a string array.
        /// </summary>
        public object Value
        {
            get { return (object)Path ?? Name; }
        }

        public static implicit operator ComponentArgument(string name)
        {
            return new ComponentArgument(name ?? string.Empty, null);
        }

        public static implicit operator ComponentArgument(string[] path)
        {
            return path == null ? null : new ComponentArgument(null, path);
        }

        /// <summary>
        /// True for no argument and for an empty name: both mean the assembly the rule is in.
        /// </summary>
        public static bool IsContainingAssembly(ComponentArgument component)
        {
            return component == null || (component.Path == null && string.IsNullOrEmpty(component.Name));
        }

        /// <summary>
        /// The name that messages show: empty for the containing assembly, a path's names joined
        /// by '|'.
        /// </summary>
        public static string GetDisplayName(ComponentArgument component)
        {
            if (IsContainingAssembly(component))
                return string.Empty;
            return component.ToString();
        }

        public override string ToString()
        {
            return Path != null ? string.Join("|", Path) : Name;
        }
    }
}
