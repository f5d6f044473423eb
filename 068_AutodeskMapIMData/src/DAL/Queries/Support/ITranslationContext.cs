using System;

namespace Autodesk.Map.IM.Data.DAL.Queries.Support
{
    /// <summary>
    /// State handed down while a query, condition or expression is translated (for example where
    /// in the statement the translation happens and how values are bound).
    /// </summary>
    public interface ITranslationContext : ICloneable
    {
    }
}
