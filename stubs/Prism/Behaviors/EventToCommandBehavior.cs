// Stand-in for Prism.Behaviors.EventToCommandBehavior: runs a command when the attached element raises the named event.
using System;
using System.Globalization;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace Prism.Behaviors
{
    public class EventToCommandBehavior : Behavior<VisualElement>
    {
        public static readonly BindableProperty EventNameProperty = BindableProperty.Create(
            nameof(EventName), typeof(string), typeof(EventToCommandBehavior), null,
            propertyChanged: (b, o, n) => ((EventToCommandBehavior)b).OnEventNameChanged((string)o, (string)n));

        public static readonly BindableProperty CommandProperty = BindableProperty.Create(
            nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(
            nameof(CommandParameter), typeof(object), typeof(EventToCommandBehavior));

        public static readonly BindableProperty EventArgsConverterProperty = BindableProperty.Create(
            nameof(EventArgsConverter), typeof(IValueConverter), typeof(EventToCommandBehavior));

        public static readonly BindableProperty EventArgsConverterParameterProperty = BindableProperty.Create(
            nameof(EventArgsConverterParameter), typeof(object), typeof(EventToCommandBehavior));

        private static readonly MethodInfo HandlerMethod = typeof(EventToCommandBehavior).GetMethod(nameof(OnEvent), BindingFlags.Instance | BindingFlags.NonPublic);

        private VisualElement _associatedObject;
        private EventInfo _event;
        private Delegate _handler;

        public string EventName
        {
            get => (string)GetValue(EventNameProperty);
            set => SetValue(EventNameProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        /// <summary>When set, the command gets this instead of the event's arguments.</summary>
        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        /// <summary>Turns the event's arguments into the command parameter.</summary>
        public IValueConverter EventArgsConverter
        {
            get => (IValueConverter)GetValue(EventArgsConverterProperty);
            set => SetValue(EventArgsConverterProperty, value);
        }

        public object EventArgsConverterParameter
        {
            get => GetValue(EventArgsConverterParameterProperty);
            set => SetValue(EventArgsConverterParameterProperty, value);
        }

        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);
            _associatedObject = bindable;
            // Bindings on the behavior resolve against the element's binding context.
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnAssociatedBindingContextChanged;
            Hook(EventName);
        }

        protected override void OnDetachingFrom(VisualElement bindable)
        {
            Unhook();
            bindable.BindingContextChanged -= OnAssociatedBindingContextChanged;
            BindingContext = null;
            _associatedObject = null;
            base.OnDetachingFrom(bindable);
        }

        private void OnAssociatedBindingContextChanged(object sender, EventArgs e)
        {
            BindingContext = _associatedObject?.BindingContext;
        }

        private void OnEventNameChanged(string oldName, string newName)
        {
            if (_associatedObject == null) return;
            Unhook();
            Hook(newName);
        }

        private void Hook(string eventName)
        {
            if (string.IsNullOrEmpty(eventName)) return;
            _event = _associatedObject.GetType().GetRuntimeEvent(eventName)
                ?? throw new ArgumentException($"EventToCommandBehavior: {_associatedObject.GetType().Name} has no event named {eventName}.");
            // (object, EventArgs) fits every event handler type whose arguments derive from EventArgs.
            _handler = HandlerMethod.CreateDelegate(_event.EventHandlerType, this);
            _event.AddEventHandler(_associatedObject, _handler);
        }

        private void Unhook()
        {
            if (_event != null && _handler != null)
                _event.RemoveEventHandler(_associatedObject, _handler);
            _event = null;
            _handler = null;
        }

        /// <summary>
        /// Unlike Prism's behavior, this one has no EventArgsParameterPath, so the parameter comes
        /// only from CommandParameter, the converter or the event's arguments.
        /// </summary>
        private void OnEvent(object sender, EventArgs eventArgs)
        {
            var command = Command;
            if (command == null) return;
            object parameter;
            if (CommandParameter != null)
                parameter = CommandParameter;
            else if (EventArgsConverter != null)
                parameter = EventArgsConverter.Convert(eventArgs, typeof(object), EventArgsConverterParameter, CultureInfo.CurrentUICulture);
            else
                parameter = eventArgs;
            if (command.CanExecute(parameter))
                command.Execute(parameter);
        }
    }
}
