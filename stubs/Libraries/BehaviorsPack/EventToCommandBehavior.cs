// Stands in for Xamarin.Forms.BehaviorsPack: EventToCommandBehavior runs its command whenever the named event of the view it is attached to fires.
using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace Xamarin.Forms.BehaviorsPack
{
    public class EventToCommandBehavior : Behavior<VisualElement>
    {
        public static readonly BindableProperty EventNameProperty = BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior), null);
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior), null);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(EventToCommandBehavior), null);

        public string EventName { get => (string)GetValue(EventNameProperty); set => SetValue(EventNameProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }

        VisualElement associated;
        EventInfo eventInfo;
        Delegate handler;

        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);
            associated = bindable;
            // A behavior is not in the element tree, so it follows the view's binding context itself.
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnAssociatedBindingContextChanged;
            eventInfo = bindable.GetType().GetRuntimeEvent(EventName ?? "")
                ?? throw new ArgumentException($"{bindable.GetType().Name} has no event named '{EventName}'");
            MethodInfo run = typeof(EventToCommandBehavior).GetTypeInfo().GetDeclaredMethod(nameof(OnEvent));
            handler = run.CreateDelegate(eventInfo.EventHandlerType, this);
            eventInfo.AddEventHandler(bindable, handler);
        }

        protected override void OnDetachingFrom(VisualElement bindable)
        {
            eventInfo?.RemoveEventHandler(bindable, handler);
            bindable.BindingContextChanged -= OnAssociatedBindingContextChanged;
            associated = null;
            eventInfo = null;
            handler = null;
            base.OnDetachingFrom(bindable);
        }

        void OnAssociatedBindingContextChanged(object sender, EventArgs e) => BindingContext = associated?.BindingContext;

        // Without a CommandParameter the command receives the event's arguments.
        void OnEvent(object sender, EventArgs e)
        {
            object parameter = IsSet(CommandParameterProperty) ? CommandParameter : e;
            if (Command != null && Command.CanExecute(parameter))
                Command.Execute(parameter);
        }
    }
}
