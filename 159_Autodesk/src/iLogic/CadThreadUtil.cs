using System;
using System.Globalization;
using System.Runtime.InteropServices;

using Autodesk.iLogic.Core.Resources;

using Inventor;

namespace iLogic
{
    public static class CadThreadUtil
    {
        #region Methods: Get Thread Info

        /// <summary>
        /// Gets the thread type from a hole or thread feature.
        /// </summary>
        /// <param name="feat">The feature that the thread type should be retrieved from.</param>
        /// <returns>The thread type of the feature.</returns>
        public static string GetThreadType(PartFeature feat)
        {
            // A thread feature takes priority; only a non-thread feature is checked as a hole.
            ThreadFeature threadFeat = feat as ThreadFeature;
            HoleFeature holeFeat = null;

            if (threadFeat == null)
            {
                holeFeat = feat as HoleFeature;
            }

            if (threadFeat != null)
            {
                return threadFeat.ThreadInfo.ThreadType;
            }

            // Untapped holes and holes without tap info fall through to an empty string. The
            // property is read by name because TapInfo may be either a hole tap info or a tapered
            // thread info.
            if ((holeFeat != null) && holeFeat.Tapped && (holeFeat.TapInfo != null))
            {
                return (string)CadObjectUtil.GetPropertyValue(holeFeat.TapInfo, "ThreadType");
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the thread designation from a hole or thread feature.
        /// </summary>
        /// <param name="feat">The feature that the thread designation should be retrieved from.</param>
        /// <returns>The thread designation of the feature.</returns>
        public static string GetThreadDesignation(PartFeature feat)
        {
            ThreadFeature threadFeat = feat as ThreadFeature;
            HoleFeature holeFeat = null;

            if (threadFeat == null)
            {
                holeFeat = feat as HoleFeature;
            }

            if (threadFeat != null)
            {
                return threadFeat.ThreadInfo.ThreadDesignation;
            }

            if ((holeFeat != null) && holeFeat.Tapped && (holeFeat.TapInfo != null))
            {
                return (string)CadObjectUtil.GetPropertyValue(holeFeat.TapInfo, "ThreadDesignation");
            }

            return "";
        }

        /// <summary>
        /// Gets the thread class from a hole or thread feature.
        /// </summary>
        /// <param name="feat">The feature that the thread class should be retrieved from.</param>
        /// <returns>The thread class of the feature.</returns>
        public static string GetThreadClass(PartFeature feat)
        {
            ThreadFeature threadFeat = feat as ThreadFeature;
            HoleFeature holeFeat = null;

            if (threadFeat == null)
            {
                holeFeat = feat as HoleFeature;
            }

            if (threadFeat != null)
            {
                // Tapered threads have no class, so an empty string is returned rather than
                // casting to StandardThreadInfo.
                if (threadFeat.ThreadInfoType == ThreadInfoTypeEnum.kTaperedThreadInfo)
                {
                    return string.Empty;
                }

                return ((StandardThreadInfo)threadFeat.ThreadInfo).Class;
            }

            if ((holeFeat != null) && holeFeat.Tapped && (holeFeat.TapInfo != null))
            {
                // Same rule for tapped holes: a tapered tap info has no class.
                if (holeFeat.TapInfo is TaperedThreadInfo)
                {
                    return string.Empty;
                }

                return ((HoleTapInfo)holeFeat.TapInfo).Class;
            }

            return string.Empty;
        }

        #endregion

        #region Methods: Set Thread Info

        /// <summary>
        /// Sets the thread type, designation and/or class of a hole or thread feature.
        /// </summary>
        /// <param name="feat">The feature that the new thread type should be applied to.</param>
        /// <param name="newType">The new thread type.</param>
        /// <param name="newDes">The new thread designation.</param>
        /// <param name="newClass">The new thread class.</param>
        /// <remarks>The thread type, designation and class values will not change if the value passed for them is null.</remarks>
        public static void SetThreadSpec(PartFeature feat, string newType, string newDes, string newClass)
        {
            ThreadFeature threadFeat = feat as ThreadFeature;
            HoleFeature holeFeat = null;

            if (threadFeat == null)
            {
                holeFeat = feat as HoleFeature;
            }

            if (threadFeat != null)
            {
                if (threadFeat.ThreadInfoType == ThreadInfoTypeEnum.kStandardThreadInfo)
                {
                    // See if the values are correct.
                    StandardThreadInfo sourceInfo = (StandardThreadInfo)threadFeat.ThreadInfo;
                    // Nothing is changed when the designation matches and any type or class given
                    // already matches as well.
                    if ((sourceInfo.ThreadDesignation == newDes)
                        && (string.IsNullOrEmpty(newType) || (sourceInfo.ThreadType == newType))
                        && (string.IsNullOrEmpty(newClass) || (sourceInfo.Class == newClass)))
                    {
                        return;
                    }

                    // Get a copy of the thread info object.
                    StandardThreadInfo destInfo = CopyStandardThreadInfo(
                        sourceInfo, newType, newDes, newClass,
                        (PartComponentDefinition)feat.Parent, false);

                    // Assign the new thread info object.
                    if (destInfo != null)
                    {
                        threadFeat.ThreadInfo = destInfo;
                    }
                }
                else if (threadFeat.ThreadInfoType == ThreadInfoTypeEnum.kTaperedThreadInfo)
                {
                    // See if the values are correct.
                    TaperedThreadInfo sourceInfo = (TaperedThreadInfo)threadFeat.ThreadInfo;
                    if ((sourceInfo.ThreadDesignation == newDes)
                        && (string.IsNullOrEmpty(newType) || (sourceInfo.ThreadType == newType)))
                    {
                        return;
                    }

                    // Get a copy of the thread info object.
                    TaperedThreadInfo destInfo = CopyTaperedThreadInfo(
                        sourceInfo, newType, newDes,
                        (PartComponentDefinition)feat.Parent, false);

                    // Assign the new thread info object.
                    if (destInfo != null)
                    {
                        threadFeat.ThreadInfo = destInfo;
                    }
                }
            }
            else
            {
                // Holes that are not tapped, or have no tap info, are left unchanged.
                if ((holeFeat != null) && holeFeat.Tapped && (holeFeat.TapInfo != null))
                {
                    if (holeFeat.TapInfo is HoleTapInfo)
                    {
                        // See if the values are correct.
                        HoleTapInfo sourceInfo = (HoleTapInfo)holeFeat.TapInfo;
                        if ((sourceInfo.ThreadDesignation == newDes)
                            && (string.IsNullOrEmpty(newType) || (sourceInfo.ThreadType == newType))
                            && (string.IsNullOrEmpty(newClass) || (sourceInfo.Class == newClass)))
                        {
                            return;
                        }

                        // Get a copy of the thread info object.
                        HoleTapInfo destInfo = CopyHoleTapInfo(
                            sourceInfo, newType, newDes, newClass, feat.Parent, false);

                        // Assign the new thread info object.
                        if (destInfo != null)
                        {
                            holeFeat.TapInfo = destInfo;
                        }
                    }
                    else if (holeFeat.TapInfo is TaperedThreadInfo)
                    {
                        // See if the values are correct.
                        TaperedThreadInfo sourceInfo = (TaperedThreadInfo)holeFeat.TapInfo;
                        if ((sourceInfo.ThreadDesignation == newDes)
                            && (string.IsNullOrEmpty(newType) || (sourceInfo.ThreadType == newType)))
                        {
                            return;
                        }

                        // Get a copy of the thread info object.
                        TaperedThreadInfo destInfo = CopyTaperedTapInfo(
                            sourceInfo, newType, newDes, feat.Parent, false);

                        // Assign the new thread info object.
                        if (destInfo != null)
                        {
                            holeFeat.TapInfo = destInfo;
                        }
                    }
                }
            }
        }

        #endregion

        #region Methods: Copy Thread Info

        /// <summary>
        /// Creates a copy of the passed thread info object.
        /// </summary>
        /// <param name="sourceInfo">The thread info object that should be copied.</param>
        /// <param name="destType">The type of thread to create.</param>
        /// <param name="destDesignation">The designation of the threads to create.</param>
        /// <param name="destClass">The class of the threads to create.</param>
        /// <param name="compDef">The component definition of the part that the thread will be created in.</param>
        /// <param name="quiet">Specifies whether to ignore the exception.</param>
        /// <returns>If quiet is true, a value of null is returned when the call fails.</returns>
        public static StandardThreadInfo CopyStandardThreadInfo(StandardThreadInfo sourceInfo, string destType,
            string destDesignation, string destClass, PartComponentDefinition compDef, bool quiet)
        {
            // Null or empty arguments fall back to the source's values, so the copy keeps whatever
            // the caller does not set.
            ThreadFeatures threadFeats = compDef.Features.ThreadFeatures;
            StandardThreadInfo destInfo = null;

            try
            {
                // Set when the class was taken from the source rather than given by the caller;
                // only then is a failed create retried with an empty class.
                bool WarnLater = false;
                if (string.IsNullOrEmpty(destType))
                {
                    destType = sourceInfo.ThreadType;
                }
                if (string.IsNullOrEmpty(destDesignation))
                {
                    destDesignation = sourceInfo.ThreadDesignation;
                }
                if (string.IsNullOrEmpty(destClass))
                {
                    destClass = sourceInfo.Class;
                    WarnLater = true;
                }

                try
                {
                    // Handedness and the internal or external side always come from the source.
                    destInfo = threadFeats.CreateStandardThreadInfo(sourceInfo.Internal, sourceInfo.RightHanded, destType, destDesignation, destClass);
                }
                catch
                {
                    // The inherited class may not be valid for the new type or designation, so the
                    // create is retried without a class. A class the caller named explicitly is
                    // never dropped.
                    if (WarnLater)
                    {
                        destClass = string.Empty;
                        destInfo = threadFeats.CreateStandardThreadInfo(sourceInfo.Internal, sourceInfo.RightHanded, destType, destDesignation, destClass);
                    }
                    else
                    {
                        throw;
                    }
                }


            }
            catch (COMException)
            {
                // Eat or throw the exception?
                if (!quiet)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, ExceptionMsgs.ThisThreadDesignationIsNotValid,
                        destDesignation));
                }

                destInfo = null;
            }

            return destInfo;
        }

        /// <summary>
        /// Creates a copy of the passed tapered thread info object.
        /// </summary>
        /// <param name="sourceInfo">The thread info object that should be copied.</param>
        /// <param name="destType">The type of thread to create.</param>
        /// <param name="destDesignation">The designation of the threads to create.</param>
        /// <param name="compDef">The component definition of the part that the thread will be created in.</param>
        /// <param name="quiet">Specifies whether to ignore the exception.</param>
        /// <returns>If quiet is true, a value of null is returned when the call fails.</returns>
        public static TaperedThreadInfo CopyTaperedThreadInfo(TaperedThreadInfo sourceInfo, string destType,
            string destDesignation, PartComponentDefinition compDef, bool quiet)
        {
            ThreadFeatures threadFeats = compDef.Features.ThreadFeatures;
            TaperedThreadInfo destInfo = null;

            try
            {
                if (string.IsNullOrEmpty(destType))
                {
                    destType = sourceInfo.ThreadType;
                }
                if (string.IsNullOrEmpty(destDesignation))
                {
                    destDesignation = sourceInfo.ThreadDesignation;
                }
                // Tapered threads take no class, so there is no retry step.
                destInfo = threadFeats.CreateTaperedThreadInfo(sourceInfo.Internal, sourceInfo.RightHanded, destType, destDesignation);
            }
            catch (COMException ex)
            {
                // Eat or throw the exception?
                if (!quiet)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, ExceptionMsgs.ThisTaperedThreadDesignationIsNotValid,
                        destDesignation), ex);
                }

                destInfo = null;
            }

            return destInfo;
        }

        /// <summary>
        /// Creates a copy of the passed hole tap info object.
        /// </summary>
        /// <param name="sourceInfo">The tap info object that should be copied.</param>
        /// <param name="destType">The type of thread to create.</param>
        /// <param name="destDesignation">The designation of the threads to create.</param>
        /// <param name="destClass">The class of the threads to create.</param>
        /// <param name="compDef">The component definition of the part that the taps will be created in.</param>
        /// <param name="quiet">Specifies whether to ignore the exception.</param>
        /// <returns>If quiet is true, a value of null is returned when the call fails.</returns>
        public static HoleTapInfo CopyHoleTapInfo(HoleTapInfo sourceInfo, string destType,
            string destDesignation, string destClass, object compDef, bool quiet)
        {
            // Features and HoleFeatures are read by property name so that any definition exposing
            // them can be used.
            HoleFeatures holeFeats = (HoleFeatures)CadObjectUtil.GetPropertyValue(CadObjectUtil.GetPropertyValue(compDef, "Features"), "HoleFeatures");
            HoleTapInfo destInfo = null;

            try
            {
                string strThreadDepth = string.Empty;
                bool WarnLater = false;

                // A depth expression is carried over only for partial-depth taps; a full-depth tap
                // passes an empty depth.
                if (!sourceInfo.FullTapDepth && sourceInfo.ThreadDepth != null)
                {
                    strThreadDepth = sourceInfo.ThreadDepth.Expression;
                }
                if (string.IsNullOrEmpty(destType))
                {
                    destType = sourceInfo.ThreadType;
                }
                if (string.IsNullOrEmpty(destDesignation))
                {
                    destDesignation = sourceInfo.ThreadDesignation;
                }
                if (string.IsNullOrEmpty(destClass))
                {
                    destClass = sourceInfo.Class;
                    WarnLater = true;
                }

                try
                {
                    destInfo = holeFeats.CreateTapInfo(
                        sourceInfo.RightHanded, destType, destDesignation,
                        destClass, sourceInfo.FullTapDepth, strThreadDepth);
                }
                catch
                {
                    // As with standard threads, only an inherited class is dropped on retry.
                    if (WarnLater)
                    {
                        destClass = string.Empty;
                        destInfo = holeFeats.CreateTapInfo(
                            sourceInfo.RightHanded, destType, destDesignation,
                            destClass, sourceInfo.FullTapDepth, strThreadDepth);
                    }
                    else
                    {
                        throw;
                    }
                }
            }
            catch (COMException ex)
            {
                // Eat or throw the exception?
                if (!quiet)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, ExceptionMsgs.ThisTapDesignationIsNotValid,
                        destDesignation), ex);
                }

                destInfo = null;
            }

            return destInfo;
        }

        /// <summary>
        /// Creates a copy of the passed thread info object.
        /// </summary>
        /// <param name="sourceInfo">The thread info object that should be copied.</param>
        /// <param name="destType">The type of thread to create.</param>
        /// <param name="destDesignation">The designation of the threads to create.</param>
        /// <param name="compDef">The component definition of the part that the thread will be created in.</param>
        /// <param name="quiet">Specifies whether to ignore the exception.</param>
        /// <returns>If quiet is true, a value of null is returned when the call fails.</returns>
        public static TaperedThreadInfo CopyTaperedTapInfo(TaperedThreadInfo sourceInfo, string destType,
            string destDesignation, object compDef, bool quiet)
        {
            HoleFeatures holeFeats = (HoleFeatures)CadObjectUtil.GetPropertyValue(CadObjectUtil.GetPropertyValue(compDef, "Features"), "HoleFeatures");
            TaperedThreadInfo destInfo = null;

            try
            {
                if (string.IsNullOrEmpty(destType))
                {
                    destType = sourceInfo.ThreadType;
                }
                if (string.IsNullOrEmpty(destDesignation))
                {
                    destDesignation = sourceInfo.ThreadDesignation;
                }
                // Tapered taps take only handedness, type and designation.
                destInfo = holeFeats.CreateTaperedTapInfo(sourceInfo.RightHanded, destType, destDesignation);
            }
            catch (COMException)
            {
                // Eat or throw the exception?
                if (!quiet)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, ExceptionMsgs.ThisTaperedTapDesignationIsNotValid,
                        destDesignation));
                }

                destInfo = null;
            }

            return destInfo;
        }

        #endregion
    }
}
