using System;
using System.Linq;
using System.Threading;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses;
using torneTec.Veos.Components.ModelController.ModelControllerExceptions;
using torneTec.Veos.Components.ModelController.TransactionManagement;

namespace torneTec.Veos.Components.ModelController.Internal.TransactionManagementClasses
{
    /// <summary>
    ///     Executed atomic command in a transaction. If the transaction has not been committed in the end it will be rolled
    ///     back.
    /// </summary>
    internal class Transaction : ITransaction
    {
        private bool disposed;
        private readonly bool exceptionOnRollback;

        /// <summary>
        ///     Creates a new transaction.
        /// </summary>
        /// <param name="serviceProvider">The ServiceProvider of the underlying ExecutableApplication.</param>
        /// <param name="description">The description of the transaction. </param>
        /// <param name="exceptionOnRollback">Stored with the transaction. Default value: True.</param>
        /// <param name="hidden">
        ///     If true, no messages and user information are sent after executing a transaction and no change
        ///     of the ValidationState will be fired. Default value: False.
        /// </param>
        public Transaction(ServiceProvider serviceProvider, string description, bool exceptionOnRollback = true, bool hidden = false)
        {
            ExecutedCommands = new CommandList(hidden);
            ServiceProvider = serviceProvider;
            Description = description;
            this.exceptionOnRollback = exceptionOnRollback;
            // The monitor on the executable application is held for the whole life of the
            // transaction and released only in Dispose, so the owning thread must dispose it.
            // Monitor is reentrant, so a second transaction from the same thread passes this call
            // and is stopped by the check below instead.
            Monitor.Enter(serviceProvider.ExecutableApplication);
            var t = serviceProvider.CurrentTransaction;
            if (t != null && !t.disposed)
            {
                // Release the lock taken above before throwing, because a constructor that throws
                // yields no object whose Dispose could release it.
                Monitor.Exit(serviceProvider.ExecutableApplication);
                throw new TransactionWrongUsageException(
                    "There is still an active transaction on the same executable application from the same thread. Only one active transaction is allowed on the same executable application.");
            }
        }

        /// <summary>
        ///     Returns all executed commands in this transaction.
        /// </summary>
        public CommandList ExecutedCommands
        {
            get;
        }

        /// <summary>
        ///     Returns the description of the transaction.
        /// </summary>
        public string Description
        {
            get;
        }

        /// <summary>
        ///     Returns true, if the transaction was committed.
        /// </summary>
        public bool IsCommitted
        {
            get;
            private set;
        }

        public torneTec.Veos.Components.ModelController.Services.IServiceProvider ServiceProvider
        {
            get;
        }

        /// <summary>
        ///     Commits the transaction.
        /// </summary>
        public void Commit()
        {
            ((ServiceProvider) ServiceProvider).TransactionManager.PlaceTransaction(this);
            IsCommitted = true;
        }

        /// <summary>
        ///     Rolls all commands back.
        /// </summary>
        private void RollBack()
        {
            // Work on a copy so that reversing for rollback leaves ExecutedCommands in execution
            // order. Example: executed A, B, C are undone as C, B, A.
            var executedInverse = new CommandList(ExecutedCommands,ExecutedCommands.Description, ExecutedCommands.Hidden);
            executedInverse.Reverse();
            executedInverse.ForEach(c => c.Undo());
        }

        /// <summary>
        ///     Disposes the transaction. If the transaction has not been committed in the end, it will be rolled back.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        public void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // An uncommitted transaction is rolled back before the lock is released, so no
                    // other thread sees its partial edits.
                    if (!IsCommitted)
                    {
                        RollBack();
                    }
                    disposed = true;
                    ((ServiceProvider) ServiceProvider).CurrentTransaction = null;
                    // The commit notice is raised only after the lock is released, so handlers
                    // that open a new transaction do not trip the active-transaction check.
                    Monitor.Exit(((ServiceProvider) ServiceProvider).ExecutableApplication);
                    if (IsCommitted)
                    {
                        ((ServiceProvider)ServiceProvider).NotificationProvider.OnTransactionCommitted(ExecutedCommands);
                    }
                }
            }
        }

        /// <summary>
        ///     Execute an AbstractCommand (will be invoked only for the first time by TransactionManager.ExecuteCommand within the
        ///     Executable Application!)
        /// </summary>
        /// <param name="command">An atomic command. </param>
        public void PlaceCommand(AbstractCommand command)
        {
            if (!IsCommitted)
            {
                // Locking on the transaction serialises concurrent adds to the command list.
                lock (this)
                {
                    ExecutedCommands.Add(command);
                }
            }
            else
            {
                // A command placed after commit clears IsCommitted before throwing, so the
                // following Dispose rolls back every executed command.
                IsCommitted = false;
                throw new TransactionWrongUsageException("Trying to execute a command: " + command.GetType().Name + " after commiting the transaction.");
            }
        }
    }
}
