/*
 * Keeps a process-wide, reference-counted switch for starting and stopping the underlying API.
 * Initialize and Terminate share the static counter: only the first Initialize can start the API,
 * and only the Terminate that brings the count back to zero can stop it. The API is stopped only
 * if this class started it. RequestedRuntimeLanguage and ApplicationType are read into the
 * start-up config, so they can only be changed before initialisation. The rendering, load and
 * selection properties check for initialisation and then pass straight through to the native
 * managers.
 */
using System.Drawing;
using System.Runtime.CompilerServices;
using Autodesk.Pelvotor.Api.ApplicationParts;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Controls;

[ToolboxBitmap(typeof(ApplicationControl), "Autodesk.Navisworks.Api.Controls.ApplicationControl.bmp")]
public sealed class ApplicationControl
{
	/// <summary>
	/// True only when InitializeImpl started the API itself. An API already started by another host
	/// is never stopped by TerminateImpl.
	/// </summary>
	private static bool m_did_app_impl_init;

	/// <summary>
	/// Number of Initialize calls not yet matched by Terminate. Any nonzero value counts as
	/// initialised.
	/// </summary>
	private static int m_initialised;

	private static string m_requested_runtime;

	private static string m_requested_language;

	private static ApplicationType m_application_type = ApplicationType.MultipleDocument;

	public static bool IsInitialized => m_initialised != 0;

	public static bool PreferHardwareAcceleration
	{
		get
		{
			ApplicationImpl.CheckInitialised();
			return LcOwRendererManager.GetPreferHardwareAcceleration();
		}
		set
		{
			ApplicationImpl.CheckInitialised();
			LcOwRendererManager.SetPreferHardwareAcceleration(value);
		}
	}

	public static bool IsHardwareAccelerationActive
	{
		get
		{
			ApplicationImpl.CheckInitialised();
			return LcOwRendererManager.IsHardwareAccelerationActive();
		}
	}

	public static bool IsHardwareAccelerationAvailable
	{
		get
		{
			ApplicationImpl.CheckInitialised();
			return LcOwRendererManager.IsHardwareAccelerationAvailable();
		}
	}

	public static bool CloseFileAfterLoad
	{
		get
		{
			ApplicationImpl.CheckInitialised();
			return LcOpPerformanceProps.GetCloseFileAfterLoad();
		}
		set
		{
			ApplicationImpl.CheckInitialised();
			LcOpPerformanceProps.SetCloseFileAfterLoad(value);
		}
	}

	public static SelectionBehavior SelectionBehavior
	{
		get
		{
			ApplicationImpl.CheckInitialised();
			return LcOpSelectProps.GetPickResolution();
		}
		set
		{
			ApplicationImpl.CheckInitialised();
			LcOpSelectProps.SetPickResolution(value);
		}
	}

	public static string RequestedRuntimeLanguage
	{
		get
		{
			// A null field is replaced with an empty string here, so callers and InitializeImpl
			// never receive null.
			if (m_requested_language == null)
			{
				m_requested_language = "";
			}
			return m_requested_language;
		}
		set
		{
			ApplicationImpl.CheckUninitialised();
			if (value == null)
			{
				m_requested_language = "";
			}
			else
			{
				// Stored trimmed, so " abc " is kept as "abc".
				m_requested_language = value.Trim();
			}
		}
	}

	public static ApplicationType ApplicationType
	{
		get
		{
			return m_application_type;
		}
		set
		{
			ApplicationImpl.CheckUninitialised();
			m_application_type = value;
		}
	}

	private ApplicationControl()
	{
	}

	public static void Initialize()
	{
		InitializeImpl();
	}

	public static void Terminate()
	{
		TerminateImpl();
	}

	public static void SetApplicationGui(IApplicationGui gui)
	{
		ApplicationImpl.SetGui(gui);
	}

	private static void InitializeImpl()
	{
		// For the sequence Initialize, Initialize, Terminate, Terminate the count goes 1, 2, 1, 0.
		// Only the step to 1 can start the API.
		m_initialised++;
		if (1 == m_initialised && !ApplicationImpl.IsApiInitialised())
		{
			m_did_app_impl_init = true;
			ApplicationConfig applicationConfig = new ApplicationConfig();
			applicationConfig.is_dotnet_control = true;
			applicationConfig.silent_security = true;
			applicationConfig.primary_lang = RequestedRuntimeLanguage;
			// Plugins are loaded dynamically only for SingleDocument. MultipleDocument passes
			// false.
			applicationConfig.dynamic_load_plugins = ((m_application_type == ApplicationType.SingleDocument) ? true : false);
			ApplicationImpl.InitialiseApi(applicationConfig);
		}
	}

	private static void TerminateImpl()
	{
		m_initialised--;
		// The count must reach zero and this class must own the start-up; the flag is then cleared
		// so a later Initialize can start the API again.
		if (m_initialised == 0 && m_did_app_impl_init)
		{
			ApplicationImpl.TerminateApi();
			m_did_app_impl_init = false;
		}
	}
}
