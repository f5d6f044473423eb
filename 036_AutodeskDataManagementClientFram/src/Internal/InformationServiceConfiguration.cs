using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.Connectivity.WebServicesTools;
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Vault.Services;

namespace Autodesk.DataManagement.Client.Framework.Vault.Internal
{
	/// <summary>
	/// This class manages cached InformationService configurations.
	/// NOTE: If you create an instance of the class it will NOT be a cached configuration.
	/// There is no way to force a cache of the newly created instances.
	/// </summary>
	internal class InformationServiceConfiguration
	{
		private ServerIdentities m_serverIdent;
		private Product[] m_supportedProducts;
		private Facility[] m_supportedFacilities;
		private Product[] m_systemProducts;
		private Facility[] m_systemFacilities;
		private AnonymousCredentials cred;
		private WebServiceManager mgr;

		/// <summary>
		/// Returns a cached Information Service configuration if it exists.
		/// </summary>
		/// <param name="hostName">Name of the host computer (IP Address or local name)</param>
		/// <returns>InformationServiceConfiguration</returns>
		public static InformationServiceConfiguration GetCachedConfiguration(string hostName)
		{
			return Runtime.Instance.Services.Get<IInformationServiceManager>().GetInformationServiceConfiguration(hostName);
		}

		public static bool HasCachedConfiguration(string hostName)
		{
			return Runtime.Instance.Services.Get<IInformationServiceManager>().HasCachedInformationService(hostName);
		}

		/// <summary>
		/// Create the InformationServiceConfiguration for the given server.
		/// </summary>
		/// <param name="hostName">Name of the host computer (IP Address or local name)</param>
		public InformationServiceConfiguration(string hostName, bool ignoreIdentities = false)
		{
			// With ignoreIdentities the host is used as both data and file server, which skips the
			// server call made by GetServerIdentities.
			if (ignoreIdentities)
			{
				m_serverIdent = new ServerIdentities();
				m_serverIdent.DataServer = hostName;
				m_serverIdent.FileServer = hostName;
			}
			else
			{
				m_serverIdent = WebServiceManager.GetServerIdentities(hostName);
			}
			// The credentials are anonymous, so this connection can only reach the information
			// service calls that need no login.
			cred = new AnonymousCredentials(m_serverIdent);
			mgr = new WebServiceManager(cred, WebServiceManager.Internal.GetInformationServiceTimeout(hostName));
		}

		internal ServerIdentities ServerIdentities { get { return m_serverIdent; } }
		internal WebServiceManager AnonymousConnection { get { return mgr; } }

		#region Connectivity.Explorer.Combined.Internal.InformationServiceConfiguration Members

		private string m_serverName = String.Empty;

		/// <summary>
		/// Returns the list of products that are supported by connected server
		/// </summary>
		public Product[] SupportedProducts
		{
			get
			{
				// Each list is fetched from the server on first read and kept for the life of this
				// instance. A null reply is stored as an empty array so the server is not asked
				// again and callers never see null.
				if (m_supportedProducts == null)
				{
					m_supportedProducts = mgr.InformationService.GetSupportedProducts();
					if (m_supportedProducts == null) m_supportedProducts = new Product[0];
				}
				return m_supportedProducts;
			}
		}

		/// <summary>
		/// Returns the list of Facilities that are supported by the connected server
		/// </summary>
		public Facility[] SupportedFacilities
		{
			get
			{
				if (m_supportedFacilities == null)
				{
					m_supportedFacilities = mgr.InformationService.GetSupportedFacilities();
					if (m_supportedFacilities == null) m_supportedFacilities = new Facility[0];
				}
				return m_supportedFacilities;
			}
		}

		/// <summary>
		/// Returns the list of products that are preinstalled on the server but may or may not be supported/licensed
		/// </summary>
		public Product[] SystemProducts
		{
			get
			{
				if (m_systemProducts == null)
				{
					m_systemProducts = mgr.InformationService.GetSystemProducts();
					if (m_systemProducts == null) m_systemProducts = new Product[0];
				}
				return m_systemProducts;
			}
		}

		/// <summary>
		/// Returns the list of Facilities that are preinstalled on the server but may or may not be supported/licensed
		/// </summary>
		public Facility[] SystemFacilities
		{
			get
			{
				if (m_systemFacilities == null)
				{
					m_systemFacilities = mgr.InformationService.GetSystemFacilities();
					if (m_systemFacilities == null) m_systemFacilities = new Facility[0];
				}
				return m_systemFacilities;
			}
		}

		/// <summary>
		/// Determines if a particular product is supported
		/// </summary>
		/// <param name="productName">Name of product</param>
		/// <returns>Whether or not the product is supported</returns>
		public bool IsProductSupported(string productName)
		{
			foreach (Product product in SupportedProducts)
			{
				// Product names are matched case-insensitively, so "vault" and "VAULT" both match.
				if (string.Compare(product.ProductName, productName, true) == 0)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Determines if a particular Facility is supported
		/// </summary>
		/// <param name="facilityName">Name of a Facility</param>
		/// <returns>Whether or not the Facility is supported</returns>
		public bool IsFacilitySupported(string facilityName)
		{ 
			// An empty facility list makes every name report as unsupported.
			foreach (Facility facility in SupportedFacilities)
			{
				if (string.Compare(facility.Name, facilityName, true) == 0)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Check connected server's list of installed/supported products against a vault connection requirements
		/// </summary>
		/// <param name="productConfig">Product requirements to compare to</param>
		/// <param name="errorMessage">Will contain a descriptive message if the server configuration is not compatible</param>
		/// <returns>Whether or not the product configuration is acceptable for the connected server</returns>
		public bool CheckProductCompatibility(VaultProductRequirements productConfig, out string errorMessage)
		{
			errorMessage = string.Empty;
			// A null requirements object means nothing is required or rejected, so the server
			// counts as compatible with an empty message.
			if (productConfig == null)
			{
				// Src server does not require any products
				return true;
			}

			bool isCompatible = true; // assume that it is compatible

			try
			{
				// Keys are compared case-sensitively here, unlike IsProductSupported, and a
				// repeated name keeps the last product.
				Dictionary<string, Product> supportedList = new Dictionary<string, Product>();
				foreach (Product product in SupportedProducts)
				{
					supportedList[product.ProductName] = product;
				}

				List<VaultProduct> requires = new List<VaultProduct>();
				List<VaultProduct> rejects = new List<VaultProduct>();
				// Only the Vault and Professional entries are checked. A requirement that is
				// neither Requires nor Rejects is ignored.
				foreach (VaultProduct product in new VaultProduct[] { productConfig.Vault, productConfig.Professional })
				{
					if (product.Requirement == VaultProduct.Requirements.Requires)
					{
						requires.Add(product);
					}
					else if (product.Requirement == VaultProduct.Requirements.Rejects)
					{
						rejects.Add(product);
					}
				}

				List<VaultProduct> missing = new List<VaultProduct>();
				foreach (VaultProduct product in requires)
				{
					// Requirements are matched by product ID against the server's product names.
					if (!supportedList.ContainsKey(product.ID))
					{
						missing.Add(product);
					}
				}
				if (missing.Count > 0)
				{
					// The message lists every missing product, one per indented line. For example,
					// two missing products give the header followed by two lines starting "\r\n
					// ".
					errorMessage = string.Format(Resource.IncompatibleServerMissingRequiredApps, Framework.Library.ApplicationName, Framework.Library.ApplicationVersion, m_serverIdent.DataServer);
					foreach (VaultProduct product in missing)
					{
						errorMessage += "\r\n   " + product.Name;
					}
					isCompatible = false;
				}

				// Rejected products are checked only when nothing required is missing, so the
				// message reports one kind of problem, never both.
				if (isCompatible)
				{
					List<Product> offenders = new List<Product>();
					foreach (VaultProduct product in rejects)
					{
						if (supportedList.ContainsKey(product.ID))
						{
							offenders.Add(supportedList[product.ID]);
						}
					}
					if (offenders.Count > 0)
					{
						errorMessage = string.Format(Resource.IncompatibleServerWithIncompatibleApps, Framework.Library.ApplicationName, Framework.Library.ApplicationVersion, m_serverIdent.DataServer);
						foreach (Product product in offenders)
						{
							// Offenders are reported with the server's display name and version
							// rather than the requirement's name.
							errorMessage += "\r\n   " + string.Format(Resource.ProductNameAndVersion, product.DisplayName, product.ProductVersion);
						}
						isCompatible = false;
					}
				}
			}
			catch (Exception ex)
			{
				// Any failure, including a server call made while reading SupportedProducts,
				// becomes an incompatible result with the exception text as the message instead of
				// propagating.
				errorMessage = Framework.Library.ExceptionParser.GetMessage(ex);
				isCompatible = false;
			}

			return isCompatible;
		}
		#endregion
	}
}
