namespace torneTec.Veos.Components.ModelController.Internal.Factories
{
    #region using directives
    using torneTec.Veos.Components.ApplicationCoreServices.Environment;
    using torneTec.Veos.Components.ModelController.Exceptions;
    using torneTec.Veos.Components.ModelController.Factories;
    using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ExecutableApplicationObjects;
    using torneTec.Veos.Components.ModelController.Internal.ServiceClasses;
    using torneTec.Veos.Components.ModelController.Internal.TransactionManagementClasses;
    using torneTec.Veos.Components.ModelController.NotificationManagement;
    using torneTec.Veos.Components.ModelController.Properties;
    using torneTec.Veos.Components.ModelController.TransactionManagement;
    using torneTec.Veos.Libraries.DataModel;
    #endregion

    /// <summary>
    /// Factory to create service objects for an executable application.
    /// </summary>
    internal class ServiceFactory : IServiceFactory
    {
        /// <summary>
        /// Gets or sets the component to access the application environment.
        /// </summary>
        internal IApplicationEnvironment ApplicationEnvironment { get; set; }

        /// <summary>
        /// Gets or sets the validation controller.
        /// </summary>
        internal IValidationController ValidationController { get; set; }

        #region IServiceFactory Members

        /// <summary>
        /// Creates and returns the transaction manager for the given executable application.
        /// </summary>
        /// <param name="ea">The executable application for which the transaction manager is to be created.</param>
        /// <param name="activateStacks">Controls the transaction stack behavior - true activates stacks, false deactivates stacks.</param>
        /// <param name="description">The transaction description.</param>
        /// <param name="hidden">Shows whether the transaction is hidden.</param>
        /// <returns>The transaction manager.</returns>
        public ITransaction GetTransaction(IExecutableApplication ea, bool activateStacks, string description, bool hidden = false)
        {
            // The provider is created once per application and reused, so every transaction of one
            // application shares its transaction manager and notification provider.
            ServiceProvider provider = this.GetOrCreateServiceProvider(ea);

            // The new transaction is registered as the provider's current transaction, replacing
            // any earlier one without closing it.
            Transaction result = new Transaction(provider, description, true, hidden)
                                        {
                                        };

            provider.CurrentTransaction = result;
            // The stack mode is applied to the shared manager, so it also affects later
            // transactions of the same application until changed again.
            provider.TransactionManager.SetStackMode(activateStacks);

            return result;
        }

        /// <summary>
        /// Creates and returns the notification provider for the given executable application.
        /// </summary>
        /// <param name="ea">The executable application for which the notification provider is to be created.</param>
        /// <returns>The notification provider instance.</returns>
        public INotificationProvider GetNotificationProvider(IExecutableApplication ea)
        {
            // Calling this also creates the provider if it does not exist yet, with the same
            // destroyed check as the other members.
            ServiceProvider provider = this.GetOrCreateServiceProvider(ea);
            return provider.NotificationProvider;
        }

        /// <summary>
        /// Creates and returns the tranaction manager for the given executable application.
        /// </summary>
        /// <param name="ea">The executable application for which the transaction manager is to be created.</param>
        /// <returns>The transaction manager instance.</returns>
        public ITransactionManager GetTransactionManager(IExecutableApplication ea)
        {
            ServiceProvider provider = this.GetOrCreateServiceProvider(ea);
            return provider.TransactionManager;
        }
        #endregion

        /// <summary>
        /// Throws for a destroyed application before any provider is created, so no services are
        /// attached to it after destruction.
        /// </summary>
        private ServiceProvider GetOrCreateServiceProvider(IExecutableApplication ea)
        {
            // The cast requires the concrete internal class; any other implementation of the
            // interface throws an invalid cast exception.
            ExecutableApplication executableApp = (ExecutableApplication)ea;
            if (executableApp.IsDestroyed)
            {
                throw new ModelControllerException(Resources.ExecutableApplicationDestroyedExceptionString);
            }

            // Creation is lazy and not synchronized, so two threads calling at once could each
            // build a provider.
            if (executableApp.ServiceProvider == null)
            {
                executableApp.ServiceProvider = new ServiceProvider(executableApp, this.ApplicationEnvironment, this.ValidationController);
            }

            return executableApp.ServiceProvider;
        }
    }
}
