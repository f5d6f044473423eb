/*
 * Keeps one process-wide map from API control types to the implementation types that realise them,
 * and builds or finds those controls. Every public method first checks that the API type carries
 * FrmApiControlAttribute and throws ArgumentException if it does not. The map is read and written
 * under one lock. FrmBaseControl subclasses call InstantiateControl while they are being
 * constructed, so an implementation has to be registered before such a control is created.
 * GetApiControl and GetRuntimeControl instead go from a dialog to its named ApiControl and the
 * FrmBaseControl it hosts.
 */
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.DialogControls;
using System;
using System.Reflection;

#nullable disable
namespace Autodesk.Map.IM.Plot.Forms;

public class FrmControlRegistry
{
    private static FrmControlRegistry singletonRegistry = new FrmControlRegistry();
    /// <summary>
    /// The key is the attributed API type, and the value is the type created for it.
    /// </summary>
    private HashMap<Type, Type> implTypes = new HashMap<Type, Type>();
    private object listLockObject = new object();

    private FrmControlRegistry()
    {
    }

    public static FrmControlRegistry Instance => FrmControlRegistry.singletonRegistry;

    private bool IsApiControlType(Type frmApiControlType)
    {
        try
        {
            // Inherit is false, so the attribute must sit on the type itself; a marked base class
            // does not count.
            return frmApiControlType.GetCustomAttributes(typeof(FrmApiControlAttribute), false) is FrmApiControlAttribute[] customAttributes && customAttributes.Length != 0;
        }
        catch (ArgumentException ex)
        {
            // A reflection failure counts as not an API type, which VerifyFrmApiControlType turns
            // into an ArgumentException.
            return false;
        }
        catch (ReflectionTypeLoadException ex)
        {
            return false;
        }
    }

    private string GetApiControlName(Type frmApiControlType)
    {
        try
        {
            // Only the first name attribute is used; a missing or unreadable attribute gives null.
            if (frmApiControlType.GetCustomAttributes(typeof(FrmApiControlNameAttribute), false) is FrmApiControlNameAttribute[] customAttributes && customAttributes.Length > 0)
            {
                FrmApiControlNameAttribute controlNameAttribute = customAttributes[0];
                return controlNameAttribute.ControlName;
            }
        }
        catch (ArgumentException ex)
        {
            return (string) null;
        }
        catch (ReflectionTypeLoadException ex)
        {
            return (string) null;
        }
        return (string) null;
    }

    private void VerifyFrmApiControlType(Type frmApiControlType)
    {
        if (!this.IsApiControlType(frmApiControlType))
            throw new ArgumentException(string.Format("The type {0} is not known by the Autodesk.Map.IM.Plot.Forms API", (object) frmApiControlType), nameof (frmApiControlType));
    }

    public void RegisterControlType(Type frmApiControlType, Type implType)
    {
        if ((Type) null == frmApiControlType)
            throw new ArgumentNullException(nameof (frmApiControlType));
        if ((Type) null == implType)
            throw new ArgumentNullException(nameof (implType));
        this.VerifyFrmApiControlType(frmApiControlType);
        lock (this.listLockObject)
        {
            Type key;
            if (this.implTypes.TryGetValue(frmApiControlType, out key))
            {
                // Registering the same pair again does nothing, while a different implementation
                // replaces the earlier one.
                if (!(key != implType))
                    return;
                this.implTypes.Remove(frmApiControlType);
                this.implTypes.Add(frmApiControlType, implType);
            }
            else
                this.implTypes.Add(frmApiControlType, implType);
        }
    }

    public void DergisterControlType(Type frmApiControlType)
    {
        if ((Type) null == frmApiControlType)
            throw new ArgumentNullException(nameof (frmApiControlType));
        this.VerifyFrmApiControlType(frmApiControlType);
        lock (this.listLockObject)
            this.implTypes.Remove(frmApiControlType);
    }

    public bool IsRegisteredControlType(Type frmApiControlType)
    {
        if ((Type) null == frmApiControlType)
            throw new ArgumentNullException(nameof (frmApiControlType));
        this.VerifyFrmApiControlType(frmApiControlType);
        lock (this.listLockObject)
            return this.implTypes.ContainsKey(frmApiControlType);
    }

    public Type GetImplControlType(Type frmApiControlType)
    {
        if ((Type) null == frmApiControlType)
            throw new ArgumentNullException(nameof (frmApiControlType));
        this.VerifyFrmApiControlType(frmApiControlType);
        lock (this.listLockObject)
        {
            Type implType;
            if (this.implTypes.TryGetValue(frmApiControlType, out implType))
                return implType;
        }
        // Null means the API type is valid but has no implementation registered.
        return (Type) null;
    }

    public object InstantiateControl(Type frmApiControlType)
    {
        if ((Type) null == frmApiControlType)
            throw new ArgumentNullException(nameof (frmApiControlType));
        this.VerifyFrmApiControlType(frmApiControlType);
        lock (this.listLockObject)
        {
            Type implType;
            // The implementation type needs a public parameterless constructor, and the instance
            // is created while the lock is held.
            if (this.implTypes.TryGetValue(frmApiControlType, out implType))
                return implType.GetConstructor(Type.EmptyTypes).Invoke((object[]) null);
        }
        return (object) null;
    }

    public ApiControl GetApiControl(Dialog dialog, Type frmApiControlType)
    {
        if (dialog == null)
            throw new ArgumentNullException(nameof (dialog));
        if ((Type) null == frmApiControlType)
            throw new ArgumentNullException(nameof (frmApiControlType));
        this.VerifyFrmApiControlType(frmApiControlType);
        string apiControlName = this.GetApiControlName(frmApiControlType);
        // Null when the type has no name attribute, when the dialog has no control of that name,
        // or when that control is not an ApiControl.
        return string.IsNullOrEmpty(apiControlName) || !dialog.Controls.Contains(apiControlName) ? (ApiControl) null : dialog.Controls.Item(apiControlName) as ApiControl;
    }

    public object GetRuntimeControl(Dialog dialog, Type frmApiControlType, bool setVisible)
    {
        ApiControl apiControl = this.GetApiControl(dialog, frmApiControlType);
        if (apiControl != null)
        {
            // Visibility is set on the found ApiControl even when its inner control is not a
            // FrmBaseControl and null is returned.
            apiControl.ControlVisible = setVisible;
            if (apiControl.Control is FrmBaseControl control)
                return (object) control.RuntimeControl;
        }
        return (object) null;
    }
}
