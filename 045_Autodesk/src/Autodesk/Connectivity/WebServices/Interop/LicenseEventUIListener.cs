/*
 * Exposes one shared listener that passes license window requests either to native code or to
 * managed subscribers. ShowWindow and MoveWindow get a native object from Module1.ws() and forward
 * the handle and arguments to Module1.wz and Module1.adz, returning their one-byte bool results.
 * Every other public method raises one of six events. Each event is backed by a private delegate
 * field, which its add and remove accessors update under a lock on the instance. Raising copies
 * the field to a local first; with no subscribers, the value-returning raisers yield zero and the
 * void ones do nothing.
 */
using System;
using System.Runtime.InteropServices;

namespace Autodesk.Connectivity.WebServices.Interop
{
	public sealed class LicenseEventUIListener
	{
		/// <summary>
		/// Created once when the type is initialized; Instance returns this same object every time.
		/// </summary>
		private static LicenseEventUIListener m_instance = new LicenseEventUIListener();

		/// <summary>
		/// Both constructors are private, so the static field holds the only instance the class
		/// itself creates.
		/// </summary>
		private LicenseEventUIListener(LicenseEventUIListener other)
		{
		}

		private LicenseEventUIListener()
		{
		}

		public static LicenseEventUIListener Instance
		{
			get
			{
				return m_instance;
			}
		}

		/// <summary>
		/// U1 marshals the bool as a single byte, both for the return value and for the show
		/// argument.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool ShowWindow(nint handle, [MarshalAs(UnmanagedType.U1)] bool show)
		{
			// The nint handle is turned into a raw void pointer before it crosses into native
			// code.
			return Module1.wz(Module1.ws(), (void*)(IntPtr)handle, show);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool MoveWindow(nint handle, int x, int y, int width, int height)
		{
			void* handle2 = (void*)handle;
			// The object from Module1.ws() is cast to the native listener pointer type that
			// Module1.adz takes; x, y, width and height pass through unchanged.
			return Module1.adz((CLM.LicenseServices.CClmLicenseEventUIListener*)Module1.ws(), handle2, x, y, width, height);
		}

		/// <summary>
		/// Returns whatever the OnRequestMainWindow subscriber supplies, or zero when none is
		/// attached.
		/// </summary>
		public nint RequestMainWindow()
		{
			return this.raise_OnRequestMainWindow();
		}

		/// <summary>
		/// With several subscribers, the delegate runs all of them but returns only the last one's
		/// nint; for example, handlers returning 5 then 9 yield 9.
		/// </summary>
		public nint CreateHTMLRenderFrame(string json)
		{
			return this.raise_OnCreateHTMLRenderFrame(json);
		}

		public void ShowModelessHtmlPopupWindow(string json)
		{
			// Reading the field into a local means an unsubscribe on another thread, between the
			// null check and the call, cannot leave a null delegate to invoke.
			ShowModelessHtmlPopupWindowHandler showModelessHtmlPopupWindowHandler = this.m_showModelessHtmlPopupWindow;
			if (showModelessHtmlPopupWindowHandler != null)
			{
				showModelessHtmlPopupWindowHandler(json);
			}
		}

		public void ShowModalHtmlPopupWindow()
		{
			Action action = this.m_showModalHtmlPopupWindow;
			if (action != null)
			{
				action();
			}
		}

		public void PostShowModalHtmlPopupWindow()
		{
			Action action = this.m_postShowModalHtmlPopupWindow;
			if (action != null)
			{
				action();
			}
		}

		/// <summary>
		/// Native callers pass a raw window pointer, which is wrapped as an IntPtr so managed
		/// subscribers receive a plain handle value.
		/// </summary>
		public unsafe void PreShowWindow(void* hwnd, [MarshalAs(UnmanagedType.U1)] bool show)
		{
			IntPtr handle = new IntPtr(hwnd);
			PreShowWindowHandler onPreShowWindow = this.m_preShowWindow;
			if (onPreShowWindow != null)
			{
				onPreShowWindow(handle, show);
			}
		}

		public event RequestMainWindowHandler OnRequestMainWindow
		{
			// Synchronized on an instance accessor locks on this, so concurrent add and remove
			// calls cannot lose each other's Delegate.Combine or Delegate.Remove result.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				this.m_requestMainWindow = (RequestMainWindowHandler)Delegate.Combine(this.m_requestMainWindow, value);
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				// Delegate.Remove drops the last matching entry and leaves the field null once no
				// handler remains; removing a handler that was never added changes nothing.
				this.m_requestMainWindow = (RequestMainWindowHandler)Delegate.Remove(this.m_requestMainWindow, value);
			}
		}

		[System.Runtime.CompilerServices.SpecialName]
		protected nint raise_OnRequestMainWindow()
		{
			RequestMainWindowHandler requestMainWindowHandler = this.m_requestMainWindow;

			if (requestMainWindowHandler != null)
				return requestMainWindowHandler();

			// The default for nint is zero, which is the result when no handler is subscribed.
			return default;
		}

		public event CreateHTMLRenderFrameHandler OnCreateHTMLRenderFrame
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				this.m_createHTMLRenderFrame = (CreateHTMLRenderFrameHandler)Delegate.Combine(this.m_createHTMLRenderFrame, value);
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				this.m_createHTMLRenderFrame = (CreateHTMLRenderFrameHandler)Delegate.Remove(this.m_createHTMLRenderFrame, value);
			}
		}

		[System.Runtime.CompilerServices.SpecialName]
		protected nint raise_OnCreateHTMLRenderFrame(String value0)
		{
			CreateHTMLRenderFrameHandler createHTMLRenderFrameHandler = this.m_createHTMLRenderFrame;

			if (createHTMLRenderFrameHandler != null)
				return createHTMLRenderFrameHandler(value0);

			return default;
		}

		public event ShowModelessHtmlPopupWindowHandler OnShowModelessHtmlPopupWindow
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				this.m_showModelessHtmlPopupWindow = (ShowModelessHtmlPopupWindowHandler)Delegate.Combine(this.m_showModelessHtmlPopupWindow, value);
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				this.m_showModelessHtmlPopupWindow = (ShowModelessHtmlPopupWindowHandler)Delegate.Remove(this.m_showModelessHtmlPopupWindow, value);
			}
		}

		[System.Runtime.CompilerServices.SpecialName]
		protected void raise_OnShowModelessHtmlPopupWindow(String value0)
		{
			ShowModelessHtmlPopupWindowHandler showModelessHtmlPopupWindowHandler = this.m_showModelessHtmlPopupWindow;

			if (showModelessHtmlPopupWindowHandler != null)
				showModelessHtmlPopupWindowHandler(value0);
		}

		public event Action OnShowModalHtmlPopupWindow
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				this.m_showModalHtmlPopupWindow = (Action)Delegate.Combine(this.m_showModalHtmlPopupWindow, value);
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				this.m_showModalHtmlPopupWindow = (Action)Delegate.Remove(this.m_showModalHtmlPopupWindow, value);
			}
		}

		[System.Runtime.CompilerServices.SpecialName]
		protected void raise_OnShowModalHtmlPopupWindow()
		{
			Action action = this.m_showModalHtmlPopupWindow;

			if (action != null)
				action();
		}

		public event Action OnPostShowModalHtmlPopupWindow
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				this.m_postShowModalHtmlPopupWindow = (Action)Delegate.Combine(this.m_postShowModalHtmlPopupWindow, value);
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				this.m_postShowModalHtmlPopupWindow = (Action)Delegate.Remove(this.m_postShowModalHtmlPopupWindow, value);
			}
		}

		[System.Runtime.CompilerServices.SpecialName]
		protected void raise_OnPostShowModalHtmlPopupWindow()
		{
			Action action = this.m_postShowModalHtmlPopupWindow;

			if (action != null)
				action();
		}

		public event PreShowWindowHandler OnPreShowWindow
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				this.m_preShowWindow = (PreShowWindowHandler)Delegate.Combine(this.m_preShowWindow, value);
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				this.m_preShowWindow = (PreShowWindowHandler)Delegate.Remove(this.m_preShowWindow, value);
			}
		}

		[System.Runtime.CompilerServices.SpecialName]
		protected void raise_OnPreShowWindow(nint value0, [MarshalAs(UnmanagedType.U1)] bool value1)
		{
			PreShowWindowHandler preShowWindowHandler = this.m_preShowWindow;

			if (preShowWindowHandler != null)
				preShowWindowHandler(value0, value1);
		}

		/// <summary>
		/// Signatures for the value-returning and argument-taking events; the two modal popup
		/// events use plain Action.
		/// </summary>
		public delegate nint RequestMainWindowHandler();
		public delegate nint CreateHTMLRenderFrameHandler(String json);
		public delegate void ShowModelessHtmlPopupWindowHandler(String json);
		/// <summary>
		/// The bool is marshalled as one byte, matching the U1 convention on the public methods.
		/// </summary>
		public delegate void PreShowWindowHandler(nint handle, [MarshalAs(UnmanagedType.U1)] bool show);

		/// <summary>
		/// Backing stores for the six events, each null until its first subscriber is added.
		/// </summary>
		private RequestMainWindowHandler m_requestMainWindow;
		private CreateHTMLRenderFrameHandler m_createHTMLRenderFrame;
		private ShowModelessHtmlPopupWindowHandler m_showModelessHtmlPopupWindow;
		private Action m_showModalHtmlPopupWindow;
		private Action m_postShowModalHtmlPopupWindow;
		private PreShowWindowHandler m_preShowWindow;
	}
}
