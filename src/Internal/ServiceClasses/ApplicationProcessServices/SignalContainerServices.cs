/*
 * Adds and removes input signals, output signals and signal groups on a signal container. Every
 * method takes the same path: check the argument with ServiceProvider.CheckNull, test whether its
 * Id is in the matching collection, then either run a command on the transaction given at
 * construction or submit an InvalidItemIdInCollection message. An add needs the Id to be absent
 * and a remove needs it present. The success branch returns early, so the message lines run only
 * when the test fails. InSignals and OutSignals are checked separately, and no method consults the
 * other collection.
 */
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.BaseServices;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessCommands.SignalContainerCommands;
using torneTec.Veos.Components.ModelController.Internal.TransactionManagementClasses;
using torneTec.Veos.Components.ModelController.Messages;
using torneTec.Veos.Components.ModelController.Services.ApplicationProcessServices;
using torneTec.Veos.Libraries.DataModel;
using torneTec.Veos.Libraries.VeosCore.MessageHandling;
namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.ApplicationProcessServices
{
    /// <summary>
    /// Provides services related to the <see cref="ISignalContainer"/> interface.
    /// </summary>
    internal class SignalContainerServices : NamedEntityServices, ISignalContainerServices
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SignalContainerServices"/> class.
        /// </summary>
        /// <param name="simulationEntity">The serviced <see cref="ISignalContainer"/> object.</param>
        /// <param name="currentTransaction">The initiating transaction.</param>
        public SignalContainerServices(ISignalContainer simulationEntity, Transaction currentTransaction)
            : base(simulationEntity, currentTransaction)
        {
        }

        /// <summary>
        /// Cast to the concrete SignalContainer so InSignals, OutSignals and SignalGroups can be
        /// read; any other ISignalContainer class throws InvalidCastException here.
        /// </summary>
        private SignalContainer SignalContainer => (SignalContainer)ServicedObject;

        /// <inheritdoc/>
        public void AddInSignal(IInSignal inSignal)
        {
            // CheckNull runs before inSignal.Id is read, both for the Contains test and for the
            // message.
            ServiceProvider.CheckNull(inSignal);
            if (!SignalContainer.InSignals.Contains(inSignal.Id))
            {
                // The command receives the concrete InSignal, so the argument must be that class
                // or the cast throws.
                var command = new AddInSignalCommand(SignalContainer, (InSignal)inSignal);

                command.Execute(CurrentTransaction);
                // Returning here keeps the duplicate-Id message below from also being submitted.
                return;
            }
            // Reached only when an input signal with the same Id is already held; the container
            // stays unchanged.
            var message = new InvalidItemIdInCollection(inSignal.Id.ToString(), "ISignalContainer.InSignals");
            VeosMessageForwarder.Default.Submit(message);
        }

        /// <inheritdoc/>
        public void RemoveInSignal(IInSignal inSignal)
        {
            ServiceProvider.CheckNull(inSignal);
            // Removal matches by Id, so a different object carrying a held Id passes the test, and
            // the command is built from that argument object rather than from the stored instance.
            if (SignalContainer.InSignals.Contains(inSignal.Id))
            {
                var command = new RemoveInSignalCommand(SignalContainer, (InSignal)inSignal);
                command.Execute(CurrentTransaction);
                return;
            }
            var message = new InvalidItemIdInCollection(inSignal.Id.ToString(), "ISignalContainer.InSignals");
            VeosMessageForwarder.Default.Submit(message);
        }

        /// <inheritdoc/>
        public void AddOutSignal(IOutSignal outSignal)
        {
            ServiceProvider.CheckNull(outSignal);
            // OutSignals is checked on its own, so an Id present only in InSignals does not block
            // this add.
            if (!SignalContainer.OutSignals.Contains(outSignal.Id))
            {
                var command = new AddOutSignalCommand(SignalContainer, (OutSignal)outSignal);

                command.Execute(CurrentTransaction);
                return;
            }
            var message = new InvalidItemIdInCollection(outSignal.Id.ToString(), "ISignalContainer.OutSignals");
            VeosMessageForwarder.Default.Submit(message);
        }

        /// <inheritdoc/>
        public void RemoveOutSignal(IOutSignal outSignal)
        {
            ServiceProvider.CheckNull(outSignal);
            // Example: after AddOutSignal with a signal of Id 3, RemoveOutSignal with Id 3 runs
            // the command; once OutSignals no longer contains Id 3, a further call reaches the
            // message branch.
            if (SignalContainer.OutSignals.Contains(outSignal.Id))
            {
                var command = new RemoveOutSignalCommand(SignalContainer, (OutSignal)outSignal);
                command.Execute(CurrentTransaction);
                return;
            }
            var message = new InvalidItemIdInCollection(outSignal.Id.ToString(), "ISignalContainer.OutSignals");
            VeosMessageForwarder.Default.Submit(message);
        }

        /// <summary>
        /// Adds the provided <see cref="ISignalGroup"/> to the invoking <see cref="SignalContainer"/> object.
        /// </summary>
        /// <param name="signalGroup">The <see cref="ISignalGroup"/> object.</param>
        public void AddSignalGroup(ISignalGroup signalGroup)
        {
            ServiceProvider.CheckNull(signalGroup);
            // A group whose Id is already among the container's signal groups is not added.
            if (!SignalContainer.SignalGroups.Contains(signalGroup.Id))
            {
                // The signal group is cast to SignalGroup for the command; the Id check above has
                // already ruled out a duplicate.
                var command = new AddSignalGroupCommand(SignalContainer, (SignalGroup)signalGroup);

                command.Execute(CurrentTransaction);
                return;
            }
            var message = new InvalidItemIdInCollection(signalGroup.Id.ToString(), "ISignalContainer.SignalGroups");
            VeosMessageForwarder.Default.Submit(message);
        }

        /// <summary>
        /// Removes the provided <see cref="ISignalGroup"/> from the invoking <see cref="SignalContainer"/> object.
        /// </summary>
        /// <param name="signalGroup">The <see cref="ISignalGroup"/> object.</param>
        public void RemoveSignalGroup(ISignalGroup signalGroup)
        {
            ServiceProvider.CheckNull(signalGroup);
            // The group is removed only when its Id is found in SignalGroups; otherwise a message is
            // submitted.
            if (SignalContainer.SignalGroups.Contains(signalGroup.Id))
            {
                // This runs only for a held Id, and the early return skips the message.
                var command = new RemoveSignalGroupCommand(SignalContainer, (SignalGroup)signalGroup);
                command.Execute(CurrentTransaction);
                return;
            }
            var message = new InvalidItemIdInCollection(signalGroup.Id.ToString(), "IPortContainer.PortGroups");
            VeosMessageForwarder.Default.Submit(message);
        }
    }
}
