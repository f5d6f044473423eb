/*
 * Saves and restores a layout control's customization, either through a UiStorage keyed by a form
 * specification or directly as an XML file or a byte array. Save and Restore hand this object to
 * the storage, which decides where the data goes. Some layout and access failures during a save
 * are swallowed, so no customization is stored. The restore methods return false on argument
 * errors instead of throwing.
 */
using System;
using System.IO;
using DevExpress.XtraLayout;
using Autodesk.iLogic.UiBuilderCore.Data;
using Autodesk.iLogic.UiBuilderCore.Storage;

namespace Autodesk.iLogic.UiBuilder
{
    using DevExpress.XtraLayout;

    /// <summary>
    /// Store and restore DevExpress.XtraLayout.LayoutControl customization.
    /// </summary>
    public class LayoutControlCustomizationPersist : CustomizationStorage
    {
        private LayoutControl layoutControl;
        private UiStorage storage;

        public LayoutControlCustomizationPersist(LayoutControl layoutControl, UiStorage storage)
        {
            this.layoutControl = layoutControl;
            this.storage = storage;
        }

        internal void Save(FormSpecification formSpec)
        {
            this.storage.SaveCustomization(formSpec, this);
        }

        public void SaveToFile(string fileName)
        {
            // On an internal layout error the file at that path is deleted, leaving no layout file
            // there. On denied access the save is skipped. Any other exception still reaches the
            // caller.
            try
            {
                this.layoutControl.SaveLayoutToXml(fileName);
            }
            catch (LayoutControlInternalException)
            {
                // a bug in the xtralouyout control may cause error
                // Just let the customization not to be saved
                File.Delete(fileName);
            }
            catch (UnauthorizedAccessException)
            {
                // ignore
            }
        }

        public byte[] SaveToByteArray()
        {
            try
            {
                // The layout is written to memory first. If the control fails, an empty array is
                // returned instead of partial bytes.
                MemoryStream memoryStream = new MemoryStream();
                layoutControl.SaveLayoutToStream(memoryStream);
                return memoryStream.ToArray();
            }
            catch (LayoutControlInternalException)
            {
                // a bug in the xtralouyout control may cause error
                // Just let the customization not to be saved
                return new byte[0];
            }
        }

        public bool Restore(FormSpecification formSpec)
        {
            // Returns the storage's own result.
            return this.storage.LoadCustomization(formSpec, this);
        }

        public bool RestoreFromFile(string fileName)
        {
            // Only ArgumentException maps to false; other exceptions from reading the file reach
            // the caller.
            try
            {
                this.layoutControl.RestoreLayoutFromXml(fileName);
            }
            catch (ArgumentException)
            {
                return false;
            }
           
            return true;
        }

        public bool RestoreFromByteArray(byte[] bytes)
        {
            try
            {
                // A null array makes the MemoryStream constructor throw ArgumentNullException,
                // which is a subclass of ArgumentException, so a null array also gives false.
                using (MemoryStream memoryStream = new MemoryStream(bytes))
                {
                    layoutControl.RestoreLayoutFromStream(memoryStream);
                }
            }
            catch (ArgumentException)
            {
                return false;
            }
            return true;
        }
    }
}
