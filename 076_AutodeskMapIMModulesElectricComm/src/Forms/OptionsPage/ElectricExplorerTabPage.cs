using System;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Base;
using Autodesk.Map.IM.Forms.OptionPages;
using Autodesk.Map.IM.Forms.Events;

namespace Autodesk.Map.IM.Modules.Electric.Common.Forms.OptionsPage
{
    /// <summary>
    /// Basisklasse für die Optionsseiten vom Elektroverteileradmin
    /// </summary>
    public class ElectricExplorerTabPage : TabPage
    {
        /// <summary>
        /// Speichert das OptionPage-Objket
        /// </summary>
        private DocumentOptionPage _optionPage;

        /// <summary>
        /// Both are resolved lazily on first use and then cached for the life of the tab page.
        /// </summary>
        private IElectricExplorer electricExplorer;
        private ElectricExplorerSettings settings;

        /// <summary>
        /// Gibt das zugehörige OptionPage-Objekt zurück
        /// </summary>
        public DocumentOptionPage OptionPage
        {
            get { return _optionPage; }
        }

        /// <summary>
        /// Gibt den aktuell verbundenen Elektroverteileradmin zurück
        /// </summary>
        public IElectricExplorer ElectricExplorer
        {
            get
            {
                // A null result is not cached, so ElectricHelper.GetInstance is asked again on the
                // next access.
                if (electricExplorer == null)
                {
                    var electric = ElectricHelper.GetInstance(OptionPage.Document.Connection);
                    electricExplorer = electric.ElectricExplorer;
                }

                return electricExplorer;
            }
        }

        /// <summary>
        /// Gibt die Modulneinstellungen zurück
        /// </summary>
        public ElectricExplorerSettings Settings
        {
            get
            {
                // Bound to whatever ElectricExplorer returns on first access. A different explorer
                // later is not picked up.
                if (settings == null)
                {
                    settings = ElectricExplorerSettings.GetInstance(ElectricExplorer);                    
                }
                return settings;
            }
        }

        /// <summary>
        /// Erzeugt ein neue Instanz von <see cref="ElectricExplorerTabPage"/>.
        /// </summary>
        /// 
        /// <param name="optionPage">Die zugehörige OptionPage</param>
        protected ElectricExplorerTabPage(DocumentOptionPage optionPage)
        {                        
            // LoadSettings and SaveSettings are driven by the owning option page's Load and
            // Unload, not by this tab's own events. All tabs of one page therefore load and save
            // together.
            _optionPage = optionPage;

            _optionPage = optionPage;
            _optionPage.Unload += ElectricExplorerDocumentOptionPage_Unload;
            OptionPage.Load += ElectricExplorerDocumentOptionPage_Load;
        }

        /// <summary>
        /// Leaves OptionPage null and subscribes to nothing, so LoadSettings and SaveSettings are
        /// never triggered for this instance.
        /// </summary>
        protected ElectricExplorerTabPage()
        {
        }

        /// <summary>
        /// Diese Methode muss überschrieben werden um die aktuellen Einstellungen
        /// in der GUI anzuzeigen
        /// </summary>
        protected virtual void LoadSettings()
        {
        }

        /// <summary>
        /// Diese Methode muss überschrieben werden um die aktuellen Einstellungen im
        /// Modul zu speichern
        /// </summary>
        protected virtual void SaveSettings()
        {
        }

        private void OnLoad()
        {
            LoadSettings();            
        }

        private void OnReset()
        {
        }

        private void OnUnload(CancelEventArgs e)
        {
            // Nothing is saved when the unload was already cancelled. Handlers run in subscription
            // order, so a Cancel set by a later handler does not undo a save done here.
            if (!e.Cancel)
            {
                SaveSettings();
            }
        }

        /// <summary>
        /// Wird aufgerufen sobald die Seite geladen wird
        /// </summary>
        /// 
        /// <param name="sender">Sender dieses Events</param>
        /// <param name="e">Ereignisparameter</param>
        private void ElectricExplorerDocumentOptionPage_Load(object sender, EventArgs e)
        {
            OnLoad();
        }

        /// <summary>
        /// Wird aufgerufen sobald die Seite entladen wird
        /// </summary>
        /// 
        /// <param name="sender">Sender dieses Events</param>
        /// <param name="e">Ereignisparameter</param>
        private void ElectricExplorerDocumentOptionPage_Unload(object sender, CancelEventArgs e)
        {
            OnUnload(e);
        }


    }
}
