using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Autodesk.Infrastructure.SpatialReferenceMgd;
using Autodesk.Gis.UI.CoordinateSystem.DataAccess;
using Autodesk.Gis.UI.CoordinateSystem.Properties;

namespace Autodesk.Gis.UI.CoordinateSystem.ViewModel
{
    /// <summary>
    /// View-model state for a grid-file interpolation transformation: an ordered list of grid files
    /// plus an optional fallback transformation ID, loaded from and saved back to the API parameter
    /// object.
    /// </summary>
    class GridFileParam:TransformParam
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public GridFileParam()
        {
            this.gridFiles = new ObservableCollection<GridFileElement>();
            // Starts empty rather than null so Equals and the save check can compare and test it
            // without a null guard.
            this.fallBackMethod = string.Empty;           
        }

        /// <summary>
        /// Property - Gets current GridFile paramters
        /// </summary>
        public ObservableCollection<GridFileElement> GridFiles
        {
            get { return this.gridFiles; }
        }
        private ObservableCollection<GridFileElement> gridFiles;

        /// <summary>
        /// Gets or sets the Fallback method
        /// </summary>
        public string FallBackMethod
        {
            get { return this.fallBackMethod; }
            set
            {
                this.fallBackMethod = value;
                // The raw value is raised first; the display string below is then derived from it,
                // so both bindings update on every set.
                base.OnPropertyChanged("FallBackMethod");
                //Update the fallBackMethodString value
                this.FallBackMethodString = value;
            }
        }
        private string fallBackMethod;
        /// <summary>
        /// For Grid file transformation, the FallbackId is the Transformation ID, which will invoke a transformationNameLookUp converter to get the Name.
        /// However, there is a problem when the Transformation ID is an empty string from the API. No converter will be invoked in this case.
        /// To resolve this, we added this extra property to do the convert.
        /// It is cheaper and more convenient for the formula -- re-use the FallbackId property and to avoid changes in the old formula
        /// </summary>
        public string FallBackMethodString
        {
            get { return this.fallBackMethodString; }
            set
            {
                // An empty or null fallback ID shows the localized "none specified" text, so the
                // display never binds to a blank; the raw fallBackMethod keeps the empty value.
                this.fallBackMethodString = string.IsNullOrEmpty(value) ? Properties.Resources.NoneFallbackSpecified : value;
                base.OnPropertyChanged("FallBackMethodString");
            }
        }
        private string fallBackMethodString;

        /// <summary>
        /// Override the base method for populating GridFile param values
        /// </summary>
        /// <param name="transformParams"></param>
        public override void InitValue(GeodeticTransformationParameters transformParams)
        {
            if (null == transformParams)
            {
                throw new ArgumentNullException("Argument paramsToSave cannot be of null reference");
            }
            // Only the interpolation parameter type carries grid files and a fallback ID, so any
            // other parameter kind is rejected rather than partly loaded.
            if (!(transformParams is GeodeticTransformationInterpolation))
            {
                throw new ArgumentException("paramsToSave is not of the right type");
            }

            GeodeticTransformationInterpolation param = transformParams as GeodeticTransformationInterpolation;
            if (null == param)
            {
                // Cannot be reached after the type check above; kept as a guard for the cast.
                return;
            }

            //Populate grid file list
            this.gridFiles.Clear();
            GridFileArray paramGridfiles = param.GridFiles;
            foreach (GridFile gridFile in paramGridfiles)
            {
                this.gridFiles.Add(new GridFileElement() { FileFormat = gridFile.Format,
                    FileName = gridFile.Filename, IsReverse = gridFile.IsInversed });
            }
            //Tell consumers that GridFiles list has been updated
            OnPropertyChanged("GridFiles");
            //Populate fallback method
            FallBackMethod = param.FallbackTransformationId;
        }

        /// <summary>
        /// Override the saving method for saving GridFile parameters
        /// </summary>
        /// <param name="paramsToSave"></param>
        /// <returns></returns>
        public override bool SaveToAdSrParams(GeodeticTransformationParameters paramsToSave)
        {
            if (null == paramsToSave)
            {
                throw new ArgumentNullException("Argument paramsToSave cannot be of null reference");
            }
            if (!(paramsToSave is GeodeticTransformationInterpolation))
            {
                throw new ArgumentException("paramsToSave is not of the right type");
            }
            //Save the grid files
            try
            {
                GeodeticTransformationInterpolation param = paramsToSave as GeodeticTransformationInterpolation;
                if (null == param)
                {
                    return false;
                }

                // An empty fallback is not written, so the parameter object keeps whatever
                // fallback ID it already had.
                if (!string.IsNullOrEmpty(this.fallBackMethod))
                {
                    param.FallbackTransformationId = this.fallBackMethod;
                }
                // A fresh array is built from the current list each save, so removed or reordered
                // entries replace the stored set in the list's order.
                GridFileArray gridFileArray = GridFileArray.CreateInstance();
                foreach (GridFileElement gridFile in this.gridFiles)
                {
                    GridFile gridFileItem = GridFile.CreateInstance();
                    gridFileItem.Filename = gridFile.FileName;
                    gridFileItem.Format = gridFile.FileFormat;
                    gridFileItem.IsInversed = gridFile.IsReverse;
                    gridFileArray.Add(gridFileItem);
                }
                param.GridFiles = gridFileArray;
            }
            catch (System.Exception)
            {
                // Any API failure during the copy reports false to the caller instead of throwing;
                // fields already assigned before the failure stay assigned.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Override Equals
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            //Check - if the given object is null or it's not the correct type
            GridFileParam gridFileParam = obj as GridFileParam;
            if (null == gridFileParam)
            {
                // Unlike the usual Equals contract, a null or different-type argument throws
                // rather than returning false.
                throw new ArgumentException("obj");
            }
            //Compare FallBackMethod
            if (!string.Equals(gridFileParam.FallBackMethod, this.fallBackMethod, StringComparison.InvariantCultureIgnoreCase))
            {
                return false;
            }
            //Compare Gridfiles - Assume the order for grid 
            if (this.gridFiles.Count != gridFileParam.GridFiles.Count)
            {
                return false;
            }
            for (int i = 0; i < this.gridFiles.Count; i++)
            {
                if (!this.gridFiles[i].Equals(gridFileParam.GridFiles[i]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Override GetHashCode
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Uses the base hash while Equals compares contents, so two equal instances can give
            // different hash codes; avoid using this type as a hash key.
            return base.GetHashCode();
        }

        #region Grid File  Operations
        /// <summary>
        /// Add a Grid file with the filename, type and reverse flag.
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="fileType"></param>
        /// <param name="isReverse"></param>
        public void AddGridFile(string fileName, string fileType, bool isReverse)
        {
            // The UI passes a display name for the format; it is turned into the format code
            // stored on the element.
            GridFileFormat format = CSDefinitionLibrary.Instance.GetGridFileFormatCodeFromLiteralName(fileType);
						gridFiles.Add(new GridFileElement() { FileFormat = format, FileName = fileName, IsReverse = isReverse });
            //Tell consumers that GridFiles list has been updated
            OnPropertyChanged("GridFiles");
        }

        /// <summary>
        /// Remove a grid file
        /// </summary>
        /// <param name="elem"></param>
        public void RemoveGridFile(GridFileElement elem)
        {
            // An element not in the list is ignored and no change notification is raised.
            if (gridFiles.Contains(elem))
            {
                gridFiles.Remove(elem);
                //Tell consumers that GridFiles list has been updated
                OnPropertyChanged("GridFiles");
            }
        }

        /// <summary>
        /// Move up the grid file
        /// </summary>
        /// <param name="elem"></param>
        public void MoveUp(GridFileElement elem)
        {
            if (gridFiles.Contains(elem))
            {
                int index = gridFiles.IndexOf(elem);
                // Index 0 is already first, so moving up does nothing there.
                if (index > 0)
                {
                    gridFiles.Remove(elem);
                    // After Remove, every later item shifts down one; inserting at index - 1
                    // places the element one slot higher, e.g. index 2 goes to 1.
                    gridFiles.Insert(index - 1, elem);
                    //Tell consumers that GridFiles list has been updated
                    OnPropertyChanged("GridFiles");
                }
            }
        }

        /// <summary>
        /// Move down the grid file
        /// </summary>
        /// <param name="elem"></param>
        public void MoveDown(GridFileElement elem)
        {
            if (gridFiles.Contains(elem))
            {
                int index = gridFiles.IndexOf(elem);
                // The last element cannot move further down.
                if (index < gridFiles.Count - 1)
                {
                    gridFiles.Remove(elem);
                    // After Remove, the list is one shorter, so index + 1 lands one slot below the
                    // old position, e.g. index 1 of 3 goes to 2.
                    gridFiles.Insert(index + 1, elem);
                    //Tell consumers that GridFiles list has been updated
                    OnPropertyChanged("GridFiles");
                }
            }
        }
        #endregion
    }
}
