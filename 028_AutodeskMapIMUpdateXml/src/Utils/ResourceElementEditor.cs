using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;

using JetBrains.Annotations;

using log4net;

namespace Autodesk.Map.IM.Update.Xml.Utils
{
	/// <summary>
	/// Extension of the default <see cref="UITypeEditor"/>.
	/// 
	/// Enables its users to specify editors for resource strings.
	/// </summary>
	public class ResourceElementEditor : UITypeEditor
	{
		/// <summary>
		/// Edits the specified object's value using the editor style indicated by the 
		/// <see cref="UITypeEditor.GetEditStyle(ITypeDescriptorContext)"/> method.
		/// </summary>
		/// <param name="context">
		/// An <see cref="ITypeDescriptorContext"/> that can be used to gain additional context information.
		/// </param>
		/// <param name="provider">
		/// An <see cref="IServiceProvider"/> that this editor can use to obtain services.
		/// </param>
		/// <param name="value">
		/// The object to edit.
		/// </param>
		/// <returns>
		/// The new value of the object. If the value of the object has not changed, this should return 
		/// the same object it was passed.
		/// </returns>
		[CanBeNull]
		public override object EditValue([NotNull] ITypeDescriptorContext context,
										 [NotNull] IServiceProvider provider,
										 [CanBeNull] object value)
		{
			// A value that is not a ResourceElement makes this cast throw.
			ResourceElement tmpValue = ((ResourceElement) value);

			// local tmpValue could be null in case of a Collection of ResourceStrings
			if (tmpValue == null && context.Instance is IEnumerable && typeof(ResourceElement).IsAssignableFrom(context.PropertyDescriptor.PropertyType))
			{
				// Try to take the first element in the collection where the text has a non-null value
				foreach (object collectionElement in (IEnumerable)context.Instance)
				{
					// With several objects selected, the property is read from each element by
					// name. The first value with non-empty text becomes the template for the
					// working copy.
					PropertyInfo property = collectionElement.GetType().GetProperty(context.PropertyDescriptor.Name);
					ResourceElement testValue = (ResourceElement) property.GetValue(collectionElement, null);

					if (testValue != null && !string.IsNullOrEmpty(testValue.Text))
					{
						tmpValue = testValue;
						break;
					}
				}
			}

			using (PropertyEditorDialog editingDialog = new PropertyEditorDialog())
			{
				// Create working copy
				ResourceElement resourceWorkingCopy = tmpValue != null ? tmpValue.Clone() : new ResourceElement();

				// Update of Key should result in setting flag UserDefinedKey
				resourceWorkingCopy.AutomaticUpdateEnabled = false;
				// Subscribed on the working copy only, so an edited key marks that copy as
				// user-defined.
				resourceWorkingCopy.PropertyChanged += EditingElement_PropertyChanged;

				editingDialog.SelectedObject = resourceWorkingCopy;

				// On Cancel the original value is returned unchanged and the working copy is
				// discarded.
				if (DialogResult.Cancel == editingDialog.ShowDialog(Form.ActiveForm))
				{
					return value;
				}

				// Modifications may have taken place - update value
				ResourceElement result = resourceWorkingCopy.Clone();

				// Unless the user edited the key, the returned element carries no key.
				if (!result.UserDefinedKey)
				{
					result.Key = null;
				}

				return result;
			}
		}

		/// <summary>
		/// Handles changes to a <see cref="ResourceElement"/>'s properties. 
		/// </summary>
		/// <remarks>
		/// Type converter used to write to the graphic elements' properties will get the original values passed.
		/// Hence there is no infinite loop when acting upon the property change on the dialogs grid (it is probably
		/// the same value - therefore nothing changed), but since there is no effect to the database nor the 
		/// visual representation, this is OK (at least for now).
		/// </remarks>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e">The event parameters.</param>
		private static void EditingElement_PropertyChanged([NotNull] object sender,
														   [NotNull] PropertyChangedEventArgs e)
		{
			// The property name is matched case-insensitively.
			if (string.Equals("Key", e.PropertyName, StringComparison.OrdinalIgnoreCase))
			{
				ResourceElement resElement = ((ResourceElement) sender);
				if (!resElement.UserDefinedKey)
				{
					// The flag is only ever set here, never cleared, so later key edits leave it
					// true.
					resElement.UserDefinedKey = true;
					
					logger.Value.Info("Since the key of a resource element was updated the property 'UserDefinedKey' is set automatically.");
				}
			}
		}
		
		/// <summary>
		/// The <see cref="ILog"/> instance used throughout this property editor.
		/// </summary>
		private static readonly Lazy<ILog> logger = new Lazy<ILog>(() => LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType));

		/// <summary>
		/// Gets the editor style used by the <see cref="UITypeEditor.EditValue(ITypeDescriptorContext,IServiceProvider,object)"/> method.
		/// </summary>
		/// <param name="context">An <see cref="ITypeDescriptorContext"/> that can be used to gain additional context information.</param>
		/// <returns>A <see cref="UITypeEditorEditStyle"/> value that indicates the style of editor used by the 
		/// <see cref="UITypeEditor.EditValue(ITypeDescriptorContext,IServiceProvider,object)"/> method. If the <see cref="UITypeEditor"/> does not support this method, 
		/// then <see cref="UITypeEditor.GetEditStyle(ITypeDescriptorContext)"/> will return <see cref="UITypeEditorEditStyle.None"/>.</returns>
		public override UITypeEditorEditStyle GetEditStyle([NotNull] ITypeDescriptorContext context)
		{
			// Modal style gives the grid an ellipsis button that opens the dialog.
			return UITypeEditorEditStyle.Modal;
		}
	}
}
