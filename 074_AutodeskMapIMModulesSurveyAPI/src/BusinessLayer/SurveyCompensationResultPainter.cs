/*
 * Rates the outcome of a survey calculation project in two parallel classes, one for heights and
 * one for planimetry. Each checks the project's chi-square value, the WI and ZI values of its
 * observations, and the precision and reliability values of its distributions against thresholds.
 * Each constructor checks the connection and the project's calculation step and copies the
 * thresholds. It then runs LoadMeasureBaseElements and LoadDistributions once to fill the capped
 * offender lists and the flags. Every test property only reads that stored state: NotSuccessful
 * when its list has entries, NotPossible when a flag marks missing or unbounded values, otherwise
 * Successful.
 */
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Survey.API.DataLayer;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Map.IM.Modules.Survey.API.BusinessLayer
{
   /// <summary>
   /// Height results for one calculated project. The lists and flags are computed once in the
   /// constructor and are not refreshed later, while Chi2Test reads the project's Chi2TestAlt on
   /// every call.
   /// </summary>
   public class SurveyCompensationResultAltimetry
   {
      private readonly TBConnection connection;
      private readonly SurveyCalculationProject parentCalcProject;
      /// <summary>
      /// Up to maxCount altimetry observations whose absolute WI exceeds the project's absolute
      /// MaxWI, largest first.
      /// </summary>
      private List<SurveyMeasureBaseElement> maxWiElements;
      /// <summary>
      /// Up to maxCount altimetry observations whose ZI is nonzero and below ziLimit, ordered
      /// smallest first.
      /// </summary>
      private List<SurveyMeasureBaseElement> maxZiElements;
      /// <summary>
      /// Set when any checked observation has WI equal to double.MinValue, which the loader treats
      /// as "no value".
      /// </summary>
      private bool normalizedResidualNull = false;
      /// <summary>
      /// Set when any checked observation has ZI equal to double.MinValue or exactly zero.
      /// </summary>
      private bool localReliabilityFaithless = false;
      /// <summary>
      /// Up to maxCount new or movable distributions outside their height accuracy tolerance,
      /// ordered by finite EMH, largest first.
      /// </summary>
      private List<SurveyDistribution> maxEmhElements;
      /// <summary>
      /// Up to maxCount new or movable distributions outside their height reliability tolerance,
      /// ordered by finite NH, largest first.
      /// </summary>
      private List<SurveyDistribution> maxNhElements;
      /// <summary>
      /// Set when any distribution's height accuracy tolerance is double.MinValue or
      /// double.MaxValue, whether or not that distribution is new or movable.
      /// </summary>
      private bool coordPrecisionNoTolerance = false;
      /// <summary>
      /// Set instead of listing when an out-of-tolerance new or movable distribution has an
      /// infinite EMH.
      /// </summary>
      private bool coordPrecisionInfinite = false;
      private bool coordReliabilityNoTolerance = false;
      private bool coordReliabilityInfinite = false;
      /// <summary>
      /// Cap on the length of each of the four offender lists.
      /// </summary>
      private readonly int maxCount = 5;
      /// <summary>
      /// These defaults are always overwritten by the constructor with the project's thresholds.
      /// </summary>
      private readonly double chi2TestLimit = 0.2d;
      private readonly double ziLimit = 0.2d;

      /// <summary>
      /// Checks run in this order: project null, then connection null or not open (both throw
      /// ArgumentNullException), then the calculation state. Only after all three pass are the
      /// fields set and the lists loaded.
      /// </summary>
      internal SurveyCompensationResultAltimetry(TBConnection connection, SurveyCalculationProject calculationProject)
      {
         if (calculationProject == null)
            throw new ArgumentNullException("calculationProject");

         if (connection == null || connection.State != System.Data.ConnectionState.Open)
            throw new ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);

         // Relies on the enum order of CalculationSteps: any step before CalculateProject, or a
         // project with height calculation switched off, throws NoCompensationDoneException.
         if (calculationProject.CurrentCalculationStep < CalculationSteps.CalculateProject ||
              !calculationProject.CalculateHeights)
            throw new Exceptions.NoCompensationDoneException();

         this.parentCalcProject = calculationProject;
         this.connection = connection;
         // The thresholds are copied once, so later changes to the project's minimums do not
         // affect this instance.
         this.chi2TestLimit = calculationProject.MinChi2TestThreshold;
         this.ziLimit = calculationProject.MinZIThreshold;
         // Both loaders read parentCalcProject and connection, so these calls must stay after the
         // assignments above.
         this.LoadMeasureBaseElements();
         this.LoadDistributions();
      }

      public SurveyCompensationResult Chi2Test
      {
         get
         {
            // Strictly greater: with a limit of 0.2, a Chi2TestAlt of 0.2 gives NotSuccessful and
            // 0.21 gives Successful.
            if (this.parentCalcProject.Chi2TestAlt > this.chi2TestLimit)
               return SurveyCompensationResult.Successful;
            else
               return SurveyCompensationResult.NotSuccessful;
         }
      }

      public SurveyCompensationResult NormalizedResidual
      {
         get
         {
            // Offenders take precedence, so a run with both an over-limit WI and a missing WI
            // reports NotSuccessful rather than NotPossible.
            if (this.NormalizedResidualMaxList.Count > 0)
               return SurveyCompensationResult.NotSuccessful;
            if (!this.NormalizedResidualNull)
               return SurveyCompensationResult.Successful;
            return SurveyCompensationResult.NotPossible;
         }
      }

      public List<SurveyMeasureBaseElement> NormalizedResidualMaxList
      {
         get { return this.maxWiElements; }
      }

      public bool NormalizedResidualNull
      {
         get { return this.normalizedResidualNull; }
      }

      public SurveyCompensationResult LocalReliability
      {
         get
         {
            // Same precedence as NormalizedResidual: listed low-ZI observations win over the
            // ZI-missing flag.
            if (this.LocalReliabilityMaxList.Count > 0)
               return SurveyCompensationResult.NotSuccessful;
            if (!this.LocalReliabilityFaithless)
               return SurveyCompensationResult.Successful;
            return SurveyCompensationResult.NotPossible;
         }
      }

      public List<SurveyMeasureBaseElement> LocalReliabilityMaxList
      {
         get { return this.maxZiElements; }
      }

      public bool LocalReliabilityFaithless
      {
         get { return this.localReliabilityFaithless; }
      }

      public SurveyCompensationResult CoordPrecision
      {
         get
         {
            // NotPossible covers either an unbounded tolerance or an infinite EMH, but only when
            // no finite offender was found.
            if (this.CoordPrecisionMaxList.Count > 0)
               return SurveyCompensationResult.NotSuccessful;
            if (!this.CoordPrecisionNoTolerance && !this.CoordPrecisionInfinite)
               return SurveyCompensationResult.Successful;
            return SurveyCompensationResult.NotPossible;
         }
      }

      public List<SurveyDistribution> CoordPrecisionMaxList
      {
         get { return this.maxEmhElements; }
      }

      public bool CoordPrecisionNoTolerance
      {
         get { return this.coordPrecisionNoTolerance; }
      }

      public bool CoordPrecisionInfinite
      {
         get { return this.coordPrecisionInfinite; }
      }

      public SurveyCompensationResult CoordReliability
      {
         get
         {
            // Mirrors CoordPrecision, using the reliability list and flags.
            if (this.CoordReliabilityMaxList.Count > 0)
               return SurveyCompensationResult.NotSuccessful;
            if (!this.CoordReliabilityNoTolerance && !this.CoordReliabilityInfinite)
               return SurveyCompensationResult.Successful;
            return SurveyCompensationResult.NotPossible;
         }
      }

      public List<SurveyDistribution> CoordReliabilityMaxList
      {
         get { return this.maxNhElements; }
      }

      public bool CoordReliabilityNoTolerance
      {
         get { return this.coordReliabilityNoTolerance; }
      }

      public bool CoordReliabilityInfinite
      {
         get { return this.coordReliabilityInfinite; }
      }


      /// <summary>
      /// Reads the project's observations and keeps only altimetry ones whose target point's field
      /// code does not mark NoReliabilityRequired. Out-of-range WI and ZI values are collected with
      /// their sort keys, then sorted and cut to maxCount entries.
      /// </summary>
      private void LoadMeasureBaseElements()
      {
         SurveyMeasureBaseElements measureBaseElements = new SurveyMeasureBaseElements(this.connection, this.parentCalcProject);

         SurveyFieldCodes surveyFieldCodes = this.parentCalcProject.Project.FieldCodeList.SurveyFieldCodes;
         // Taking the absolute value makes the limit sign-free: a MaxWI of -3 or 3 both give 3.
         double maxWIValue = Math.Abs(this.parentCalcProject.MaxWI);

         List<KeyValuePair<double, SurveyMeasureBaseElement>> maxWiElementList = new List<KeyValuePair<double, SurveyMeasureBaseElement>>();
         List<KeyValuePair<double, SurveyMeasureBaseElement>> minZiElementList = new List<KeyValuePair<double, SurveyMeasureBaseElement>>();

         foreach (SurveyMeasureBaseElement measureBaseElement in measureBaseElements)
         {
            if (measureBaseElement.IsAltimetryObservation)
            {
               bool elementOk = true;
               // A lookup that returns null leaves the observation checked; only a found code with
               // NoReliabilityRequired excludes it.
               var fieldCode = surveyFieldCodes[measureBaseElement.TargetFieldPoint.FieldCode];
               if (fieldCode != null && fieldCode.NoReliabilityRequired)
                  elementOk = false;
               if (elementOk)
               {
                  double wi = measureBaseElement.WI;
                  // double.MinValue means the residual was not computed; such an observation
                  // raises the flag instead of being compared.
                  if (wi != double.MinValue)
                  {
                     wi = Math.Abs(wi);
                     // Example with a limit of 3: WI -4.2 becomes 4.2 and is listed, while WI 2.9
                     // and WI exactly 3 are not.
                     if (wi > maxWIValue)
                        maxWiElementList.Add(new KeyValuePair<double, SurveyMeasureBaseElement>(wi, measureBaseElement));
                  }
                  else
                     if (!this.normalizedResidualNull && elementOk)
                     this.normalizedResidualNull = true;

                  double zi = measureBaseElement.ZI;
                  // Zero is treated like a missing value here, so a ZI of 0 flags the run as
                  // NotPossible rather than counting as a very low ZI.
                  if (zi != double.MinValue && zi != 0.0d)
                  {
                     // Example with ziLimit 0.2: ZI 0.05 is listed, while 0.2 and 0.3 are not.
                     if (zi < this.ziLimit)
                        minZiElementList.Add(new KeyValuePair<double, SurveyMeasureBaseElement>(zi, measureBaseElement));
                  }
                  else
                     if (!this.localReliabilityFaithless && elementOk)
                     this.localReliabilityFaithless = true;
               }
            }
         }
         // WI offenders are sorted largest first and ZI offenders smallest first, so the first
         // maxCount entries are the worst of each. List.Sort is not stable, so entries with equal
         // keys may come out in any order.
         maxWiElementList.Sort(SurveyCompensationResultAltimetry.CompareKVPMeasureByKeyFirstMax);
         minZiElementList.Sort(SurveyCompensationResultAltimetry.CompareKVPMeasureByKey);

         this.maxWiElements = new List<SurveyMeasureBaseElement>(maxCount);
         this.maxZiElements = new List<SurveyMeasureBaseElement>(maxCount);

         int count;
         // count is the smaller of maxCount and the list length: 7 offenders give 5, 3 offenders
         // give 3, none gives 0 and an empty list.
         if (this.maxCount > maxWiElementList.Count)
            count = maxWiElementList.Count;
         else count = this.maxCount;
         for (int x = 0; x < count; x++)
            this.maxWiElements.Add(maxWiElementList[x].Value);

         if (this.maxCount > minZiElementList.Count)
            count = minZiElementList.Count;
         else count = this.maxCount;
         for (int x = 0; x < count; x++)
            this.maxZiElements.Add(minZiElementList[x].Value);
      }

      /// <summary>
      /// Ascending comparer on the double key, used for the ZI list.
      /// </summary>
      private static int CompareKVPMeasureByKey(KeyValuePair<double, SurveyMeasureBaseElement> x, KeyValuePair<double, SurveyMeasureBaseElement> y)
      {
         if (x.Key < y.Key)
            return -1;
         if (x.Key > y.Key)
            return 1;
         return 0;
      }

      /// <summary>
      /// Descending comparer on the double key, used for the WI list of observations.
      /// </summary>
      private static int CompareKVPMeasureByKeyFirstMax(KeyValuePair<double, SurveyMeasureBaseElement> x, KeyValuePair<double, SurveyMeasureBaseElement> y)
      {
         if (x.Key < y.Key)
            return 1;
         if (x.Key > y.Key)
            return -1;
         return 0;
      }


      /// <summary>
      /// Walks the project's distributions once and evaluates accuracy and reliability
      /// independently for each. Finite values outside tolerance are collected, infinite ones and
      /// unbounded tolerances only raise flags, and each list is then sorted largest first and cut
      /// to maxCount.
      /// </summary>
      private void LoadDistributions()
      {
         SurveyDistributions distributions = this.parentCalcProject.DistributionList;

         List<KeyValuePair<double, SurveyDistribution>> maxEmhElementList = new List<KeyValuePair<double, SurveyDistribution>>();
         List<KeyValuePair<double, SurveyDistribution>> maxNhElementList = new List<KeyValuePair<double, SurveyDistribution>>();

         foreach (SurveyDistribution distribution in distributions)
         {
            // A tolerance of double.MinValue or double.MaxValue counts as "no tolerance" and skips
            // the comparison entirely.
            if (distribution.ToleranceAccuracyHeight != double.MinValue && distribution.ToleranceAccuracyHeight != double.MaxValue)
            {
               // Only distributions that are out of tolerance and new or movable in height are
               // considered; fixed ones never become offenders.
               if (!distribution.IsInToleranceAccuracyHeight && distribution.IsAltiNewOrMoveable)
               {
                  if (double.IsInfinity(distribution.EMH))
                     this.coordPrecisionInfinite = true;
                  else
                     maxEmhElementList.Add(new KeyValuePair<double, SurveyDistribution>(distribution.EMH, distribution));
               }
            }
            else
               this.coordPrecisionNoTolerance = true;

            // Evaluated even when the accuracy branch above raised a flag, so one distribution can
            // affect both tests.
            if (distribution.ToleranceReliabilityHeight != double.MinValue && distribution.ToleranceReliabilityHeight != double.MaxValue)
            {
               if (!distribution.IsInToleranceReliabilityHeight && distribution.IsAltiNewOrMoveable)
               {
                  if (double.IsInfinity(distribution.NH))
                  {
                     // Unlike precision, an infinite NH only raises the flag when the distribution
                     // requires reliability.
                     if (!this.coordReliabilityInfinite && !distribution.NoReliabilityRequired)
                        this.coordReliabilityInfinite = true;
                  }
                  else
                     maxNhElementList.Add(new KeyValuePair<double, SurveyDistribution>(distribution.NH, distribution));
               }
            }
            else if (!this.coordReliabilityNoTolerance && !distribution.NoReliabilityRequired)
               this.coordReliabilityNoTolerance = true;
         }
         // Both lists use the SurveyDistribution overload of the descending comparer, chosen by
         // the list's element type.
         maxEmhElementList.Sort(SurveyCompensationResultAltimetry.CompareKVPMeasureByKeyFirstMax);
         maxNhElementList.Sort(SurveyCompensationResultAltimetry.CompareKVPMeasureByKeyFirstMax);

         this.maxEmhElements = new List<SurveyDistribution>(maxCount);
         this.maxNhElements = new List<SurveyDistribution>(maxCount);

         int count;
         if (this.maxCount > maxEmhElementList.Count)
            count = maxEmhElementList.Count;
         else count = this.maxCount;
         for (int x = 0; x < count; x++)
            this.maxEmhElements.Add(maxEmhElementList[x].Value);

         if (this.maxCount > maxNhElementList.Count)
            count = maxNhElementList.Count;
         else count = this.maxCount;
         for (int x = 0; x < count; x++)
            this.maxNhElements.Add(maxNhElementList[x].Value);
      }

      /// <summary>
      /// Descending comparer for distribution keys, used for both the EMH and NH lists.
      /// </summary>
      private static int CompareKVPMeasureByKeyFirstMax(KeyValuePair<double, SurveyDistribution> x, KeyValuePair<double, SurveyDistribution> y)
      {
         if (x.Key < y.Key)
            return 1;
         if (x.Key > y.Key)
            return -1;
         return 0;
      }
   }

   /// <summary>
   /// Planimetry counterpart of the height class. It follows the same steps but uses planimetry
   /// observations, Chi2TestPlan, the position tolerances and EMA/NA values, and additionally
   /// excludes observations with a successful control distance.
   /// </summary>
   public class SurveyCompensationResultPlanimetry
   {
      private readonly TBConnection connection;
      private readonly SurveyCalculationProject parentCalcProject;
      private List<SurveyMeasureBaseElement> maxWiElements;
      private List<SurveyMeasureBaseElement> maxZiElements;
      private bool normalizedResidualNull = false;
      private bool localReliabilityFaithless = false;
      /// <summary>
      /// Up to maxCount new or movable distributions outside their position accuracy tolerance,
      /// ordered by finite EMA, largest first.
      /// </summary>
      private List<SurveyDistribution> maxEmaElements;
      /// <summary>
      /// Up to maxCount new or movable distributions outside their position reliability tolerance,
      /// ordered by finite NA, largest first.
      /// </summary>
      private List<SurveyDistribution> maxNaElements;
      private bool coordPrecisionNoTolerance = false;
      private bool coordPrecisionInfinite = false;
      private bool coordReliabilityNoTolerance = false;
      private bool coordReliabilityInfinite = false;
      /// <summary>
      /// Cap on the length of each of the four offender lists.
      /// </summary>
      private readonly int maxCount = 5;
      private readonly double chi2TestLimit = 0.2d;
      private readonly double ziLimit = 0.2d;

      /// <summary>
      /// Same validation order as the height constructor; only the calculation flag checked
      /// differs.
      /// </summary>
      internal SurveyCompensationResultPlanimetry(TBConnection connection, SurveyCalculationProject calculationProject)
      {
         if (calculationProject == null)
            throw new ArgumentNullException("calculationProject");

         if (connection == null || connection.State != System.Data.ConnectionState.Open)
            throw new ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);

         // Throws NoCompensationDoneException before CalculateProject or when planimetry
         // calculation is switched off.
         if (calculationProject.CurrentCalculationStep < CalculationSteps.CalculateProject ||
              !calculationProject.CalculatePlanimetry)
            throw new Exceptions.NoCompensationDoneException();

         this.parentCalcProject = calculationProject;
         this.connection = connection;
         this.chi2TestLimit = calculationProject.MinChi2TestThreshold;
         // The thresholds are copied once, and both loaders below depend on them and on the
         // assigned connection and project.
         this.ziLimit = calculationProject.MinZIThreshold;
         this.LoadMeasureBaseElements();
         this.LoadDistributions();
      }

      public SurveyCompensationResult Chi2Test
      {
         get
         {
            // Strictly greater: a Chi2TestPlan equal to the limit gives NotSuccessful.
            if (this.parentCalcProject.Chi2TestPlan > this.chi2TestLimit)
               return SurveyCompensationResult.Successful;
            else
               return SurveyCompensationResult.NotSuccessful;
         }
      }

      public SurveyCompensationResult NormalizedResidual
      {
         get
         {
            // A non-empty offender list takes precedence over the missing-WI flag.
            if (this.NormalizedResidualMaxList.Count > 0)
               return SurveyCompensationResult.NotSuccessful;
            if (!this.NormalizedResidualNull)
               return SurveyCompensationResult.Successful;
            return SurveyCompensationResult.NotPossible;
         }
      }

      public List<SurveyMeasureBaseElement> NormalizedResidualMaxList
      {
         get { return this.maxWiElements; }
      }

      public bool NormalizedResidualNull
      {
         get { return this.normalizedResidualNull; }
      }

      public SurveyCompensationResult LocalReliability
      {
         get
         {
            if (this.LocalReliabilityMaxList.Count > 0)
               return SurveyCompensationResult.NotSuccessful;
            if (!this.LocalReliabilityFaithless)
               return SurveyCompensationResult.Successful;
            return SurveyCompensationResult.NotPossible;
         }
      }

      public List<SurveyMeasureBaseElement> LocalReliabilityMaxList
      {
         get { return this.maxZiElements; }
      }

      public bool LocalReliabilityFaithless
      {
         get { return this.localReliabilityFaithless; }
      }

      public SurveyCompensationResult CoordPrecision
      {
         get
         {
            // NotPossible only when no finite EMA offender exists and a tolerance is unbounded or
            // an EMA is infinite.
            if (this.CoordPrecisionMaxList.Count > 0)
               return SurveyCompensationResult.NotSuccessful;
            if (!this.CoordPrecisionNoTolerance && !this.CoordPrecisionInfinite)
               return SurveyCompensationResult.Successful;
            return SurveyCompensationResult.NotPossible;
         }
      }

      public List<SurveyDistribution> CoordPrecisionMaxList
      {
         get { return this.maxEmaElements; }
      }

      public bool CoordPrecisionNoTolerance
      {
         get { return this.coordPrecisionNoTolerance; }
      }

      public bool CoordPrecisionInfinite
      {
         get { return this.coordPrecisionInfinite; }
      }

      public SurveyCompensationResult CoordReliability
      {
         get
         {
            if (this.CoordReliabilityMaxList.Count > 0)
               return SurveyCompensationResult.NotSuccessful;
            if (!this.CoordReliabilityNoTolerance && !this.CoordReliabilityInfinite)
               return SurveyCompensationResult.Successful;
            return SurveyCompensationResult.NotPossible;
         }
      }

      public List<SurveyDistribution> CoordReliabilityMaxList
      {
         get { return this.maxNaElements; }
      }

      public bool CoordReliabilityNoTolerance
      {
         get { return this.coordReliabilityNoTolerance; }
      }

      public bool CoordReliabilityInfinite
      {
         get { return this.coordReliabilityInfinite; }
      }


      /// <summary>
      /// Same filtering and ranking as the height loader, restricted to planimetry observations.
      /// </summary>
      private void LoadMeasureBaseElements()
      {
         SurveyMeasureBaseElements measureBaseElements = new SurveyMeasureBaseElements(this.connection, this.parentCalcProject);

         SurveyFieldCodes surveyFieldCodes = this.parentCalcProject.Project.FieldCodeList.SurveyFieldCodes;
         // Example: a MaxWI of -2.5 gives a limit of 2.5, so |WI| of 2.6 is listed and 2.5 is not.
         double maxWIValue = Math.Abs(this.parentCalcProject.MaxWI);

         List<KeyValuePair<double, SurveyMeasureBaseElement>> maxWiElementList = new List<KeyValuePair<double, SurveyMeasureBaseElement>>();
         List<KeyValuePair<double, SurveyMeasureBaseElement>> minZiElementList = new List<KeyValuePair<double, SurveyMeasureBaseElement>>();

         foreach (SurveyMeasureBaseElement measureBaseElement in measureBaseElements)
         {
            if (measureBaseElement.IsPlanimetryObservation)
            {
               bool elementOk = true;
               var fieldCode = surveyFieldCodes[measureBaseElement.TargetFieldPoint.FieldCode];
               if (fieldCode != null && fieldCode.NoReliabilityRequired)
                  elementOk = false;
               // Observations whose control distance result is Successful are excluded from both
               // the WI and ZI checks; the height loader has no such step.
               if (elementOk && measureBaseElement.ControlDistanceResultType == SurveyControlDistanceResultType.Successful)
                  elementOk = false;
               if (elementOk)
               {
                  double wi = measureBaseElement.WI;
                  // double.MinValue marks an uncomputed WI and sets the flag instead of being
                  // compared.
                  if (wi != double.MinValue)
                  {
                     wi = Math.Abs(wi);
                     if (wi > maxWIValue)
                        maxWiElementList.Add(new KeyValuePair<double, SurveyMeasureBaseElement>(wi, measureBaseElement));
                  }
                  else
                     if (!this.normalizedResidualNull)
                     this.normalizedResidualNull = true;

                  double zi = measureBaseElement.ZI;
                  // ZI of 0 or double.MinValue sets the flag; only nonzero values below ziLimit
                  // are listed.
                  if (zi != double.MinValue && zi != 0.0d)
                  {
                     if (zi < this.ziLimit)
                        minZiElementList.Add(new KeyValuePair<double, SurveyMeasureBaseElement>(zi, measureBaseElement));
                  }
                  else
                     if (!this.localReliabilityFaithless)
                     this.localReliabilityFaithless = true;
               }
            }
         }
         // Largest WI first and smallest ZI first, then both are cut to maxCount by the loops
         // below.
         maxWiElementList.Sort(SurveyCompensationResultPlanimetry.CompareKVPMeasureByKeyFirstMax);
         minZiElementList.Sort(SurveyCompensationResultPlanimetry.CompareKVPMeasureByKey);

         this.maxWiElements = new List<SurveyMeasureBaseElement>(maxCount);
         this.maxZiElements = new List<SurveyMeasureBaseElement>(maxCount);

         int count;
         // For example, 8 offenders keep the first 5 after sorting, and 2 offenders keep both.
         if (this.maxCount > maxWiElementList.Count)
            count = maxWiElementList.Count;
         else count = this.maxCount;
         for (int x = 0; x < count; x++)
            this.maxWiElements.Add(maxWiElementList[x].Value);

         if (this.maxCount > minZiElementList.Count)
            count = minZiElementList.Count;
         else count = this.maxCount;
         for (int x = 0; x < count; x++)
            this.maxZiElements.Add(minZiElementList[x].Value);
      }

      private static int CompareKVPMeasureByKey(KeyValuePair<double, SurveyMeasureBaseElement> x, KeyValuePair<double, SurveyMeasureBaseElement> y)
      {
         if (x.Key < y.Key)
            return -1;
         if (x.Key > y.Key)
            return 1;
         return 0;
      }

      private static int CompareKVPMeasureByKeyFirstMax(KeyValuePair<double, SurveyMeasureBaseElement> x, KeyValuePair<double, SurveyMeasureBaseElement> y)
      {
         if (x.Key < y.Key)
            return 1;
         if (x.Key > y.Key)
            return -1;
         return 0;
      }


      /// <summary>
      /// Same per-distribution evaluation as the height loader, using the position tolerances,
      /// IsPlaniNewOrMoveable and the EMA and NA values.
      /// </summary>
      private void LoadDistributions()
      {
         SurveyDistributions distributions = this.parentCalcProject.DistributionList;

         List<KeyValuePair<double, SurveyDistribution>> maxEmaElementList = new List<KeyValuePair<double, SurveyDistribution>>();
         List<KeyValuePair<double, SurveyDistribution>> maxNaElementList = new List<KeyValuePair<double, SurveyDistribution>>();

         foreach (SurveyDistribution distribution in distributions)
         {
            // double.MinValue or double.MaxValue as position accuracy tolerance sets the
            // no-tolerance flag for any distribution.
            if (distribution.ToleranceAccuracyPosition != double.MinValue && distribution.ToleranceAccuracyPosition != double.MaxValue)
            {
               if (!distribution.IsInToleranceAccuracyPosition && distribution.IsPlaniNewOrMoveable)
               {
                  // An infinite EMA only sets the flag; it is never placed in the list, so it
                  // cannot drive the result to NotSuccessful.
                  if (double.IsInfinity(distribution.EMA))
                     this.coordPrecisionInfinite = true;
                  else
                     maxEmaElementList.Add(new KeyValuePair<double, SurveyDistribution>(distribution.EMA, distribution));
               }
            }
            else
               this.coordPrecisionNoTolerance = true;

            if (distribution.ToleranceReliabilityPosition != double.MinValue && distribution.ToleranceReliabilityPosition != double.MaxValue)
            {
               if (!distribution.IsInToleranceReliabilityPosition && distribution.IsPlaniNewOrMoveable)
               {
                  // An infinite NA raises the flag only for distributions that require
                  // reliability.
                  if (double.IsInfinity(distribution.NA))
                  {
                     if (!this.coordReliabilityInfinite && !distribution.NoReliabilityRequired)
                        this.coordReliabilityInfinite = true;
                  }
                  else
                     maxNaElementList.Add(new KeyValuePair<double, SurveyDistribution>(distribution.NA, distribution));
               }
            }
            else if (!this.coordReliabilityNoTolerance && !distribution.NoReliabilityRequired)
               this.coordReliabilityNoTolerance = true;
         }
         // Sorted largest first, so the capped lists hold the worst EMA and NA values.
         maxEmaElementList.Sort(SurveyCompensationResultPlanimetry.CompareKVPMeasureByKeyFirstMax);
         maxNaElementList.Sort(SurveyCompensationResultPlanimetry.CompareKVPMeasureByKeyFirstMax);

         this.maxEmaElements = new List<SurveyDistribution>(maxCount);
         this.maxNaElements = new List<SurveyDistribution>(maxCount);

         int count;
         if (this.maxCount > maxEmaElementList.Count)
            count = maxEmaElementList.Count;
         else count = this.maxCount;
         for (int x = 0; x < count; x++)
            this.maxEmaElements.Add(maxEmaElementList[x].Value);

         if (this.maxCount > maxNaElementList.Count)
            count = maxNaElementList.Count;
         else count = this.maxCount;
         for (int x = 0; x < count; x++)
            this.maxNaElements.Add(maxNaElementList[x].Value);
      }

      /// <summary>
      /// Descending comparer for distribution keys, used for both the EMA and NA lists.
      /// </summary>
      private static int CompareKVPMeasureByKeyFirstMax(KeyValuePair<double, SurveyDistribution> x, KeyValuePair<double, SurveyDistribution> y)
      {
         if (x.Key < y.Key)
            return 1;
         if (x.Key > y.Key)
            return -1;
         return 0;
      }
   }
}
