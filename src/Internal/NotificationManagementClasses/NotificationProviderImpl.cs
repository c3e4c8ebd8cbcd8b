namespace torneTec.Veos.Components.ModelController.Internal.NotificationManagementClasses;

using System.Collections.Generic;
using NotificationManagement;
using Exceptions;
using Properties;
using TransactionManagement;
using TransactionManagementClasses;
using torneTec.Veos.Libraries.DataModel;

/// <summary>
/// <see cref="INotificationProvider"/> implementation.
/// </summary>
internal class NotificationProviderImpl : INotificationProvider
{
    /// <summary>
    /// Contains all <see cref="ITransactionListener"/>.
    /// </summary>
    private readonly List<ITransactionListener> subscribers = new List<ITransactionListener>();

    /// <summary>
    /// Subscribes an observer to this notification provider.
    /// </summary>
    /// <param name="transactionListener">The subscribed <see cref="ITransactionListener"/> of this <see cref="INotificationProvider"/>.</param>
    public void Subscribe(ITransactionListener transactionListener)
    {
        // Subscribing locks the same list that notification iterates, so a listener is never added
        // mid-dispatch.
        lock (this.subscribers)
        {
            this.subscribers.Add(transactionListener);
        }
    }

    /// <summary>
    /// Unsubscribes an observer from this notification provider.
    /// </summary>
    /// <param name="transactionListener">The subscribed <see cref="ITransactionListener"/> of this <see cref="INotificationProvider"/>.</param>
    public void Unsubscribe(ITransactionListener transactionListener)
    {
        // Removal happens inside the loop and returns at once, so the enumerator is never advanced
        // after the list changes.
        lock (this.subscribers)
        {
            foreach (var listener in this.subscribers)
            {
                if (listener != transactionListener)
                {
                    continue;
                }

                this.subscribers.Remove(listener);
                return;
            }

            // Reached only when no entry matches; unsubscribing a listener that was never added
            // throws.
            throw new ModelControllerException(Resources.TransactionListenerNotSubscribed);
        }
    }

    /// <summary>
    /// Sends <see cref="ITransactionListener.OnTransactionCommitted(IEnumerable{IExecutedTransactionStep})"/> to all subscribers which are registered for notification.
    /// </summary>
    /// <param name="commands">Sets <see cref="ITransactionListener.OnTransactionCommitted(IEnumerable{IExecutedTransactionStep})"/> parameter.</param>
    internal void OnTransactionCommitted(CommandList commands)
    {
        // The lock is held while every listener runs, so a listener calling Subscribe or
        // Unsubscribe from another thread waits until dispatch ends. A copy of the list is
        // walked, so a listener may do so from its own callback.
        lock (this.subscribers)
        {
            foreach (var subscriber in this.subscribers.ToArray())
            {
                // Each subscriber gets its own set, because its filters decide which steps it
                // sees.
                var executedSteps = new OrderedHashSet<IExecutedTransactionStep>();

                foreach (var command in commands)
                {
                    // Commands whose object is not of the subscriber's entity kind are skipped
                    // entirely.
                    if (!subscriber.EntityKindFilter.IsInstanceOfType(command.AffectedObject))
                    {
                        continue;
                    }

                    foreach (var step in command.GetExecutedSteps(subscriber.LevelFilter))
                    {
                        // A move that leaves a non-application object without a parent is dropped
                        // from the notification.
                        if (step.ChangeType == ChangeTypesEnum.Moved && !(step.AffectedObject is IExecutableApplication)
                                                                     && (step.AffectedObject as IChildSimulationObject<ISimulationEntity>)?.Parent == null)
                        {
                            continue;
                        }

                        // Removing and re-adding moves an already seen step to the end, so the
                        // last occurrence sets its position and each step appears once.
                        if (executedSteps.Contains(step))
                        {
                            executedSteps.Remove(step);
                        }

                        executedSteps.Add(step);
                    }
                }

                subscriber.OnTransactionCommitted(executedSteps);
            }
        }
    }
}
