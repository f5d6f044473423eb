using Autodesk.Map.IM.Modules.Survey.PointCalculation.ReductionModule;

namespace Autodesk.Map.IM.Modules.Survey.API.BusinessLayer
{
	/// <summary>
	/// Thin wrapper over a reduction system that passes every member through.
	/// </summary>
	public class SurveyReductionSystem
	{
        internal SurveyReductionSystem(IReductionSystem reductionSystem)
        {
            this.reductionSystem = reductionSystem;
        }

        private readonly IReductionSystem reductionSystem;


        /// <summary>
        /// Gets the id of the reductionsystem.
        /// </summary>
        public string ID
        {
            get { return this.reductionSystem.ID; }
        }

        /// <summary>
        /// Gets the name of the reductionsystem.
        /// </summary>
        public string Name { get { return this.reductionSystem.Name; } }

        /// <summary>
        /// Gets the description which contains WKT string of the reductionsystem.
        /// </summary>
        public string Description
        {
            get
            {
                // The WKT is appended after " / WKT: " only when present, e.g. description "D"
                // with WKT "W" gives "D / WKT: W".
                if (this.reductionSystem.WKT != null)
                {
                    return this.reductionSystem.Description + " / WKT: " + this.reductionSystem.WKT;
                }
                return this.reductionSystem.Description;
            }
        }


        /// <summary>
        /// Validates the reductionsystem.
        /// </summary>
        /// <returns><c>true</c> if the reductionsystem is valid; otherwise, <c>false</c>.</returns>
        public bool ValidateSystem()
        {
            return this.reductionSystem.ValidateSystem();
        }
	}
}
