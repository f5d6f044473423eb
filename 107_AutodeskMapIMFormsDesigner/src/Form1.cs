/*
 * Supports a property grid and a design surface in two ways. PropertyGridClassDescriptor wraps an
 * existing PropertyDescriptor and forwards value access to it. It replaces the display name and
 * description with text looked up in the assembly's resources, and undoes a set that leaves a
 * validating base object invalid. SelectionWin attaches to a panel's mouse events and draws a
 * dashed rubber-band frame while the left button is held. On release it raises ControlsSelected
 * with the dragged rectangle, normalized to positive width and height.
 */
#pragma warning disable IDE1006

using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Resources;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Designer
{
    using Panel = System.Windows.Forms.Panel;
    using Exception = System.Exception;
    /// <summary>
    /// Forwards every member to the wrapped descriptor except DisplayName, Description and
    /// Category, which are fixed once in the constructor.
    /// </summary>
    class PropertyGridClassDescriptor : System.ComponentModel.PropertyDescriptor
    {
        private System.ComponentModel.PropertyDescriptor mBasePropertyDescriptor;
        private String mDisplayName;
        private String mCategory;
        private String mDescription;
        /// <summary>
        /// The object whose properties are shown; SetValue checks its validity after each write.
        /// </summary>
        private object mBaseObject;
        public PropertyGridClassDescriptor(System.ComponentModel.PropertyDescriptor basePropertyDescriptor, object baseObject)
        : base((MemberDescriptor)basePropertyDescriptor)
        {
            // Reading the type name here means a null baseObject fails before any field is set.
            string baseObjectName = baseObject.GetType().Name;
            this.mBasePropertyDescriptor = basePropertyDescriptor;
            this.mDisplayName = this.mBasePropertyDescriptor.Name;
            this.mCategory = this.mBasePropertyDescriptor.Category;
            this.mBaseObject = RuntimeHelpers.GetObjectValue(baseObject);

            try
            {
                // A type-specific key is tried first, e.g. "Property_Foo_Bar" for property Bar on
                // type Foo, then the shared key "Property_All_Bar". If neither is found, the plain
                // property name stays as the display name.
                string resKey = "Property_" + baseObjectName + "_" + this.mBasePropertyDescriptor.Name;
                string propertyResource = Autodesk.Map.IM.Forms.Designer.My.Resources.Resources.ResourceManager.GetString(resKey, Autodesk.Map.IM.Forms.Designer.My.Resources.Resources.Culture);
                if (propertyResource != null)
                {
                    this.mDisplayName = propertyResource;
                }
                else
                {
                    string s = "Property_All_" + this.mBasePropertyDescriptor.Name;
                    propertyResource = Autodesk.Map.IM.Forms.Designer.My.Resources.Resources.ResourceManager.GetString(s, Autodesk.Map.IM.Forms.Designer.My.Resources.Resources.Culture);
                    if (propertyResource != null) this.mDisplayName = propertyResource;
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception exception = ex;
                // Any lookup failure falls back to the unlocalized property name.
                this.mDisplayName = this.mBasePropertyDescriptor.Name;
                ProjectData.ClearProjectError();
            }

            try
            {
                // The base description text itself is the resource key, so a description is only
                // translated when a resource is named exactly after it.
                string resKey = this.mBasePropertyDescriptor.Description;
                string propertyResource = Autodesk.Map.IM.Forms.Designer.My.Resources.Resources.ResourceManager.GetString(resKey, Autodesk.Map.IM.Forms.Designer.My.Resources.Resources.Culture);
                if (propertyResource is null)
                {
                    this.mDescription = this.mBasePropertyDescriptor.Description;
                }
                else
                {
                    this.mDescription = propertyResource;
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception exception = ex;
                // A failed lookup, such as one raised for a null key, leaves the original
                // description in place.
                this.mDescription = this.mBasePropertyDescriptor.Description;
                ProjectData.ClearProjectError();
            }
        }

        public override void ResetValue(object component)
        {
            this.mBasePropertyDescriptor.ResetValue(RuntimeHelpers.GetObjectValue(component));
        }

        public override bool CanResetValue(object component)
        {
            return this.mBasePropertyDescriptor.CanResetValue(RuntimeHelpers.GetObjectValue(component));
        }

        public override Type PropertyType
        {
            get
            {
                return this.mBasePropertyDescriptor.PropertyType;
            }
        }

        public override object GetValue(object component)
        {
            return this.mBasePropertyDescriptor.GetValue(RuntimeHelpers.GetObjectValue(component));
        }

        public override void SetValue(object component, object value)
        {
            // The old value is captured first so the write can be undone if validation fails.
            object oldValue = RuntimeHelpers.GetObjectValue(this.GetValue(RuntimeHelpers.GetObjectValue(component)));
            this.mBasePropertyDescriptor.SetValue(RuntimeHelpers.GetObjectValue(component), RuntimeHelpers.GetObjectValue(value));
            // Validity is read from the object given to the constructor, not from the component
            // argument, so validation only applies when that object is a ValidationBaseProvider.
            if (this.mBaseObject is Autodesk.Map.IM.Tools.DataValidation.ValidationBaseProvider baseProvider && !baseProvider.IsValid)
            {
                // The old value is restored before throwing, so the grid shows the value it had
                // before the edit. The exception message is the provider's text for this
                // property's Name.
                this.mBasePropertyDescriptor.SetValue(RuntimeHelpers.GetObjectValue(component), RuntimeHelpers.GetObjectValue(oldValue));
                throw new FormatException(baseProvider[Name]);
            }
        }
        public override bool ShouldSerializeValue(object component)
        {
            return this.mBasePropertyDescriptor.ShouldSerializeValue(RuntimeHelpers.GetObjectValue(component));
        }
        public override bool IsReadOnly
        {
            get { return this.mBasePropertyDescriptor.IsReadOnly; }
        }

        public override Type ComponentType
        {
            get
            {
                return this.mBasePropertyDescriptor.ComponentType;
            }
        }

        public override string Name
        {
            get { return this.mBasePropertyDescriptor.Name; }
        }

        public override string DisplayName
        {
            get { return this.mDisplayName; }
        }

        public override string Description
        {
            get { return this.mDescription; }
        }

        public override string Category
        {
            // The category is copied unchanged from the base descriptor and is never localized.
            get { return this.mCategory; }
        }

    }


    /// <summary>
    /// Tracks one drag at a time. mRect is in screen coordinates for drawing, while mMouseX and
    /// mMouseY keep the press point in panel client coordinates.
    /// </summary>
    class SelectionWin
    {
        private Rectangle mRect = new Rectangle();
        private bool mMouseDown = false;
        private Point mOldLocation = new Point();
        private int mMouseX;
        private int mMouseY;
        private Panel mControl;

        public event ControlsSelectedEventHandler ControlsSelected;

        public delegate void ControlsSelectedEventHandler(Rectangle rect);

        public SelectionWin(Panel containerControl)
        {
            this.mControl = containerControl;
            this.mControl.MouseDown += new MouseEventHandler(MouseDown);
            this.mControl.MouseUp += new MouseEventHandler(MouseUp);
            this.mControl.MouseMove += new MouseEventHandler(MouseMove);

        }
        private void MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                this.mMouseDown = true;
                this.mMouseX = e.X;
                this.mMouseY = e.Y;
                // DrawReversibleFrame works in screen coordinates, so the client press point is
                // converted. The zero-size frame drawn here is erased again by MouseUp.
                this.mRect.Location = this.mControl.PointToScreen(new Point(this.mMouseX, this.mMouseY));
                this.mOldLocation = this.mControl.PointToScreen(new Point(this.mMouseX, this.mMouseY));
                this.mRect.Width = 0;
                this.mRect.Height = 0;
                ControlPaint.DrawReversibleFrame(this.mRect, Color.DarkGray, FrameStyle.Dashed);
            }
        }

        private void MouseUp(object sender, MouseEventArgs e)
        {
            if (this.mMouseDown)
            {
                this.mMouseDown = false;
                // Drawing the same reversible frame a second time removes it from the screen.
                ControlPaint.DrawReversibleFrame(this.mRect, Color.DarkGray, FrameStyle.Dashed);
                // Drags of 10 pixels or less on both axes count as clicks and raise no event.
                if ((Math.Abs(this.mMouseX - e.X) > 10) | (Math.Abs(this.mMouseY - e.Y) > 10))
                {
                    // The reported rectangle uses client coordinates, unlike mRect. Example: press
                    // (50,40), release (20,70) swaps x to 20 and 50, giving
                    // Rectangle(20,40,30,30).
                    int x0 = this.mMouseX;
                    int y0 = this.mMouseY;
                    int x1 = e.X;
                    int y1 = e.Y;
                    if (x0 > x1)
                    {
                        Swap(ref x0, ref x1);
                    }
                    if (y0 > y1)
                    {
                        Swap(ref y0, ref y1);
                    }
                    var rect = new Rectangle(x0, y0, x1 - x0, y1 - y0);
                    // Copying the handler to a local guards against it being removed between the
                    // null check and the call.
                    ControlsSelectedEventHandler handler = ControlsSelected;
                    if (handler != null) handler(rect);
                }
                this.mRect.Width = 0;
                this.mRect.Height = 0;
            }

        }

        private void MouseMove(object sender, MouseEventArgs e)
        {
            // The frame only starts following the mouse once the 10-pixel threshold is passed,
            // which matches the click rule in MouseUp.
            if (this.mMouseDown && ((Math.Abs(this.mMouseX - e.X) > 10) | (Math.Abs(this.mMouseY - e.Y) > 10)))
            {
                // Erases the previous frame before drawing the new one, so only one frame is
                // visible at a time.
                ControlPaint.DrawReversibleFrame(this.mRect, Color.DarkGray, FrameStyle.Dashed);
                this.mRect.Location = this.mControl.PointToScreen(new Point(this.mMouseX, this.mMouseY));
                // Width and height here are negative when dragging up or left; only the event
                // rectangle is normalized.
                this.mRect.Width = e.X - this.mMouseX;
                this.mRect.Height = e.Y - this.mMouseY;
                ControlPaint.DrawReversibleFrame(this.mRect, Color.DarkGray, FrameStyle.Dashed);
            }
        }

        private void Swap(ref int a, ref int b)
        {
            int h = a;
            a = b;
            b = h;
        }
    }
}
