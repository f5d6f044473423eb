/*
 * Wizard data object that holds the Importer for one document and moves its coordinate-system
 * choices to and from that document's Settings. The constructor creates the importer and restores
 * the stored source system and transformation flag. UpdateSettings writes the current choices
 * back, and disposing the object disposes the importer.
 */
namespace Autodesk.Map.IM.Exchange.CoordinateFiles.Import.UI
{
    using System;
    using System.Reflection;

    using Autodesk.Map.IM.Exchange.CoordinateFiles.Common.Converter;
    using Autodesk.Map.IM.Exchange.CoordinateFiles.Properties;
    using Autodesk.Map.IM.Forms;
    using Autodesk.Map.IM.Forms.WpfControls.Wizard;

    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class ImportDataObject : WizardDataObject, IDisposable
    {
        private readonly Importer importer;

        internal ImportDataObject(Document document)
            : base(document)
        {
            importer = new Importer(document);

            SetDefaultImporterValuesFromSettings();
        }

        ~ImportDataObject()
        {
            Dispose(false);
        }

        public Settings Settings
        {
            // Fetched from Settings.GetInstance for the importer's document on every access rather
            // than kept in a field.
            get { return Settings.GetInstance(importer.Document); }
        }

        public Importer Importer
        {
            get { return importer; }
        }

        public string CoordinateTransformationDisableText
        {
            get
            {
                // The converter turns the document's coordinate system into a display name, which
                // is put into the resource text.
                object documentSrsName = new CoordinateSystemToNameConverter().Convert(
                    Importer.DocumentCoordinateSystem, typeof (string), null, null);
                return string.Format(Resources.CoordinateSystemTransformationIsNotRequired, documentSrsName);
            }
        }

        #region Private Methods
        
        private void SetDefaultImporterValuesFromSettings()
        {
            Importer.TrySetSourceCoordinateSystem(Settings.SourceCoordinateSystemID);

            // Transformation stays off whenever no source coordinate system is set after
            // restoring, whatever the stored flag says.
            bool transformationEnabled = Settings.IsCoordinateSystemTransformationEnabled;

            // No need to transform if document and source systems are identical.
            Importer.IsCoordinateSystemTransformationEnabled = transformationEnabled &&
                                                               Importer.SourceCoordinateSystem != null;
        }

        #endregion

        #region Interface IDisposable

        void IDisposable.Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Called with false, as from the finalizer, it releases nothing; only the explicit
        /// IDisposable.Dispose disposes the importer.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                IDisposable disposableImporter = importer;
                if (disposableImporter != null)
                {
                    disposableImporter.Dispose();
                }
            }
        }

        #endregion

        internal void UpdateSettings()
        {
            // The source system is stored by its Name, which the constructor hands back to
            // TrySetSourceCoordinateSystem; null clears the stored ID.
            Settings.SourceCoordinateSystemID = Importer.SourceCoordinateSystem == null
                                                    ? null
                                                    : Importer.SourceCoordinateSystem.Name;
            Settings.IsCoordinateSystemTransformationEnabled = Importer.IsCoordinateSystemTransformationEnabled;
        }
    }
}
