/*
 * Internal lookup of information service configuration by host name, with a check for whether one
 * is cached for that host.
 */
using System;

using Autodesk.DataManagement.Client.Framework.Vault.Internal;

namespace Autodesk.DataManagement.Client.Framework.Vault.Services
{
	internal interface IInformationServiceManager
	{
		InformationServiceConfiguration GetInformationServiceConfiguration( string hostName );
		Boolean HasCachedInformationService( string hostName );
	}
}
