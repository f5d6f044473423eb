/*
 * Holds one static flag shared by all callers; it starts false until set.
 */
using System.CodeDom.Compiler;
using System.Web.Services;
using System.Xml.Serialization;

namespace Autodesk.Connectivity.WebServices
{
    public static class WebServiceFlags
    {
        public static bool DarkSkyEnabled { get; set; }       
    }
}
