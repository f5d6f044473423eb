/*
 * Holds the editable parameters of an analytical geodetic transformation for the coordinate system
 * UI and copies them to and from a GeodeticTransformationAnalytical. Choosing a method, either by
 * code or by its display name from CSDefinitionLibrary, runs ResetParams. ResetParams looks the
 * code up in a static table and switches ten IsUsing flags that the UI binds to for enabling and
 * showing inputs. Those same flags then decide which values InitValue reads in, which values
 * SaveToAdSrParams writes out and which values Equals compares. Every setter raises
 * OnPropertyChanged, inherited from TransformParam, so bound views refresh.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System;
using Autodesk.Gis.UI.CoordinateSystem.DataAccess;
using Autodesk.Infrastructure.SpatialReferenceMgd;
using Autodesk.Gis.UI.CoordinateSystem.Tools;

namespace Autodesk.Gis.UI.CoordinateSystem.ViewModel
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "FXCOP Error")]
    internal class AnalyticalParam : TransformParam
    {
        /// <summary>
        /// The static constructor has already filled paramUsage when this runs. Setting MethodName
        /// here flows through MethodCode into ResetParams, so a new instance starts with the
        /// Analytical2DGEODETIC flags: the three deltas on, and scale, rotations and translations
        /// off. The numeric values stay at their default of zero.
        /// </summary>
        public AnalyticalParam()
        {
            this.MethodName = CSDefinitionLibrary.Instance.ConvertionMethodCodes[TransformationAnalyticalMethodCode.Analytical2DGEODETIC];
        }

        private TransformationAnalyticalMethodCode methodCode;
        private string methodName;
        /// <summary>
        /// Parameter values held for the UI. Each one matters only while its matching isUsing flag
        /// is set. When the method changes, values for parameters that fall out of use are kept,
        /// not cleared.
        /// </summary>
        private double deltaX;
        private double deltaY;
        private double deltaZ;
        private double rotateX;
        private double rotateY;
        private double rotateZ;
        private double translationX;
        private double translationY;
        private double translationZ;
        private double scale;

        //Using flag
        private bool isUsingDeltaX;
        private bool isUsingDeltaY;
        private bool isUsingDeltaZ;
        private bool isUsingRotateX;
        private bool isUsingRotateY;
        private bool isUsingRotateZ;
        private bool isUsingTranslationX;
        private bool isUsingTranslationY;
        private bool isUsingTranslationZ;
        private bool isUsingScale;

        /// <summary>
        /// This is where the usage flags are recomputed; both the constructor and the MethodName
        /// setter reach it.
        /// </summary>
        public TransformationAnalyticalMethodCode MethodCode
        {
            get
            {
                return this.methodCode;
            }

            // Order matters: the flags are recomputed before MethodCode is announced, so listeners
            // reacting to MethodCode already see the new IsUsing values. Assigning the same code
            // again still reapplies the flags and raises the event.
            set
            {
                this.methodCode = value;
                this.ResetParams(methodCode);
                this.OnPropertyChanged("MethodCode");
            }
        }

        public string MethodName
        {
            get
            {
                return this.methodName;
            }

            // The name is stored as given, then CSDefinitionLibrary turns it back into a code. The
            // resulting MethodCode assignment cascades into ResetParams, so one assignment here
            // raises the IsUsing notifications, then MethodCode, then MethodName.
            set
            {
                this.methodName = value;
                this.MethodCode = CSDefinitionLibrary.Instance.GetAnalyticCovertionMethodCodeFromLiteralName(
                    this.methodName);
                this.OnPropertyChanged("MethodName");
            }
        }

        public double DeltaX
        {
            get
            {
                return this.deltaX;
            }

            // Like every value setter in this class, this stores the number and notifies without
            // checking IsUsingDeltaX. The flag only matters in InitValue, SaveToAdSrParams and
            // Equals.
            set
            {
                this.deltaX = value;
                this.OnPropertyChanged("DeltaX");
            }
        }

        public double DeltaY
        {
            get
            {
                return this.deltaY;
            }

            set
            {
                this.deltaY = value;
                this.OnPropertyChanged("DeltaY");
            }
        }

        public double DeltaZ
        {
            get
            {
                return this.deltaZ;
            }

            set
            {
                this.deltaZ = value;
                this.OnPropertyChanged("DeltaZ");
            }
        }

        public double RotateX
        {
            get
            {
                return this.rotateX;
            }

            set
            {
                this.rotateX = value;
                this.OnPropertyChanged("RotateX");
            }
        }

        public double RotateY
        {
            get
            {
                return this.rotateY;
            }

            set
            {
                this.rotateY = value;
                this.OnPropertyChanged("RotateY");
            }
        }

        public double RotateZ
        {
            get
            {
                return this.rotateZ;
            }

            set
            {
                this.rotateZ = value;
                this.OnPropertyChanged("RotateZ");
            }
        }

        public double TranslationX
        {
            get
            {
                return this.translationX;
            }

            set
            {
                this.translationX = value;
                this.OnPropertyChanged("TranslationX");
            }
        }

        public double TranslationY
        {
            get
            {
                return this.translationY;
            }

            set
            {
                this.translationY = value;
                this.OnPropertyChanged("TranslationY");
            }
        }

        public double TranslationZ
        {
            get
            {
                return this.translationZ;
            }

            set
            {
                this.translationZ = value;
                this.OnPropertyChanged("TranslationZ");
            }
        }

        public double Scale
        {
            get
            {
                return this.scale;
            }

            set
            {
                this.scale = value;
                this.OnPropertyChanged("Scale");
            }
        }

        // This section is used to modify the enable state and visibility state of UI elements
        public bool IsUsingDeltaX
        {
            get
            {
                return this.isUsingDeltaX;
            }

            // Normally set by ResetParams from the usage table. Because the setter is public, a
            // caller can override a flag after the method is chosen, and the override lasts until
            // the next MethodCode assignment.
            set
            {
                this.isUsingDeltaX = value;
                this.OnPropertyChanged("IsUsingDeltaX");
            }
        }

        public bool IsUsingDeltaY
        {
            get
            {
                return this.isUsingDeltaY;
            }

            set
            {
                this.isUsingDeltaY = value;
                this.OnPropertyChanged("IsUsingDeltaY");
            }
        }

        public bool IsUsingDeltaZ
        {
            get
            {
                return this.isUsingDeltaZ;
            }

            set
            {
                this.isUsingDeltaZ = value;
                this.OnPropertyChanged("IsUsingDeltaZ");
            }
        }

        public bool IsUsingRotateX
        {
            get
            {
                return this.isUsingRotateX;
            }

            set
            {
                this.isUsingRotateX = value;
                this.OnPropertyChanged("IsUsingRotateX");
            }
        }

        public bool IsUsingRotateY
        {
            get
            {
                return this.isUsingRotateY;
            }

            set
            {
                this.isUsingRotateY = value;
                this.OnPropertyChanged("IsUsingRotateY");
            }
        }

        public bool IsUsingRotateZ
        {
            get
            {
                return this.isUsingRotateZ;
            }

            set
            {
                this.isUsingRotateZ = value;
                this.OnPropertyChanged("IsUsingRotateZ");
            }
        }

        public bool IsUsingTranslationX
        {
            get
            {
                return this.isUsingTranslationX;
            }

            set
            {
                this.isUsingTranslationX = value;
                this.OnPropertyChanged("IsUsingTranslationX");
            }
        }

        public bool IsUsingTranslationY
        {
            get
            {
                return this.isUsingTranslationY;
            }

            set
            {
                this.isUsingTranslationY = value;
                this.OnPropertyChanged("IsUsingTranslationY");
            }
        }

        [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "Autodesk.Gis.UI.CoordinateSystem.ViewModel.AnalyticalParam.set_IsUsingTranslationZ(System.Boolean)", Justification = "FxCop error")]
        public bool IsUsingTranslationZ
        {
            get
            {
                return this.isUsingTranslationZ;
            }

            set
            {
                this.isUsingTranslationZ = value;
                this.OnPropertyChanged("IsUsingTranslationZ");
            }
        }

        public bool IsUsingScale
        {
            get
            {
                return this.isUsingScale;
            }

            set
            {
                this.isUsingScale = value;
                this.OnPropertyChanged("IsUsingScale");
            }
        }

        /// <summary>
        /// Loads this object from existing library parameters. A null argument, or an argument of
        /// another GeodeticTransformationParameters type, raises an exception rather than being
        /// ignored.
        /// </summary>
        public override void InitValue(GeodeticTransformationParameters transformParams)
        {
            if (transformParams == null)
            {
                throw new ArgumentNullException("Argument paramsToSave cannot be of null reference");
            }

            if (!(transformParams is GeodeticTransformationAnalytical))
            {
                throw new ArgumentException("paramsToSave is not of the right type");
            }

            GeodeticTransformationAnalytical analyticalParam = transformParams as GeodeticTransformationAnalytical;
            if (analyticalParam == null)
            {
                return;
            }

            TransformationAnalyticalMethodCode methodCodeTemp = analyticalParam.Method;

            // Setting MethodName first is what makes the following flag checks reflect the
            // incoming method. If the code is missing from ConvertionMethodCodes, the name is left
            // alone and the flags from the previously chosen method decide what is read.
            if (CSDefinitionLibrary.Instance.ConvertionMethodCodes.ContainsKey(methodCodeTemp))
            {
                this.MethodName = CSDefinitionLibrary.Instance.ConvertionMethodCodes[methodCodeTemp];
            }

            // Only values the method uses are copied, each through GetNormalizedDoubleValue; the
            // rest keep whatever this object held before. For example, with AnalyticalWITHSCALE
            // the scale and the three deltas are read, while rotations and translations are left
            // untouched.
            if (this.IsUsingDeltaX)
            {
                this.DeltaX = analyticalParam.DeltaX.GetNormalizedDoubleValue();
            }

            if (this.IsUsingDeltaY)
            {
                this.DeltaY = analyticalParam.DeltaY.GetNormalizedDoubleValue();
            }

            if (this.IsUsingDeltaZ)
            {
                this.DeltaZ = analyticalParam.DeltaZ.GetNormalizedDoubleValue();
            }

            // Some checks read the fields directly and others the properties; both return the same
            // flag, so the mix changes nothing.
            if (isUsingRotateX)
            {
                this.RotateX = analyticalParam.RotateX.GetNormalizedDoubleValue();
            }

            if (isUsingRotateY)
            {
                this.RotateY = analyticalParam.RotateY.GetNormalizedDoubleValue();
            }

            if (this.IsUsingRotateZ)
            {
                this.RotateZ = analyticalParam.RotateZ.GetNormalizedDoubleValue();
            }

            if (isUsingTranslationX)
            {
                this.TranslationX = analyticalParam.TranslateX.GetNormalizedDoubleValue();
            }

            if (isUsingTranslationY)
            {
                this.TranslationY = analyticalParam.TranslateY.GetNormalizedDoubleValue();
            }

            if (isUsingTranslationZ)
            {
                this.TranslationZ = analyticalParam.TranslateZ.GetNormalizedDoubleValue();
            }

            if (this.IsUsingScale)
            {
                this.Scale = analyticalParam.Scale.GetNormalizedDoubleValue();
            }
        }

        /// <summary>
        /// Writes this object's values back into the library object and reports whether every
        /// assignment succeeded. The argument checks mirror InitValue.
        /// </summary>
        public override bool SaveToAdSrParams(GeodeticTransformationParameters paramsToSave)
        {
            if (paramsToSave == null)
            {
                throw new ArgumentNullException("Argument paramsToSave cannot be of null reference");
            }

            if (!(paramsToSave is GeodeticTransformationAnalytical))
            {
                throw new ArgumentException("paramsToSave is not of the right type");
            }

            GeodeticTransformationAnalytical analyticalParam = paramsToSave as GeodeticTransformationAnalytical;
            if (analyticalParam == null)
            {
                return false;
            }

            // The method is assigned outside the try, so it is written even when a value
            // assignment below throws. Values assigned before the failing one also stay written,
            // so the target can be partly updated when false is returned.
            analyticalParam.Method = this.methodCode;
            try
            {
                // Parameters the current method does not use are not written, so the target keeps
                // its existing values for them.
                if (this.IsUsingDeltaX)
                {
                    analyticalParam.DeltaX = this.DeltaX;
                }

                if (this.IsUsingDeltaY)
                {
                    analyticalParam.DeltaY = this.DeltaY;
                }

                if (this.IsUsingDeltaZ)
                {
                    analyticalParam.DeltaZ = this.DeltaZ;
                }

                if (isUsingRotateX)
                {
                    analyticalParam.RotateX = this.RotateX;
                }

                if (isUsingRotateY)
                {
                    analyticalParam.RotateY = this.RotateY;
                }

                if (this.IsUsingRotateZ)
                {
                    analyticalParam.RotateZ = this.RotateZ;
                }

                if (isUsingTranslationX)
                {
                    analyticalParam.TranslateX = this.TranslationX;
                }

                if (isUsingTranslationY)
                {
                    analyticalParam.TranslateY = this.TranslationY;
                }

                if (isUsingTranslationZ)
                {
                    analyticalParam.TranslateZ = this.TranslationZ;
                }

                if (this.IsUsingScale)
                {
                    analyticalParam.Scale = this.Scale;
                }
            }
            catch (Exception)
            {
                // Ignore the exception so that the dialog still closes. This prevents the crash occured when the
                // span value is out of range according to cs definition library. The result is that the user
                // perceives the dialog is not closed.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Maps the method's usage row onto the flags by position: index 0 is scale, 1 to 3 are the
        /// deltas, 4 to 6 the rotations and 7 to 9 the translations. For Analytical2DWITHSCALE the
        /// row turns on scale, the deltas and the rotations, and turns off the translations. An
        /// unknown code leaves every flag as it was, and no parameter value is ever cleared here.
        /// </summary>
        public void ResetParams(TransformationAnalyticalMethodCode methodCode)
        {
            if (paramUsage.ContainsKey(methodCode))
            {
                List<bool> usageTable = paramUsage[methodCode];
                this.IsUsingScale = usageTable[0];
                this.IsUsingDeltaX = usageTable[1];
                this.IsUsingDeltaY = usageTable[2];
                this.IsUsingDeltaZ = usageTable[3];
                this.IsUsingRotateX = usageTable[4];
                this.IsUsingRotateY = usageTable[5];
                this.IsUsingRotateZ = usageTable[6];
                this.IsUsingTranslationX = usageTable[7];
                this.IsUsingTranslationY = usageTable[8];
                this.IsUsingTranslationZ = usageTable[9];
            }
        }

        /// <summary>
        /// Returns true if the method instance equals to the given param
        /// </summary>
        /// <param name="obj">The analytical param to compare with</param>
        public override bool Equals(object obj)
        {
            // Any argument that is not an AnalyticalParam, null included, throws ArgumentException
            // instead of returning false. Callers must therefore only pass this type.
            AnalyticalParam param = obj as AnalyticalParam;
            if (param == null)
            {
                throw new System.ArgumentException("obj");
            }

            if (this.methodCode != param.MethodCode)
            {
                return false;
            }

            // Only parameters flagged as in use on this instance are compared; the argument's own
            // flags are not consulted. Values use exact double comparison, so 0.1 + 0.2 and 0.3
            // count as different. Two objects with the same method and the same used values but
            // different unused values compare equal.
            if (this.IsUsingDeltaX && this.deltaX != param.DeltaX)
            {
                return false;
            }

            if (this.IsUsingDeltaY && this.deltaY != param.DeltaY)
            {
                return false;
            }

            if (this.IsUsingDeltaZ && this.deltaZ != param.DeltaZ)
            {
                return false;
            }

            if (this.IsUsingRotateX && this.rotateX != param.RotateX)
            {
                return false;
            }

            if (this.IsUsingRotateY && this.rotateY != param.RotateY)
            {
                return false;
            }

            if (this.IsUsingRotateZ && this.rotateZ != param.RotateZ)
            {
                return false;
            }

            if (this.isUsingTranslationX && this.translationX != param.TranslationX)
            {
                return false;
            }

            if (this.isUsingTranslationY && this.translationY != param.TranslationY)
            {
                return false;
            }

            if (this.isUsingTranslationZ && this.translationZ != param.TranslationZ)
            {
                return false;
            }

            if (this.IsUsingScale && this.scale != param.Scale)
            {
                return false;
            }

            return true;
        }

        #region Memeber hiding
        /// <summary>
        /// Delegates to the base implementation; the method code and parameter values are not
        /// combined into the hash here.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

        #region Usage
        /// <summary>
        /// One row of ten flags per supported method code, in the order ResetParams reads them:
        /// scale, DeltaX, DeltaY, DeltaZ, RotateX, RotateY, RotateZ, TranslationX, TranslationY,
        /// TranslationZ. Every row must keep exactly ten entries, because ResetParams indexes up to
        /// position 9.
        /// </summary>
        private static readonly Dictionary<TransformationAnalyticalMethodCode, List<bool>> paramUsage;
        /// <summary>
        /// Runs once before the first instance is created, so the instance constructor's
        /// ResetParams call already finds the table filled.
        /// </summary>
        static AnalyticalParam()
        {
            paramUsage = new Dictionary<TransformationAnalyticalMethodCode, List<bool>>();
            // Several codes share identical rows. For example, Analytical2DGEODETIC, Analytical2D
            // and AnalyticalGEODETIC each enable only the three deltas.
            paramUsage.Add(TransformationAnalyticalMethodCode.Analytical2DGEODETIC, new List<bool> { false, true, true, true, false, false, false, false, false, false });
            paramUsage.Add(TransformationAnalyticalMethodCode.Analytical2D, new List<bool> { false, true, true, true, false, false, false, false, false, false });
            paramUsage.Add(TransformationAnalyticalMethodCode.Analytical2DWITHSCALE, new List<bool> { true, true, true, true, true, true, true, false, false, false });
            paramUsage.Add(TransformationAnalyticalMethodCode.Analytical2DWITHSCALEGEODETIC, new List<bool> { true, true, true, true, true, true, true, false, false, false });
            paramUsage.Add(TransformationAnalyticalMethodCode.AnalyticalGEODETIC, new List<bool> { false, true, true, true, false, false, false, false, false, false });
            paramUsage.Add(TransformationAnalyticalMethodCode.AnalyticalWITHSCALE, new List<bool> { true, true, true, true, false, false, false, false, false, false });
            paramUsage.Add(TransformationAnalyticalMethodCode.AnalyticalWITHSCALEGEODETIC, new List<bool> { false, true, true, true, true, true, true, false, false, false });
            paramUsage.Add(TransformationAnalyticalMethodCode.AnalyticalGEOCENTRIC, new List<bool> { true, true, true, true, true, true, true, false, false, false });
            // AnalyticalMolodensky is the only row that enables every parameter, including the
            // three translations.
            paramUsage.Add(TransformationAnalyticalMethodCode.AnalyticalMolodensky, new List<bool> { true, true, true, true, true, true, true, true, true, true });
        }
        #endregion
    }
}
