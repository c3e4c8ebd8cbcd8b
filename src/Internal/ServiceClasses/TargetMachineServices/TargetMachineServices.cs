/*
 * Edits a target machine. Its own numbers, settings and file references are changed by commands
 * executed in the current transaction. Metadata, the file system identifier and the source
 * container go to a VpuServices instance, and bus connectors go to a BusConnectorContainerServices
 * instance, both built in the constructor over the same machine and transaction. Every setter that
 * issues its own command first compares with the stored value and does nothing when they match.
 */
using System;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.TargetMachineObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.TargetMachineObjects.ImmutableObjects;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.BaseServices;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.BusServices;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.TargetMachineCommands;
using torneTec.Veos.Components.ModelController.Internal.TransactionManagementClasses;
using torneTec.Veos.Components.ModelController.Services.TargetMachineServices;
using torneTec.Veos.Libraries.DataModel;


namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.TargetMachineServices
{
	internal class TargetMachineServices : NamedEntityServices, ITargetMachineServices
	{
		#region Members

		/// <summary>
		/// The class derives from NamedEntityServices, so the VPU operations reach VpuServices
		/// through this field instead of through inheritance.
		/// </summary>
		private readonly VpuServices vpuServices;

		private readonly BusConnectorContainerServices busConnectorContainerServices;

		#endregion


		#region Constructors

		public TargetMachineServices(ITargetMachine simulationEntity, Transaction currentTransaction) : base(simulationEntity, currentTransaction)
		{
			vpuServices = new VpuServices(simulationEntity, currentTransaction);
			busConnectorContainerServices = new BusConnectorContainerServices(simulationEntity, currentTransaction);
		}

		#endregion

		#region Properties

		/// <summary>
		/// The <see cref="TargetMachine"/> as egress type.
		/// </summary>
		protected TargetMachine TargetMachine => (TargetMachine)ServicedObject;

		#endregion

		#region ITargetMachineServices

		/// <inheritdoc />
		public void SetMetaData(IProcessMetaData metaData) => vpuServices.SetMetaData(metaData);

		/// <inheritdoc />
		public void SetFileSystemIdentifier(string fileName) => vpuServices.SetFileSystemIdentifier(fileName);

		/// <inheritdoc />
		public void AddBusConnector(IBusConnector busConnector) => busConnectorContainerServices.AddBusConnector(busConnector);

		/// <inheritdoc />
		public void RemoveBusConnector(IBusConnector busConnector) => busConnectorContainerServices.RemoveBusConnector(busConnector);

		/// <inheritdoc />
		public void SetMemorySize(uint memorySize)
		{
			// An equal size returns early, so repeating the same value adds no command to the
			// transaction.
			if (TargetMachine.MemorySize == memorySize)
				return;

			var command = new SetMemorySizeCommand(TargetMachine, memorySize);
			command.Execute(CurrentTransaction);
		}

		/// <inheritdoc />
		public void SetNumberOfCpuCores(ushort numberOfCpuCores)
		{
			if (TargetMachine.NumberOfCpuCores == numberOfCpuCores)
				return;

			var command = new SetNumberOfCpusCommand(TargetMachine, numberOfCpuCores);
			command.Execute(CurrentTransaction);
		}

		/// <inheritdoc />
		public void SetHypervisorConnectionSettings(IHypervisorConnectionSettings hypervisorConnectionSettings)
		{
			// A null argument throws before the comparison, and the cast below requires the
			// concrete HypervisorConnectionSettings type.
			ServiceProvider.CheckNull(hypervisorConnectionSettings);

			if (TargetMachine.HypervisorConnectionSettings == hypervisorConnectionSettings)
				return;

			var command = new SetHypervisorConnectionSettingsCommand(TargetMachine, (HypervisorConnectionSettings)hypervisorConnectionSettings);
			command.Execute(CurrentTransaction);
		}

		/// <inheritdoc />
		public void SetTargetMachineFileReferences(ITargetMachineFileReferences targetMachineFileReferences)
		{
			// Same pattern as above: null throws first, a match by == returns, and the cast
			// requires TargetMachineFileReferences.
			ServiceProvider.CheckNull(targetMachineFileReferences);

			if (targetMachineFileReferences == TargetMachine.FileReferences)
				return;

			var command = new SetTargetMachineFileReferencesCommand(TargetMachine, (TargetMachineFileReferences)targetMachineFileReferences);
			command.Execute(CurrentTransaction);
		}

		/// <inheritdoc />
		public void SetSourceContainer(ISourceContainer sourceContainer) 
			=> vpuServices.SetSourceContainer(sourceContainer);

		/// <summary>
		/// Unlike the simulator extension step size, this takes a non-nullable value, so there is
		/// no null case.
		/// </summary>
		public void SetStepSize(double stepSize)
		{
			// A difference below double.Epsilon counts as equal, so only an exact match is
			// skipped: a stored 0.001 with a requested 0.001 returns, while 0.001 versus 0.002
			// issues a command.
			if (Math.Abs(stepSize - TargetMachine.StepSize) < double.Epsilon)
				return;

			var command = new SetTargetMachineStepSizeCommand(TargetMachine, stepSize);
			command.Execute(CurrentTransaction);
		}

		#endregion
	}
}
