using System;

namespace torneTec.Veos.Components.ModelController.TransactionManagement
{
    /// <summary>
    /// A transaction that collects model changes; it is rolled back on dispose unless committed.
    /// </summary>
    public interface ITransaction : IDisposable
    {
        torneTec.Veos.Components.ModelController.Services.IServiceProvider ServiceProvider { get; }

        string Description { get; }

        bool IsCommitted { get; }

        void Commit();
    }
}
