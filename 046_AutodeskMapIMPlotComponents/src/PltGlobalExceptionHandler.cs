using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Map.IM.Plot.Api;
using Autodesk.Map.IM.Plot.Data;
using Autodesk.Map.IM.ImportExport.Exceptions;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Plot.Components {
	using Exception = System.Exception;

	/// <summary>
	/// Shared handler for exceptions that are thrown by Autodesk method calls.
	/// </summary>
	/// <remarks>
	/// This is an all-in-one handler capable of handling all exceptions allowed
	/// to propagate by other Autodesk methods. You may use it as follows:
	/// <example>
	/// <code>
	/// try {
	/// 	// do something
	/// }
	/// catch (System.Exception e) {
	/// 	// Handle every exception that goes beyond the scope
	/// 	PltGlobalExceptionHandler.HandleException(e);
	/// }
	/// </code>
	/// </example>
	/// <strong>Note</strong> that this class does not need to be instantiated. Direct access to
	/// this class is not encouraged. You should in turn use <see cref="PltGlobalExceptionHandler.HandleException"/> to
	/// handle the possible exception.
	/// </remarks>
	public class PltGlobalExceptionHandler : ExceptionHandlerBase {
		#region Constructors

		/// <summary>
		/// Initializes the internal data structures.
		/// </summary>
		/// <param name="ownerWindow">
		/// A IWin32Window implementing object that shows messages and dialogs (unobtrusively) as children of this window.
		/// </param>
		/// <param name="showCer">Indicates whether the <strong>CER</strong> button should be shown or not.</param>
		/// <param name="newInstances">
		/// Indicates whether the <i>new instances</i> of the individual underlying 
		/// <i>internal exception handlers</i> should be bound or the <i>shared instances</i>.
		/// 
		/// <para>
		/// To avoid unexpected behavior, do not give up the <i>shared instances</i> (e. g. when
		/// it is possible that the underlying handlers could throw non thread-safe exception
		/// at a time).
		/// </para>
		/// 
		/// <para>
		/// If you are not sure, always ask for a <code>true</code>.
		/// </para>
		/// </param>
		public PltGlobalExceptionHandler(
		IWin32Window ownerWindow, 
		bool showCer, 
		bool newInstances)
		: base(ownerWindow, showCer) {
			// The handlers are chained in a fixed order: plot data, then plot API, then the
			// industry model data handler. Reordering the calls changes which handler sees an
			// exception first.
			Autodesk.Map.IM.ImportExport.Exceptions.IExceptionHandler internalPlotDataHandler = PlotDataExceptionHandler.GetHandler(newInstances);
			AddToHandlerChain(internalPlotDataHandler);

			Autodesk.Map.IM.ImportExport.Exceptions.IExceptionHandler internalPlotApiHandler = PlotApiExceptionHandler.GetHandler(newInstances);
			AddToHandlerChain(internalPlotApiHandler);

			Autodesk.Map.IM.ImportExport.Exceptions.IExceptionHandler internalDataHandler = Data.IndustryModelDataExceptionHandler.GetHandler(newInstances);
			AddToHandlerChain(internalDataHandler);
		}

		/// <summary>
		/// Initializes the internal data structures.
		/// </summary>
		/// <param name="showCer">Indicates whether the <strong>CER</strong> button should be shown or not.</param>
		/// <param name="newInstances">
		/// Indicates whether the <i>new instances</i> of the individual underlying 
		/// <i>internal exception handlers</i> should be bound or the <i>shared instances</i>.
		/// 
		/// <para>
		/// To avoid unexpected behavior, do not give up the <i>shared instances</i> (e. g. when
		/// it is possible that the underlying handlers could throw non thread-safe exception
		/// at a time).
		/// </para>
		/// 
		/// <para>
		/// If you are not sure, always ask for a <code>true</code>.
		/// </para>
		/// </param>
		public PltGlobalExceptionHandler(
			bool showCer,
			bool newInstances)
			: this(
				new AutoCadWindowWrapper(global::Autodesk.AutoCAD.ApplicationServices.Core.Application.MainWindow.Handle),
			showCer,
			newInstances) { }

		/// <summary>
		/// Creates the handler over the host's main window, sharing the handler instances.
		/// </summary>
		/// <param name="showCer">Whether the error report is offered.</param>
		public PltGlobalExceptionHandler(bool showCer)
			: this(showCer, false) { }
		#endregion

		#region Utilities

		/// <summary>
		/// Handles the passed <i>system exception</i> with <i>default behavior</i> and <i>common shared resources</i>
		/// across calls to this method.
		/// </summary>
		/// <param name="systemException">The exception that should be handled.</param>
		/// <remarks>
		/// Behaves exactly within this class as if the following code would be called:
		/// <example>
		/// <code>
		/// PltGlobalExceptionHandler handler = new PltGlobalExceptionHandler(true, false);
		/// handler.Handle(exception);
		/// </code>
		/// </example>
		/// </remarks>
		public static void HandleException([NotNull] Exception systemException) {
			if(systemException == null) {
				throw new ArgumentNullException("systemException");
			}

			// Each call builds a new handler with shared internal instances and the CER button
			// shown, owned by the AutoCAD main window. No handler state carries over from one call
			// to the next.
			new PltGlobalExceptionHandler(true, false).Handle(systemException);
		}

		/// <summary>
		/// Handles the passed <i>system exception</i> with <i>default behavior</i>, <i>new shared resources</i> excluding
		/// <see cref="System.Windows.Forms.IWin32Window"/>, and <i>direct output</i> disabled.
		/// </summary>
		/// <param name="systemException"> The exception that should be handled. </param>
		/// <returns>
		/// A collection of <i>full qualified messages</i> without stack traces
		/// that are supposed to be forwarded to the user in his language. Typically error
		/// messages, some exception messages and / or simple warnings.
		/// 
		/// <para>
		/// These messages are intended to be used forwarded to off-GUI components.
		/// </para>
		/// </returns>
		[NotNull]
		public static ICollection<string> HandleExceptionSilent([NotNull] Exception systemException) {
			if(systemException == null) {
				throw new ArgumentNullException("systemException");
			}

			// This uses new internal instances, so errors collected here are not mixed with those
			// of other handlers. It still needs the AutoCAD main window handle, because the owner
			// window is always wrapped.
			var handler = new PltGlobalExceptionHandler(true, true);
			// Direct output is switched off, so nothing is shown to the user. The collected
			// messages come back through Errors instead.
			handler.DirectOutput = false;
			handler.Handle(systemException);
			return handler.Errors;
		}
		#endregion
	}
}
