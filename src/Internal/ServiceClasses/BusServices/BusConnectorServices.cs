/*
 * Edits the properties of a single bus connector, on top of the name and foreign reference edits
 * inherited from NamedEntityServices. Each setter turns a change into a command executed in the
 * current transaction. Metadata, protocol, handle id, settings, origin and the data-replay flag
 * are first compared with the current value and left alone when equal. Extension data is the
 * exception and is always written.
 */
using torneTec.Veos.Components.ModelController.Exceptions;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication.ImmutableObjects;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.BaseServices;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessCommands;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.BusCommands.BusConnectorCommands;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CoSimCommands;
using torneTec.Veos.Components.ModelController.Internal.TransactionManagementClasses;
using torneTec.Veos.Components.ModelController.Messages;
using torneTec.Veos.Components.ModelController.Properties;
using torneTec.Veos.Components.ModelController.Services.BusServices;
using torneTec.Veos.Components.ModelController.Services.SimExtServices;
using torneTec.Veos.Libraries.DataModel;
using torneTec.Veos.Libraries.VeosCore.MessageHandling;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.BusServices;

internal class BusConnectorServices : NamedEntityServices,
                                      IBusConnectorServices
{
    #region == Constructor ==

    public BusConnectorServices(BusConnector busConnector,
                                Transaction currentTransaction)
        : base(busConnector, currentTransaction)
    {
    }

    #endregion

    #region == Private Content ==

    /// <summary>
    /// Typed view of ServicedObject; the cast holds because the constructor only accepts a
    /// BusConnector.
    /// </summary>
    private BusConnector BusConnector
    {
        get
        {
            return (BusConnector) this.ServicedObject;
        }
    }

    #endregion

    #region == IBusConnectorServices ==

    public void SetMetaData(IBusConnectorMetaData metaData)
    {
        ServiceProvider.CheckNull(metaData);
        if (metaData == this.BusConnector.MetaData) // same data means nothing to be done
        {
            return;
        }

        // The metadata and settings commands take concrete types, so the interface arguments are
        // converted with as.
        var command = new SetBusConnectorMetaDataCommand(this.BusConnector, metaData as BusConnectorMetaData);
        command.Execute(this.CurrentTransaction);
    }

    public void SetBusProtocol(BusProtocol protocol)
    { 
        // This is an enum comparison, so setting the protocol a connector already uses creates no
        // command.
        if (this.BusConnector.Protocol != protocol)
        {
            var command = new SetBusConnectorProtocolCommand(this.BusConnector, protocol);
            command.Execute(this.CurrentTransaction);
        }
    }

    public void SetHandleId(uint handleId)
    {
        // Handle ids are compared numerically, and any uint value, including 0, is accepted
        // without a range check.
        if (this.BusConnector.HandleId != handleId)
        {
            var command = new SetBusConnectorHandleIdCommand(this.BusConnector, handleId);
            command.Execute(this.CurrentTransaction);
        }
    }

    public void SetBusConnectorSettings(IBusConnectorSettings busConnectorSettings)
    {
        ServiceProvider.CheckNull(busConnectorSettings);
        if (this.BusConnector.BusConnectorSettings != busConnectorSettings)
        {
            var command = new SetBusConnectorSettingsCommand(this.BusConnector,
                                                             busConnectorSettings as
                                                                 BusConnectorSettings);
            command.Execute(this.CurrentTransaction);
        }
    }

    public void SetOrigin(string origin)
    {
        // Origin is not null-checked, so null can be stored as an origin; it is compared with
        // plain string equality.
        if (this.BusConnector.Origin != origin)
        {
            var command = new SetBusConnectorOriginCommand(this.BusConnector, origin);
            command.Execute(this.CurrentTransaction);
        }
    }

    public void SetDataReplayEnabled(bool enabled)
    {
        // Only a real change of the replay flag produces a command.
        if (this.BusConnector.DataReplayEnabled != enabled)
        {
            var command = new SetBusConnectorDataReplayEnabledCommand(this.BusConnector, enabled);
            command.Execute(this.CurrentTransaction);
        }
    }

    #endregion

    #region IExtensionProviderServices

    /// <summary>
    /// There is no null check and no comparison with existing data, so every call executes a
    /// command with the dictionary exactly as passed.
    /// </summary>
    public void SetExtensionData(IExtensionDataDictionary extensionData)
    {
        var command = new SetExtensionDataCommand(this.BusConnector, extensionData);
        command.Execute(this.CurrentTransaction);
    }

    #endregion
}
