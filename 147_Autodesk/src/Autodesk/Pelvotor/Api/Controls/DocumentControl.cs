/*
 * Wraps one API document in a component that creates it lazily on first access to Document and
 * destroys it on explicit disposal. In design mode the component creates nothing and destroys
 * nothing, and Document returns null.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.Versioning;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Controls;

[ToolboxBitmap(typeof(DocumentControl), "Autodesk.Navisworks.Api.Controls.DocumentControl.bmp")]
public class DocumentControl : MarshalByValueComponent
{
	/// <summary>
	/// Set on the first read of Document and cleared again when DisposeImpl destroys it.
	/// </summary>
	private Document m_api_document;

	[Browsable(false)]
	public Document Document
	{
		get
		{
			if (base.DesignMode)
			{
				return null;
			}
			return DocumentGetImpl();
		}
	}

	public DocumentControl(IContainer container)
	{
		// The flag stays false if container.Add throws, so the finally block disposes the partly
		// built component before the exception propagates.
		bool flag = false;
		try
		{
			container.Add(this);
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				Dispose(disposing: true);
			}
		}
	}

	public DocumentControl()
	{
	}

	[HandleProcessCorruptedStateExceptions]
	protected override void Dispose(bool disposing)
	{
		// Only an explicit dispose destroys the API document. The finaliser path (disposing false)
		// just calls the base.
		if (disposing)
		{
			try
			{
				DisposeNotDesignMode();
			}
			finally
			{
				// Runs in finally, so base disposal still happens if destroying the document
				// throws.
				base.Dispose(disposing: true);
			}
		}
		else
		{
			base.Dispose(disposing: false);
		}
	}

	private void DisposeNotDesignMode()
	{
		if (!base.DesignMode)
		{
			DisposeImpl();
		}
	}

	public void SetAsMainDocument()
	{
		if (!base.DesignMode)
		{
			SetAsMainDocumentImpl();
		}
	}

	private void DisposeImpl()
	{
		Document document = m_api_document;
		if (document != null)
		{
			ApplicationImpl.DestroyDocument(document);
			m_api_document = null;
		}
	}

	private void SetAsMainDocumentImpl()
	{
		ApplicationImpl.CheckInitialised();
		// Reading Document creates the document if this control has none yet, so this call can
		// both create the document and make it main.
		ApplicationImpl.SetMainDocument(Document);
		GC.KeepAlive(this);
	}

	private Document DocumentGetImpl()
	{
		if (m_api_document == null)
		{
			ApplicationImpl.CheckInitialised();
			// Checked only when this control has no document yet. In SingleDocument mode, if one
			// document already exists (Count is 1), this throws instead of creating another.
			if (ApplicationControl.ApplicationType == ApplicationType.SingleDocument && Application.Documents.Count != 0)
			{
				throw new InvalidOperationException("Can't create multiple Documents when ApplicationControl.ApplicationType is SingleDocument");
			}
			m_api_document = ApplicationImpl.CreateDocument();
		}
		GC.KeepAlive(this);
		return m_api_document;
	}
}
