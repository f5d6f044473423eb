/*
 * Code-behind for a window that lists the geodetic transformations available between a source and
 * a target coordinate system code. On each text change it rebuilds the view model's
 * Transformations list. It first derives a default transformation name and source type from the
 * system geodetic path, then adds one item per available transformation, marking the one that
 * matches the default. Double-clicking a row hands the selected item to the view model. Both
 * handlers do nothing unless DataContext is a SelectCSTransformationViewModel.
 */
using Autodesk.Gis.UI.CoordinateSystem.ViewModel;
using Autodesk.Gis.Map.SpatialReferenceMgd;
using Autodesk.Infrastructure.SpatialReferenceMgd;
using GeodeticPathDefinition = Autodesk.Infrastructure.SpatialReferenceMgd.GeodeticPathDefinition;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Autodesk.Gis.UI.CoordinateSystem.Controls
{
    public partial class SelectCSTransformation : Window
    {
        public SelectCSTransformation()
        {
            InitializeComponent();
        }

        private void TextChanged(object sender, TextChangedEventArgs e)
        {
            SelectCSTransformationViewModel context = this.DataContext as SelectCSTransformationViewModel;

            if (context == null)
            {
                return;
            }

            // This check comes before the Clear below, so while either code is empty the
            // previously built list stays on screen.
            if (string.IsNullOrEmpty(context.SourceCode) || string.IsNullOrEmpty(context.TargetCode))
            {
                return;
            }

            // The list is cleared before the path lookup, so a null path leaves it empty rather
            // than stale.
            context.Transformations.Clear();

            string defaultTransName = string.Empty;
            AcMapTransformationSourceType defaultTransType = AcMapTransformationSourceType.None;
            GeodeticPathDefinition path = context.GetSystemGeodeticPath(context.SourceCode, context.TargetCode);

            if (path == null)
            {
                return;
            }

            // A path without an Id gets its default from its elements. One element gives that
            // element's transformation id as a Builtin. Several give a placeholder name with type
            // None. Zero leave the name empty.
            if (string.IsNullOrEmpty(path.Id))
            {
                GeodeticPathElementArray elements = path.PathElements;

                if (elements.Count == 1)
                {
                    GeodeticPathElement element = elements[0];

                    if (element != null)
                    {
                        defaultTransName = element.GeodeticTransformationId;
                        defaultTransType = AcMapTransformationSourceType.Builtin;
                    }
                }
                else if (elements.Count > 1)
                {
                    defaultTransName = "<Auto generated>";
                }
            }
            else
            {
                // A path with an Id is treated as a dictionary entry, so only an info with that
                // name and the Cs2CsDictionary source type counts as default.
                defaultTransName = path.Id;
                defaultTransType = AcMapTransformationSourceType.Cs2CsDictionary;
            }


            TransformationInfoArray infos = CoordinateReferenceSystemTransformation.LoadAvailableTransformationInfo(context.SourceCode, context.TargetCode);

            if (infos != null && infos.Count > 0)
            {
                foreach (TransformationInfo info in infos)
                {
                    CSTransformationItem item;

                    // The name test ignores case, but the source type must be equal too. For
                    // example, a dictionary transformation sharing a builtin default's name is not
                    // marked default.
                    if (string.Equals(defaultTransName, info.Name, StringComparison.CurrentCultureIgnoreCase)
                       && defaultTransType == info.SourceType)
                    {
                        item = new CSTransformationItem(false)
                        {
                            SourceCode = context.SourceCode,
                            TargetCode = context.TargetCode,
                            TransformationName = info.Name,
                            TransformationSourceType = info.SourceType,
                            IsDefault = true
                        };
                    }
                    else
                    {
                        item = new CSTransformationItem(false)
                        {
                            SourceCode = context.SourceCode,
                            TargetCode = context.TargetCode,
                            TransformationName = info.Name,
                            TransformationSourceType = info.SourceType,
                            IsDefault = false
                        };
                    }

                    context.Transformations.Add(item);
                }

                // This runs only when available infos were found, after every item has been added.
                context.SetCurrentUsedTransformation(context.Transformations);
            }
            else
            {
                // With no infos, the default alone is shown, marked default and current. If the
                // default name is empty (a path with no Id and no elements), the list stays empty.
                if (!string.IsNullOrEmpty(defaultTransName))
                {
                    CSTransformationItem item = new CSTransformationItem(true)
                    {
                        SourceCode = context.SourceCode,
                        TargetCode = context.TargetCode,
                        TransformationName = defaultTransName,
                        TransformationSourceType = defaultTransType,
                        IsDefault = true,
                        IsCurrentUsed = true
                    };

                    context.Transformations.Add(item);
                }
            }
        }

        private void RowDoubleClick(object sender, MouseButtonEventArgs e)
        {
            SelectCSTransformationViewModel context = this.DataContext as SelectCSTransformationViewModel;
            if (context != null)
            {
                // If nothing is selected, or the selection is not a CSTransformationItem, null is
                // passed on.
                context.ShowTransformInfo(transformations.SelectedItem as CSTransformationItem);
            }
        }
    }
}
