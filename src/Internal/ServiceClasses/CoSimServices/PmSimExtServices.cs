/*
 * Adds three setters to the inherited simulator extension services, each applying a change to the
 * inherited CoSimulationServer as a command executed in the current transaction. Only the
 * read-only flag is compared with the stored value first. The description file and version
 * commands run on every call that passes the null check, even when the value is unchanged.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.SimulatorExtensionObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.VpuBase.ImmutableObjects;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessCommands;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.VpuCommands;
using torneTec.Veos.Components.ModelController.Internal.TransactionManagementClasses;
using torneTec.Veos.Components.ModelController.Services.SimExtServices;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CoSimServices
{
    internal class PmSimExtServices : SimExtServices, IPmSimExtServices
    {
        internal PmSimExtServices(SimulatorExtension cosim, Transaction currentTransaction)
            : base(cosim, currentTransaction)
        {
        }

        /// <inheritdoc />
        public void SetIsReadOnly(bool isReadOnly)
        {
            // Skipping when the flag already matches keeps an unchanged value from producing a
            // command in the transaction.
            if (CoSimulationServer.IsReadOnly != isReadOnly)
            {
                var command = new SetIsReadOnlyCommand(CoSimulationServer, isReadOnly);
                command.Execute(CurrentTransaction);
            }
        }

        /// <inheritdoc />
        public void SetDescriptionFile(IFileReference descriptionFile)
        {
            ServiceProvider.CheckNull(descriptionFile);

            // The cast requires the concrete FileReference type, so any other IFileReference
            // implementation makes it throw InvalidCastException.
            var command = new SetDescriptionFileCommand(CoSimulationServer, (FileReference)descriptionFile);
            command.Execute(CurrentTransaction);
        }

        /// <inheritdoc />
        public void SetVersion(string version)
        {
            ServiceProvider.CheckNull(version);

            var command = new SetVersionCommand(CoSimulationServer, version);
            command.Execute(CurrentTransaction);
        }
    }
}
