using torneTec.Veos.Components;
using torneTec.Veos.Components.ApplicationCoreServices;
using torneTec.Veos.Components.ApplicationCoreServices.Environment;
using torneTec.Veos.Components.ValidationController;
using torneTec.Veos.Libraries.VeosCore.MessageHandling;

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
            VeosMessageForwarder.Default.MessageSubmitted += this.Messages.Add;
            var component = new ModelControllerComponent
            {
                RpApplicationCoreServices = new ApplicationCoreServicesPart(this.Environment),
                RpValidationController = new ValidationControllerPart(),
            };
            component.Start();
            this.ModelController = component.GetPart<IModelController>();
        }

        public ApplicationEnvironment Environment { get; } = new ApplicationEnvironment(new Version(5, 2, 1));

        public IModelController ModelController { get; }

        public List<VeosBaseMessage> Messages { get; } = new List<VeosBaseMessage>();

        public void Dispose()
        {
            VeosMessageForwarder.Default.MessageSubmitted -= this.Messages.Add;
            this.Environment.Dispose();
        }
    }
}
