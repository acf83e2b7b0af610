// Stand-in for Prism.Mvvm.ViewModelLocator: the AutowireViewModel attached property that gives a view its view model.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;

namespace Prism.Mvvm
{
    public static class ViewModelLocator
    {
        public static readonly BindableProperty AutowireViewModelProperty = BindableProperty.CreateAttached(
            "AutowireViewModel", typeof(bool?), typeof(ViewModelLocator), null, propertyChanged: OnAutowireViewModelChanged);

        private static readonly ConcurrentDictionary<Type, Type> _registered = new ConcurrentDictionary<Type, Type>();
        private static readonly ConcurrentDictionary<Type, Type> _byConvention = new ConcurrentDictionary<Type, Type>();

        /// <summary>Makes the view model for a view; PrismApplication sets it to resolve from its container.</summary>
        internal static Func<BindableObject, Type, object> ViewModelFactory = (view, type) => Activator.CreateInstance(type);

        public static bool? GetAutowireViewModel(BindableObject bindable) => (bool?)bindable.GetValue(AutowireViewModelProperty);

        public static void SetAutowireViewModel(BindableObject bindable, bool? value) => bindable.SetValue(AutowireViewModelProperty, value);

        internal static void Register(Type viewType, Type viewModelType) => _registered[viewType] = viewModelType;

        /// <summary>
        /// The view model registered for the view type, else the one its name points to:
        /// X.Views.Y.Page -> X.ViewModels.Y.PageViewModel, else a class PageViewModel in a
        /// ViewModels namespace of the view's assembly; null when there is none.
        /// </summary>
        internal static Type GetViewModelType(Type viewType)
        {
            if (_registered.TryGetValue(viewType, out var registered))
                return registered;
            return _byConvention.GetOrAdd(viewType, FindByConvention);
        }

        private static Type FindByConvention(Type viewType)
        {
            var suffix = viewType.Name.EndsWith("View", StringComparison.Ordinal) ? "Model" : "ViewModel";
            var name = viewType.Name + suffix;
            var fullName = viewType.FullName.Replace(".Views.", ".ViewModels.") + suffix;
            var assembly = viewType.Assembly;
            var exact = assembly.GetType(fullName);
            if (exact != null)
                return exact;
            Type[] types;
            try { types = assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
            var candidates = types
                .Where(t => t.Name == name && t.Namespace != null && t.Namespace.Contains("ViewModels") && !t.IsAbstract)
                .ToList();
            return candidates.Count == 1 ? candidates[0] : null;
        }

        private static void OnAutowireViewModelChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if ((bool?)newValue == true)
                Autowire(bindable);
        }

        private static void Autowire(BindableObject view)
        {
            var viewModelType = GetViewModelType(view.GetType());
            if (viewModelType != null)
                view.BindingContext = ViewModelFactory(view, viewModelType);
        }
    }
}
