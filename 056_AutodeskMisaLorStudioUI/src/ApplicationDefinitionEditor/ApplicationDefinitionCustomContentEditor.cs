/*
 * Builds a vertical stack of parameter editor controls for one widget of an application
 * definition. The widget info passed to the constructor fixes which parameters are described. Each
 * time a different Widget is assigned, the old editors are disposed and BuildUi walks
 * widgetInfo.Parameter. For each parameter, AddParameterUi picks an editor type and binds it to
 * the current widget. The ApplicationDefinition property only stores the value it is given, and a
 * newly constructed control shows no editors until Widget is assigned.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.ApplicationDefinition;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.Site.Comm;
namespace Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor
{
    public class ApplicationDefinitionCustomContentEditor : UserControl
    {
        /// <summary>
        /// widgetInfo is kept for the control's lifetime and is read again by BuildUi on every
        /// later Widget change; if it is null, no editors are built.
        /// </summary>
        public ApplicationDefinitionCustomContentEditor(ApplicationDefinitionWidgetInfoType widgetInfo)
        {
            this.widgetInfo = widgetInfo;
            InitializeComponent();
        }

        private ApplicationDefinitionWidgetInfoType widgetInfo;
        private ApplicationDefinition applicationDefinition;
        private ApplicationDefinitionWidget widget;
        private IContainer components = null;

        /// <summary>
        /// The ApplicationDefinition object owning the active ApplicationDefinitionWidget.
        /// </summary>
        public Autodesk.Gis.ObjectModels.ApplicationDefinition.ApplicationDefinition ApplicationDefinition
        {
            get
            {
                return applicationDefinition;
            }
            set
            {
                if (applicationDefinition != value)
                {
                    applicationDefinition = value;
                }
            }
        }

        /// <summary>
        /// The ApplicationDefinition widget to be edited.
        /// Setting a different widget builds the parameter editors.
        /// </summary>
        public Autodesk.Gis.ObjectModels.ApplicationDefinition.ApplicationDefinitionWidget Widget
        {
            get
            {
                return widget;
            }
            set
            {
                // Assigning the same widget again does nothing, so the existing editors and their
                // state are kept. Assigning null still rebuilds, and the new editors are
                // initialized with a null widget.
                if (widget != value)
                {
                    widget = value;
                    // Disposing a child also removes it from Controls, so the loop runs from the
                    // last index down to keep the remaining indices valid; counting upward would
                    // skip every other editor.
                    for (int i = Controls.Count - 1; i >= 0; i--)
                    {
                        Controls[i].Dispose();
                    }
                    BuildUi();
                }
            }
        }

        /// <summary>
        /// Adds one editor per parameter, in the order widgetInfo.Parameter lists them. Nothing is
        /// added when widgetInfo or its Parameter array is null.
        /// </summary>
        private void BuildUi()
        {
            if (widgetInfo != null && widgetInfo.Parameter != null)
            {
                foreach (ApplicationDefinitionWidgetParameterType parameterInfo in widgetInfo.Parameter)
                {
                    AddParameterUi(parameterInfo);
                }
            }
        }

        /// <summary>
        /// Chooses the editor by precedence. A non-empty AllowedValue list always gets a select
        /// editor, whatever the Type. Otherwise, a Type naming a ResourceType member gets a
        /// resource editor, and failing that the Type string picks an intrinsic editor. A type
        /// matching none of these gets no editor, and the parameter is left out without any
        /// message.
        /// </summary>
        private void AddParameterUi(ApplicationDefinitionWidgetParameterType parameterInfo)
        {
            Control paramEditor = null;

            if (parameterInfo.AllowedValue != null && parameterInfo.AllowedValue.Length > 0)
            {
                ApplicationDefinitionSelectParamEditor editor = new ApplicationDefinitionSelectParamEditor();
                Controls.Add(editor);
                editor.Initialize(widget, parameterInfo);
                paramEditor = editor;
            }
            else
            {
                // Only surrounding whitespace is removed, so the matching below is case-sensitive:
                // " integer " reaches the number editor, but "Integer" matches nothing unless
                // ResourceType defines it. Type must be non-null on this path, because Trim is
                // called on it.
                string paramType = parameterInfo.Type.Trim();

                //First check for resource type
                if (Enum.IsDefined(typeof(ResourceType), paramType))
                {
                    ResourceType resType = (ResourceType)Enum.Parse(typeof(ResourceType), paramType);

                    ApplicationDefinitionResourceParamEditor editor = new ApplicationDefinitionResourceParamEditor();
                    Controls.Add(editor);
                    editor.Initialize(widget, parameterInfo);
                    paramEditor = editor;
                }
                else
                {
                    //No, so it's not a resource param. Determine intrinsic editor it needs:

                    switch (paramType)
                    {
                        case "string":
                            {
                                ApplicationDefinitionTextParamEditor editor = new ApplicationDefinitionTextParamEditor();
                                Controls.Add(editor);
                                editor.Initialize(widget, parameterInfo);
                                paramEditor = editor;
                            }
                            break;
                        // All three numeric type names share the one number editor.
                        case "double":
                        case "float":
                        case "integer":
                            {
                                ApplicationDefinitionNumberParamEditor editor = new ApplicationDefinitionNumberParamEditor();
                                Controls.Add(editor);
                                editor.Initialize(widget, parameterInfo);
                                paramEditor = editor;
                            }
                            break;
                        case "boolean":
                            {
                                ApplicationDefinitionBooleanParamEditor editor = new ApplicationDefinitionBooleanParamEditor();
                                Controls.Add(editor);
                                editor.Initialize(widget, parameterInfo);
                                paramEditor = editor;
                            }
                            break;

                        case "color":
                            {
                                ApplicationDefinitionColorParamEditor editor = new ApplicationDefinitionColorParamEditor();
                                Controls.Add(editor);
                                editor.Initialize(widget, parameterInfo);
                                paramEditor = editor;
                            }

                            break;

                        case "menu":
                            {
                                ApplicationDefinitionMenuParamEditor editor = new ApplicationDefinitionMenuParamEditor();
                                Controls.Add(editor);
                                editor.Initialize(widget, parameterInfo);
                                paramEditor = editor;
                            }
                            break;
                        case "mapgroup":
                            {
                                ApplicationDefinitionMapGroupParamEditor editor = new ApplicationDefinitionMapGroupParamEditor();
                                Controls.Add(editor);
                                editor.Initialize(widget, parameterInfo);
                                paramEditor = editor;
                            }
                            break;
                        case "target":
                            {
                                ApplicationDefinitionTargetParamEditor editor = new ApplicationDefinitionTargetParamEditor();
                                Controls.Add(editor);
                                editor.Initialize(widget, parameterInfo);
                                paramEditor = editor;
                            }
                            break;
                    }
                }
            }

            // With Dock set to Top, WinForms docks controls from the end of the Controls
            // collection toward the start, and BringToFront moves this editor to the start. Each
            // new editor therefore docks below the ones added before it. For parameters A then B,
            // Controls holds B, A, and A appears above B on screen.
            if (paramEditor != null)
            {
                paramEditor.Dock = DockStyle.Top;
                paramEditor.BringToFront();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ApplicationDefinitionCustomContentEditor));
            this.SuspendLayout();
            // 
            // ApplicationDefinitionCustomContentEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.MinimumSize = new System.Drawing.Size(200, 200);
            this.Name = "ApplicationDefinitionCustomContentEditor";
            this.ResumeLayout(false);

        }
        #endregion

    }
}
