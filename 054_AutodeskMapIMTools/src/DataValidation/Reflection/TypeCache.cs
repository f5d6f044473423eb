using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Resources;
using Autodesk.Map.IM.Tools.Interface;
using System.Runtime.CompilerServices;
using Autodesk.Map.IM.Tools.Localization;

namespace Autodesk.Map.IM.Tools.DataValidation.Reflection
{
	/// <summary>
	/// Contains the currently available type descriptors and their previously validated properties.
	/// </summary>
	internal static class TypeCache
	{
		/// <summary>
		/// Both caches sit behind weak references, so the GC may reclaim a whole dictionary once no
		/// caller holds it. Every reader re-reads Target and rebuilds the dictionary when it finds
		/// null.
		/// </summary>
		private static readonly object typeDescriptorDictionaryLock = new object();
		private static readonly WeakReference typeDescriptorDictionaryReference = new WeakReference(null);
		private static readonly object resourceManagerDictionaryLock = new object();
		private static readonly WeakReference resourceManagerDictionaryReference = new WeakReference(null);

		/// <summary>
		/// Clears all chaches.
		/// </summary>
		internal static void Clear()
		{
			// Target is read once into a local, which keeps the dictionary alive for the rest of
			// the call.
			Dictionary<RuntimeTypeHandle, TypeDescriptor> typeDescriptorDictionary = (Dictionary<RuntimeTypeHandle, TypeDescriptor>)typeDescriptorDictionaryReference.Target;

			if (typeDescriptorDictionary != null)
			{
				typeDescriptorDictionary.Clear();
			}

			Dictionary<Assembly, ResourceManager> resourceManagerDictionary = (Dictionary<Assembly, ResourceManager>)resourceManagerDictionaryReference.Target;

			if (resourceManagerDictionary != null)
			{
				resourceManagerDictionary.Clear();
			}
		}

		/// <summary>
		/// Gets a type descriptor from a <see cref="RuntimeTypeHandle"/> and an instance of the object. If the type already has been descriped, the already defined type description will be used. If not, ie. the first time an instance of the type is validated, a new type descriptor will be created. Also used to guarantee that localizeable attributes (ie. ValidationRuleAttribute) are resolved only once per type. Classattributes are resolved only the first time. Note that only one instance is passed to this method. Ie., if the instance validated is a custom type descriptors provided object, only the custom descriptors will be used in the type description.
		/// </summary>
		/// <param name="runtimeTypeHandle"></param>
		/// <param name="targetInstance"></param>
		/// <returns></returns>
		internal static TypeDescriptor GetType(RuntimeTypeHandle runtimeTypeHandle, object targetInstance)
		{
			TypeDescriptor typeDescriptor;
			// The lookup and any Add both take the lock, so no thread reads the dictionary while
			// another writes it. The local reference pins the dictionary while it is used.
			lock (typeDescriptorDictionaryLock)
			{
				Dictionary<RuntimeTypeHandle, TypeDescriptor> typeDescriptorCache = (Dictionary<RuntimeTypeHandle, TypeDescriptor>)typeDescriptorDictionaryReference.Target;

				if (typeDescriptorCache == null || !typeDescriptorCache.TryGetValue(runtimeTypeHandle, out typeDescriptor))
				{
					if (typeDescriptorCache == null)
					{
						typeDescriptorCache = new Dictionary<RuntimeTypeHandle, TypeDescriptor>(new RuntimeTypeHandleComparer());
						typeDescriptorDictionaryReference.Target = typeDescriptorCache;
					}

					// The descriptor is built from the first instance seen. Later instances of
					// the same type reuse it, so their own custom descriptors are never read.
					typeDescriptor = new TypeDescriptor(runtimeTypeHandle, targetInstance);
					typeDescriptorCache.Add(runtimeTypeHandle, typeDescriptor);
				}
			}

			return typeDescriptor;
		}

		/// <summary>
		/// There is one resource manager per assembly, not per type. Every type in an assembly
		/// shares the manager resolved first.
		/// </summary>
		internal static ResourceManager GetDefaultResourceManager(RuntimeTypeHandle runtimeTypeHandle)
		{
			Type type = Type.GetTypeFromHandle(runtimeTypeHandle);
			Assembly typeAssembly = type.Assembly;
			ResourceManager resourceManager;
			lock (resourceManagerDictionaryLock)
			{
				Dictionary<Assembly, ResourceManager> resourceManagerCache = (Dictionary<Assembly, ResourceManager>)resourceManagerDictionaryReference.Target;

				if (resourceManagerCache == null || !resourceManagerCache.TryGetValue(typeAssembly, out resourceManager))
				{
					if (resourceManagerCache == null)
					{
						resourceManagerCache = new Dictionary<Assembly, ResourceManager>();
						resourceManagerDictionaryReference.Target = resourceManagerCache;
					}

					// Called under the lock, so each assembly is resolved at most once while
					// the dictionary lives.
					resourceManager = ResourceLocalized.GetDefaultResources(Type.GetTypeFromHandle(runtimeTypeHandle));

					resourceManagerCache.Add(typeAssembly, resourceManager);
				}
			}

			return resourceManager;
		}
	}
}
