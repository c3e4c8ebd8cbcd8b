/*
 * Copies a simulator extension under another executable application inside one transaction. The
 * copy keeps the source's identity and settings; extension data and file references are copied
 * onto it, it is added to the new parent by command, and then its VPU, bus connectors and ports
 * are copied from the source. Copied files go to a fresh working directory below the given
 * temporary directory.
 */
using System;
using System.Collections.Generic;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ExecutableApplicationObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.SimulatorExtensionObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.SimulatorExtensionObjects.ImmutableObjects;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ExecutableApplicationCommands;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.SimExtCommands;
using torneTec.Veos.Components.ModelController.Internal.TransactionManagementClasses;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.DeepCopyCommands
{
    internal static class SimExtDeepCopyHelper
    {
        public static void CopyCoSimulationServer(
            ExecutableApplication newParent,
            SimulatorExtension cosim,
            string temporaryDirectoryFullPath,
            IDictionary<Guid, Guid> connectorChannelDictionary,
            Transaction currentTransaction,
            IRuntimeConfiguration runtimeConfiguration,
            IReadOnlyDictionary<Guid, IInSignal> initialSignalValues)
        {
            // The source must be attached to a parent; a detached extension stops the copy before
            // anything is created.
            if (cosim.Parent == null)
            {
                throw new Exceptions.ModelControllerException(DeepCopyHelper.NullParent);
            }

            var newCosim = new SimulatorExtension
            {
                ExtensionType = cosim.ExtensionType,
                FileSystemIdentifier = cosim.FileSystemIdentifier,
                ForeignReference = cosim.ForeignReference,
                Id = cosim.Id,
                IsReadOnly = cosim.IsReadOnly,
                Name = cosim.Name,
                StepSize = cosim.StepSize,
                Version = cosim.Version
            };

            // Extension data is optional; when absent the copy gets none, when present it is
            // copied through the shared helper with the new extension passed as owner.
            if (cosim.ExtensionData.HasValue)
            {
                newCosim.SetExtensionData(DeepCopyHelper.CopyExtensionDataDictionary(
                    cosim.ExtensionData.Value,
                    newCosim));
            }

            if (cosim.FileReferences != null)
            {
                CopyFileReferences(
                    newCosim,
                    (SimulatorExtensionFileReferences)cosim.FileReferences,
                    temporaryDirectoryFullPath,
                    currentTransaction);
            }

            // The add runs in the current transaction after the copy's own data and files are set,
            // and before the VPU, bus connector and port copies, which receive the added
            // extension.
            var command = new AddSimulatorExtensionCommand(newParent, newCosim);
            command.Execute(currentTransaction);

            DeepCopyHelper.CopyVpu(cosim, newCosim, runtimeConfiguration, currentTransaction);

            BusConnectorContainerDeepCopyHelper.CopyBusConnectorContainer(
                cosim,
                newCosim,
                connectorChannelDictionary,
                currentTransaction);

            PortContainerDeepCopyHelper.CopyPortContainer(
                cosim,
                newCosim,
                currentTransaction,
                initialSignalValues);
        }

        private static void CopyFileReferences(
            SimulatorExtension newParent,
            SimulatorExtensionFileReferences fileReferences,
            string temporaryDirectoryFullPath,
            Transaction currentTransaction)
        {
            if (fileReferences.Parent == null)
            {
                throw new Exceptions.ModelControllerException(DeepCopyHelper.NullParent);
            }

            // Resource file references are copied first, then added to a new file-reference set
            // whose working directory is a unique name below the temporary directory.
            ICollection<IFileReference> copiedResourceFiles =
                DeepCopyHelper.CopyFileReferenceCollection(fileReferences.ResourceFiles);

            var newFileReferences =
                new SimulatorExtensionFileReferences
                {
                    WorkingDirectory = DeepCopyHelper.GetUniqueDirectoryName(temporaryDirectoryFullPath)
                };

            foreach (IFileReference resourceFile in copiedResourceFiles)
            {
                newFileReferences.AddResourceFile(resourceFile);
            }

            // Runs only after every resource file has been added, and before the set is assigned
            // to the extension through a command in the same transaction.
            newFileReferences.Copy2WorkingDirectory();
            var command = new SetSimResourceFileReferencesCommand(newParent, newFileReferences);
            command.Execute(currentTransaction);
        }
    }
}
