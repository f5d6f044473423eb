/*
 * A condition that can also be split into several conditions. It keeps a split delegate next to
 * the translate delegate and arguments held by the base Condition.
 */
using System.Collections.Generic;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data.DAL.Queries.Support
{
    public class SplittableCondition : Condition
    {
        #region Members
        private readonly SplitDelegate splitDelegate;
        #endregion

        #region Ctors
        protected internal SplittableCondition(SplitDelegate splitDelegate
            , TranslateConditionDelegate translateDelegate, params object[] arguments)
            : base(translateDelegate, arguments)
        {
            this.splitDelegate = splitDelegate;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Creates a query translator for the connection through the Factory and passes it, with
        /// the base class's Arguments, to the stored delegate, which returns the split conditions.
        /// </summary>
        [DelegationMethod]
        public IEnumerable<Condition> Split(Provider.Connection connection)
        {
            return splitDelegate(Factory.GetInstance(connection)
                .CreateQueryTranslator(connection), Arguments);
        }
        #endregion
    }
}
