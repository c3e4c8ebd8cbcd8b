using torneTec.Veos.Components.ModelController.NotificationManagement;
using torneTec.Veos.Components.ModelController.TransactionManagement;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Factories
{
    /// <summary>
    /// Provides the transactions, notification provider and transaction manager of an executable application.
    /// </summary>
    public interface IServiceFactory
    {
        ITransaction GetTransaction(IExecutableApplication ea, bool activateStacks, string description, bool hidden = false);

        INotificationProvider GetNotificationProvider(IExecutableApplication ea);

        ITransactionManager GetTransactionManager(IExecutableApplication ea);
    }
}
