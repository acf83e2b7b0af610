// Stand-in for DryIoc's Container, IContainer, IResolver, IReuse, Reuse and Resolver: registration and resolution with constructor injection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace DryIoc
{
    /// <summary>How long a resolved instance lives.</summary>
    public interface IReuse
    {
    }

    public static class Reuse
    {
        private sealed class SingletonReuse : IReuse
        {
            public override string ToString() => "Singleton";
        }

        /// <summary>One instance per registration, made on first resolve and kept by the container.</summary>
        public static readonly IReuse Singleton = new SingletonReuse();
    }

    public interface IResolver
    {
        object Resolve(Type serviceType);
        TService Resolve<TService>();
    }

    public interface IContainer : IResolver
    {
        /// <summary>Maps TService to TImplementation; without a reuse each resolve makes a new instance.</summary>
        void Register<TService, TImplementation>(IReuse reuse = null) where TImplementation : TService;

        /// <summary>Maps a service type (and an optional key) to an implementation type.</summary>
        void Register(Type serviceType, Type implementationType, IReuse reuse = null, object serviceKey = null);

        /// <summary>Resolves the service registered under the key.</summary>
        object Resolve(Type serviceType, object serviceKey);

        /// <summary>Resolves serviceType; constructor parameters whose type one of args fits take that argument.</summary>
        object Resolve(Type serviceType, object[] args);

        bool IsRegistered(Type serviceType, object serviceKey = null);
    }

    /// <summary>Generic resolve as DryIoc offers it, as an extension of any resolver.</summary>
    public static class Resolver
    {
        public static TService Resolve<TService>(this IResolver resolver)
        {
            return (TService)resolver.Resolve(typeof(TService));
        }
    }

    public class ContainerException : InvalidOperationException
    {
        public ContainerException(string message, Exception inner = null) : base(message, inner) { }
    }

    public class Container : IContainer
    {
        private sealed class Registration
        {
            public Type Implementation;
            public IReuse Reuse;
            public object Instance;
        }

        private readonly object _sync = new object();
        private readonly Dictionary<(Type, object), Registration> _registrations = new Dictionary<(Type, object), Registration>();
        private readonly Dictionary<Type, Registration> _concrete = new Dictionary<Type, Registration>();
        [ThreadStatic] private static Stack<Type> _resolving;

        public void Register<TService, TImplementation>(IReuse reuse = null) where TImplementation : TService
        {
            Register(typeof(TService), typeof(TImplementation), reuse);
        }

        public void Register(Type serviceType, Type implementationType, IReuse reuse = null, object serviceKey = null)
        {
            if (implementationType.IsAbstract || implementationType.IsInterface)
                throw new ContainerException($"Unable to register {implementationType}: it is not a concrete class.");
            if (!serviceType.IsAssignableFrom(implementationType))
                throw new ContainerException($"Unable to register {implementationType}: it is not assignable to {serviceType}.");
            lock (_sync)
            {
                // Registering the same mapping again keeps the first one (and its singleton);
                // a different implementation or reuse replaces it.
                if (_registrations.TryGetValue((serviceType, serviceKey), out var existing)
                    && existing.Implementation == implementationType && existing.Reuse == reuse)
                    return;
                // A second registration that differs from the first replaces it here, whereas
                // DryIoc by default appends a new default registration next to the old one, and
                // resolving a service that then has two default registrations throws.
                _registrations[(serviceType, serviceKey)] = new Registration { Implementation = implementationType, Reuse = reuse };
            }
        }

        public bool IsRegistered(Type serviceType, object serviceKey = null)
        {
            lock (_sync) return _registrations.ContainsKey((serviceType, serviceKey));
        }

        public TService Resolve<TService>() => (TService)Resolve(typeof(TService));

        public object Resolve(Type serviceType) => Resolve(serviceType, null, null);

        public object Resolve(Type serviceType, object serviceKey) => Resolve(serviceType, serviceKey, null);

        public object Resolve(Type serviceType, object[] args) => Resolve(serviceType, null, args);

        private object Resolve(Type serviceType, object serviceKey, object[] args)
        {
            if (serviceType == typeof(IContainer) || serviceType == typeof(IResolver) || serviceType == typeof(Container))
                return this;
            var registration = FindRegistration(serviceType, serviceKey, true);
            if (registration == null)
            {
                var key = serviceKey == null ? "" : $" with key \"{serviceKey}\"";
                throw new ContainerException($"Unable to resolve {serviceType}{key}: it is not registered and is not a concrete class.");
            }
            if (registration.Reuse != Reuse.Singleton)
                return Create(registration.Implementation, args);
            lock (registration)
            {
                if (registration.Instance == null)
                    registration.Instance = Create(registration.Implementation, args);
                return registration.Instance;
            }
        }

        // An unregistered concrete class can be resolved itself, but is no dependency of others.
        private Registration FindRegistration(Type serviceType, object serviceKey, bool allowConcrete)
        {
            lock (_sync)
            {
                if (_registrations.TryGetValue((serviceType, serviceKey), out var registration))
                    return registration;
                // Falling back to an unregistered concrete class differs from DryIoc, whose
                // default rules throw for any unregistered type unless resolution of concrete
                // types is switched on in its rules.
                if (serviceKey != null || !allowConcrete || !IsConcrete(serviceType))
                    return null;
                // An unregistered concrete class is made new on each resolve.
                if (!_concrete.TryGetValue(serviceType, out registration))
                    _concrete[serviceType] = registration = new Registration { Implementation = serviceType };
                return registration;
            }
        }

        private static bool IsConcrete(Type type)
        {
            return type.IsClass && !type.IsAbstract && !type.IsGenericTypeDefinition
                && type != typeof(string) && !typeof(Delegate).IsAssignableFrom(type);
        }

        private bool CanResolve(Type type, object[] args)
        {
            if (args != null && args.Any(a => a != null && type.IsInstanceOfType(a)))
                return true;
            if (type == typeof(IContainer) || type == typeof(IResolver))
                return true;
            return FindRegistration(type, null, false) != null;
        }

        private object Create(Type implementation, object[] args)
        {
            var resolving = _resolving ?? (_resolving = new Stack<Type>());
            if (resolving.Contains(implementation))
                throw new ContainerException($"Recursive dependency detected while resolving {implementation}: "
                    + string.Join(" <- ", resolving.Select(t => t.Name)));

            // The longest public constructor whose parameters can all be resolved (or have defaults).
            var constructor = implementation.GetConstructors()
                .OrderByDescending(c => c.GetParameters().Length)
                .FirstOrDefault(c => c.GetParameters().All(p => p.HasDefaultValue || CanResolve(p.ParameterType, args)));
            // Choosing among several public constructors differs from DryIoc, whose default rules
            // throw for a type with more than one public constructor unless a
            // constructor-selection rule is set.
            if (constructor == null)
                throw new ContainerException($"Unable to resolve {implementation}: no public constructor has parameters that can all be resolved.");

            resolving.Push(implementation);
            try
            {
                var parameters = constructor.GetParameters();
                var values = new object[parameters.Length];
                for (int i = 0; i < parameters.Length; i++)
                {
                    var type = parameters[i].ParameterType;
                    var arg = args?.FirstOrDefault(a => a != null && type.IsInstanceOfType(a));
                    if (arg != null)
                        values[i] = arg;
                    else if (CanResolve(type, null))
                        values[i] = Resolve(type, null, null);
                    else
                        values[i] = parameters[i].DefaultValue;
                }
                return constructor.Invoke(values);
            }
            catch (TargetInvocationException e)
            {
                throw new ContainerException($"Unable to resolve {implementation}: its constructor threw {e.InnerException.GetType().Name}: {e.InnerException.Message}", e.InnerException);
            }
            finally
            {
                resolving.Pop();
            }
        }
    }
}
