using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses;
using torneTec.Veos.Components.ModelController.Messages;
using torneTec.Veos.Components.ModelController.TransactionManagement;
using torneTec.Veos.Libraries.DataModel;
using torneTec.Veos.Libraries.VeosCore.MessageHandling;
using Properties=torneTec.Veos.Components.ModelController.Properties;

namespace torneTec.Veos.Components.ModelController.Internal.TransactionManagementClasses
{
    /// <summary>
    /// Holds at most limit entries. When full, Push drops the oldest entry without disposing it,
    /// while Clear disposes every entry.
    /// </summary>
    internal class LimitedStack<T> : IEnumerable<T> where T : IDisposable
    {
        private readonly int limit;
        private readonly List<T> internalStack = new List<T>();

        public LimitedStack(int limit)
        {
            this.limit = limit;
        }

        public T Pop()
        {
            // Last() throws on an empty stack; callers check for emptiness first.
            var result = internalStack.Last();
            internalStack.Remove(result);
            return result;
        }

        public void Clear()
        {
            foreach (var disposable in internalStack)
            {
                disposable.Dispose();
            }
            internalStack.Clear();
        }

        public void Push(T element)
        {
            if (internalStack.Count >= limit)
            {
                internalStack.Remove(internalStack.First());
            }
            internalStack.Add(element);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return internalStack.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    internal class TransactionManager : ITransactionManager
    {
        private LimitedStack<CommandList> UndoStack { get; } = new LimitedStack<CommandList>(20);
        private LimitedStack<CommandList> RedoStack { get; } = new LimitedStack<CommandList>(20);

        private readonly IExecutableApplication executableApplication;
        private bool activeStacks;
        private readonly ServiceClasses.ServiceProvider serviceProvider;

        public TransactionManager(IExecutableApplication ea, ServiceClasses.ServiceProvider serviceProvider)
        {
            this.serviceProvider = serviceProvider;
            executableApplication = ea;
        }

        public bool IsUndoStackEmpty(bool includeHiddenTransactions = false)
        {
            // With includeHiddenTransactions true every entry counts, otherwise only entries that
            // are not hidden.
            return !UndoStack.Any(u => !u.Hidden | includeHiddenTransactions);
        }

        public bool IsRedoStackEmpty(bool includeHiddenTransactions = false)
        {
            return !RedoStack.Any(u => !u.Hidden | includeHiddenTransactions);
        }

        public void ClearUndoStack()
        {
            UndoStack.Clear();
        }

        public void ClearRedoStack()
        {
            RedoStack.Clear();
        }

        /// <summary>
        ///     Sets the executable application to the state before the last transaction. For this goal all executed commands
        ///     within the last transaction are undone.
        /// </summary>
        public void UndoLastTransaction(bool explicitlyUndoHiddenTransactions = false)
        {
            Monitor.Enter(executableApplication);
            var messageSent = false;
            // Hidden entries on top are undone silently until one visible entry is undone, so one
            // call undoes exactly one visible step plus any hidden steps above it. Hidden entries
            // left alone at the bottom are reached only by an explicit call.
            while(!messageSent && !IsUndoStackEmpty(explicitlyUndoHiddenTransactions))
            {
                var lastTransaction = UndoStack.Pop();
                // Entries are stored reversed, so iterating in list order undoes the newest
                // command first.
                lastTransaction.ForEach(c => c.Undo());

                //For each stack the transaction needs its own copy which does not affect the other stack
                var newRedoTransaction = new CommandList(lastTransaction, lastTransaction.Description,lastTransaction.Hidden);
                // The redo copy is put back into execution order, so Redo replays the commands as
                // they were first run.
                newRedoTransaction.Reverse();
                RedoStack.Push(newRedoTransaction);

                // With explicitlyUndoHiddenTransactions true the first entry ends the loop even if
                // it is hidden.
                if(!lastTransaction.Hidden | explicitlyUndoHiddenTransactions)
                {
                    messageSent = true;
                    VeosMessageForwarder.Default.Submit( new UserInformation( string.Format(Properties.Resources.UndoMessage, lastTransaction.Description) ));
                }
                serviceProvider.NotificationProvider.OnTransactionCommitted(lastTransaction);
            }
            Monitor.Exit(executableApplication);
        }

        /// <summary>
        ///     Redoes commands to the state after a previous sequence of Undos of the transactions in the user stack.
        /// </summary>
        public void RedoLastTransaction(bool explicitlyUndoHiddenTransactions = false)
        {
            Monitor.Enter(executableApplication);
            bool messageSent = false;
            while (!IsRedoStackEmpty(true))
            {
                var lastTransaction = RedoStack.Pop();
                // && binds tighter than |, so with explicitlyUndoHiddenTransactions true the loop
                // stops after the first entry whatever its state. Otherwise it redoes hidden
                // entries and stops before the second visible one.
                if (messageSent && !lastTransaction.Hidden | explicitlyUndoHiddenTransactions)
                {
                    // The entry that would start a second visible step goes back onto the redo
                    // stack untouched.
                    RedoStack.Push(lastTransaction);
                    break;
                }
                lastTransaction.ForEach(c => c.Redo());

                //For each stack the transaction needs its own copy which does not affect the other stack
                var newUndoTransaction = new CommandList(lastTransaction, lastTransaction.Description, lastTransaction.Hidden);
                // The undo copy is stored reversed again, matching the order PlaceTransaction
                // uses.
                newUndoTransaction.Reverse();
                UndoStack.Push(newUndoTransaction);
                if (!lastTransaction.Hidden | explicitlyUndoHiddenTransactions)
                {
                    messageSent = true;
                    VeosMessageForwarder.Default.Submit(new UserInformation(string.Format(Properties.Resources.RedoMessage, lastTransaction.Description)));
                }
                serviceProvider.NotificationProvider.OnTransactionCommitted(lastTransaction);
            }
            Monitor.Exit(executableApplication);
        }

        /// <summary>
        ///     Should only be called from Transaction.Commit. Stores all operations within the last transaction to a LimitedStack,
        ///     if the stacks are active and the transaction executed any command.
        /// </summary>
        public void PlaceTransaction(ITransaction transaction)
        {
            // Empty transactions and transactions committed while the stacks are off leave both
            // histories unchanged.
            if (activeStacks && transaction!=null && ((Transaction)transaction).ExecutedCommands.Count > 0)
            {
                var transactionCopy = new CommandList(((Transaction)transaction).ExecutedCommands,  ((Transaction)transaction).Description, ((Transaction)transaction).ExecutedCommands.Hidden);
                // Stored in reverse execution order, so undoing iterates in list order.
                transactionCopy.Reverse();
                UndoStack.Push(transactionCopy);
                // A new committed edit makes the redo history invalid, so it is discarded.
                RedoStack.Clear();
            }
        }
        /// <summary>
        ///     IF the transaction mode is set to "Off", no transactions are placed in the undo/redo stack, the transactions are
        ///     being executed and freed immediately.
        /// </summary>
        public void SetStackMode(bool isActive)
        {
            activeStacks = isActive;
            // Turning the stacks off discards both histories. Turning them back on starts from
            // empty histories.
            if (!isActive)
            {
                RedoStack.Clear();
                UndoStack.Clear();
            }
        }

        public string[] GetUndoStackDescriptions(bool includeHiddenTransactions= false)
        {
            // The list holds oldest first, so Reverse lists the most recent transaction first.
            return UndoStack.Where(u=> !u.Hidden | includeHiddenTransactions).Select(u => u.Description).Reverse().ToArray();
        }

        public string[] GetRedoStackDescriptions(bool includeHiddenTransactions = false)
        {
            return RedoStack.Where(u => !u.Hidden | includeHiddenTransactions).Select(u => u.Description).Reverse().ToArray();
        }
    }
}
