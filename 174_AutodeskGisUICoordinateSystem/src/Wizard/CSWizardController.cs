/*
 * Builds and runs the coordinate-system definition wizards. CreateWizardWindow makes a controller
 * with a fresh CSWizardDataObject and looks up the ordered page names for the wizard type. It
 * turns each name into a navigation link to that page's XAML and asks the base controller for the
 * window, taking the caption from Title. The pages then share the one data object through
 * WizardDataObject and steer navigation with EnableNext and DisableFollowingNavigation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Autodesk.Gis.UI.CoordinateSystem.Properties;
using Autodesk.Gis.UI.WizardFramework.Navigation;
using Autodesk.Gis.UI.WizardFramework.Wizard;

namespace Autodesk.Gis.UI.CoordinateSystem.Wizard
{
    /// <summary>
    /// Runs a definition wizard: its window, one navigation link a page in the order of the
    /// wizard's type, and the data the pages share.
    /// </summary>
    internal class CSWizardController : DefaultWizardController
    {
        /// <summary>
        /// The pages of each wizard, in order.
        /// </summary>
        private static readonly Dictionary<CSWizardType, string[]> Pages = new Dictionary<CSWizardType, string[]>
        {
            { CSWizardType.CreateCS, new[] { "CreateCSSpecify" } },
            { CSWizardType.CreateCSFromCS, new[] { "CreateCSSpecify" } },
            { CSWizardType.CreateCSFromDatum, new[] { "CreateDatumSpecify", "CreateDatumEditing", "CreateCSSpecify" } },
            { CSWizardType.CreateCSFromEllipsoid, new[] { "CreateEllipsoidSpecify", "CreateDatumEditing", "CreateCSSpecify" } },
            { CSWizardType.CreateDatum, new[] { "CreateDatumSpecify", "CreateDatumEditing" } },
            { CSWizardType.CreateEllipsolid, new[] { "CreateEllipsoidSpecify" } },
            { CSWizardType.CreateGeodeticT, new[] { "CreateGdtTransfmtSpecify", "CreateGdtTransfmtSelSrcTarget", "CreateGdtTransfmtDataConversion", "CreateGdtTransfmtParams", "CreateGdtTransfmtReview" } },
            { CSWizardType.CreateGeodeticTPath, new[] { "CreateGdtTransPathSpecify", "CreateGdtTransPathReview" } },
        };

        /// <summary>
        /// The data object goes to the base, which keeps it as DataObject; WizardDataObject reads
        /// it back from there.
        /// </summary>
        public CSWizardController(CSWizardType wizardType, CSWizardDataObject dataObject)
            : base(dataObject)
        {
            WizardType = wizardType;
        }

        public CSWizardType WizardType { get; private set; }

        /// <summary>
        /// The cast relies on the constructor having been given a CSWizardDataObject.
        /// </summary>
        public CSWizardDataObject WizardDataObject
        {
            get { return (CSWizardDataObject)DataObject; }
        }

        /// <summary>
        /// The window of the wizard, once created.
        /// </summary>
        public WizardWindow WizardWindow { get; private set; }

        /// <summary>
        /// The panel belongs to the base class's WizardControl; this property only exposes it.
        /// </summary>
        public NavigationPanel NavigationPanel
        {
            get { return WizardControl.NavigationPanel; }
        }

        /// <summary>
        /// Lets the user go on to the next page.
        /// </summary>
        public void EnableNext()
        {
            EnableNextLink();
        }

        /// <summary>
        /// Keeps the user on the current page until its choices are complete.
        /// </summary>
        public void DisableFollowingNavigation()
        {
            DisableFollowingNavigationLinks();
        }

        /// <summary>
        /// The window of a new wizard of that type, with new data.
        /// </summary>
        public static Window CreateWizardWindow(CSWizardType wizardType)
        {
            var controller = new CSWizardController(wizardType, new CSWizardDataObject());
            string[] pages;
            // Types with no entry in Pages, such as the edit types and CreateCSCategory, get an
            // empty link list.
            if (!Pages.TryGetValue(wizardType, out pages))
            {
                pages = new string[0];
            }

            // Each page name serves as the link's name, its displayed text and the file name of
            // its XAML page in this assembly. For CreateDatum, for example, the links lead to
            // CreateDatumSpecify.xaml and then CreateDatumEditing.xaml, in that order.
            List<UIElement> links = pages.Select(page => (UIElement)new NavigationLink
            {
                Name = page,
                DisplayText = page,
                TargetUri = new Uri("/Autodesk.Gis.UI.CoordinateSystem;component/Wizard/Pages/" + page + ".xaml", UriKind.Relative)
            }).ToList();
            // The window is kept on the controller as well as returned, which is how WizardWindow
            // gets set.
            controller.WizardWindow = controller.CreateWizardWindow(Title(wizardType), links);
            return controller.WizardWindow;
        }

        private static string Title(CSWizardType wizardType)
        {
            // Every type without a case of its own, including CreateCS and the three CreateCSFrom
            // types, falls to the default coordinate-system caption.
            switch (wizardType)
            {
                case CSWizardType.CreateDatum:
                    return Resources.CaptionCreateDatum;
                case CSWizardType.CreateEllipsolid:
                    return Resources.CaptionCreateEllipsoid;
                case CSWizardType.CreateGeodeticT:
                    return Resources.CaptionCreateGDT;
                case CSWizardType.CreateGeodeticTPath:
                    return Resources.CaptionCreateGDTPath;
                case CSWizardType.CreateCSCategory:
                    return Resources.CaptionCreateCategory;
                case CSWizardType.EditCS:
                    return Resources.CaptionEditCS;
                case CSWizardType.EditDatum:
                    return Resources.CaptionEditDatum;
                case CSWizardType.EditEllipsoid:
                    return Resources.CaptionEditEllipsoid;
                case CSWizardType.EditGeodeticT:
                    return Resources.CaptionEditGDT;
                case CSWizardType.EditGeodeticTPath:
                    return Resources.CaptionEditGDTPath;
                default:
                    return Resources.CaptionCreateCS;
            }
        }
    }
}
