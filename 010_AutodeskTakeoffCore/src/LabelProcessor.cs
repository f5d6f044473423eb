/*
 * Keeps the text and appearance of takeoff markup labels in step with the takeoff data. The
 * constructor hooks takeoff and project events. Entity update, WBS change and move gather the
 * affected markups of the current section through GetMarkupList and recompute their text with
 * UpdateLabelsContent, while delete only blanks the text. Both UpdateLabels overloads pass each
 * markup through UpdateValue. They then send changed markups to the CompositeViewer for redraw
 * and, for anything but content, mark the project dirty and refresh geometry properties.
 * mDefaultLabelData is reset from project settings on every project load.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Utilities.UOM;
using Autodesk.Takeoff.Interop;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Events.Projects;
using Autodesk.Takeoff.Core.Utilities;
using System.Drawing;
using Autodesk.Takeoff.Utilities.Diagnostics;

namespace Autodesk.Takeoff.Core
{
    /// <summary>
    /// Holds no markup list of its own; every call works on markups passed in or gathered from
    /// entities, filtered by the current section href read at call time.
    /// </summary>
    public class LabelProcessor : ILabelProcessor
    {
        #region Fields
        /// <summary>
        /// Two spaces put between the concatenated WBS and the formatted quantity in the combined
        /// label styles.
        /// </summary>
        private const string mSeperator = "  ";
        private ITakeoffInstance mTakeoffInstance;
        /// <summary>
        /// Starts as a fresh LabelData and is overwritten field by field on each project load; the
        /// DefaultLabel setter can replace the whole object, and later loads then write into that
        /// replacement.
        /// </summary>
        private LabelData mDefaultLabelData = new LabelData();
        #endregion

        #region Constructors
        public LabelProcessor(ITakeoffInstance takeoffInstance)
        {
            // With a null instance InitEvents returns at once, so no label updates are driven by
            // events.
            mTakeoffInstance = takeoffInstance;
            InitEvents();
        }
        #endregion

        #region Event Handles
        private void InitEvents()
        {
            if (mTakeoffInstance == null)
                return;

            // The four takeoff events are hooked only when the event manager exists, but the
            // project Loaded event is hooked regardless.
            ITakeoffEventManager teManager = mTakeoffInstance.TakeoffCore.TakeoffEventManager;
            if (teManager != null)
            {
                teManager.OnEntityUpdated += new EventHandler<UpdateEntityEventArgs>(takeoffEventManager_OnEntityUpdated);
                teManager.OnWBSModify += new EventHandler<WBSModifyEventArgs>(takeoffEventManager_OnWBSModify);
                teManager.OnEntityDeleted += new EventHandler<DeleteTakeoffEntityEventArgs>(takeoffEventManager_OnEntityDeleted);
                teManager.OnEntityMoved += new EventHandler<MoveEntityEventArgs>(takeoffEventManager_OnEntityMoved);
            }
            mTakeoffInstance.TakeoffCore.ProjectEventManager.Loaded += new EventHandler<ProjectEventArgs>(ProjectEventManager_Loaded);
        }

        private void takeoffEventManager_OnWBSModify(object sender, WBSModifyEventArgs e)
        {
            MetricMonitor.Instance.Push(new MonitorItemTimer("Update Label(WBSModify)"));
            string href = mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.CurrentSectionHref;
            IList<IMarkup> markupList = new List<IMarkup>();
            // Passing true makes GetMarkupList descend from items, groups or the root to the
            // takeoff objects below them, so a WBS change on a group reaches every markup under
            // it.
            GetMarkupList(markupList,e.TakeoffEntities, true, href);

            UpdateLabelsContent(markupList);
            MetricMonitor.Instance.Pop();
        }

        private void takeoffEventManager_OnEntityUpdated(object sender, UpdateEntityEventArgs e)
        {
            MetricMonitor.Instance.Push(new MonitorItemTimer("Update Label(EntityUpdated)"));
            string href = mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.CurrentSectionHref;
            IList<IMarkup> markupList = new List<IMarkup>();
            GetMarkupList(markupList, e.UpdatedTakeoffEntities, true, href);
            // Unlike the other handlers this one leaves early when nothing on the current section
            // is affected, popping the timer first so Push and Pop stay paired.
            if (markupList.Count == 0)
            {
                MetricMonitor.Instance.Pop();
                return;
            }

            UpdateLabelsContent(markupList);
            MetricMonitor.Instance.Pop();

        }

        private void takeoffEventManager_OnEntityDeleted(object sender, DeleteTakeoffEntityEventArgs e)
        {
            MetricMonitor.Instance.Push(new MonitorItemTimer("Update Label(EntityDeleted)"));
            string href = mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.CurrentSectionHref;
            IList<IMarkup> deletedMarkupList = new List<IMarkup>();
            this.GetMarkupList(deletedMarkupList, e.DeletedEntities, true, href);
            // Markups of deleted entities only get their text blanked; nothing is sent to the
            // viewer, marked dirty or passed to the geometry processor.
            foreach (var mk in deletedMarkupList)
            {
                mk.LabelData.LabelContent = string.Empty;
            }
            MetricMonitor.Instance.Pop();

        }

        private void takeoffEventManager_OnEntityMoved(object sender, MoveEntityEventArgs e)
        {
            MetricMonitor.Instance.Push(new MonitorItemTimer("Update Label(EntityMoved)"));
            string href = mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.CurrentSectionHref;
            IList<IMarkup> markupList = new List<IMarkup>();
            GetMarkupList(markupList, e.MovedEntities, true, href);

            UpdateLabelsContent(markupList);
            MetricMonitor.Instance.Pop();
        }
        private void ProjectEventManager_Loaded(object sender, ProjectEventArgs e)
        {
            // Reads the active project's settings each time a project loads; the color is stored
            // as an ARGB int, the form LabelData keeps colors in.
            mDefaultLabelData.Color = mTakeoffInstance.ActiveProject.ProjectSettings.DefaultLabelColor.ToArgb();
            mDefaultLabelData.FontSize = mTakeoffInstance.ActiveProject.ProjectSettings.DefaultLabelSize;
            mDefaultLabelData.Style = mTakeoffInstance.ActiveProject.ProjectSettings.DefaultLabelStyle;
        }
        #endregion

        #region ILabelProcessor Members

        public LabelData DefaultLabel
        {
            get
            {
                return this.mDefaultLabelData;
            }
            set
            {
                this.mDefaultLabelData = value;
            }
        }

        /// <summary>
        /// Applies one value to every eligible markup. val must match type: a boxed int for color
        /// and font size, an eLabelPositionType for position, a LabelStyle for style. It is ignored
        /// for content, which is recomputed from the markup's takeoff object.
        /// </summary>
        public void UpdateLabels(object val, ICollection<IMarkup> markups, LabelPropertyType type)
        {
            if (markups == null || markups.Count == 0)
                return;

            CompositeViewer viewer = mTakeoffInstance.TakeoffCore.ViewerControl as CompositeViewer;
            if (viewer == null)
                return;

            string href = mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.CurrentSectionHref;
            UnitOfMeasurement displayUnit = mTakeoffInstance.ActiveProject.DocumentManager.DisplayUnit;
           
            ICollection<IMarkup> modifiedMarkups = new Collection<IMarkup>();
            // Two lists: modifiedMarkups marks every changed markup for geometry and dirty
            // handling, while markupsToRedraw holds only those the viewer must redraw. A Style
            // change with unchanged text needs no redraw.
            IList<IMarkup> markupsToRedraw = new List<IMarkup>();
            foreach (IMarkup markup in markups)
            {
                // Only takeoff markups on the current section whose style is not None are touched;
                // markups of other sections keep their old values.
                if (markup.MarkupType != MarkupType.Takeoff || !string.Equals(markup.URI, href) || markup.LabelData.Style == LabelStyle.None)
                    continue;

                bool contentChanged = false;
                if (UpdateValue(val, markup as Markup, type, displayUnit, out contentChanged))
                {
                    modifiedMarkups.Add(markup);
                    // A style change whose text comes out the same still counts as modified but is
                    // not redrawn; every other accepted change is redrawn.
                    if(type != LabelPropertyType.LabelStyle || contentChanged)
                        markupsToRedraw.Add(markup);
                }
            }
            if(markupsToRedraw.Count!=0)
                viewer.UpdateLabel(markupsToRedraw);
            // Content updates neither set IsDirty nor refresh geometry properties; any other
            // property change that modified at least one markup does both.
            if (type != LabelPropertyType.LabelContent&&modifiedMarkups.Count != 0)
            {
                mTakeoffInstance.ActiveProject.IsDirty = true;
                mTakeoffInstance.TakeoffCore.GeometryProcessor.UpdateMarkupGeometryProperties(modifiedMarkups);
            }

        }
        /// <summary>
        /// Same flow as the other overload, but each markup takes its own value from the
        /// dictionary, and unlike that overload markups whose style is None are not skipped.
        /// </summary>
        public void UpdateLabels(IDictionary<IMarkup, object> markups, LabelPropertyType type)
        {
            if (markups == null || markups.Count == 0)
                return;

            CompositeViewer viewer = mTakeoffInstance.TakeoffCore.ViewerControl as CompositeViewer;
            if (viewer == null)
                return;

            string href = mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.CurrentSectionHref;
            UnitOfMeasurement displayUnit = mTakeoffInstance.ActiveProject.DocumentManager.DisplayUnit;

            ICollection<IMarkup> modifiedMarkups = new Collection<IMarkup>();
            IList<IMarkup> markupsToRedraw = new List<IMarkup>();
            IMarkup temMarkup;
            foreach (KeyValuePair<IMarkup, object> pair in markups)
            {
                temMarkup = pair.Key;
                if (temMarkup.MarkupType != MarkupType.Takeoff || !string.Equals(temMarkup.URI, href))
                    continue;

                bool contentChanged = false;
                if (UpdateValue(pair.Value, temMarkup as Markup, type, displayUnit, out contentChanged))
                {
                    modifiedMarkups.Add(temMarkup);
                    if (type != LabelPropertyType.LabelStyle || contentChanged)
                        markupsToRedraw.Add(temMarkup);
                }
            }
            if (markupsToRedraw.Count != 0)
                viewer.UpdateLabel(markupsToRedraw);
            if (type != LabelPropertyType.LabelContent && modifiedMarkups.Count != 0)
            {
                mTakeoffInstance.ActiveProject.IsDirty = true;
                mTakeoffInstance.TakeoffCore.GeometryProcessor.UpdateMarkupGeometryProperties(modifiedMarkups);
            }
        }
        /// <summary>
        /// Recomputes label text for the given markups. When the IsUpgrade project setting was read
        /// and is true, it first fills in style and format properties for markups whose style is
        /// still Undefined.
        /// </summary>
        public void UpdateLabelsContent(ICollection<IMarkup> markups)
        {

            bool isUpgrade = false;
            bool IsUpgradeValueValid = mTakeoffInstance.ActiveProject.ProjectSettings.GetProjectSetting("IsUpgrade",
                ref isUpgrade);
            if (IsUpgradeValueValid)
            {
                if (isUpgrade)
                {
                    MetricMonitor.Instance.PushTimer("Get format properties from DWF file");
                    // Must run before UpdateLabels: it sets Undefined styles to Quantity1Only, and
                    // a markup left Undefined would get empty text from UpdateLabelContent.
                    GetFormatPropertiesFromADR(ref markups);
                    MetricMonitor.Instance.Pop();
                }
            } 
            UpdateLabels(null, markups, LabelPropertyType.LabelContent);
        }
        /// <summary>
        /// Every markup of the section that is not on a model section is cleared.
        /// </summary>
        public void ClearLabelContent(string href)
        {
            List<string> links = new List<string>();
            links.Add(href);
            IList<IMarkup> markups = mTakeoffInstance.ActiveProject.EntityProcessor.GetMarkups(href);
            foreach (Markup mk in markups)
            {
                // The URI test keeps only markups whose URI equals href exactly, whatever
                // GetMarkups returned.
                if (mk.IsOnModelSection == false && mk.URI == href)
                {
                    mk.LabelData.LabelContent = string.Empty;
                }
            }            
        }
        #endregion

        #region Helper methods
        /// <summary>
        /// Writes val into the one LabelData property selected by type and returns true only when
        /// that property actually changed; contentChanged is set only by the style and content
        /// cases. A null mk, as when the IMarkup is not a Markup, returns false.
        /// </summary>
        private bool UpdateValue(object val, Markup mk, LabelPropertyType type, UnitOfMeasurement displayUnit,out bool contentChanged)
        {
            contentChanged = false;
            if (mk == null)
                return false;

            switch (type)
            {
                case LabelPropertyType.LabelColor:
                    // val must be a boxed int here, or the unboxing cast throws
                    // InvalidCastException; the same holds for font size.
                    int color = (int)val;
                    if (mk.LabelData.Color != color)
                    {
                        mk.LabelData.Color = color;
                        return true;
                    }

                    break;
                case LabelPropertyType.LabelFontSize:
                    int fontSize = (int)val;
                    if (mk.LabelData.FontSize != fontSize)
                    {
                        mk.LabelData.FontSize = fontSize;
                        return true;
                    }

                    break;
                case LabelPropertyType.LabelPosition:
                    if (mk.LabelData.Position != (Autodesk.Takeoff.Utilities.Common.eLabelPositionType)val)
                    {
                        mk.LabelData.Position = (Autodesk.Takeoff.Utilities.Common.eLabelPositionType)val;
                        return true;
                    }

                    break;
                case LabelPropertyType.LabelStyle:
                    // A style change also recomputes the text from the new style, e.g. switching
                    // Quantity1Only to WBSOnly replaces the quantity with the concatenated WBS;
                    // true is returned even if the text stays the same.
                    if (mk.LabelData.Style != (LabelStyle)val)
                    {
                        mk.LabelData.Style = (LabelStyle)val;
                        string content = UpdateLabelContent(mk, displayUnit);
                        if (!string.Equals(content, mk.LabelData.LabelContent))
                        {
                            mk.LabelData.LabelContent = content;
                            contentChanged = true;
                        }
                        return true;
                    }

                    break;
                case LabelPropertyType.LabelContent:

                    // val is not used; the text is derived from the markup's current style and
                    // quantities, and equal text counts as no change.
                    string current = UpdateLabelContent(mk, displayUnit);
                    if (!string.Equals(current, mk.LabelData.LabelContent))
                    {
                        mk.LabelData.LabelContent = current;
                        contentChanged = true;
                        return true;
                    }
                    break;
            }
            return false;
        }

        /// <summary>
        /// Appends to markupList rather than returning a list. With bChild true, items, groups and
        /// the root are not read themselves but their children are walked recursively, so the
        /// takeoff objects below supply the markups. A null entity list adds nothing.
        /// </summary>
        private void GetMarkupList(IList<IMarkup> markupList, IEnumerable<ITakeoffEntity> entities, bool bChild, string href)
        {
            if (entities == null)
                return;

            foreach (ITakeoffEntity teEntity in entities)
            {
                if (bChild && (teEntity is ITakeoffItem || teEntity is ITakeoffGroup || teEntity is ITakeoffRoot))
                {
                    GetMarkupList(markupList, teEntity.Children, bChild, href);
                    continue;
                }

                ITakeoffObject teObject = teEntity as ITakeoffObject;
                if (teObject == null || teObject.MarkupInstanceBrokerList == null)
                    continue;

                foreach (Markup markup in teObject.MarkupInstanceBrokerList)
                {
                    // Keeps only markups on section href that are not on a model section and have
                    // a positive NodeID.
                    if (!string.Equals(markup.URI, href) || markup.IsOnModelSection || markup.NodeID <= 0)
                        continue;
                    markupList.Add(markup);
                }
            }
        }

        /// <summary>
        /// Quantity 2 is used for Quantity2Only and WBSAndQuantity2, quantity 1 for Quantity1Only
        /// and WBSAndQuantity1, and the concatenated WBS alone for WBSOnly. Any other style, or a
        /// markup without a takeoff object, gives an empty string.
        /// </summary>
        private string UpdateLabelContent(Markup takeoffMarkup, UnitOfMeasurement unit)
        {
            string labelContent = string.Empty;
            ITakeoffObject takeoffObject = takeoffMarkup.TakeoffObject as ITakeoffObject;

            if (takeoffObject == null)
                return labelContent;

            LabelData labelData = takeoffMarkup.LabelData;
            double val = 0;
            UnitOfMeasurement uom = UnitOfMeasurement.Undefined;
            UnitType unitType = UnitType.Underfinded;
            if (labelData.Style == LabelStyle.Quantity2Only || labelData.Style == LabelStyle.WBSAndQuantity2)
            {
                IValue qua = takeoffObject.Quantity2;
                val = qua.Value;
                uom = qua.UOM;
                unitType = qua.UnitType;
            }
            else if (labelData.Style == LabelStyle.Quantity1Only || labelData.Style == LabelStyle.WBSAndQuantity1)
            {
                IValue qua = takeoffObject.Quantity1;
                val = qua.Value;
                uom = qua.UOM;
                unitType = qua.UnitType;
            }
            else if(labelData.Style == LabelStyle.WBSOnly)
            {
                return Autodesk.Takeoff.Common.Data.ConcatenatedWBS.getConcatenatedWBS(takeoffObject);
            }
            else
            {
                return labelContent;
            }

            // The quantity is converted from its own UOM into the display unit passed in while
            // being formatted.
            labelContent = FormatOutputMeasurement.GetFormatedMeasurement(val, uom, unit, unitType);

            // Combined styles put the WBS first: WBS text W and formatted quantity Q give "W  Q",
            // joined by the two-space separator.
            if (labelData.Style == LabelStyle.WBSAndQuantity2 || labelData.Style == LabelStyle.WBSAndQuantity1)
                labelContent = Autodesk.Takeoff.Common.Data.ConcatenatedWBS.getConcatenatedWBS(takeoffObject) + mSeperator + labelContent;

            return labelContent;
        }

        /// <summary>
        /// Each markup whose style is Undefined gets Quantity1Only. When it has a positive NodeID,
        /// it also takes its font size, position and text color from the format properties the
        /// instance editor returns for that node. Every such markup, even one whose properties
        /// could not be read, goes to the geometry processor at the end.
        /// </summary>
        private void GetFormatPropertiesFromADR(ref ICollection<IMarkup> markupList)
        {
            IList<IMarkup> markupsToChange = new List<IMarkup>();
            foreach (IMarkup temMk in markupList)
            {
                if (temMk.LabelData.Style == LabelStyle.Undefined)//markup needs to be updated
                {
                    markupsToChange.Add(temMk);
                    temMk.LabelData.Style = LabelStyle.Quantity1Only;
                    long color;
                    MarkupFormatProperties mfps;
                    MarkupFormatProperty mfp;
                    if (temMk.NodeID > 0)
                    {
                        try
                        {
                            mfps = mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.GetFormatProperties(temMk.NodeID);
                            // With no format properties the markup keeps Quantity1Only and its
                            // other current values, yet stays in markupsToChange.
                            if (mfps == null)
                                continue;

                            mfp = mfps.Get(MarkupFormatPropertyType.FormatProperty_Fontsize);
                            if (mfp != null)
                                temMk.LabelData.FontSize = (int)mfp.Value;
                            mfp = mfps.Get(MarkupFormatPropertyType.FormatProperty_LabelPosition);
                            // A position is copied only when its value is a defined
                            // eLabelPositionType member.
                            if (mfp != null && Enum.IsDefined(typeof(Autodesk.Takeoff.Utilities.Common.eLabelPositionType), mfp.Value))
                                temMk.LabelData.Position = (Autodesk.Takeoff.Utilities.Common.eLabelPositionType)mfp.Value;
                            mfp = mfps.Get(MarkupFormatPropertyType.FormatProperty_TextColor);
                            if (mfp != null
                                )
                            {
                                color = Convert.ToInt64(mfp.Value);
                                // Moves the lowest byte of the color to the top and the upper
                                // three bytes down one byte: 0x11223344 becomes 0x44112233, the
                                // ARGB layout that LabelData colors use.
                                temMk.LabelData.Color = (int)((0x00ffffff & (color >> 0x08)) | (0xff000000 & (color << (0x18))));
                            }
                        }
                        catch { }
                    }
                }

            }
            if (markupsToChange.Count > 0)
                mTakeoffInstance.TakeoffCore.GeometryProcessor.UpdateMarkupGeometryProperties(markupsToChange);
        }
        #endregion
    }
}
