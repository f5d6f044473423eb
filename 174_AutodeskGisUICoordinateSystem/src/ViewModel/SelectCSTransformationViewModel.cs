using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using Autodesk.Gis.Map.SpatialReferenceMgd;
using Autodesk.Gis.UI.CoordinateSystem.Controls;
using Autodesk.Gis.UI.CoordinateSystem.Definition;
using Autodesk.Gis.UI.CoordinateSystem.Properties;
using Autodesk.Infrastructure.SpatialReferenceMgd;

namespace Autodesk.Gis.UI.CoordinateSystem.ViewModel
{
    /// <summary>
    /// Backs the select-transformation dialog: source and target codes, list of candidate
    /// transformations, and commands for picking systems, confirming and help.
    /// </summary>
    public class SelectCSTransformationViewModel : DependencyObject
    {
        #region Public members

        /// <summary>
        /// Constructor
        /// </summary>
        public SelectCSTransformationViewModel()
        {
            this.Transformations = new ObservableCollection<CSTransformationItem>();
            this.SelectSourceCSCommand = new RelayCommand(SelectSourceCS);
            this.SelectTargetCSCommand = new RelayCommand(SelectTargetCS);
            this.OKCommand = new RelayCommand(CompleteSelection);
            this.HelpCommand = new RelayCommand(ShowHelp);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sourceCode"></param>
        /// <param name="targetCode"></param>
        public SelectCSTransformationViewModel(string sourceCode, string targetCode) : this()
        {
            this.SourceCode = sourceCode;
            this.TargetCode = targetCode;
        }

        /// <summary>
        /// Set View Window
        /// </summary>
        public Window ViewWindow { get; set; }

        /// <summary>
        /// Gets/Sets Source Code
        /// </summary>
        public string SourceCode
        {
            get
            {
                return (string)GetValue(SourceCodeProperty);
            }
            set
            {
                SetValue(SourceCodeProperty, value);
            }
        }

        /// <summary>
        /// Gets/Sets Target Code
        /// </summary>
        public string TargetCode
        {
            get
            {
                return (string)GetValue(TargetCodeProperty);
            }
            set
            {
                SetValue(TargetCodeProperty, value);
            }
        }

        /// <summary>
        /// Gets/Sets Note
        /// </summary>
        public string Note
        {
            get
            {
                return (string)GetValue(NoteProperty);
            }
            set
            {
                SetValue(NoteProperty, value);
            }
        }

        /// <summary>
        /// Gets/Sets TransformationConfigTargetType
        /// </summary>
        public AcMapTransformationConfigTargetType TransformationConfigTargetType
        {
            get
            {
                return (AcMapTransformationConfigTargetType)GetValue(TransformationConfigTargetTypeProperty);
            }
            set
            {
                SetValue(TransformationConfigTargetTypeProperty, value);
            }
        }

        /// <summary>
        /// Gets available transformations
        /// </summary>
        public ObservableCollection<CSTransformationItem> Transformations { get; private set; }

        /// <summary>
        /// Command for Select Source CS
        /// </summary>
        public ICommand SelectSourceCSCommand { get; private set; }

        /// <summary>
        /// Command for Select Target CS
        /// </summary>
        public ICommand SelectTargetCSCommand { get; private set; }

        /// <summary>
        /// Command for Complete Selection
        /// </summary>
        public ICommand OKCommand { get; private set; }

        /// <summary>
        /// Command for Help
        /// </summary>
        public ICommand HelpCommand { get; private set; }

        #endregion

        #region Private members
        /// <summary>
        /// The helpID associated with this dialog.
        /// </summary>
        private const string helpID = "select_transformation_dialog";
        AcMapTransformationConfigItemCollection drawingConfigItemCollection;
        AcMapTransformationConfigItemCollection userConfigItemCollection;
        #endregion
        #region Public function
        /// <summary>
        /// Supplied by the host to return the transformation config for a target type; when null,
        /// no current transformation is marked.
        /// </summary>
        public Func<AcMapTransformationConfigTargetType, AcMapTransformationConfigItemCollection> GetCSTransformation;

        /// <summary>
        /// View Transform info
        /// </summary>
        /// <param name="transformationItem"></param>
        internal void ShowTransformInfo(CSTransformationItem transformationItem)
        {
            if (transformationItem == null)
                return;
            DefinitionBase pathDefinition = null;
            if (transformationItem.TransformationSourceType == AcMapTransformationSourceType.Path)
            {
                pathDefinition =
                    Infrastructure.SpatialReferenceMgd.GeodeticPathDefinition.Load(transformationItem.TransformationName);
            }
            else if (transformationItem.TransformationSourceType == AcMapTransformationSourceType.Transformation)
            {
                pathDefinition =
                    GeodeticTransformationDefinition.Load(transformationItem.TransformationName);
            }
            else
            {
				// Neither a named path nor a named transformation: fall back to the system path
				// found between the source and target systems.
				pathDefinition = GetSystemGeodeticPath(transformationItem.SourceCode, transformationItem.TargetCode);
            }
            if (pathDefinition == null)
            {
                // The message informs the user; no view window is opened without a definition.
                MessageBox.Show(Resources.InvalidPath);
                return;
            }

            DefinitionViewWindow definitionViewWindow = new DefinitionViewWindow(pathDefinition, false
                /*No need to show overwrite check box in path*/, transformationItem) { Owner = this.ViewWindow };
            definitionViewWindow.ShowDialog();
        }

		internal Infrastructure.SpatialReferenceMgd.GeodeticPathDefinition GetSystemGeodeticPath(string sourceCode, string targetCode)
		{
			// Empty codes cannot load a system, so no path is looked up.
			if (string.IsNullOrEmpty(sourceCode) || string.IsNullOrEmpty(targetCode))
			{
				return null;
			}
			try
			{
				CoordinateReferenceSystemDefinition sourceCS = CoordinateReferenceSystemDefinition.Load(sourceCode);
				CoordinateReferenceSystemDefinition targetCS = CoordinateReferenceSystemDefinition.Load(targetCode);
				CoordinateReferenceSystemTransformation trans = null;
				if (null != sourceCS && null != targetCS)
				{
					trans = CoordinateReferenceSystemTransformation.Load(sourceCS, targetCS);
				}
				if (null == trans)
				{
					return null;
				}
				DatumShift datumShift = trans.GetDatumShift();
				if (null != datumShift)
				{
					return datumShift.GeodeticPath;
				}
			}
			catch (Exception)
			{
				return null;
			}
			return null;
		}

        /// <summary>
        /// Marks which listed transformation is in effect, checking the drawing config first, then
        /// the machine config, then falling back to the default entry.
        /// </summary>
        internal void SetCurrentUsedTransformation(Collection<CSTransformationItem> transformationItems)
        {
            bool found = false;
            if (GetCSTransformation == null)
                return;
            //1.) Try to  find the drawing config collection
            if (drawingConfigItemCollection == null)
                drawingConfigItemCollection = GetCSTransformation(AcMapTransformationConfigTargetType.Drawing);
            if (drawingConfigItemCollection != null)
            {
                //Iterate through the list and find what is currently applied to the drawing
                found = FindCurrentUsedTransformation(transformationItems, drawingConfigItemCollection);
                if (found)
                    return;
            }

            //2.) If not in above and exists Get user Configr data and find
            if (userConfigItemCollection == null)
                userConfigItemCollection = GetCSTransformation(AcMapTransformationConfigTargetType.Machine);
            if (userConfigItemCollection != null)
            {
                //Iterate through the list and find what is currently applied to the drawing
                found = FindCurrentUsedTransformation(transformationItems, userConfigItemCollection);
                if (found)
                    return;
            }
            //If still not found, then use the first in the list as current used
            if (!found)
            {
                // Only the first item can be chosen, and only if it is marked default; if the
                // first is not default nothing is marked.
                foreach(var item in transformationItems)
                {
                    if (!item.IsDefault)
                        break;

                    item.IsCurrentUsed = true;
                    return;
                }
            }
        }

        private bool FindCurrentUsedTransformation(Collection<CSTransformationItem> transformationItems, AcMapTransformationConfigItemCollection configItemCollection)
        {
            if (transformationItems == null ||
                configItemCollection == null)
                return false;

            // Config items are scanned in their stored order; the first that matches any listed
            // transformation wins.
            int itemCount = configItemCollection.GetCount();
            bool used = false;
            for (int i = 0; i < itemCount; i++)
            {
                AcMapTransformationConfigItem curItem = configItemCollection.GetItem(i);
                //Check the curItem against all the item in the list and see if any of them is a match
                foreach (CSTransformationItem item in transformationItems)
                {
                    // A match needs all of source, target, name and source type to agree, with
                    // case ignored on the three strings.
                    if (string.Equals(curItem.SourceCode, item.SourceCode, StringComparison.CurrentCultureIgnoreCase) &&
                        string.Equals(curItem.TargetCode, item.TargetCode, StringComparison.CurrentCultureIgnoreCase) &&
                        string.Equals(curItem.TransformationName, item.TransformationName, StringComparison.CurrentCultureIgnoreCase) &&
                        curItem.TransformationSourceType == item.TransformationSourceType)
                    {
                        item.IsCurrentUsed = true;
                        used = true;
                        break;
                    }
                }
                //No need to check the remaining as we are only concerned with the current used
                if (used)
                    return true;
            }
            return false;
        }

        #endregion

        #region Private function
        /// <summary>
        /// Dialogue to select Source CS
        /// </summary>
        private void SelectSourceCS()
        {
            // Show the selection window
			CoordinateReferenceSystemDefinition csDef =
					CoordinateSystemLibrary.SelectLibraryEntity<CoordinateReferenceSystemDefinition>(DefinitionType.CoordinateSystem, false, this.ViewWindow, this.ViewWindow?.Icon);
			if( csDef != null )
            {
                // Assigns only on a real change so the dependency property does not re-raise for
                // the same code.
                if (string.IsNullOrEmpty(this.SourceCode) || this.SourceCode != csDef.Id)
                {
					this.SourceCode = csDef.Id;
                }
            }
        }

        /// <summary>
        /// Dialogue to select Target CS
        /// </summary>
        private void SelectTargetCS()
        {
			CoordinateReferenceSystemDefinition csDef =
					CoordinateSystemLibrary.SelectLibraryEntity<CoordinateReferenceSystemDefinition>(DefinitionType.CoordinateSystem, false, this.ViewWindow, this.ViewWindow?.Icon);
			if ( csDef != null )
			{
                if (string.IsNullOrEmpty(this.TargetCode) || this.TargetCode != csDef.Id)
                {
					this.TargetCode = csDef.Id;
                }
            }
        }

        /// <summary>
        /// Conclude the instruction
        /// </summary>
        private void CompleteSelection()
        {
            // Assumes ViewWindow was set; setting DialogResult needs the window to be shown as a
            // dialog.
            this.ViewWindow.DialogResult = true;
            this.ViewWindow.Close();
        }

        /// <summary>
        /// Tell the help call back system to show the "help" page of Select Transformation dialog.
        /// </summary>
        private void ShowHelp()
        {
            // No help is shown when the host has not registered a callback.
            MapCallbackHelper.Instance.HelpCallback?.Invoke(SelectCSTransformationViewModel.helpID);
        }
        #endregion

        #region Identified properties
        /// <summary>
        /// Define the Identified Property of the SourceCode
        /// </summary>
        public static readonly DependencyProperty SourceCodeProperty =
           DependencyProperty.Register("SourceCode", typeof(string), typeof(SelectCSTransformationViewModel), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Define the Identified Property of the TargetCode
        /// </summary>
        public static readonly DependencyProperty TargetCodeProperty =
            DependencyProperty.Register("TargetCode", typeof(string), typeof(SelectCSTransformationViewModel), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Define the Identified Property of the Note
        /// </summary>
        public static readonly DependencyProperty NoteProperty =
            DependencyProperty.Register("Note", typeof(string), typeof(SelectCSTransformationViewModel), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Define the Identified Property of the ConfigurationType
        /// </summary>
        public static readonly DependencyProperty TransformationConfigTargetTypeProperty =
            DependencyProperty.Register("TransformationConfigTargetType", typeof(AcMapTransformationConfigTargetType),
            typeof(SelectCSTransformationViewModel), new PropertyMetadata(AcMapTransformationConfigTargetType.Drawing));
        #endregion

    }
}
