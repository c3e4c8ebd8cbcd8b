using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;
using torneTec.Veos.Components.ModelController.Internal.TransactionManagementClasses;
using torneTec.Veos.Components.ModelController.Services.ApplicationProcessServices;
using torneTec.Veos.Libraries.DataModel;
namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.ApplicationProcessServices
{
    /// <summary>
    /// Provides services related to the <see cref="IOutSignal"/> interface.
    /// </summary>
    internal class OutSignalServices : SignalServices, IOutSignalServices
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OutSignalServices"/> class.
        /// </summary>
        /// <param name="outPort">The serviced <see cref="IOutSignal"/> object.</param>
        /// <param name="currentTransaction">The initiating transaction.</param>
        public OutSignalServices(IOutSignal outPort, Transaction currentTransaction)
            : base(outPort, currentTransaction)
        {
        }
    }
}
