// Stand-in for Prism.Commands.DelegateCommandBase: the ICommand plumbing shared by DelegateCommand and DelegateCommand<T>.
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Input;

namespace Prism.Commands
{
    public abstract class DelegateCommandBase : ICommand
    {
        public event EventHandler CanExecuteChanged;

        bool ICommand.CanExecute(object parameter) => CanExecute(parameter);

        void ICommand.Execute(object parameter) => Execute(parameter);

        protected abstract bool CanExecute(object parameter);

        protected abstract void Execute(object parameter);

        /// <summary>Tells bound controls to ask CanExecute again.</summary>
        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Watches the property the expression reads (on an object that raises PropertyChanged) and
        /// raises CanExecuteChanged whenever it changes.
        /// </summary>
        protected void ObserveProperty(LambdaExpression propertyExpression)
        {
            if (!(propertyExpression.Body is MemberExpression member))
                throw new ArgumentException("The expression must read a property, as in () => IsEnabled.", nameof(propertyExpression));
            var ownerExpression = member.Expression;
            var owner = ownerExpression == null ? null
                : Expression.Lambda<Func<object>>(Expression.Convert(ownerExpression, typeof(object))).Compile()();
            if (!(owner is INotifyPropertyChanged notifier))
                throw new ArgumentException($"{member.Member.Name} must belong to an object that implements INotifyPropertyChanged.", nameof(propertyExpression));
            var name = member.Member.Name;
            notifier.PropertyChanged += (sender, e) =>
            {
                if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == name)
                    RaiseCanExecuteChanged();
            };
        }
    }
}
