// Namespaces of the add-in framework that the command files import but take nothing from.
namespace Autodesk.DataManagement.Addin.Framework.Core { }
namespace Autodesk.DataManagement.Addin.Framework.Enumeration { }
namespace Autodesk.DataManagement.Addin.Framework.Tracer { }
namespace Autodesk.DataManagement.Addin.Vault.Cache { }
namespace Autodesk.DataManagement.Addin.Vault.Context { }
namespace Autodesk.DataManagement.Addin.Vault.Factory { }
namespace Autodesk.DataManagement.Addin.Vault.Interface { }
namespace Autodesk.DataManagement.Addin.Vault.Widget { }
