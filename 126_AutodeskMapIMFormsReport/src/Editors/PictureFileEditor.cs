/*
 * Lets the user pick an image file for a Picture control. When a PicDirectory is known, a file
 * under it is stored as a path relative to it. Pictures that are validation providers get each
 * choice assigned and checked, and the dialog reopens until the user makes a valid choice or
 * cancels. On cancel, the original file is put back.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Forms.Report.Definition.Ctrls;
using Autodesk.Map.IM.Tools.DataValidation;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms.Report.Editors
{
	public class PictureFileEditor : UITypeEditor
	{
		public PictureFileEditor()
		{
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			Picture picture;
			var openFileDialog = new OpenFileDialog();
			picture = (Picture)context.Instance;
			var pictureFile = picture.PictureFile;
			var originalFile = pictureFile;
			string picDirectory;
			try
			{
				// PicDirectory is read by reflection; if the property is missing or the read
				// fails, an empty string is used.
				picDirectory = Conversions.ToString(context.Instance.GetType().GetProperty("PicDirectory").GetValue(RuntimeHelpers.GetObjectValue(context.Instance)));
			}
			catch (System.Exception ex)
			{
				picDirectory = "";
			}

			// A comparison greater than 0 against the empty string means picDirectory is not
			// empty.
			if (Operators.CompareString(picDirectory, "", false) > 0)
			{
				openFileDialog.InitialDirectory = picDirectory;
			}

			openFileDialog.Filter = "JPG|*.jpg|JPEG|*.jpeg|PNG|*.png|GIF|*.gif|ICO|*.ico";
			while (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				if (Operators.CompareString(picDirectory, "", false) > 0)
				{
					// The prefix test ignores case: with picDirectory "C:\Pics\" (8 characters)
					// and file "c:\pics\a.png", Mid from position 9 stores "a.png", while a file
					// outside the folder keeps its full path.
					if (Operators.CompareString(Strings.Left(openFileDialog.FileName.ToUpper(), Strings.Len(picDirectory)), picDirectory.ToUpper(), false) != 0)
					{
						pictureFile = openFileDialog.FileName;
					}
					else
					{
						pictureFile = Strings.Mid(openFileDialog.FileName, checked(Strings.Len(picDirectory) + 1));
					}
				}
				else
				{
					pictureFile = openFileDialog.FileName;
				}

				// The new value is assigned before IsValid is read, so validation checks this
				// choice; on failure the message for this property is shown and the dialog opens
				// again.
				if (picture is ValidationBaseProvider)
				{
					var validator = (ValidationBaseProvider)picture;
					picture.PictureFile = pictureFile;
					if (!validator.IsValid)
					{
						MessageBox.Show(validator[context.PropertyDescriptor.Name], ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
						continue;
					}
				}

				return pictureFile;
			}

			// Cancel restores the original file, undoing any rejected choice that was assigned
			// during validation.
			pictureFile = originalFile;
			picture.PictureFile = originalFile;
			return pictureFile;
		}
	}
}
