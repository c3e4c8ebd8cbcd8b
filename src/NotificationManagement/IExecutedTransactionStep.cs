using torneTec.Veos.Components.ModelController.TransactionManagement;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.NotificationManagement
{
    /// <summary>
    /// A single change made by a transaction, as reported to transaction listeners.
    /// </summary>
    public interface IExecutedTransactionStep
    {
        ChangeTypesEnum ChangeType { get; }

        ISimulationObject AffectedObject { get; }

        ISimulationEntity AffectedParent { get; }
    }
}
