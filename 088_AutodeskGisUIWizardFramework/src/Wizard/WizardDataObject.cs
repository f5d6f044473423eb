/*
 * Base for wizard data objects that raise PropertyChanged asynchronously on the dispatcher of the
 * thread that created the object. Derived classes may therefore call OnPropertyChanged from a
 * background thread, and listeners still run on that dispatcher's thread at DataBind priority.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;

namespace Autodesk.Gis.UI.WizardFramework.Wizard
{
    public class WizardDataObject : DependencyObject, INotifyPropertyChanged
	{
		public WizardDataObject()
		{
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string propertyName)
		{
            if (PropertyChanged != null)
            {
                // Reflection checks the name against the public properties of the runtime type. An
                // unknown name is replaced with null, which listeners treat as every property
                // having changed; for example, OnPropertyChanged("Missing") delivers a null name.
                if (propertyName != null)
                {
                    var property = GetType().GetProperty(propertyName);
                    if (null == property)
                    {
                        propertyName = null;
                    }
                }
                var action = new GenericDelegate<string>(name =>
                                                                {
                                                                    // Checked again because every subscriber may have
                                                                    // detached between queuing and dispatch.
                                                                    if (PropertyChanged != null)
                                                                    {
                                                                        try
                                                                        {
                                                                            PropertyChanged(this, new PropertyChangedEventArgs(name));
                                                                        }
                                                                        catch (Exception e)
                                                                        {
                                                                            throw e;
                                                                        }
                                                                    }
                                                                });
                Dispatcher.BeginInvoke(DispatcherPriority.DataBind, action, propertyName);
            }
		}
	}
}
