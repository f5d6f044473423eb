using Autodesk.Map.IM.Data.DAL.Queries.Support;

namespace Autodesk.Map.IM.Data.DAL.Queries
{
    /// <summary>
    /// Hands an expression's arguments to the matching method of an expression translator.
    /// </summary>
    public delegate ITranslatedExpression TranslateExpressionDelegate(IExpressionTranslator translator, ITranslationContext context, object[] arguments);

    /// <summary>
    /// Hands a condition's arguments to the matching method of a condition translator.
    /// </summary>
    public delegate ITranslatedCondition TranslateConditionDelegate(IConditionTranslator translator, ITranslationContext context, bool negate, object[] arguments);
}
