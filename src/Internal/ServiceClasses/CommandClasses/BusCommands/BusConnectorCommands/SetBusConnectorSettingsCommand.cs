/*
 * Replaces a bus connector's settings object as an undoable command and keeps parent links in step
 * with the swap. Execute assigns the new settings, parents the new object to the connector and
 * then detaches the old one. Undo assigns the old settings, reparents the old object and detaches
 * the new one. For Ethernet stack settings, the walk also reaches the network interfaces, their IP
 * configurations, their VLAN interfaces and those VLAN interfaces' IP configurations.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication.ImmutableObjects;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.BusCommands.BusConnectorCommands
{
    internal class SetBusConnectorSettingsCommand : AbstractCommand
    {
        #region Constructors

        public SetBusConnectorSettingsCommand(
            BusConnector busConnector,
            BusConnectorSettings settings
        ) : base(busConnector)
        {
            newSettings = settings;
            // The explicit cast throws if the connector holds settings of another type; null
            // passes through, so either side of the swap may be null.
            oldSettings = (BusConnectorSettings)busConnector.BusConnectorSettings;
        }

        #endregion

        #region Properties

        private BusConnector BusConnector => (BusConnector)AffectedObject;

        #endregion

        #region abstract command implementation

        protected override void InternalExecute()
        {
            BusConnector.BusConnectorSettings = newSettings;

            // A null new value leaves the connector with no settings, and nothing is parented.
            if(newSettings != null) {
                newSettings.SetParent(BusConnector);

                // Nested objects are walked only for Ethernet stack settings; for any other
                // settings type just the top-level object is reparented.
                if (newSettings is EthStackConnectorSettings ethStackConnectorSettings)
                {
                    foreach (EthNetworkInterface netIf in ethStackConnectorSettings.NetworkInterfaces)
                    {
                        // Every nested object is parented directly to the connector, not to the
                        // settings or interface that contains it.
                        netIf.SetParent(BusConnector);

                        foreach (EthIPConfiguration ipConfig in netIf.IPConfigurations)
                        {
                            ipConfig.SetParent(BusConnector);
                        }

                        // Example: one network interface with two IP configurations and one VLAN
                        // interface holding one IP configuration gives 1 settings + 1 interface +
                        // 2 + 1 VLAN + 1 = 6 SetParent calls for the tree.
                        foreach (EthVLanInterface vLanInterface in netIf.VLanInterfaces)
                        {
                            vLanInterface.SetParent(BusConnector);
                            foreach (EthIPConfiguration ipConfig in vLanInterface.IPConfigurations)
                            {
                                ipConfig.SetParent(BusConnector);
                            }
                        }
                    }
                }
            }

            // The old tree is detached after the new one is parented, using the same four-level
            // walk with null as the parent.
            if(oldSettings != null) {
                oldSettings.SetParent(null);

                if (oldSettings is EthStackConnectorSettings ethStackConnectorSettings)
                {
                    foreach (EthNetworkInterface netIf in ethStackConnectorSettings.NetworkInterfaces)
                    {
                        netIf.SetParent(null);

                        foreach (EthIPConfiguration ipConfig in netIf.IPConfigurations)
                        {
                            ipConfig.SetParent(null);
                        }

                        foreach (EthVLanInterface vLanInterface in netIf.VLanInterfaces)
                        {
                            vLanInterface.SetParent(null);
                            foreach (EthIPConfiguration ipConfig in vLanInterface.IPConfigurations)
                            {
                                ipConfig.SetParent(null);
                            }
                        }
                    }
                }
            }
        }

        protected override void InternalUndo()
        {
            BusConnector.BusConnectorSettings = oldSettings;

            if (oldSettings != null)
            {
                // Undo mirrors execute in order: the restored tree gets its parent first, then the
                // discarded tree is detached.
                oldSettings.SetParent(BusConnector);
                if (oldSettings is EthStackConnectorSettings ethStackConnectorSettings)
                {
                    foreach (EthNetworkInterface netIf in ethStackConnectorSettings.NetworkInterfaces)
                    {
                        netIf.SetParent(BusConnector);

                        foreach (EthIPConfiguration ipConfig in netIf.IPConfigurations)
                        {
                            ipConfig.SetParent(BusConnector);
                        }

                        foreach (EthVLanInterface vLanInterface in netIf.VLanInterfaces)
                        {
                            vLanInterface.SetParent(BusConnector);
                            foreach (EthIPConfiguration ipConfig in vLanInterface.IPConfigurations)
                            {
                                ipConfig.SetParent(BusConnector);
                            }
                        }
                    }
                }
            }

            // This walk must match the one in execute; a nested level added there but not here
            // would stay parented after undo.
            if (newSettings != null)
            {
                newSettings.SetParent(null);
                if (newSettings is EthStackConnectorSettings ethStackConnectorSettings)
                {
                    foreach (EthNetworkInterface netIf in ethStackConnectorSettings.NetworkInterfaces)
                    {
                        netIf.SetParent(null);

                        foreach (EthIPConfiguration ipConfig in netIf.IPConfigurations)
                        {
                            ipConfig.SetParent(null);
                        }

                        foreach (EthVLanInterface vLanInterface in netIf.VLanInterfaces)
                        {
                            vLanInterface.SetParent(null);
                            foreach (EthIPConfiguration ipConfig in vLanInterface.IPConfigurations)
                            {
                                ipConfig.SetParent(null);
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region Fields

        private readonly BusConnectorSettings newSettings;
        private readonly BusConnectorSettings oldSettings;

        #endregion
    } // class SetBusConnectorSettingsCommand
} // namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.BusCommands.BusConnectorCommands
