namespace iLogic
{
    /// <summary>
    /// A parameter and the expression it is to get: iFeatureRowChanger gathers these from the
    /// free cells of an iFeature table row, then sets each expression.
    /// </summary>
    internal class d<TParam, TExpression>
    {
        internal d(TParam param, TExpression newExpression)
        {
            Param = param;
            NewExpression = newExpression;
        }

        internal TParam Param { get; }

        internal TExpression NewExpression { get; }
    }
}
