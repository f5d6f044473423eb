/*
 * Version 1.0.2 step that runs four changes in fixed order. It widens the scale numerator and
 * denominator columns of three classes to NUMBER(20,8), resets the ORIENTATION default of five
 * element classes to 0, creates a template group under the root group when none exists, and
 * registers root group and plot rules. A missing expected attribute or a non-integer ORIENTATION
 * throws UpdateFailedException and stops the step. Each column and default change is reported
 * through SendUpdateInfoMessage, and values already in the target form are skipped.
 */
using System.Collections.Generic;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Plot.Data.FeatureRules;
using Autodesk.Map.IM.Plot.Data.Properties;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Plot.Data
{
    public class Version10002 : DocumentStructureUpdateVersionBase
    {

        #region Properties

        public override VersionNumber Version => new VersionNumber(1, 0, 2);


        public override string Commentary => Resources.Version10002Description;

        public override bool UpdateCondition => true;

        #endregion  Properties

        #region Methods

        public override void UpdateStructure()
        {
            WidenScaleColumns();
            UpdateDefaultValues();
            CreateRootTemplateGroup();
            AddFeatureRules();
        }

        #region Private Stuff

        private void WidenScaleColumns()
        {
            var connection = TBConnection;
            var tableInfos = new Dictionary<string, IEnumerable<string>>
            {
                {"PLT_PLOT", new []{"SCALE_NUMERATOR", "SCALE_DENOMINATOR"}},
                {"PLT_PLOT_MAP", new []{"SCALE_NUMERATOR", "SCALE_DENOMINATOR"}},
                {"PLT_PLOT_SCALE", new []{"SCALE_NUMERATOR", "SCALE_DENOMINATOR"}}
            };
            foreach (var tableInfo in tableInfos)
            {
                var tableName = tableInfo.Key;

                var featureClass = GetFeatureClass(tableName);

                foreach (var fieldName in tableInfo.Value)
                {
                    var attributes = featureClass.Attributes;

                    var attribute = attributes[fieldName];

                    if (null == attribute)
                    {
                        throw new UpdateFailedException(Resources.MsgMissingFeatureClassAttribute(tableName, fieldName));
                    }

                    // Only a column whose precision or scale differs is altered; for example
                    // NUMBER(10,0) is changed, while one already at 20 and 8 is left alone, so
                    // rerunning the step issues no statement for it.
                    if ((20 != attribute.Precision) || (8 != attribute.Scale))
                    {
                        // The statement uses ALTER TABLE ... MODIFY syntax; the command is
                        // disposed after each column, and the info message follows only when
                        // execution returns without throwing.
                        using (var command = new Command(string.Format("ALTER TABLE {0} MODIFY {1} NUMBER(20,8)",
                            tableName, fieldName), connection))
                        {
                            command.ExecuteNonQuery();
                            SendUpdateInfoMessage(Resources.MsgDataTypeChangedToNumber208(fieldName, tableName));
                        }
                    }



                }
            }
        }

        private void UpdateDefaultValues()
        {
            foreach (var tableAttributePair in new Dictionary<string, string>
            {
                {"PLT_PLOT_LEGEND", "ORIENTATION"},
                {"PLT_PLOT_IMAGE", "ORIENTATION"},
                {"PLT_PLOT_NA", "ORIENTATION"},
                {"PLT_PLOT_SCALEBAR", "ORIENTATION"},
                {"PLT_PLOT_DECORATION", "ORIENTATION"}
            })
            {
                var tableName = tableAttributePair.Key;
                var featureClass = GetFeatureClass(tableName);
                var fieldName = tableAttributePair.Value;
                var attribute = featureClass.Attributes[fieldName];

                if (null == attribute)
                {
                    throw new UpdateFailedException(Resources.MsgMissingFeatureClassAttribute(tableName, fieldName));
                }

                // The type check comes before reading the default, so Convert.ToInt64 only sees
                // the default of an integer attribute.
                if (DataType.Integer != attribute.Type)
                {
                    throw new UpdateFailedException(Resources.MsgAttributeNotNumber(fieldName, tableName));
                }

                // A null default or any non-zero default, for example 90, is replaced with 0 and
                // reported; a default already 0 is left as is.
                if ((null == attribute.Default) || (0 != System.Convert.ToInt64(attribute.Default)))
                {
                    attribute.Default = 0;
                    attribute.Update();
                    SendUpdateInfoMessage(Resources.MsgDefaultOrientationChanged(tableName));
                }
            }
        }

        private void CreateRootTemplateGroup()
        {
            var plotConnection = new PlotConnection(TBConnection);
            try
            {
                var library = plotConnection.Library;
                var rootGroup = library.Root;
                // The template group is created only when absent, with a null argument to
                // CreateTemplateGroup.
                if (!rootGroup.TemplateGroupExists())
                {
                    SendUpdateInfoMessage(Resources.MsgCreatingDefaultTemplateFolder);
                    rootGroup.CreateTemplateGroup(null);
                }
            }
            catch (LibraryItemRootMissingException ex)
            {
                // A missing or duplicated root cannot be handled here, so both become
                // UpdateFailedException carrying the original message.
                throw new UpdateFailedException(ex.Message);
            }
            catch (LibraryItemRootDuplicateException ex)
            {
                throw new UpdateFailedException(ex.Message);
            }
            catch (LibraryItemAlreadyExistsException)
            {
                // An existing template folder is not an error: the step only reports it and
                // continues.
                SendUpdateInfoMessage(Resources.MsgTemplateFolderForRootAlreadyExists);
            }
        }

        private void AddFeatureRules()
        {
            var rules = new FeatureRules.FeatureRules();

            var groupClass = GetFeatureClass("PLT_PLOT_GROUP");
            AddFeatureRule(rules.PreventDeleteOfRootGroup_BD, groupClass);
            AddFeatureRule(rules.PreventUpdateOfRootGroup_BU, groupClass);

            var plotClass = GetFeatureClass("PLT_PLOT");
            AddFeatureRule(rules.DetachPlotInstance_BD, plotClass);
        }

        #endregion  Private Stuff

        #endregion  Methods
    }
}
