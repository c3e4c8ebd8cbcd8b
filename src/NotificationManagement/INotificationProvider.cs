namespace torneTec.Veos.Components.ModelController.NotificationManagement
{
    /// <summary>
    /// Lets transaction listeners subscribe to the committed transactions of an executable application.
    /// </summary>
    public interface INotificationProvider
    {
        void Subscribe(ITransactionListener transactionListener);

        void Unsubscribe(ITransactionListener transactionListener);
    }
}
