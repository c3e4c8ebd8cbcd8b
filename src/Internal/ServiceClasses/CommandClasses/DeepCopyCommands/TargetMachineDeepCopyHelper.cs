/*
 * Copies a target machine under another executable application within one transaction. Its order
 * differs from the simulator-extension copy: the VPU is copied before the machine is added to the
 * new parent, the hypervisor connection settings and file references are set after it, and bus
 * connectors come last. No port container is copied for a target machine.
 */
using System;
using System.Collections.Generic;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ExecutableApplicationObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.TargetMachineObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.TargetMachineObjects.ImmutableObjects;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ExecutableApplicationCommands;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.TargetMachineCommands;
using torneTec.Veos.Components.ModelController.Internal.TransactionManagementClasses;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.DeepCopyCommands
{
    internal static class TargetMachineDeepCopyHelper
    {
        public static void CopyTargetMachine(
            ExecutableApplication newParent,
            TargetMachine targetMachine,
            string temporaryDirectoryFullPath,
            IDictionary<Guid, Guid> connectorChannelDictionary,
            Transaction currentTransaction,
            IRuntimeConfiguration rc)
        {
            // A target machine without a parent stops the copy before anything is created or
            // added.
            if (targetMachine.Parent == null)
            {
                throw new Exceptions.ModelControllerException(DeepCopyHelper.NullParent);
            }

            var newTargetMachine = new TargetMachine
            {
                Id = targetMachine.Id,
                Version = targetMachine.Version,
                IsReadOnly = targetMachine.IsReadOnly,
                Name = targetMachine.Name,
                FileSystemIdentifier = targetMachine.FileSystemIdentifier,
                ForeignReference = targetMachine.ForeignReference,
                StepSize = targetMachine.StepSize,
                MemorySize = targetMachine.MemorySize,
                NumberOfCpuCores = targetMachine.NumberOfCpuCores
            };

            // Runs before the add, so the VPU is copied onto a machine that is not yet under the
            // new parent.
            DeepCopyHelper.CopyVpu(targetMachine, newTargetMachine, rc, currentTransaction);

            var command = new AddTargetMachineCommand(newParent, newTargetMachine);
            command.Execute(currentTransaction);

            // A new settings object carries over only the MAC range and connection type, so the
            // copy does not share the source's settings instance.
            var settings = new HypervisorConnectionSettings
            {
                MacRange = targetMachine.HypervisorConnectionSettings.MacRange,
                ConnectionType = targetMachine.HypervisorConnectionSettings.ConnectionType
            };

            var setHypervisorConnectionSettingsCommand = new SetHypervisorConnectionSettingsCommand(newTargetMachine, settings);
            setHypervisorConnectionSettingsCommand.Execute(currentTransaction);

            // No file references on the source means none on the copy.
            if (targetMachine.FileReferences != null)
            {
                CopyFileReferences(
                    newTargetMachine,
                    (TargetMachineFileReferences)targetMachine.FileReferences,
                    temporaryDirectoryFullPath,
                    currentTransaction);
            }

            // Bus connectors are copied last and get the caller's connector-channel dictionary.
            BusConnectorContainerDeepCopyHelper.CopyBusConnectorContainer(
                targetMachine,
                newTargetMachine,
                connectorChannelDictionary,
                currentTransaction);
        }

        private static void CopyFileReferences(
            TargetMachine newParent,
            TargetMachineFileReferences fileReferences,
            string temporaryDirectoryFullPath,
            Transaction currentTransaction)
        {
            if (fileReferences.Parent == null)
            {
                throw new Exceptions.ModelControllerException(DeepCopyHelper.NullParent);
            }

            // The description file may be missing; the copy then has none, as the check below
            // skips setting it.
            IFileReference copiedDescriptionFile =
                DeepCopyHelper.CopyNullableFileReference(fileReferences.DescriptionFile);

            ICollection<IFileReference> copiedMachineApplicationFiles =
                DeepCopyHelper.CopyFileReferenceCollection(fileReferences.MachineApplicationFiles);

            // The working directory gets a unique name below the temporary directory.
            var newFileReferences = new TargetMachineFileReferences
            {
                WorkingDirectory = DeepCopyHelper.GetUniqueDirectoryName(temporaryDirectoryFullPath)
            };

            if (copiedDescriptionFile != null)
            {
                newFileReferences.SetDescriptionFile(copiedDescriptionFile);
            }

            foreach (IFileReference machineApplicationFile in copiedMachineApplicationFiles)
            {
                newFileReferences.AddMachineApplicationFile(machineApplicationFile);
            }

            // Runs after the description and all machine application files are set, then the set
            // is assigned to the new machine by command in the same transaction.
            newFileReferences.Copy2WorkingDirectory();
            var command = new SetTargetMachineFileReferencesCommand(newParent, newFileReferences);
            command.Execute(currentTransaction);
        }
    }
}
