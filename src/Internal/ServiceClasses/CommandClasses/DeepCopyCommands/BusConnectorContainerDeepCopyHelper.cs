/*
 * Deep-copies the bus connectors of one connector container into another inside a transaction.
 * Each connector, its extension data, its metadata and its typed settings are rebuilt as new
 * objects and attached through commands executed on the given transaction. Channel links are
 * carried across in a dictionary from connector id to channel id. BuildConnectorChannelDictionary
 * collects these links before copying, UpdateBusConnectionDictionary can translate their ids
 * through an old-to-new map, and CopyBusConnectorContainer resolves each link against the channels
 * of the target container's parent executable application. The target channels must therefore
 * already exist when the connectors are copied.
 */
using torneTec.Veos.Components.ModelController.Exceptions;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication.ImmutableObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ExecutableApplicationObjects;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.BusCommands.BusConnectorCommands;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.VpuCommands;
using torneTec.Veos.Components.ModelController.Internal.TransactionManagementClasses;
using torneTec.Veos.Libraries.DataModel;
using System;
using System.Collections.Generic;
using System.Linq;
using CanBusConnectorSettings = torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication.ImmutableObjects.CanBusConnectorSettings;
using EthBusConnectorSettings = torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication.ImmutableObjects.EthBusConnectorSettings;
using FlexRayBusConnectorSettings = torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication.ImmutableObjects.FlexRayBusConnectorSettings;
using IdealizedBusConnectorSettings = torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication.ImmutableObjects.IdealizedBusConnectorSettings;
using LinBusConnectorSettings = torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication.ImmutableObjects.LinBusConnectorSettings;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.DeepCopyCommands
{
    /// <summary>
    /// Class containing utilities related to the deep copying of Bus Connectors.
    /// </summary>
    internal class BusConnectorContainerDeepCopyHelper
    {
        /// <summary>
        /// Copies all bus connectors from the old VPU to the new vpu, also sets old connector channel references to the corresponding new connector.
        /// </summary>
        /// <param name="oldBusConnectorContainer">The object from which we want to copy.</param>
        /// <param name="newBusConnectorContainer">The object to which we want to copy.</param>
        /// <param name="connectorChannelDictionary">Dictionary mapping a connector id to the channel id it was mapped to beforehand.</param>
        /// <param name="currentTransaction">Current transaction.</param>
        internal static void CopyBusConnectorContainer(IBusConnectorContainer oldBusConnectorContainer,
            IBusConnectorContainer newBusConnectorContainer, IDictionary<Guid, Guid> connectorChannelDictionary, Transaction currentTransaction)
        {
            // Each connector is cast to the concrete BusConnector class, so a different
            // IBusConnector implementation makes the cast throw an InvalidCastException.
            // Connectors are copied one at a time, so a failure partway leaves the earlier
            // connectors already added on the transaction.
            foreach (IBusConnector busConnector in oldBusConnectorContainer.BusConnectors)
            {
                // The same dictionary is passed for every connector and is only read, never
                // changed, during the copy.
                CopyBusConnector(newBusConnectorContainer, (BusConnector)busConnector, connectorChannelDictionary, currentTransaction);
            }
        }

        /// <summary>
        /// Copies busconnector, sets channelreference and adds it to newParent.
        /// </summary> 
        private static void CopyBusConnector(IBusConnectorContainer newParent, BusConnector busConnector, IDictionary<Guid, Guid> connectorChannelDictionary, Transaction currentTransaction)
        {
            // The check runs before any command, so a connector with no parent adds nothing for
            // itself, although earlier connectors in the loop are already added.
            if (busConnector.Parent == null)
            {
                throw new ModelControllerException(DeepCopyHelper.NullParent);
            }

            // The Id is taken over unchanged, so the copy carries the source connector's id. That
            // id is the key used later to look up the connector's channel. Metadata, settings and
            // the channel reference are not set here but through separate commands further down.
            BusConnector newBusConnector = new BusConnector()
            {
                Id = busConnector.Id,
                Origin = busConnector.Origin,
                HandleId = busConnector.HandleId,
                Name = busConnector.Name,
                Protocol = busConnector.Protocol,
                ForeignReference = busConnector.ForeignReference,
                DataReplayEnabled = busConnector.DataReplayEnabled
            };

            // The copied extension dictionary is given newBusConnector as its owner, so it belongs
            // to the copy and not to the source connector.
            if (busConnector.ExtensionData.HasValue)
            {
                newBusConnector.SetExtensionData(DeepCopyHelper.CopyExtensionDataDictionary(busConnector.ExtensionData.Value, newBusConnector));
            }

            // The connector is added to the new container first, so the metadata, settings and
            // reference commands below act on a connector that is already part of the container.
            var addBusConnectorCommand = new AddBusConnectorCommand(newParent, newBusConnector);
            addBusConnectorCommand.Execute(currentTransaction);

            // Null metadata is skipped, so the copy then has no metadata command at all.
            if (busConnector.MetaData != null)
            {
                CopyBusConnectorMetaData(newBusConnector, (BusConnectorMetaData)busConnector.MetaData, currentTransaction);
            }

            // A null settings object is skipped in the same way, so the copy gets no settings.
            if (busConnector.BusConnectorSettings != null)
            {
                CopyBusConnectorSettings(newBusConnector, (BusConnectorSettings)busConnector.BusConnectorSettings, currentTransaction);
            }

            // find the channel id related to the given connector id and set channel reference (can not set directly since first the connectors of the new vpu must be copied already)
            if (connectorChannelDictionary.TryGetValue(busConnector.Id, out Guid oldChannelId))
            {
                // The old channel id is searched in the target application, so channels there must
                // carry the same ids as in the dictionary. If no channel matches, the search
                // returns null, and that null is passed on to the reference command as it is.
                IBusChannel newChannelReference = SearchForChannel(oldChannelId, (ExecutableApplication)newParent.Parent);
                var refCommand = new SetBusConnectorReferenceCommand(newBusConnector, (BusChannel)newChannelReference);
                refCommand.Execute(currentTransaction);
            }
        }

        /// <summary>
        /// Searches for a channel with the given id in the channel clusters of the ea.
        /// </summary>
        private static IBusChannel SearchForChannel(Guid channelId, ExecutableApplication parent)
        {
            // Flattens the channels of every cluster and returns the first one with a matching id,
            // or null if none matches. This is a linear scan, repeated once for each connector
            // that has an entry.
            return parent.BusClusters.SelectMany(cluster => cluster.Channels).FirstOrDefault(channel => channel.Id == channelId);
        }

        /// <summary>
        /// Copies the given busConnectorSettings and sets them for the newBusConnector.
        /// </summary>
        private static void CopyBusConnectorSettings(BusConnector newBusConnector, BusConnectorSettings busConnectorSettings, Transaction currentTransaction)
        {
            // Settings without a parent are rejected the same way as connectors and metadata
            // without one.
            if (busConnectorSettings.Parent == null)
            {
                throw new ModelControllerException(DeepCopyHelper.NullParent);
            }

            // The variable stays null for any settings type that no case below matches, so no
            // settings command runs for such a connector.
            DataModelClasses.BusCommunication.ImmutableObjects.BusConnectorSettings newBusConnectorSettings = null;

            // The case types are the using aliases that point into ImmutableObjects, so each case
            // tests for the concrete immutable class that it then constructs.
            switch (busConnectorSettings)
            {
                // CAN keeps its operation mode and both baud rates, the data-phase rate and the
                // default rate.
                case CanBusConnectorSettings casted:
                    newBusConnectorSettings = new DataModelClasses.BusCommunication.ImmutableObjects.CanBusConnectorSettings()
                    {
                        OperationMode = casted.OperationMode,
                        DataPhaseBaudRate = casted.DataPhaseBaudRate,
                        DefaultBaudRate = casted.DefaultBaudRate
                    };
                    break;

                // LIN keeps its operation mode and default baud rate. It has no data-phase rate.
                case LinBusConnectorSettings casted:
                    newBusConnectorSettings = new DataModelClasses.BusCommunication.ImmutableObjects.LinBusConnectorSettings()
                    {
                        OperationMode = casted.OperationMode,
                        DefaultBaudRate = casted.DefaultBaudRate
                    };
                    break;

                // Idealized settings carry only a default baud rate.
                case IdealizedBusConnectorSettings casted:
                    newBusConnectorSettings = new DataModelClasses.BusCommunication.ImmutableObjects.IdealizedBusConnectorSettings()
                    {
                        DefaultBaudRate = casted.DefaultBaudRate
                    };
                    break;

                // Ethernet is delegated to a helper. That helper returns null for Ethernet
                // subtypes other than raw and stack, which leaves the connector without settings.
                case EthBusConnectorSettings casted:
                    newBusConnectorSettings = CopyEthBusConnectorSettings(casted);
                    break;

                // FlexRay copies only the default baud rate.
                case FlexRayBusConnectorSettings casted:
                    newBusConnectorSettings = new DataModelClasses.BusCommunication.ImmutableObjects.FlexRayBusConnectorSettings()
                    {
                        DefaultBaudRate = casted.DefaultBaudRate
                    };
                    break;
            }

            if (newBusConnectorSettings != null)
            {
                // The default baud rate is read again from the base settings object, so every
                // recognised type ends up with the source's default rate.
                newBusConnectorSettings.DefaultBaudRate = busConnectorSettings.DefaultBaudRate;

                // The settings are set through a command, so the change is recorded on the current
                // transaction like the other steps.
                var setConnectorCommand = new SetBusConnectorSettingsCommand(newBusConnector, newBusConnectorSettings);
                setConnectorCommand.Execute(currentTransaction);
            }
        }

        /// <summary>
        /// Copies the given EthBusConnectorSettings and creates a new immutable version of it.
        /// </summary>
        private static DataModelClasses.BusCommunication.ImmutableObjects.EthBusConnectorSettings CopyEthBusConnectorSettings(IEthBusConnectorSettings oldBusConnectorSettings)
        {
            // Raw and stack settings are told apart by concrete type. Each branch builds a new
            // object of that same type.
            switch (oldBusConnectorSettings)
            {
                // Raw settings are flat: checksum offload flags, operation mode, baud rate and MAC
                // address are copied field by field.
                case DataModelClasses.BusCommunication.ImmutableObjects.EthRawConnectorSettings casted:
                    return new DataModelClasses.BusCommunication.ImmutableObjects.EthRawConnectorSettings()
                    {
                        EnableOffloadChecksumUDP = casted.EnableOffloadChecksumUDP,
                        EnableOffloadChecksumTCP = casted.EnableOffloadChecksumTCP,
                        OperationMode = casted.OperationMode,
                        EnableOffloadChecksumICMP = casted.EnableOffloadChecksumICMP,
                        EnableOffloadChecksumIPv4 = casted.EnableOffloadChecksumIPv4,
                        DefaultBaudRate = casted.DefaultBaudRate,
                        MacAddress = casted.MacAddress
                    };

                case DataModelClasses.BusCommunication.ImmutableObjects.EthStackConnectorSettings casted:
                    // Stack settings are copied in depth. Each network interface is copied, each
                    // VLAN inside it is copied, and each IP configuration is copied at both
                    // levels. The projections are handed to the constructor.
                    return new DataModelClasses.BusCommunication.ImmutableObjects.EthStackConnectorSettings(casted.NetworkInterfaces.Select(networkInterface => CopyEthNetworkInterface(networkInterface)))
                    {
                        OperationMode = casted.OperationMode,
                        DefaultBaudRate = casted.DefaultBaudRate
                    };

                default:
                    return null;
            }
        }

        /// <summary>
        /// Copies the given EthIPConfiguraion and creates a new immutable version of it.
        /// </summary>
        private static DataModelClasses.BusCommunication.ImmutableObjects.EthIPConfiguration CopyEthIpConfiguration(IEthIPConfiguration oldIPConfiguration)
        {
            // Fresh arrays of the same length are filled with CopyTo, so the new configuration
            // does not share the Address and Router arrays with the source. For example, a 4-byte
            // address gives a separate 4-byte array.
            byte[] oldAddress = new byte[oldIPConfiguration.Address.Length];
            byte[] oldRouter = new byte[oldIPConfiguration.Router.Length];

            oldIPConfiguration.Address.CopyTo(oldAddress, 0);
            oldIPConfiguration.Router.CopyTo(oldRouter, 0);

            return new DataModelClasses.BusCommunication.ImmutableObjects.EthIPConfiguration()
            {
                Type = oldIPConfiguration.Type,
                Address = oldAddress,
                NetMask = oldIPConfiguration.NetMask,
                Router = oldRouter
            };
        }

        /// <summary>
        /// Copies the given EthVLanInterface and creates a new immutable version of it.
        /// </summary>
        private static DataModelClasses.BusCommunication.ImmutableObjects.EthVLanInterface CopyEthVLanInterface(IEthVLanInterface oldVLanInterface)
        {
            // The VLAN's own IP configurations are copied one by one and passed to the
            // constructor. The remaining VLAN fields are assigned in the initializer.
            return new DataModelClasses.BusCommunication.ImmutableObjects.EthVLanInterface(oldVLanInterface.IPConfigurations.Select(ipconfig => CopyEthIpConfiguration(ipconfig)))
            {
                Name = oldVLanInterface.Name,
                HandleId = oldVLanInterface.HandleId,
                PriorityCodePoint = oldVLanInterface.PriorityCodePoint,
                Identifier = oldVLanInterface.Identifier,
                DropEligibleIndicator = oldVLanInterface.DropEligibleIndicator
            };
        }

        /// <summary>
        /// Copies the given EthNetworkInterface and creates a new immutable version of it.
        /// </summary>
        private static DataModelClasses.BusCommunication.ImmutableObjects.EthNetworkInterface CopyEthNetworkInterface(IEthNetworkInterface oldNetworkInterface)
        {
            // The MAC address bytes are copied into a new array of equal length, for example 6
            // bytes into a new 6-byte array, so the interfaces do not share it.
            byte[] oldMAC = new byte[oldNetworkInterface.MacAddress.Length];

            oldNetworkInterface.MacAddress.CopyTo(oldMAC, 0);

            // The constructor takes the copied VLAN interfaces first and the interface-level IP
            // configurations second.
            return new DataModelClasses.BusCommunication.ImmutableObjects.EthNetworkInterface(
                oldNetworkInterface.VLanInterfaces.Select(vlan => CopyEthVLanInterface(vlan)), oldNetworkInterface.IPConfigurations.Select(ipconfig => CopyEthIpConfiguration(ipconfig)))
            {
                Name = oldNetworkInterface.Name,
                HandleId = oldNetworkInterface.HandleId,
                MacAddress = oldMAC
            };
        }

        /// <summary>
        /// Copies the given BusConnectorMetaData and sets it for the newParent BusConnector.
        /// </summary>
        private static void CopyBusConnectorMetaData(BusConnector newParent, BusConnectorMetaData metaData, Transaction currentTransaction)
        {
            // Metadata without a parent throws before any command is built for it.
            if (metaData.Parent == null)
            {
                throw new ModelControllerException(DeepCopyHelper.NullParent);
            }

            // Four metadata fields are carried over into a new metadata object.
            BusConnectorMetaData newMetaData = new BusConnectorMetaData()
            {
                BusConfigurationName = metaData.BusConfigurationName,
                BusConfigurationPart = metaData.BusConfigurationPart,
                CommunicationMatrixName = metaData.CommunicationMatrixName,
                CommunicationMatrixContentHash = metaData.CommunicationMatrixContentHash
            };

            // The metadata is attached through a command on the current transaction, after the
            // connector has been added.
            var setMetaDataCommand = new SetBusConnectorMetaDataCommand(newParent, newMetaData);
            setMetaDataCommand.Execute(currentTransaction);
        }

        /// <summary>
        /// Builds dictionary channels with key connectorId and value ChannelId.
        /// </summary>
        /// <param name="vpus">List of VirtualPhysicalUnits from which to get the mapping.</param>
        /// <param name="executableApplication">The executable application holding the containers and channels.</param>
        internal static IDictionary<Guid, Guid> BuildConnectorChannelDictionary(IEnumerable<IBusConnectorContainer> vpus, IExecutableApplication executableApplication)
        {
            // Maps connector id to channel id. It is filled from two sets of containers that do
            // not overlap.
            IDictionary<Guid, Guid> connectorChannelDictionary = new Dictionary<Guid, Guid>();

            // The input is materialised once, or reused if it is already a list, because it is
            // enumerated once for every container of the application and once more in the second
            // loop.
            IList<IBusConnectorContainer> busConnectorContainers = vpus as IList<IBusConnectorContainer> ?? vpus.ToList();

            // The first pass covers containers that are both in the application and in the given
            // list. The double negation of All is true when some listed container has the same id.
            foreach (IBusConnectorContainer process in executableApplication.BusConnectorContainers)
            {
                //In Case when process is copied
                if (!busConnectorContainers.All(a => a.Id != process.Id))
                {
                    // In this pass every connector with a channel reference is recorded, whether
                    // or not its channel is found in this application.
                    foreach (IBusConnector connector in process.BusConnectors)
                    {
                        if (connector.ChannelReference.HasValue)
                        {
                            // Dictionary.Add throws an ArgumentException if the same connector id
                            // appears twice.
                            connectorChannelDictionary.Add(connector.Id, connector.ChannelReference.Value.Id);
                        }
                    }
                }
            }

            // in case a process/VPU is added to an executableApplication which was copied itself and was not in the EA beforehand
            foreach (IBusConnectorContainer process in busConnectorContainers.Where(app => !executableApplication.BusConnectorContainers.Contains(app.Id)))
            {
                // The second pass covers listed containers that the application does not yet hold,
                // and only their connectors that have a channel reference.
                foreach (IBusConnector connector in process.BusConnectors.Where(c => c.ChannelReference.HasValue))
                {
                    // Links from these containers are kept only when the referenced channel exists
                    // in one of this application's clusters. Links to channels outside the
                    // application are dropped.
                    if (executableApplication.BusClusters.SelectMany(b => b.Channels).Select(ch => ch.Id).Contains(connector.ChannelReference.Value.Id))
                    {
                        connectorChannelDictionary.Add(connector.Id, connector.ChannelReference.Value.Id);
                    }
                }
            }

            // The result may be empty if no container matched or no connector had a channel
            // reference.
            return connectorChannelDictionary;
        }

        /// <summary>
        /// Uses oldNewIdDictionary to update beforehand created connectorChannelDictionary that connects old IDs to new IDs.
        /// </summary>
        public static IDictionary<Guid, Guid> UpdateBusConnectionDictionary(IDictionary<Guid, Guid> connectorChannelDictionary, IDictionary<Guid, Guid> oldNewIdDictionary)
        {
            // Builds a new dictionary and leaves the input dictionary unchanged.
            Dictionary<Guid, Guid> newDictionary = new Dictionary<Guid, Guid>();

            foreach (KeyValuePair<Guid, Guid> entry in connectorChannelDictionary)
            {
                // Ids missing from the map are kept as they are. For example, the entry C1→Ch1
                // with the map {C1→C2} and Ch1 not mapped gives C2→Ch1.
                if (!oldNewIdDictionary.TryGetValue(entry.Key, out Guid newGuid))
                {
                    newGuid = entry.Key;
                }

                // The channel id is translated the same way, independently of the key.
                if (!oldNewIdDictionary.TryGetValue(entry.Value, out Guid newValue))
                {
                    newValue = entry.Value;
                }

                // Add throws if two entries end up with the same key, for example when two old
                // connector ids map to one new id, or a mapped key equals an unmapped one.
                newDictionary.Add(newGuid, newValue);
            }

            // The returned dictionary has as many entries as the input, unless Add has thrown.
            return newDictionary;
        }
    }
}
