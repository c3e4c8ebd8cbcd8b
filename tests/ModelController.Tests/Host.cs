/*
 * Starts the model controller component with core-services and validation parts, exposes its
 * IModelController, and collects every message the shared default forwarder submits while the host
 * is alive. Edit runs one transaction per call.
 */
using torneTec.Veos.Components;
using torneTec.Veos.Components.ApplicationCoreServices;
using torneTec.Veos.Components.ApplicationCoreServices.Environment;
using torneTec.Veos.Components.ValidationController;
using torneTec.Veos.Libraries.DataModel;
using torneTec.Veos.Libraries.VeosCore.MessageHandling;
using IServiceProvider = torneTec.Veos.Components.ModelController.Services.IServiceProvider;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace torneTec.Veos.Components.ModelController.Tests
{
    /// <summary>
    /// Starts the component as its host does and collects the messages submitted meanwhile.
    /// </summary>
    public sealed class Host : IDisposable
    {
        public Host()
        {
            // Subscribing before Start also captures messages submitted during start-up. Because
            // the forwarder is shared by all hosts, test parallelization is disabled for the
            // assembly.
            VeosMessageForwarder.Default.MessageSubmitted += this.Messages.Add;
            var component = new ModelControllerComponent
            {
                RpApplicationCoreServices = new ApplicationCoreServicesPart(this.Environment),
                RpValidationController = new ValidationControllerPart(),
            };
            component.Start();
            // The part can only be taken once the component has started.
            this.ModelController = component.GetPart<IModelController>();
        }

        public ApplicationEnvironment Environment { get; } = new ApplicationEnvironment(new Version(5, 2, 1));

        public IModelController ModelController { get; }

        public List<VeosBaseMessage> Messages { get; } = new List<VeosBaseMessage>();

        /// <summary>
        /// Runs one edit in its own transaction on <paramref name="ea"/>, committed unless told otherwise.
        /// </summary>
        public void Edit(IExecutableApplication ea, string description, Action<IServiceProvider> edit, bool commit = true, bool hidden = false)
        {
            // With commit false, the transaction is disposed without Commit.
            using var transaction = this.ModelController.ServiceFactory.GetTransaction(ea, true, description, hidden);
            edit(transaction.ServiceProvider);
            if (commit)
            {
                transaction.Commit();
            }
        }

        public void Dispose()
        {
            // Unsubscribing stops a disposed host from collecting messages submitted by later
            // tests.
            VeosMessageForwarder.Default.MessageSubmitted -= this.Messages.Add;
            this.Environment.Dispose();
        }
    }
}
