// Stand-in for Prism's container abstractions (Prism.Ioc) over DryIoc: a small container that builds
// registered and unregistered concrete types by constructor injection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;

namespace Prism
{
    /// <summary>
    /// Lets a platform head add its own registrations before the app's.
    /// </summary>
    public interface IPlatformInitializer
    {
        void RegisterTypes(Prism.Ioc.IContainerRegistry containerRegistry);
    }
}

namespace Prism.Ioc
{
    public interface IContainerRegistry
    {
        IContainerRegistry Register<TFrom, TTo>() where TTo : TFrom;
        IContainerRegistry Register<TFrom, TTo>(string name) where TTo : TFrom;
        IContainerRegistry RegisterSingleton<TFrom, TTo>() where TTo : TFrom;
        IContainerRegistry RegisterInstance<T>(T instance);
        IContainerRegistry RegisterForNavigation<TView>(string name) where TView : Page;
        IContainerRegistry RegisterForNavigation<TView, TViewModel>(string name) where TView : Page;
    }

    public interface IContainerProvider
    {
        T Resolve<T>();
        object Resolve(Type type);
        object Resolve(Type type, string name);
    }

    /// <summary>
    /// Registrations by service type and name; transient, singleton or a given instance.
    /// Navigation routes map a name to a page type and its view model type.
    /// </summary>
    public class Container : IContainerRegistry, IContainerProvider
    {
        private readonly Dictionary<(Type, string), Func<object>> _factories = new Dictionary<(Type, string), Func<object>>();
        private readonly Dictionary<string, Type> _pages = new Dictionary<string, Type>();
        private readonly Dictionary<Type, Type> _viewModels = new Dictionary<Type, Type>();

        public IContainerRegistry Register<TFrom, TTo>() where TTo : TFrom => Register<TFrom, TTo>(null);

        public IContainerRegistry Register<TFrom, TTo>(string name) where TTo : TFrom
        {
            _factories[(typeof(TFrom), name)] = () => Build(typeof(TTo), null);
            return this;
        }

        public IContainerRegistry RegisterSingleton<TFrom, TTo>() where TTo : TFrom
        {
            var instance = new Lazy<object>(() => Build(typeof(TTo), null));
            _factories[(typeof(TFrom), null)] = () => instance.Value;
            return this;
        }

        public IContainerRegistry RegisterInstance<T>(T instance)
        {
            _factories[(typeof(T), null)] = () => instance;
            return this;
        }

        /// <summary>
        /// Prism falls back to the view's type name when the name is null or blank. Here the name
        /// is used as given, so a null name throws from the dictionary.
        /// </summary>
        public IContainerRegistry RegisterForNavigation<TView>(string name) where TView : Page
        {
            _pages[name] = typeof(TView);
            return this;
        }

        public IContainerRegistry RegisterForNavigation<TView, TViewModel>(string name) where TView : Page
        {
            _viewModels[typeof(TView)] = typeof(TViewModel);
            return RegisterForNavigation<TView>(name);
        }

        public T Resolve<T>() => (T)Resolve(typeof(T));

        public object Resolve(Type type) => Resolve(type, null);

        public object Resolve(Type type, string name)
        {
            if (_factories.TryGetValue((type, name), out var factory))
            {
                return factory();
            }

            if (name != null)
            {
                throw new InvalidOperationException($"Nothing is registered for {type.FullName} named '{name}'.");
            }

            return Build(type, null);
        }

        internal Type GetPageType(string route) =>
            _pages.TryGetValue(route, out var type) ? type : throw new InvalidOperationException($"No page is registered for navigation as '{route}'.");

        internal Type GetViewModelType(Type pageType) => _viewModels.TryGetValue(pageType, out var type) ? type : null;

        /// <summary>
        /// Builds a concrete type through its widest public constructor; a parameter whose type is
        /// in <paramref name="overrides"/> takes that value, the others are resolved.
        /// </summary>
        internal object Build(Type type, IDictionary<Type, object> overrides)
        {
            if (type.IsInterface || type.IsAbstract || type.IsPrimitive || type == typeof(string))
            {
                throw new InvalidOperationException($"Nothing is registered for {type.FullName}.");
            }

            // This takes the public constructor with the most parameters even when some of them
            // cannot be resolved, so that constructor's failure ends the build. Prism's DryIoc
            // rules instead pick the widest constructor whose arguments can all be resolved.
            var constructor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).FirstOrDefault()
                ?? throw new InvalidOperationException($"{type.FullName} has no public constructor.");
            var arguments = constructor.GetParameters()
                .Select(p => overrides != null && overrides.TryGetValue(p.ParameterType, out var value) ? value : Resolve(p.ParameterType))
                .ToArray();
            try
            {
                return constructor.Invoke(arguments);
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }
    }
}
