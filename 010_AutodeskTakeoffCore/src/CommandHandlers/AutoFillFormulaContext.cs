using System.Collections.Generic;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    using Autodesk.Takeoff.Common;
    using Autodesk.Takeoff.Common.Data;
    using Autodesk.Takeoff.Common.Interfaces;

    /// <summary>
    /// Auto Fill Formula Context Command.
    /// </summary>
    public class AutoFillFormulaContext : CmdContext
    {
        /// <summary>
        /// QuantityEntities.
        /// </summary>
        private IDictionary<ITakeoffEntity, ICollection<TakeoffQuantityType>> mQuantityEntities;

        /// <summary>
        /// Formula.
        /// </summary>
        private string mFormula;

        /// <summary>
        /// Unit.
        /// </summary>
        private string mUnit;

        /// <summary>
        /// Initializes a new instance of the <see cref="AutoFillFormulaContext"/> class.
        /// </summary>
        /// <param name="quantityEntities">The quantity entities.</param>
        /// <param name="formula">The formula.</param>
        /// <param name="unit">The unit.</param>
        public AutoFillFormulaContext(IDictionary<ITakeoffEntity, ICollection<TakeoffQuantityType>> quantityEntities, string formula, string unit)
        {
            // The arguments are stored as given, with no null checks; the dictionary reference is
            // kept, so later changes made by the caller show through QuantityEntities.
            this.mQuantityEntities = quantityEntities;
            this.mFormula = formula;
            this.mUnit = unit;
        }

        /// <summary>
        /// Gets the formula.
        /// </summary>
        /// <value>The formula.</value>
        public string Formula
        {
            get { return this.mFormula; }
        }

        /// <summary>
        /// Gets the unit.
        /// </summary>
        /// <value>The unit.</value>
        public string Unit
        {
            get { return this.mUnit; }
        }

        /// <summary>
        /// Gets the quantity entities.
        /// </summary>
        /// <value>The quantity entities.</value>
        public IDictionary<ITakeoffEntity, ICollection<TakeoffQuantityType>> QuantityEntities
        {
            // Each key entity maps to its own collection of quantity types.
            get { return this.mQuantityEntities; }
        }
    }
}
