/*
 * Maps a type's namespace-qualified name to a factory delegate built from that type's public
 * InternalFactory method, found by reflection in loaded assemblies that carry
 * AssemblySwigAttribute. The first Lookup triggers Load, which scans every assembly already in the
 * app domain and then subscribes to AssemblyLoad so that assemblies loaded later are scanned as
 * they arrive. Lookup yields an index and FactoryDelegate turns it into the delegate, so each
 * hashtable value must stay equal to a position in the delegate list.
 */
using System;
using System.Collections;
using System.Reflection;

namespace Autodesk.Pelvotor.Internal.ApiImplementation {
  public class FactoryDict {
    private static Hashtable m_dict;
    private static ArrayList m_delegates;

    public static int  Lookup (string key) {
      Load ();

      object o = m_dict[key];
      if (o != null) {
        int idx = (int) o;
        return idx;
      }

      return -1;
    }

    /// <summary>
    /// Expects an index from Lookup; passing its -1 "not found" result makes the ArrayList throw
    /// ArgumentOutOfRangeException.
    /// </summary>
    public static nwiFactoryDelegate  FactoryDelegate (int index) {
      return ((nwiFactoryDelegate) m_delegates[index]);
    }

    private static void  Load () {
      if (m_dict == null) {
        m_dict = new Hashtable ();
        m_delegates = new ArrayList ();
        
        Assembly[] asses = AppDomain.CurrentDomain.GetAssemblies();
        for (int n = 0; n < asses.Length; ++ n) {
          LoadFromAssembly (asses [n]);
        }

        AppDomain.CurrentDomain.AssemblyLoad += new AssemblyLoadEventHandler (MyAssemblyLoadEventHandler);
      }
    }

    private static void  MyAssemblyLoadEventHandler (object sender, AssemblyLoadEventArgs args) {
      Load ();
      LoadFromAssembly (args.LoadedAssembly);
    }

    private static void LoadFromAssembly(Assembly ass)
    {
        if (ass.GetCustomAttributes(typeof(AssemblySwigAttribute), false).Length == 0)
            return;

        Type[] types = ass.GetTypes();

        for (int k = 0; k < types.Length; ++k)
        {
            Type typeK = types[k];

            // We want to look for a method called 'InternalFactory'
            MethodInfo method = typeK.GetMethod("InternalFactory");

            if (method != null)
            {
                string key = typeK.Namespace + "." + typeK.Name;

                // The first type found with a given name keeps its slot, and later duplicates from
                // other assemblies are skipped.
                if (!m_dict.ContainsKey(key))
                {

                    nwiFactoryDelegate fd = (nwiFactoryDelegate)Delegate.CreateDelegate(typeof(nwiFactoryDelegate), method, false);
                    if (fd == null)
                    {
                        new ArgumentException("Delegate::CreateDelegate failed!");
                    }
                    else
                    {
                        // The index is the count before the add, so the first delegate gets 0 and
                        // the next gets 1.
                        int index = m_delegates.Count;
                        m_dict.Add(key, index);
                        m_delegates.Add(fd);
                    }

                }
            }

        }
        return;
    }
  }
}
