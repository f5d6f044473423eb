namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// The name-value arguments handed to a rule by whoever ran it (RuleArguments in rule code).
    /// </summary>
    public interface IRuleArguments
    {
        object this[string name] { get; }
        Inventor.NameValueMap Arguments { get; }
        IVaultCheckinArguments VaultCheckIn { get; }
        object get_Value(string name);
        bool Exists(string name);
    }
}
