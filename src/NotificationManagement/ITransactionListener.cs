using System;
using System.Collections.Generic;

namespace torneTec.Veos.Components.ModelController.NotificationManagement
{
    /// <summary>
    /// Receives the executed steps of committed, undone and redone transactions, filtered by entity kind and level.
    /// </summary>
    public interface ITransactionListener
    {
        Type EntityKindFilter { get; }

        int LevelFilter { get; }

        void OnTransactionCommitted(IEnumerable<IExecutedTransactionStep> executedSteps);
    }
}
