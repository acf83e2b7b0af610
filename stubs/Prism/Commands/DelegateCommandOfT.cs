// Stand-in for Prism.Commands.DelegateCommand<T>: an ICommand whose delegate takes the command parameter as T.
using System;
using System.Linq.Expressions;

namespace Prism.Commands
{
    public class DelegateCommand<T> : DelegateCommandBase
    {
        private readonly Action<T> _execute;
        private Func<T, bool> _canExecute;

        public DelegateCommand(Action<T> execute) : this(execute, _ => true)
        {
        }

        public DelegateCommand(Action<T> execute, Func<T, bool> canExecute)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute ?? throw new ArgumentNullException(nameof(canExecute));
        }

        public void Execute(T parameter) => _execute(parameter);

        public bool CanExecute(T parameter) => _canExecute(parameter);

        protected override void Execute(object parameter) => Execute(Convert(parameter));

        protected override bool CanExecute(object parameter) => CanExecute(Convert(parameter));

        /// <summary>Uses the boolean property as the condition and re-evaluates it whenever the property changes.</summary>
        public DelegateCommand<T> ObservesCanExecute(Expression<Func<bool>> canExecuteExpression)
        {
            var condition = canExecuteExpression.Compile();
            _canExecute = _ => condition();
            ObserveProperty(canExecuteExpression);
            return this;
        }

        // A binding hands the parameter over as object: null becomes default(T) (so value types work).
        private static T Convert(object parameter) => parameter == null ? default(T) : (T)parameter;
    }
}
