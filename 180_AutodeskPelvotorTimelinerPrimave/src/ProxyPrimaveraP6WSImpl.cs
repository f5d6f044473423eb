/*
 * Exposes the Primavera P6 web-service provider to the TimeLiner host as a COM object. The host
 * calls InitPlugin, which hands the container on to the shared provider. OpenProject then asks
 * that provider for a new project, selects it by the identifier string and wraps it in a COM
 * project proxy. The remaining members return fixed values that describe the plugin to the host.
 */
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Timeliner.Api;
using PelvotorTimeLiner;
using Primavera.Ws.P6.Activity;
using System.Runtime.InteropServices;
using System;

namespace Autodesk.Pelvotor.Timeliner.PrimaveraP6
{
    [ProgId("NWTLP6WebServices_NW8.TimelinerImpl")]
    [Guid("3030B9D9-58D9-4d65-BCDD-B4F27E088B0D")]
    [ComVisible(true)]
    public class ProxyPrimaveraP6WSImpl : InwTimeLinerImpl
    {
        //variables used to pass parent information around a non-managed code
        InwTimeLinerContainer m_tlContainer;
        InwTimeLinerContainer2 m_tlContainer2;
        InwTimeLinerContainer3 m_tlContainer3;

        public object get_TimeStamp(string input)
        {
            return null;
        }

        /// <summary>
        /// Delegates to the shared provider, whose ProviderAvailable returns true.
        /// </summary>
        public bool IsValid ()
        {
            BaseProjectProvider provider = ProjectProviderPrimaveraP6.Provider;
            return provider.ProviderAvailable;
        }

        /// <summary>
        /// The container is also passed to the provider's Initialise, which is where the host
        /// window handle is captured.
        /// </summary>
        public void InitPlugin(InwTimeLinerContainer container)
        {
            //Remember our container for later access to important stuff and then
            //move onto the site setup
            m_tlContainer = container;
            m_tlContainer2 = container as InwTimeLinerContainer2;
            m_tlContainer3 = container as InwTimeLinerContainer3;

            BaseProjectProvider provider = ProjectProviderPrimaveraP6.Provider;
            ((provider as ProjectProviderPrimaveraP6)).Initialise(container);
        }

        /// <summary>
        /// When SelectProject fails, this returns null and leaves resolvedIdentifier unchanged; on
        /// success, resolvedIdentifier is replaced by the project's IndentificationString.
        /// </summary>
        public InwTimeLinerProject OpenProject(string identifier, ref string resolvedIdentifier)
        {
             InwTimeLinerProject theProject = null;

             BaseProjectProvider provider = ProjectProviderPrimaveraP6.Provider;
             BaseProject project = provider.CreateProject();
            if (project.SelectProject(identifier))
            {
                theProject = new ProxyPrimaveraP6WSProject(project);
                resolvedIdentifier = project.IndentificationString;
            }

            return theProject;
        }

        public string DisplayName
        {
            get
            {
                return "Primavera P6 (Web Services)";
            }
        }

        public string InternalName
        { 
            get
            {
                return "Autodesk.Navisworks.Timeliner.PrimaverP6";
            }
        }

        public string IdentifierFilter
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Identifiers are free text typed by the user, and IdentifierFilter returns an empty
        /// filter.
        /// </summary>
        public nwETLIdentifierType IdentifierType
        {
            get
            {
                return nwETLIdentifierType.nwETLUserTextEntry;
            }
        }

        public double InternalVersion
        {
            get
            {
                return 1;
            }
        }
    }
}
