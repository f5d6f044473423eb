/*
 * Exercises ServiceRegistry with small service classes defined here. It covers the global
 * registry, private registries that see its services, lookup by interface, by type name and by
 * exact class, compatibility checks, disposal ownership, re-registration and the active registry
 * found through an IRegistryService. Tests that touch GlobalServices deregister in finally blocks,
 * because the global registry is shared by all tests and outlives each one.
 */
using System;
using Xunit;

namespace Autodesk.Map.IM.Services.Tests
{
    /// <summary>
    /// Interface the tests look services up by.
    /// </summary>
    public interface IEditorService : IService { }

    public class EditorService : IEditorService
    {
        /// <summary>
        /// Counts Dispose calls so tests can tell whether the registry disposed the service.
        /// </summary>
        public int Disposed;
        /// <summary>
        /// IsCompatible answers true only for this exact instance, compared by reference.
        /// </summary>
        public IService CompatibleWith;
        public void RegisterRequiredServices() { }
        public bool IsCompatible(IService service) => ReferenceEquals(service, CompatibleWith);
        public void Dispose() => Disposed++;
    }

    /// <summary>
    /// Subclass that lets two distinct classes match IEditorService at once.
    /// </summary>
    public class OtherEditorService : EditorService { }

    /// <summary>
    /// Registry service whose Active property names the registry that TryGetActive should return.
    /// </summary>
    public class RegistryService : IRegistryService
    {
        public ServiceRegistry Active { get; set; }
        public void RegisterRequiredServices() { }
        public bool IsCompatible(IService service) => false;
        public void Dispose() { }
    }

    public class ServiceRegistryTests
    {
        [Fact]
        public void ServiceRegisteredGloballyIsFoundThroughAPrivateRegistryAndLeavesOnDeregistration()
        {
            var editor = new EditorService();
            var local = new ServiceRegistry();
            Assert.Equal(ServiceRegistry.RegisterStatus.RegisteredSuccessfully, ServiceRegistry.GlobalServices.RegisterService(editor));
            try
            {
                // A second registration of the same instance reports WasAlreadyRegistered.
                Assert.Equal(ServiceRegistry.RegisterStatus.WasAlreadyRegistered, ServiceRegistry.GlobalServices.RegisterService(editor));
                Assert.Same(editor, ServiceRegistry.GlobalServices.GetService(typeof(IEditorService)));
                // The private registry holds nothing of its own, yet finds the global entry.
                Assert.Same(editor, local.GetService<IEditorService>());
                // Lookup by the class's full name string returns the one service.
                Assert.Equal(new IService[] { editor }, local.GetServices(typeof(EditorService).ToString()));
            }
            finally
            {
                // Deregistering in finally keeps the global registry empty for other tests even
                // when an assertion fails.
                Assert.Equal(ServiceRegistry.RegisterStatus.DeregisteredSuccessfully, ServiceRegistry.GlobalServices.DeregisterService(editor));
            }
            // Deregistration disposed the service exactly once; afterwards the private registry no
            // longer finds it, and a second deregistration reports WasNotRegistered.
            Assert.Equal(1, editor.Disposed);
            Assert.Null(local.GetService(typeof(IEditorService)));
            Assert.Equal(ServiceRegistry.RegisterStatus.WasNotRegistered, ServiceRegistry.GlobalServices.DeregisterService(editor));
        }

        [Fact]
        public void TwoMatchingServicesAreAmbiguousForGetServiceButAllComeFromGetServices()
        {
            var registry = new ServiceRegistry();
            registry.RegisterService(new EditorService());
            registry.RegisterService(new OtherEditorService());
            // Both services match IEditorService, so GetService refuses to choose and throws,
            // while GetServices returns both.
            Assert.Throws<NotSupportedException>(() => registry.GetService<IEditorService>());
            Assert.Equal(2, registry.GetServices<IEditorService>().Count);
            // Asking for the concrete class picks out the single match.
            Assert.True(registry.TryGetService(typeof(OtherEditorService), out IService other));
            Assert.IsType<OtherEditorService>(other);
        }

        [Fact]
        public void CompatibleServiceNeedsTheExactClassAndTheCallersConsent()
        {
            var registry = new ServiceRegistry();
            var caller = new EditorService();
            var target = new OtherEditorService();
            registry.RegisterService(target);
            // With CompatibleWith unset, IsCompatible returns false, so nothing is returned.
            Assert.Null(registry.GetCompatibleService(caller, typeof(OtherEditorService)));
            caller.CompatibleWith = target;
            // The base class EditorService does not match the registered OtherEditorService, even
            // though the latter derives from it.
            Assert.Null(registry.GetCompatibleService(caller, typeof(EditorService)));
            Assert.Same(target, registry.GetCompatibleService(caller, typeof(OtherEditorService)));
        }

        [Fact]
        public void DisposingARegistryDisposesOnlyAutoDisposeServicesAndRefusesFurtherUse()
        {
            var registry = new ServiceRegistry();
            var owned = new EditorService();
            var borrowed = new OtherEditorService();
            // The owned service is registered with its dispose flag set and the borrowed one
            // without it, so only the owned one is disposed with the registry.
            registry.RegisterService(owned, true, false);
            registry.RegisterService(borrowed, false, false);
            registry.Dispose();
            Assert.True(registry.IsDisposed);
            Assert.Equal(1, owned.Disposed);
            Assert.Equal(0, borrowed.Disposed);
            // After disposal, both lookup and registration throw ObjectDisposedException.
            Assert.Throws<ObjectDisposedException>(() => registry.GetService(typeof(IEditorService)));
            Assert.Throws<ObjectDisposedException>(() => registry.RegisterService(new EditorService()));
        }

        [Fact]
        public void EnforcedRegistrationOfTheSameInstanceKeepsItLiveUnderTheNewDisposeFlag()
        {
            var registry = new ServiceRegistry();
            var editor = new EditorService();
            registry.RegisterService(editor);
            // Re-registering the same instance with the third flag set succeeds without disposing
            // it and replaces its dispose flag with false, so disposing the registry later leaves
            // it alone.
            Assert.Equal(ServiceRegistry.RegisterStatus.RegisteredSuccessfully, registry.RegisterService(editor, false, true));
            Assert.Equal(0, editor.Disposed);
            Assert.Same(editor, registry.GetService<IEditorService>());
            registry.Dispose();
            Assert.Equal(0, editor.Disposed);
        }

        [Fact]
        public void ActiveRegistryIsTheOneTheGlobalRegistryServiceNames()
        {
            // Nothing is active until a registry service is in the global registry.
            Assert.False(ServiceRegistry.TryGetActive(out _));
            var registryService = new RegistryService { Active = new ServiceRegistry() };
            ServiceRegistry.GlobalServices.RegisterService(registryService);
            try
            {
                Assert.True(ServiceRegistry.TryGetActive(out ServiceRegistry active));
                Assert.Same(registryService.Active, active);
            }
            finally
            {
                ServiceRegistry.GlobalServices.DeregisterService(registryService);
            }
        }

        [Fact]
        public void RegisterByTypeCreatesTheServiceAndRejectsNonServices()
        {
            var registry = new ServiceRegistry();
            // Registering by type creates an EditorService instance, which GetService then
            // returns.
            Assert.Equal(ServiceRegistry.RegisterStatus.RegisteredSuccessfully, registry.RegisterService(typeof(EditorService)));
            Assert.IsType<EditorService>(registry.GetService<IEditorService>());
            // object is not a service, so registering that type reports WasNotRegistered.
            Assert.Equal(ServiceRegistry.RegisterStatus.WasNotRegistered, registry.RegisterService(typeof(object)));
        }
    }
}
