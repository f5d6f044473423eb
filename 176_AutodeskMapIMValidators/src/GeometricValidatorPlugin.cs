/*
 * Adds geometry validation to the document through three context-menu entries and one registered
 * command, which check the whole document, a selected topic or a selected feature class. The
 * document path goes through a settings dialog whose choices are read from and written back to
 * per-user settings under one theme. The topic and feature-class paths always request all five
 * checks and leave tolerance and vertex limit to the processor's own defaults. Every path drops
 * the spatial check for guest connections and hands the chosen ValidatorType values to
 * GeometricValidationProcessor. A non-empty result set goes to ShowResults, which groups it into
 * categories for a non-modal explorer form and labels spatial errors through a database lookup in
 * errorMessage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Autodesk.Map.IM.CommandRegistry.API;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using static Autodesk.Map.IM.Data.Provider.ConnectionIdentifier;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using MenuItem = Autodesk.Map.IM.Forms.MenuItem;
using Menu = Autodesk.Map.IM.Forms.Menu;
using Autodesk.Map.IM.Settings;

using Autodesk.Map.IM.Validators.GeometricValidationExplorer;



namespace Autodesk.Map.IM.Validators
{
    public class GeometricValidatorPlugin : DocumentPlugIn
    {
        #region Konstanten

        /// <summary>
        /// Settings theme under which every key below is stored for the current user; LoadSettings
        /// reads these keys and SaveSettings writes them.
        /// </summary>
        private const string thema = "GeometricValidationPlugin";
        /// <summary>
        /// The key strings are the stored names, spelling included, so changing one makes values
        /// saved under the old name unreachable.
        /// </summary>
        private const string keyTolerance = "tolerance";
        private const string keyNumberOfVertices = "numberOfVertices";
        private const string keyCheckSpatialErrors = "checkSpatialErrors";
        private const string keyCheckRedundancy = "checkRedundacy";
        private const string keyCheckShortLine = "checkShortLine";
        private const string keyCheckTooManyVertices = "checkTooManyVertices";
        private const string keyCheckNullGeom = "checkNullGeom";
        private const string keyDefaultToreance = "defaultTolerance";
        private const string keyDefaultTreshold = "defaultTreshold";
        #endregion




        #region MenuItems
        /// <summary>
        /// The items are created with the plugin but are only placed into menus and wired to
        /// handlers in OnInitMenus.
        /// </summary>
        public MenuItem miValidateGeometryDocument = new MenuItem();
        public MenuItem miValidateGeometryTopcic = new MenuItem();
        public MenuItem miValidateGeometryFeature = new MenuItem();


        #endregion


        #region Ereignishandler
        /// <summary>
        /// The command registration needs Document and its services, so it is done in the Load
        /// handler rather than here, and Unload removes it again.
        /// </summary>
        public GeometricValidatorPlugin()
        {
            Load += Loading;
            Unload += Unloading;
        }
        #endregion






        #region OnInitMenus
        public override void OnInitMenus(object sender, MenusEventArgs e)
        {
            base.OnInitMenus(sender, e);

            // Each of three context menus gets one item: the document menu, the topic menu, and
            // the menu of feature classes that have geometry.
            Menu m = e.Menus.Item(DocumentContextMenuType.Document);
            m.MenuItems.Add(miValidateGeometryDocument, Properties.Resources.menuItemDocument);

            

            m = e.Menus.Item(DocumentContextMenuType.Topic);
            m.MenuItems.Add(miValidateGeometryTopcic, Properties.Resources.menuItemTopic);
          
            m = e.Menus.Item(DocumentContextMenuType.AllFeatureTypesWithGeometry);
            m.MenuItems.Add(miValidateGeometryFeature, Properties.Resources.menuItemFeatureClass);

            // The document item shares ValidateDocument with the registered command; the topic and
            // feature-class items go to their own handlers.
            miValidateGeometryDocument.Click += ValidateDocument;
            miValidateGeometryTopcic.Click += ValidateTopic;
            miValidateGeometryFeature.Click += ValidateFeatureClass;
        }
        #endregion

        #region Loading

        //Laden des Plugins
        private void Loading(object sender, EventArgs e)
        {
            // The command registry comes from the application's service container; without it the
            // command cannot be registered, so loading fails with an exception.
            ICommandRegistry registry = Document.ApplicationObject.Services.GetService(typeof(ICommandRegistry)) as ICommandRegistry;
            if (null == registry)
            {
                throw new InvalidOperationException("No CommandRegistry service found");
            }

            // The command name together with the document name identifies the registration, and
            // Unloading removes it with the same pair; the handler is the params overload of
            // ValidateDocument, which ignores its arguments.
            registry.Register("TBGEOMETRYVALIDATE", Document.Name, ValidateDocument);
        }
        #endregion

        #region Unloading

        //Unloading des Plugins
        private void Unloading(object sender, EventArgs e)
        {
            ICommandRegistry registry = Document.ApplicationObject.Services.GetService(typeof(ICommandRegistry)) as ICommandRegistry;
            if (null == registry)
            {
                throw new InvalidOperationException("No CommandRegistry service found");
            }

            // Must use the same name pair as in Loading, or the registration would stay behind.
            registry.Unregister("TBGEOMETRYVALIDATE", Document.Name);
        }
        #endregion



        #region OnMenuClickEvents
        //MenuClickEvent Dokument
        private void ValidateDocument(object sender, MenuItemClickEventArgs e)
        {
            // Forwards to the params overload with no arguments, so menu and command runs behave
            // the same.
            ValidateDocument();
        }
        #endregion







        #region ValidateDocument
        //Validieren des Dokuments mit vorher ausgewählten ValidierungsTypen
        public void ValidateDocument(params object[] args)
        {
            // In admin preview the check is refused with a notice and nothing else happens.
            if (Document.IsAdminPreview)
            {
                Application.MessageBox(Properties.Resources.NoRealFunctionForAdminPreview);
                return;
            }

            TBConnection conn = Document.Connection;
            // Without a connection the method does nothing, not even a message.
            if (conn != null)
            {
                GeometricValidationForm geometricValidationForm = new GeometricValidationForm(Document);

                double tolerance;
                long nbrOfVertices;
                bool defaultTolerance;
                bool defaultTreshold;

                // Stored choices prefill the dialog: the checked validator types, a tolerance and
                // vertex threshold that are always positive after LoadSettings, and whether the
                // defaults are used instead.
                List<ValidatorType> validatorTypes = LoadSettings(out tolerance, out nbrOfVertices, out defaultTolerance, out defaultTreshold);
                geometricValidationForm.Arguments = validatorTypes;
                geometricValidationForm.SpatialTolerance = tolerance;
                geometricValidationForm.NumberOfVertices = nbrOfVertices;
                geometricValidationForm.DefaultTolerance = defaultTolerance;
                geometricValidationForm.DefaultTreshold = defaultTreshold;
                
                // The dialog is modal; its values are read back before IsCanceled is checked, but
                // they are only used when it was not cancelled.
                geometricValidationForm.ShowDialog();
                validatorTypes = geometricValidationForm.Arguments;
                // -1 marks "use the default": when the dialog's default box is ticked the
                // processor gets -1, and SaveSettings skips writing it, so a stored custom
                // tolerance such as 0.01 survives a run made with the default and is offered again
                // next time.
                tolerance = geometricValidationForm.DefaultTolerance ? -1 : geometricValidationForm.SpatialTolerance;
                nbrOfVertices = geometricValidationForm.DefaultTreshold ? -1 : geometricValidationForm.NumberOfVertices;
                defaultTolerance = geometricValidationForm.DefaultTolerance;
                defaultTreshold = geometricValidationForm.DefaultTreshold;
                
                if (!geometricValidationForm.IsCanceled)
                {
                    // Settings are saved before the guest filter below, so a guest's stored choice
                    // still includes the spatial check.
                    SaveSettings(validatorTypes, tolerance, nbrOfVertices, defaultTolerance, defaultTreshold);
                    // Guest connections cannot run the spatial check; after a notice it is removed
                    // from this run's list only.
                    if(Document.Connection.IsGuestUser && validatorTypes.Contains(ValidatorType.SpatialErrors))
                    {
                        Application.MessageBox(Properties.Resources.SpatialValidationWillNotBePerformedInGuestUser);
                        validatorTypes.Remove(ValidatorType.SpatialErrors);
                    }
                    GeometricValidationProcessor geometricValidationProcessor =
                        new GeometricValidationProcessor(Document.Connection, tolerance, nbrOfVertices);

                    ValidationResult[] validationResult = null;
                    try
                    {
                        // SelectedObject is what the user picked in the dialog; any exception from
                        // the processor ends the run with an error box and shows no partial
                        // results.
                        validationResult = geometricValidationProcessor.validate(geometricValidationForm.SelectedObject, validatorTypes.ToArray());   
                    }
                    catch (System.Exception)
                    {
                        MessageBox.Show(Properties.Resources.ErrorWhenGeomValidation, Properties.Resources.error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                   
                    // A null result shows nothing, an empty array counts as success, and anything
                    // else opens the result explorer.
                    if (validationResult != null)
                    {
                        if (validationResult.Length!=0)
                        {
                            ShowResults(validationResult);
                        }
                        else
                            Application.MessageBox(Properties.Resources.validationSuccessMessage);
                    }
                }
            }
        }
        #endregion

        #region ValidateTopic
        //Prüfen des gewähltem Topics, Ausgabe im GeometricValidationExplorer
        private void ValidateTopic(object sender, MenuItemClickEventArgs e)
        {
            // Same admin-preview guard as in ValidateDocument.
            if (Document.IsAdminPreview)
            {
                Application.MessageBox(Properties.Resources.NoRealFunctionForAdminPreview);
                return;
            }

            // Runs only when the tree selection is a Topic; any other selection returns silently.
            Topic topic = Document.SelectedTreeItem as Topic;
            if (topic == null)
            {
                return;
            }
            // Topic checks ignore the stored settings: all five types are requested and the
            // processor is built without tolerance or vertex limit.
            List<ValidatorType> args=new List<ValidatorType>(){ValidatorType.SpatialErrors,ValidatorType.NullGeometry,ValidatorType.RedundantGeometries,ValidatorType.ShortLineSections,ValidatorType.TooManyVertices};
            if(Document.Connection.IsGuestUser)
            {
                Application.MessageBox(Properties.Resources.SpatialValidationWillNotBePerformedInGuestUser);
                args.Remove(ValidatorType.SpatialErrors);
            }
            GeometricValidationProcessor geometricValidationProcessor = new GeometricValidationProcessor(Document.Connection);

            ValidationResult[] validationResult = geometricValidationProcessor.validate(topic, args.ToArray());
            if (validationResult != null)
            {
                if (validationResult.Length != 0)
                {
                    ShowResults(validationResult);
                }
                else
                    Application.MessageBox(Properties.Resources.validationSuccessMessage);
            }
        }
        #endregion

        #region ValidateFeatureClass
        //Prüfen der gewählten FeatureClass, Ausgabe im GeometricValidationExplorer
        private void ValidateFeatureClass(object sender, MenuItemClickEventArgs e)
        {
            if (Document.IsAdminPreview)
            {
                Application.MessageBox(Properties.Resources.NoRealFunctionForAdminPreview);
                return;
            }

            // Acts only when the tree selection is a FeatureClass; otherwise nothing happens.
            FeatureClass featureClass = Document.SelectedTreeItem as FeatureClass;
            if (featureClass != null)
            {
                // A feature class that any topology uses as a support class is refused; classes
                // are matched by ID across all topologies of the connection, and the first match
                // shows a notice and stops.
                foreach (Topology topology in Document.Connection.Topologies)
                {
                    foreach (FeatureClass fc in topology.SupportFeatureClasses)
                    {
                        if (fc.ID == featureClass.ID)
                        {
                            Application.MessageBox(Properties.Resources.validationTopologyFeatureClassNotPossible);
                            return ;
                        }
                    }
                }
                // As in ValidateTopic: all five types, processor defaults, and the spatial check
                // dropped for guests.
                List<ValidatorType> args = new List<ValidatorType>() { ValidatorType.SpatialErrors, ValidatorType.NullGeometry, ValidatorType.RedundantGeometries, ValidatorType.ShortLineSections, ValidatorType.TooManyVertices };
                if (Document.Connection.IsGuestUser)
                {
                    Application.MessageBox(Properties.Resources.SpatialValidationWillNotBePerformedInGuestUser);
                    args.Remove(ValidatorType.SpatialErrors);
                }
                GeometricValidationProcessor geometricValidationProcessor =new GeometricValidationProcessor(Document.Connection);

                ValidationResult[] validationResult = geometricValidationProcessor.validate(featureClass, args.ToArray());
                if (validationResult != null)
                {
                    if (validationResult.Length != 0)
                    {
                        ShowResults(validationResult);
                    }
                    else
                        Application.MessageBox(Properties.Resources.validationSuccessMessage);
                } 
            }
        }
        #endregion
        
        #region LoadSettings
        /// <summary>
        /// Reads the stored choices for the current user. A missing check flag defaults to true, so
        /// a first run offers all five checks, and the list order is always spatial, redundancy,
        /// short line, too many vertices, null geometry, however the flags were saved.
        /// </summary>
        private List<ValidatorType> LoadSettings(out double tolerance, out long nbrOfVertices, out bool defaultTolerance, out bool defaultTreshold)
        {
            List<ValidatorType> validatorTypeList = new List<ValidatorType>();
            bool checkValue = Document.Settings.ReadBoolean(thema, keyCheckSpatialErrors, Dependency.CurrentUser,true);
            if (checkValue)
            {
                validatorTypeList.Add(ValidatorType.SpatialErrors);
            }
            checkValue = Document.Settings.ReadBoolean(thema, keyCheckRedundancy, Dependency.CurrentUser,true);
            if (checkValue)
            {
                validatorTypeList.Add(ValidatorType.RedundantGeometries);
            }
            checkValue = Document.Settings.ReadBoolean(thema, keyCheckShortLine, Dependency.CurrentUser, true);
            if (checkValue)
            {
                validatorTypeList.Add(ValidatorType.ShortLineSections);
            }
            checkValue = Document.Settings.ReadBoolean(thema, keyCheckTooManyVertices, Dependency.CurrentUser, true);
            if (checkValue)
            {
                validatorTypeList.Add(ValidatorType.TooManyVertices);
            }
            checkValue = Document.Settings.ReadBoolean(thema, keyCheckNullGeom, Dependency.CurrentUser,true);
            if (checkValue)
            {
                validatorTypeList.Add(ValidatorType.NullGeometry);
            }
            tolerance = Document.Settings.ReadDouble(thema, keyTolerance, Dependency.CurrentUser, 0.005);
            // Non-positive stored values fall back to 0.005; a stored 0 or -1 becomes 0.005, so
            // the dialog never shows a non-positive tolerance.
            tolerance = tolerance > 0 ? tolerance : 0.005;
            nbrOfVertices = Document.Settings.ReadInt64(thema, keyNumberOfVertices, Dependency.CurrentUser, 4000);
            // Same rule for the vertex threshold: any value of 0 or below becomes 4000.
            nbrOfVertices = nbrOfVertices > 0 ? nbrOfVertices : 4000;
            // Missing default flags read as true, so a first dialog starts with both defaults
            // ticked.
            defaultTolerance = Document.Settings.ReadBoolean(thema, keyDefaultToreance, Dependency.CurrentUser, true);
            defaultTreshold = Document.Settings.ReadBoolean(thema, keyDefaultTreshold, Dependency.CurrentUser, true);

            return validatorTypeList;
        }
        #endregion

        #region SaveSettings
        /// <summary>
        /// Stores the dialog's choices for the current user in the form LoadSettings reads back.
        /// </summary>
        private void SaveSettings(IEnumerable<ValidatorType> arguments, double tolerance,long nbrOfVertices, bool defaultTolerance, bool defaultTreshold)
        {
            // A tolerance or vertex count of -1 (default chosen) is not written, which leaves the
            // last positive value in place.
            if(tolerance>0)
            Document.Settings.Write(thema, keyTolerance, Dependency.CurrentUser, tolerance);
            if(nbrOfVertices>0)
            Document.Settings.Write(thema, keyNumberOfVertices, Dependency.CurrentUser, nbrOfVertices);
            Document.Settings.Write(thema, keyDefaultToreance, Dependency.CurrentUser, defaultTolerance);
            Document.Settings.Write(thema, keyDefaultTreshold, Dependency.CurrentUser, defaultTreshold);

            // All five flags are cleared first and then set only for types in arguments, so a type
            // missing from the list is stored as false instead of keeping an old true.
            Document.Settings.Write(thema, keyCheckNullGeom, Dependency.CurrentUser, false);
            Document.Settings.Write(thema, keyCheckSpatialErrors, Dependency.CurrentUser, false);
            Document.Settings.Write(thema, keyCheckRedundancy, Dependency.CurrentUser, false);
            Document.Settings.Write(thema, keyCheckShortLine, Dependency.CurrentUser, false);
            Document.Settings.Write(thema, keyCheckTooManyVertices, Dependency.CurrentUser, false);

            // Duplicates just write true twice, and ValidatorType values outside these five are
            // ignored.
            foreach (ValidatorType v in arguments)
            {
                if (v == ValidatorType.NullGeometry) // Geometria ist null
                {
                    Document.Settings.Write(thema, keyCheckNullGeom, Dependency.CurrentUser, true);
                }
                else if (v == ValidatorType.SpatialErrors) //Geometrie enthält fehler im Support Kontext
                {
                    Document.Settings.Write(thema, keyCheckSpatialErrors, Dependency.CurrentUser, true);
                }
                else if (v == ValidatorType.RedundantGeometries) //Geometrie enthält doppelte Punkte
                {
                    Document.Settings.Write(thema, keyCheckRedundancy, Dependency.CurrentUser, true);
                }
                else if (v == ValidatorType.ShortLineSections) //Geometrie enthält kleine Abschnitte
                {
                    Document.Settings.Write(thema, keyCheckShortLine, Dependency.CurrentUser, true);
                }
                else if (v == ValidatorType.TooManyVertices) //Geometrie enthält zu viele Stützpunkte
                {
                    Document.Settings.Write(thema, keyCheckTooManyVertices, Dependency.CurrentUser, true);
                }
            }
        }
        #endregion

        #region showResults
        /// <summary>
        /// Builds the explorer model and opens the result form non-modally. Spatial errors get one
        /// category per error code or message, the other four types one fixed category each, and
        /// any other type a catch-all category; empty categories are left out.
        /// </summary>
        private void ShowResults(IEnumerable<ValidationResult> results)
        {
            GeometricValidatorResultForm geomValidationResForm = new GeometricValidatorResultForm(Document);

            ValidationExplorerData modelData = new ValidationExplorerData(Properties.Resources.featureExplorerRootNode);

            ValidationExplorerCategory catTooManyVertices = new ValidationExplorerCategory(Properties.Resources.catTooManyVertices);
            ValidationExplorerCategory catShortLinesSections = new ValidationExplorerCategory(Properties.Resources.catShortLineSections);
            ValidationExplorerCategory catNullGeometries = new ValidationExplorerCategory(Properties.Resources.catNullGeometries);
            ValidationExplorerCategory catRedundantGeometries = new ValidationExplorerCategory(Properties.Resources.catRedundantGeometries);
            ValidationExplorerCategory catDefaultNode = new ValidationExplorerCategory(Properties.Resources.catUndefined);
            // Spatial-error categories, keyed by the code string or by the full message when no
            // code is parsed, so results with the same code share one category.
            Hashtable hTableValidation = new Hashtable();
            
            if (results != null)
                foreach (ValidationResult result in results)
                {
                    switch (result.ValidatorType)
                    {
                        case ValidatorType.SpatialErrors:
                            ValidationExplorerCategory catSpatialErrors;
                            // The first five characters are tried as an error number with
                            // invariant culture, and NumberStyles.Integer also allows a sign or
                            // surrounding spaces. A message starting with "12345" gives key
                            // "12345" and number 12345, which errorMessage turns into -12345 for
                            // the lookup.
                            string errorNO = result.ErrorMessage.Substring(0, 5);
                            int ora_ErrorNumber;
                            if (int.TryParse(errorNO, NumberStyles.Integer, CultureInfo.InvariantCulture, out ora_ErrorNumber))
                            {
                                if (!hTableValidation.Contains(errorNO))
                                {
                                    var orMess = errorMessage(ora_ErrorNumber);
                                    // If the lookup returns null, the label is the resource format
                                    // string filled with the number.
                                    orMess = orMess ?? string.Format(Properties.Resources.oraError, ora_ErrorNumber);
                                    catSpatialErrors = new ValidationExplorerCategory(orMess);
                                    hTableValidation.Add(errorNO, catSpatialErrors);

                                   
                                }
                                else
                                    catSpatialErrors = (ValidationExplorerCategory)hTableValidation[errorNO];
                            }
                            else
                            {
                                // Without a numeric prefix the whole message serves as key and
                                // label, so only identical messages share a category.
                                if (!hTableValidation.Contains(result.ErrorMessage))
                                {
                                    catSpatialErrors = new ValidationExplorerCategory(result.ErrorMessage);
                                    hTableValidation.Add(result.ErrorMessage, catSpatialErrors);
                                }
                                else
                                    catSpatialErrors = (ValidationExplorerCategory)hTableValidation[result.ErrorMessage];
                            }

                            if (catSpatialErrors != null)
                            {
                                // A result is listed only if its feature can still be fetched by
                                // FID; otherwise an error box names that FID and the result is
                                // dropped, one box for each missing feature.
                                if ((result.FeatureClass.GetFeature(result.FID)) != null)
                                {
                                    catSpatialErrors.NodeList.Add(new ValidationExplorerNode(result));
                                }
                                else
                                {
                                    MessageBox.Show(String.Format(Properties.Resources.featureWithFIDIsNull, result.FID), Properties.Resources.error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }





                            }
                            break;
                        case ValidatorType.TooManyVertices:
                            catTooManyVertices.NodeList.Add(new ValidationExplorerNode(result));
                            break;
                        case ValidatorType.ShortLineSections:
                            catShortLinesSections.NodeList.Add(new ValidationExplorerNode(result));
                            break;
                        case ValidatorType.NullGeometry:
                            catNullGeometries.NodeList.Add(new ValidationExplorerNode(result));
                            break;
                        case ValidatorType.RedundantGeometries:
                            catRedundantGeometries.NodeList.Add(new ValidationExplorerNode(result));
                            break;
                        default:
                            catDefaultNode.NodeList.Add(new ValidationExplorerNode(result));
                            break;
                    }
                }
            // Spatial categories go first, in the Hashtable's enumeration order, which is not
            // sorted; the fixed categories follow in a fixed order.
            modelData.CategoryList.Clear();

            foreach (ValidationExplorerCategory cat in hTableValidation.Values)
            {
                if (cat.NodeList.Count > 0)
                    modelData.CategoryList.Add(cat);
            }

            if (catTooManyVertices.NodeList.Count > 0) modelData.CategoryList.Add(catTooManyVertices);
            if (catShortLinesSections.NodeList.Count > 0) modelData.CategoryList.Add(catShortLinesSections);
            if (catNullGeometries.NodeList.Count > 0) modelData.CategoryList.Add(catNullGeometries);
            if (catRedundantGeometries.NodeList.Count > 0) modelData.CategoryList.Add(catRedundantGeometries);
            if (catDefaultNode.NodeList.Count > 0) modelData.CategoryList.Add(catDefaultNode);
            

            // The controller, built over the document and the finished model, is given to the
            // form's explorer before the form is shown.
            ValidationExplorerController controller = new ValidationExplorerController(Document, modelData);
            geomValidationResForm.FeatureExplorer.Controller = controller;

            geomValidationResForm.Show();
        }

        
        #endregion
        
        /// <summary>
        /// Looks up readable text for an error number through a database function in the connection
        /// user's schema. Returns null when the user name is unusable or no row comes back.
        /// </summary>
        private string errorMessage(int ora_ErrorNumber)
        {
            string errorMessage = null;
            // The lookup always gets a non-positive number: 12345 becomes -12345, while 0 and
            // negative values pass through unchanged.
            ora_ErrorNumber = ora_ErrorNumber > 0 ? ora_ErrorNumber * -1 : ora_ErrorNumber;
            // The application connection identifier is cast to the Oracle kind; for any other kind
            // the cast throws an InvalidCastException.
            var fccd = (Oracle)Application.Connection.Identifier;
            // The user name is pasted into the SQL text as a schema prefix, so it must be a letter
            // followed by letters, digits, _, $ or #; a null or non-matching name returns null and
            // the caller uses its fallback label.
            if (fccd.UserName == null || !Regex.IsMatch(fccd.UserName, "^[A-Za-z][A-Za-z0-9_$#]*$"))
                return null;
            // Selecting from dual returns one row, so at most one value is read.
            string sql=string.Format("select {0}.tbutility.getErrorMessage({1}) from dual",fccd.UserName, ora_ErrorNumber);
            using (var com = new Command(sql,Application.Connection))
            {
                com.CommandType = System.Data.CommandType.Text;
                using (DataReader dtr = com.ExecuteReader())
                {
                    // Only the first column of the first row is used; without a row the result
                    // stays null.
                    if (dtr.Read())
                    {
                        errorMessage = Convert.ToString(dtr[0]);

                    }
                }
            }
            // Text of the form "ORA-" plus five digits, a colon and a space is cut down to the
            // rest, with its first letter upper-cased: "ORA-12345: some text" gives Substring(4,5)
            // = "12345", Substring(11) = "some text", and the result "Some text".
            if (errorMessage != null && errorMessage.StartsWith("ORA", StringComparison.InvariantCultureIgnoreCase))
                try
                {
                    var sErrorCode=errorMessage.Substring(4, 5);
                    // Only the digit check matters here; the converted value is discarded, and a
                    // FormatException leaves the text unchanged.
                    Convert.ToUInt32(sErrorCode);
                    errorMessage = errorMessage.Substring(11).Trim();
                    errorMessage = errorMessage.Substring(0, 1).ToUpper() + errorMessage.Substring(1);
                }
                catch (FormatException){}//nothing found error code
                catch (ArgumentOutOfRangeException) { }
            // If ArgumentOutOfRangeException is caught, the text is returned in whatever state it
            // had reached by then.
            return errorMessage;
        }
    }
}
