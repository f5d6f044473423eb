namespace Autodesk.Connectivity.WebServices.IdentificationSvc
{
	using System;
	using System.CodeDom.Compiler;
	using System.Diagnostics;
	using System.Xml.Serialization;
	using System.Web.Services;
	using System.ComponentModel;
	using Autodesk.Connectivity.WebServicesTools;
	using Microsoft.Web.Services3;
	using System.Web.Services.Protocols;

	/// <remarks/>
	[GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
	[DebuggerStepThroughAttribute()]
	[DesignerCategoryAttribute("code")]
	[WebServiceBindingAttribute(Name="IdentificationServiceSoap", Namespace="http://AutodeskDM/Filestore/Identification/1/22/2014/")]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	[BrowsableAttribute(false)]
	public abstract class _IdentificationService : WebServicesClientProtocol, IWebService, IWebServiceCurrentSecurityHeader
	{
		private event EventHandler<WebServiceInvokeEventArgs> m_preInvokeEvents;
		private event EventHandler<WebServiceInvokeEventArgs> m_postInvokeEvents;

		private bool m_allowInvokeEvents = true;

		private SecurityHeader m_securityHeader;
		private SecurityHeader m_securityHeaderInvokeValue;
		public SecurityHeader SecurityHeader
		{
			get { return null; }
			set { }
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public SecurityHeader CurrentlySetSecurityHeader
		{
			get { return null; }
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public _IdentificationService()
		{
			this.Url = "http://localhost/AutodeskDM/Services/Filestore/v19/IdentificationService.svc";
			WebServiceExtensionLoader.Instance.LoadExtensions();
		}

		public event EventHandler<WebServiceInvokeEventArgs> PreInvokeEvents
		{
			add { m_preInvokeEvents += value; }
			remove { m_preInvokeEvents -= value; }
		}

		public event EventHandler<WebServiceInvokeEventArgs> PostInvokeEvents
		{
			add { m_postInvokeEvents += value; }
			remove { m_postInvokeEvents -= value; }
		}

		/// <summary>
		/// Indicates whether PreInvokeEvents and PostInvokeEvents should fire for all 
		/// Web Services calls made through this client.
		/// </summary>
		public bool AllowInvokeEvents
		{
			get { return m_allowInvokeEvents; }
			set { m_allowInvokeEvents = value; }
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public WebServiceManager WebServiceManager { get; internal set; }

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public System.IAsyncResult BeginGetServerIdentities(System.AsyncCallback callback, object asyncState)
		{
			return this.BeginInvoke("GetServerIdentities", new object[0], callback, asyncState);
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public ServerIdentities EndGetServerIdentities(System.IAsyncResult asyncResult)
		{
			object[] results = this.EndInvoke(asyncResult);
			return ((ServerIdentities)(results[0]));
		}

		[SoapDocumentMethodAttribute("http://AutodeskDM/Filestore/Identification/1/22/2014/IdentificationService/GetServer" +
			"Identities", RequestNamespace="http://AutodeskDM/Filestore/Identification/1/22/2014/", ResponseNamespace="http://AutodeskDM/Filestore/Identification/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
		public ServerIdentities GetServerIdentities()
		{
			object[] results = this.Invoke("GetServerIdentities", new object[0]);
			return ((ServerIdentities)(results[0]));
		}

		string IWebService.Url { get { return base.Url; } set { base.Url = value; } }
		int IWebService.Timeout { get { return base.Timeout; } set { base.Timeout = value; } }
		System.Security.Cryptography.X509Certificates.X509CertificateCollection IWebService.ClientCertificates { get { return base.ClientCertificates; } }

		protected object[] Invoke(string methodName, object[] parameters)
		{
			//store away the security header
			SecurityHeader storedSecurityHeader = m_securityHeaderInvokeValue;

			if (m_securityHeader == null)
			{
				m_securityHeaderInvokeValue = null;
			}
			else
			{
				lock (m_securityHeader.LockObj)
				{
					m_securityHeaderInvokeValue = new SecurityHeader();
					m_securityHeaderInvokeValue.UserId = m_securityHeader.UserId;
					m_securityHeaderInvokeValue.Ticket = m_securityHeader.Ticket;
				} // lock
			} // else

			WebServiceInvokeEventArgs invokeEvents = new WebServiceInvokeEventArgs(Guid.NewGuid(), methodName, parameters);

			try
			{
				if (m_allowInvokeEvents && m_preInvokeEvents != null)
				{
					m_preInvokeEvents(this, invokeEvents);
				}

				if (m_allowInvokeEvents && WebServiceStaticEvents.HasPreEvents)
				{
					WebServiceStaticEvents.FirePreEvent(this, invokeEvents);
				}

				object[] returnValue = null;

				//add wrapping to get exceptions
				try
				{
					returnValue = base.Invoke(methodName, parameters);
					invokeEvents.ReturnValue = returnValue;
				}
				catch (Exception ex)
				{
					invokeEvents.Exception = ex;
				}

				if (m_allowInvokeEvents && WebServiceStaticEvents.HasPostEvents)
				{
					WebServiceStaticEvents.FirePostEvent(this, invokeEvents);
				}

				if (m_allowInvokeEvents && m_postInvokeEvents != null)
				{
					m_postInvokeEvents(this, invokeEvents);
				}
			}
			finally
			{
				m_securityHeaderInvokeValue = storedSecurityHeader;
			}

			if (invokeEvents.Exception != null)
				throw invokeEvents.Exception;

			return invokeEvents.ReturnValue;
		}

		/// <summary>
		/// Performs a Web Service operation with pre and post events.
		/// </summary>
		/// <param name="methodName">The name of the method to trigger pre and post 
		/// events for. This method should probaly be the same as
		/// the method that was invoked to given Net.Web.Services.Protocol.Invoke
		/// event handlers a chance to update the environment.
		/// </param>
		/// <param name="parameters">The parameters to apply to the Net.Web.Services.Protocol.</param>
		/// <param name="events">The command events collection used to fire pre and post events.</param>
		/// <param name="args">The command event args to send to pre and post events.</param>
		/// <returns></returns>
		internal object[] Execute(string methodName, object[] parameters, IWebServiceCommandEventsCollection events, WebServiceCommandEventArgs args)
		{
			//Fire here so extensions can have the last chance to block the call.
			events.FireGetRestrictions(this, args);

			//Prevent the web service call from happening
			//if any extension restrictions are returned.
			if (args.Restrictions.Count > 0)
			{
				throw new Autodesk.Connectivity.Extensibility.Framework.ExtensionException(Autodesk.Connectivity.Extensibility.Framework.ErrorCodes.RESTRICTION_ERROR,
					string.Format("{0} : {1} : {2}", args.Restrictions[0].Source, args.Restrictions[0].ObjectName, args.Restrictions[0].Message),
					args.Restrictions);
			}

			//Will return results
			object[] returnValues = null; ;

			events.FirePre(this, args);

			Exception ex = null;

			try
			{
				returnValues = Invoke(methodName, parameters);

				//Event handlers have a chance to change return values (e.g. Paging)
				args.SetReturnValue(returnValues, methodName);

				args.Status = EventStatus.SUCCESS;
			}
			catch (Exception invokeException)
			{
				ex = invokeException;
				args.Status = EventStatus.FAIL;
			}

			try
			{
				events.FirePost(this, args);
			}
			catch
			{
				// swallow post event exceptions for compat
			}

			if (ex != null)
				throw ex;

			return returnValues;
		}
	}
}
