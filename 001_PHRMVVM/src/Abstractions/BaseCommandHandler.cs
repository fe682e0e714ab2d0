namespace PHR_MVVM.Abstractions
{
    using System;
    using System.Threading.Tasks;
    using Prism.Commands ;

    /// <summary>
    /// Command Handler with some common features like handling errors, etc.
    /// </summary>
    /// <seealso cref="Prism.Commands.DelegateCommand" />
    public class BaseCommandHandler : DelegateCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BaseCommandHandler"/> class.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="canExecute">The can execute.</param>
        /// <param name="exceptionHandler">The error.</param>
        public BaseCommandHandler(Action action, Func<bool> canExecute = null, Action<Exception> exceptionHandler = null)
           : base(() =>
           {
               // Exceptions never reach Prism; they go to the error callback, or are silently
               // dropped when none is given.
               try
               {
                   // canExecute is checked again at run time because Prism is told the command can
                   // always execute.
                   if (canExecute == null || canExecute())
                   {
                       action();
                   }
               }
               catch (Exception ex)
               {
                    exceptionHandler?.Invoke(ex);
               }
           }, () => { return true; })
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseCommandHandler"/> class.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="canExecute">The can execute.</param>
        /// <param name="exceptionHandler">The error.</param>
        public BaseCommandHandler(Func<Task> action, Func<bool> canExecute = null, Action<Exception> exceptionHandler = null)
        : base(async () =>
        {
            try
            {
                // Without a CanExecute delegate, Prism uses its default, so the check here is the
                // only gate.
                if (canExecute == null || canExecute())
                {
                    await action();
                }
            }
            catch (Exception ex)
            {
                // Exceptions after the first await are also caught here, as long as the action's
                // task is awaited.
                exceptionHandler?.Invoke(ex);
            }
        })
        {
        }
    }

    /// <summary>
    /// Command Handler with some common features like handling errors, etc.
    /// </summary>
    /// <typeparam name="T">Data type.</typeparam>
    /// <seealso cref="Prism.Commands.DelegateCommand{T}" />
    public class BaseCommandHandler<T> : DelegateCommand<T>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BaseCommandHandler{T}"/> class.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="canExecute">The can execute.</param>
        /// <param name="exceptionHandler">The error.</param>
        public BaseCommandHandler(Action<T> action, Func<bool> canExecute = null, Action<Exception> exceptionHandler = null)
        : base((obj) =>
        {
            try
            {
                // The command parameter plays no part in canExecute; the same function also drives
                // Prism's CanExecute below.
                if (canExecute == null || canExecute())
                {
                    action(obj);
                }
            }
            catch (Exception ex)
            {
                // A null error callback means the exception is swallowed.
                exceptionHandler?.Invoke(ex);
            }
        }, (obj) => canExecute == null || canExecute())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseCommandHandler{T}"/> class.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="canExecute">The can execute.</param>
        /// <param name="exceptionHandler">The error.</param>
        public BaseCommandHandler(Func<T, Task> action, Func<bool> canExecute = null, Action<Exception> exceptionHandler = null)
        : base(async obj =>
        {
            try
            {
                if (canExecute == null || canExecute())
                {
                    // Awaiting inside the try routes both synchronous and asynchronous failures to
                    // the error callback.
                    await action(obj);
                }
            }
            catch (Exception ex)
            {
                exceptionHandler?.Invoke(ex);
            }
        }, (obj) => canExecute == null || canExecute())
        {
        }
    }
}
