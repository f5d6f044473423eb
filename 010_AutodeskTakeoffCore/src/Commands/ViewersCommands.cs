/*
 * Two commands show and hide dockable palettes built by the main form: one holds the core's model
 * control, the other the form's documents control. Each palette is created on first use and
 * toggled by the command's checked state. When the user closes a palette it is dropped, and the
 * next run builds a fresh one. SaveSettings stores the checked state in TakeoffSettings, and
 * ApplySettings restores it. The documents command also enables the document view commands while
 * visible and reapplies the saved view.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Interop;
using Autodesk.Takeoff.Utilities.Types;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using System.Globalization;

namespace Autodesk.Takeoff.Core.Commands
{
    class ViewModelsCommand : ACommand
    {
        /// <summary>
        /// Null until the first run and again after the palette is closed; DoExecute uses null to
        /// decide whether to build a new palette.
        /// </summary>
        IControlPalette mModelsPalette = null;
        System.Windows.Forms.Control modelControl = null;

        public ViewModelsCommand( ITakeoffInstance takeoffInstance )
            : base( takeoffInstance )
        {        
        }

        public override void DoExecute()
        {
            if (mModelsPalette == null)
            {
                CreateModelsPalette();
            }

            // A palette that could not be created leaves the command unchanged. Creation already
            // shows the palette, and the unchecked branch shows it again and sets Checked.
            if (mModelsPalette != null)
            {
                if (!base.Checked)
                {
                    mModelsPalette.Show();
                    base.Checked = true;
                }
                else
                {
                    mModelsPalette.Hide();
                    base.Checked = false;
                }
            }
        }

        public override void ApplySettings()
        {
            // From the unchecked start state, one Execute shows the palette, restoring the
            // visibility saved by SaveSettings.
            if (base.TakeoffInstance.TakeoffSettings.ViewModelChecked)
            {
                base.Execute();
            }

            base.ApplySettings();
        }

        public override void SaveSettings()
        {
            base.TakeoffInstance.TakeoffSettings.ViewModelChecked = base.Checked;

            base.SaveSettings();
        }

        private void CreateModelsPalette()
        {
            mModelsPalette = base.TakeoffInstance.TakeoffForm.CreateControlPalette(CommandIdentifiers.GuidModels);
            base.CommandId = CommandIdentifiers.GuidModels;

            if (mModelsPalette != null)
            {
                mModelsPalette.Title = Core.Properties.Resources.STR_MODELPALETTE;
                mModelsPalette.Show();

                mModelsPalette.PaletteClosed +=new EventHandler(mModelsPalette_PaletteClosed);

                // The model control is docked to fill the palette; the close handler removes it
                // again so a later palette can take it.
                modelControl = base.TakeoffInstance.TakeoffCore.ModelControl as System.Windows.Forms.Control;
                modelControl.Dock = DockStyle.Fill;
                mModelsPalette.Controls.Add(modelControl);
            }
        }

        /// <summary>
        /// Runs when the user closes the palette. It detaches the model control, removes the
        /// palette from the form's list, clears Checked and drops the reference so the next run
        /// recreates it.
        /// </summary>
        private void mModelsPalette_PaletteClosed(object sender, EventArgs e)
        {
            if (mModelsPalette != null)
            { 
                mModelsPalette.Controls.Remove(base.TakeoffInstance.TakeoffCore.ModelControl);
                base.TakeoffInstance.TakeoffForm.RemoveControlPaletteFromList(mModelsPalette);

                base.Checked = false;

                mModelsPalette = null;
            }
        }		
    }

    class ViewDocumentsCommand : ACommand
    {
        IControlPalette mDocumentsPalette = null;
        /// <summary>
        /// Float state of the documents palette, read at creation and again at close, when it is
        /// written to TakeoffPaletteDockFloat.
        /// </summary>
        bool mIsPanelFloat = false;

        public ViewDocumentsCommand( ITakeoffInstance takeoffInstance )
            : base( takeoffInstance )
        {
        }

        public override void DoExecute()
        {
            if( mDocumentsPalette == null )
            {
                CreateDocumentsPalette();
            }

            if( mDocumentsPalette != null )
            {
                if (!base.Checked)
                {
                    mDocumentsPalette.Show();
                    base.Checked = true;
                    // Showing the palette enables the dependent document commands and replays the
                    // saved view; hiding disables them and clears their checks.
                    SetDependentCommandState( true );
                }
                else
                {
                    mDocumentsPalette.Hide();
                    base.Checked = false;
                    SetDependentCommandState( false );
                }
            }
               
        }

        public override void ApplySettings()
        {
            if( base.TakeoffInstance.TakeoffSettings.DocumentsVisible )
            {
                base.Execute();
            }

            base.ApplySettings();
        }

        public override void SaveSettings()
        {
            base.TakeoffInstance.TakeoffSettings.DocumentsVisible = base.Checked;

            base.SaveSettings();
        }

        private void CreateDocumentsPalette()
        {
            mDocumentsPalette = base.TakeoffInstance.TakeoffForm.CreateControlPalette( CommandIdentifiers.GuidDocuments );
            base.CommandId = CommandIdentifiers.GuidDocuments;
            mDocumentsPalette.Title = Core.Properties.Resources.STR_DOCUMENT_TITLE;

            // The plain title set above stays when no instance, core, project or document manager
            // is found; otherwise it is replaced by the counted title.
            UpdatePaletteTitle(mDocumentsPalette);
            mDocumentsPalette.Show();

            mDocumentsPalette.PaletteClosed += new EventHandler( mDocumentsPalette_PaletteClosed );

            Control control = base.TakeoffInstance.TakeoffForm.DocumentsControl as Control;
            control.Dock = DockStyle.Fill;
            mDocumentsPalette.Controls.Add( control );
            mIsPanelFloat = mDocumentsPalette.IsPanelFloat;
        }

        /// <summary>
        /// Counts the active project's document sections by enumerating them and appends the count
        /// to the title with invariant digits. Example: three sections give the resource title
        /// followed by " (3)".
        /// </summary>
        private void UpdatePaletteTitle(IControlPalette palette)
        {
            if (palette == null)
            {
                return;
            }

            if (base.TakeoffInstance == null)
            {
                return;
            }
            
            ITakeoffCore core = base.TakeoffInstance.TakeoffCore;
            if (core == null)
            {
                return;
            }

            ITakeoffProject project = core.TakeoffInstance.ActiveProject;
            if (project == null || project.DocumentManager == null)
            {
                return;
            }

            IEnumerable<ISection> sections = project.DocumentManager.Sections;
            int count = 0;
            foreach (ISection section in sections)
            {
                count++;
            }

            if (count < 0)
            {
                return;
            }

            palette.Title = Core.Properties.Resources.STR_DOCUMENT_TITLE + " (" + count.ToString(CultureInfo.InvariantCulture) + ")";
        }

        private void mDocumentsPalette_PaletteClosed(object sender, EventArgs e)
        {
            if (mDocumentsPalette != null)
            {
                mDocumentsPalette.Controls.Remove(base.TakeoffInstance.TakeoffForm.DocumentsControl);
                base.TakeoffInstance.TakeoffForm.RemoveControlPaletteFromList( mDocumentsPalette );

                base.Checked = false;

                // Float state is read before the reference is dropped, so the saved setting
                // matches the palette as the user left it.
                mIsPanelFloat = mDocumentsPalette.IsPanelFloat;
                base.TakeoffInstance.TakeoffSettings.TakeoffPaletteDockFloat = mIsPanelFloat;

                mDocumentsPalette = null;
            }
        }

        /// <summary>
        /// Enables or disables NEWFOLDER and the four document view commands together.
        /// </summary>
        private void SetDependentCommandState( bool bState )
        {
            ACommand command = base.TakeoffInstance.TakeoffCore.GetCommandByIdentifier( "NEWFOLDER" );
            command.Enabled = bState;

            command = base.TakeoffInstance.TakeoffCore.GetCommandByIdentifier( "VIEWDOCDETAIL" );
            command.Enabled = bState;

            command = base.TakeoffInstance.TakeoffCore.GetCommandByIdentifier( "VIEWDOCLIST" );
            command.Enabled = bState;

            command = base.TakeoffInstance.TakeoffCore.GetCommandByIdentifier( "VIEWDOCSMALLTHUMB" );
            command.Enabled = bState;

            command = base.TakeoffInstance.TakeoffCore.GetCommandByIdentifier( "VIEWDOCLARGETHUMB" );
            command.Enabled = bState;

            if (bState)
            {
                DocumentViewType viewLevel = DocumentViewType.Empty;
                // An unknown or empty saved view name leaves the view type as Empty, so no view
                // command runs.
                try
                {
                    // A null name throws ArgumentNullException, which derives from
                    // ArgumentException and is caught as well.
                    viewLevel = (DocumentViewType)Enum.Parse(typeof(DocumentViewType), base.TakeoffInstance.TakeoffSettings.HContentBrowserViewName);
                }
                catch (ArgumentException)
                {
                }
                
                command = null;

                // Running the matching view command applies the saved view; for example, a saved
                // name of List runs VIEWDOCLIST. Values without a case, including Empty, leave
                // command null.
                switch (viewLevel)
                {
                    case DocumentViewType.Detail:
                        command = base.TakeoffInstance.TakeoffCore.GetCommandByIdentifier("VIEWDOCDETAIL");
                        break;
                    case DocumentViewType.List:
                        command = base.TakeoffInstance.TakeoffCore.GetCommandByIdentifier("VIEWDOCLIST");
                        break;
                    case DocumentViewType.LargeThumbnail:
                        command = base.TakeoffInstance.TakeoffCore.GetCommandByIdentifier("VIEWDOCLARGETHUMB");
                        break;
                    case DocumentViewType.SmallThumbnail:
                        command = base.TakeoffInstance.TakeoffCore.GetCommandByIdentifier("VIEWDOCSMALLTHUMB");
                        break;
                }
                
                if (command != null)
                {
                    command.Execute();
                }
            }
            else
            {
                // When the palette is hidden, the four view commands are unchecked so no view
                // appears selected.
                command = base.TakeoffInstance.TakeoffCore.GetCommandByIdentifier("VIEWDOCDETAIL");
                command.Checked = bState;

                command = base.TakeoffInstance.TakeoffCore.GetCommandByIdentifier("VIEWDOCLIST");
                command.Checked = bState;

                command = base.TakeoffInstance.TakeoffCore.GetCommandByIdentifier("VIEWDOCSMALLTHUMB");
                command.Checked = bState;

                command = base.TakeoffInstance.TakeoffCore.GetCommandByIdentifier("VIEWDOCLARGETHUMB");
                command.Checked = bState;
            }
        }

        /// <summary>
        /// Clears the FirstLaunch flag in the takeoff settings.
        /// </summary>
        private void SaveDocumentSettings()
        {
            base.TakeoffInstance.TakeoffSettings.FirstLaunch = false;
        }
    }
}
