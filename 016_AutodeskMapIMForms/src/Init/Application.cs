/*
 * Starts the client's main dialog or its administrator form on a Windows Forms message loop,
 * refusing either one while a main dialog is still held. It also sets the thread's UI culture and
 * the default WPF element language.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Markup;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.My.Resources;
using Autodesk.Map.IM.Util;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms.Init
{
	public class Application
	{
		/// <summary>
		/// Only ShowDialog sets this and only Close clears it; while it is non-null both Show
		/// methods just show a message.
		/// </summary>
		private MainDialog mMainForm;

		private AdministratorForm mAdminForm;

		public Application()
		{
		}

		/// <summary>
		/// Marked as an error, so any call to it fails to compile.
		/// </summary>
		[Obsolete("Use the new function with the CultureInfo parameter (Autodesk.Map.IM.Config.InstallationInfo) instead.", true)]
		public void SetCultureInfo()
		{
			SetCultureInfo(InstallationInfo.ClientCultureInfo);
		}

		public void SetCultureInfo(CultureInfo ci)
		{
			if ((object)ci == null)
			{
				throw new ArgumentNullException("ci");
			}
			try
			{
				Thread.CurrentThread.CurrentUICulture = ci;
				// The WPF language comes from CurrentCulture, not from ci; any exception is caught
				// and dropped, and a UI culture already set stays.
				FrameworkElement.LanguageProperty.OverrideMetadata(typeof(FrameworkElement), new FrameworkPropertyMetadata((object)XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag)));
			}
			catch (System.Exception ex)
			{
				ProjectData.SetProjectError(ex);
				ProjectData.ClearProjectError();
			}
		}

		public void ShowAdmin()
		{
			if (mMainForm != null)
			{
				Microsoft.VisualBasic.Interaction.MsgBox((object)Resources.ApplicationIsAlreadyRunning, MsgBoxStyle.ApplicationModal);
			}
			else
			{
				CommandLine commandLine = new CommandLine();
				// Prefixes the admin flags to the process's own command line before the form is
				// created.
				Server.SetCommandLine("Admin=True;MapName=Empty;" + commandLine.GetCommandLine());
				mAdminForm = new AdministratorForm();
				// Blocks until the administrator form closes.
				System.Windows.Forms.Application.Run((Form)mAdminForm);
			}
		}

		public void ShowDialog()
		{
			if (mMainForm != null)
			{
				Microsoft.VisualBasic.Interaction.MsgBox((object)Resources.ApplicationIsAlreadyRunning, MsgBoxStyle.ApplicationModal);
			}
			else
			{
				mMainForm = new MainDialog();
				System.Windows.Forms.Application.Run((Form)mMainForm);
			}
		}

		public void Close()
		{
			if (mMainForm != null)
			{
				mMainForm.Close();
				// Cleared so ShowDialog or ShowAdmin can start again.
				mMainForm = null;
			}
		}
	}
}
