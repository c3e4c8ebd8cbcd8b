/*
 * Applies edits to an input signal's initial values and element count by wrapping each change in a
 * command that runs on the transaction given at construction. Each setter first compares against
 * the current value and does nothing when they match.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessCommands.SignalCommands;
using torneTec.Veos.Components.ModelController.Internal.TransactionManagementClasses;
using torneTec.Veos.Components.ModelController.Services.ApplicationProcessServices;
using torneTec.Veos.Libraries.DataModel;
namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.ApplicationProcessServices
{
    /// <summary>
    /// Provides services related to the <see cref="IInSignal"/> interface.
    /// </summary>
    internal class InSignalServices : SignalServices, IInSignalServices
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InSignalServices"/> class.
        /// </summary>
        /// <param name="inSignal">The serviced <see cref="IInSignal"/> object.</param>
        /// <param name="currentTransaction">The initiating transaction.</param>
        public InSignalServices(IInSignal inSignal, Transaction currentTransaction)
            : base(inSignal, currentTransaction)
        {
        }

        /// <summary>
        /// Casts the serviced object to the concrete InSignal; an IInSignal of any other class
        /// throws InvalidCastException on first use.
        /// </summary>
        private InSignal InSignal => (InSignal)ServicedObject;

        /// <inheritdoc/>
        public void SetInitialValues(double[] initialValues)
        {
            ServiceProvider.CheckNull(initialValues);
            // When the stored value and the argument are equal under !=, no command is created and
            // nothing reaches the transaction.
            if (InSignal.InitialValues != initialValues)
            {
                var command = new SetInitialValuesCommand(InSignal, initialValues);

                command.Execute(CurrentTransaction);
            }
        }

        /// <inheritdoc/>
        public override void SetNumberOfElements(uint numberOfElements)
        {
            // Overrides the base setter to use a port-specific command; an unchanged count is
            // skipped.
            if (InSignal.NumberOfElements != numberOfElements)
            {
                var command = new SetNumberOfElementsInPortCommand(InSignal, numberOfElements);
                command.Execute(CurrentTransaction);
            }
        }
    }
}
