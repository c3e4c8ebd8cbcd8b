/*
 * Adds no members to BusConnectorSettings; the type only carries the idealized settings interface.
 */
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication.ImmutableObjects
{
    internal class IdealizedBusConnectorSettings : BusConnectorSettings, IIdealizedBusConnectorSettings
    {
    }
}
