using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Web;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Modules.WasteWater.Forms.Events;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.WasteWater.Properties;

namespace Autodesk.Map.IM.Modules.WasteWater.Forms
{
    /// <summary>
    /// Web panel that renders the video player and a drop-down of dated, filmed inspections for the
    /// current section. It also passes the data the page scripts need to switch videos.
    /// </summary>
    public class InspectionEditorWeb : Autodesk.Map.IM.Forms.Ui.Web.Control, IInspectionEditor
    {
        private InspectionEditorControl owner;
        private InspectionEditorHelper helper;

        private List<SectionInspection> inspectionList;
        private List<long> groupInspectionFIDList = new List<long>();

        private Section section;
        private SectionInspection currentInspection;

        /// <summary>
        /// Its Guid ties the select's onchange and the Silverlight side to this server-side event.
        /// </summary>
        private WebEvent InspectionChanged;
        private bool fromSelect = true;

        public InspectionEditorWeb(InspectionEditorControl owner, InspectionEditorHelper helper)
            : base(owner)
        {
            this.owner = owner;
            this.helper = helper;
            owner.SectionChanged += new EventHandler<SectionChangedEventArgs>(this.OnSectionChanged);
            this.InspectionChanged = new WebEvent();
        }

        public SectionInspection GetCurrentInspection()
        {
            return this.currentInspection;
        }

        public override void Render(Autodesk.Map.IM.Forms.Web.Page page)
        {
            // assembling all needed files
            page.WriteLine("<script language='javascript' type='text/javascript' src='jsFiles/Silverlight.js'></script>");// for loading the silverlight object
            page.WriteLine("<script language='javascript' type='text/javascript' src='jsFiles/InspectionEditorWeb.js'></script>");
            page.WriteLine("<script language='javascript' type='text/javascript' src='jsFiles/prototype-1.6.0.2.js'></script>");

            //
            // silverlight video area and inspection selector
            //

            // render backgorund table
            page.WriteLine("<table style='background-color:#BFBFBF; width:512'>");
            // Spans both columns because each row below has a spacer cell and a content cell.
            page.WriteLine("<tr> <td colspan='2'>");
            // handling silverlight video
            // The div mySilverlightPluginHost is actually the host of the JSON script. This block can be viewed as an 
            // script block of Flash. 
            page.WriteLine("<div id='mySilverlightPluginHost'>");
            page.WriteLine("<script  type='text/javascript'>");
            // Call the JavaScript function of createMySilverlightPlugin, which will load the silverlight object and set width, height.
            page.WriteLine("createMySilverlightPlugin(document.getElementById('mySilverlightPluginHost'), '512', '512');");
            page.WriteLine("</script>");
            page.WriteLine("</div> </td> </tr>");

            // render a row for text 
            page.WriteLine(String.Format("<tr> <td style='width:10' rowspan='2'></td> <td align='center'> {0} </td> </tr>", Resources.SelectedInspection));
            // render the inspection list
            page.WriteLine(String.Format("<tr> <td align='center'> <select id='mySelect' style='width:200' onchange='javascript: FireWithValue(\"{0}\", this.options[this.options.selectedIndex].value);'>", this.InspectionChanged.Guid));


            if (this.inspectionList != null)
            {
                foreach (SectionInspection p in this.inspectionList)
                {
                    if (p.Film != null) // only the ones with films are valid
                    {
                        // The date is required because it becomes the option text through Value.
                        if (p.DateInspection != null)
                        {
                            if (p.GroupInspection != null && p.GroupInspection.Film != null) // for linked videos
                            {
                                // This entry must be added in the same branch that writes the
                                // option, or the array indexes stop matching the options.
                                this.groupInspectionFIDList.Add(p.GroupInspection.FID);
                            }
                            else // for inspections whose videos are not linked with others
                            {
                                this.groupInspectionFIDList.Add(-1);
                            }
                            // Only the option whose FID equals the current inspection's FID gets
                            // "selected". With no current inspection, the browser selects the
                            // first option.
                            page.WriteLine(String.Format("<option value='{0}' {1}>{2}</option>", p.FID.ToString(), this.currentInspection != null ? (this.currentInspection.FID == p.FID ? "selected" : String.Empty) : String.Empty, p.DateInspection.Value.ToShortDateString()));
                        }
                    }

                }
            }

            page.WriteLine("</select> </td> </tr> </table>");

            //
            // calling javascript functions to handle the video and simulate the click event in the web page
            //

            // handling the passed parameters sent back and forth between client and server
            // Javascript cannot pass parameters to the other js functions, because all functions are triggered by events, and this way we
            // cannot define parameter lists. As a result, the parameters have to be passed using other ways.
            // here is the idea: js --> web server, using hidden inputs; web server --> js, using generated codes for getting hidden inputs.
            // SL --> js --> web server --> js, using hidden inputs and chains of function calling.
            // Our implementation is similar to the javascript version of "inheritance".

            // Also if you want to call a function defined in the out most js, it cannot be executed by webpage linking. 
            // Instead, please follow this idea: call the function defined in small js in the target function. Then call the
            // function in the out most js in the small js function body.

            // passing the silverlight ojbect to the javascript
            page.WriteLine("<script language='javascript' type='text/javascript'> ");
            // define a function to pass the parameters and execute the function. it is similar to the js "printf".
            page.WriteLine("function InvokeFireWithValue(guid, param) {FireWithValue(guid, param);}");
            page.WriteLine("</script>");

            // passing the parameters to the javascript
            page.WriteLine("<script language='javascript' type='text/javascript'>");
            // create an array.
            page.WriteLine("var groupInspectionFIDArray = new Array();");
            // Record the GUID of the wevb event for using in the silverlight and enable the silverlight to fire the web event.
            page.WriteLine(String.Format("var inspectionChangedGUID = '{0}'", this.InspectionChanged.Guid));
            // define the error messages
            page.WriteLine(String.Format("loadMediaErrMsg = '{0}';", Resources.LoadMediaFileError));
            page.WriteLine(String.Format("playSecondMsg = '{0}';", Resources.PlaySecondVideo));
            page.WriteLine(String.Format("playMainMsg = '{0}';", Resources.PlayMainVideo));
            page.WriteLine(String.Format("slErrMsg = '{0}';", Resources.SilverLightError));

            for (int i = 0; i < this.groupInspectionFIDList.Count; i++)
            {
                // Entry i belongs to the i-th option written, because FIDs are added only for
                // options that are actually rendered. A value of -1 means the inspection has no
                // linked video.
                page.WriteLine(String.Format("groupInspectionFIDArray[{0}]='{1}';", i, this.groupInspectionFIDList[i]));
            }
            // After a section change, the selection is replayed so the preselected inspection's
            // video loads without user action.
            if (!this.fromSelect) // for the current inspection. Just load the js when the change is not triggered from the select.
            {
                // Guards against an empty select, where selectedIndex is -1 and options[-1] does
                // not exist.
                page.WriteLine("if (document.getElementById('mySelect').selectedIndex >= 0) {");
                // The option value is read when this script runs, which is after the select above
                // was written. The event is fired only on window load, once the player scripts are
                // in place.
                page.WriteLine(String.Format("Event.observe(window, 'load', InvokeFireWithValue.bind(null, '{0}', document.getElementById('mySelect').options[document.getElementById('mySelect').selectedIndex].value));", this.InspectionChanged.Guid));     
                page.WriteLine("}");
            }
            page.WriteLine("</script>");

            // Cleared only after the array is written, so the next render does not append to this
            // render's entries.
            this.groupInspectionFIDList.Clear();
        }

        private void OnSectionChanged(object sender, SectionChangedEventArgs e)
        {
            this.section = e.newSection;
            // Marks the next render as driven by a section change rather than by the select.
            this.fromSelect = false;
            if (this.section != null)
            {
                this.inspectionList = section.GetInspectionsByGroup();
            }
            else
            {
                // A null section clears the previous inspection list.
                this.inspectionList = null;
            }
        }
    }
}
