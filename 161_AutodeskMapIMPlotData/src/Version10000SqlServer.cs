/*
 * Extends the baseline step for SQL Server by rewriting one label's SQL after the shared setup.
 */
namespace Autodesk.Map.IM.Plot.Data
{
    public sealed class Version10000SqlServer : Version10000
    {
        public override void RunPostInit()
        {
            base.RunPostInit();

            // Scale label of the PLOT class
            var scaleLabel = TBConnection.LabelDefs[1101L];
            // Null numerator becomes 1 and null denominator 0, each converted to whole numbers;
            // numerator 1 and denominator 500 give 1:500.
            scaleLabel.SelectStatement = string.Format(
                "SELECT (CONVERT(VARCHAR(10), CONVERT(DECIMAL(10,0), ISNULL({0}, 1)), 0)\r\n                    + ':'\r\n                    + CONVERT(VARCHAR(10), CONVERT(DECIMAL(10,0), ISNULL({1}, 0)), 0)) as scale FROM {2} WHERE {3} = $id",
                "SCALE_NUMERATOR", "SCALE_DENOMINATOR", "PLT_PLOT", "FID");
            scaleLabel.Update();
        }
    }
}
