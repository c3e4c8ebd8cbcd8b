/*
 * Extends BusConnectorSettings with one settable LinBusOperationMode, which holds the enum's
 * default value until assigned.
 */
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication.ImmutableObjects
{
    internal class LinBusConnectorSettings : BusConnectorSettings, ILinBusConnectorSettings
    {
        public virtual LinBusOperationMode OperationMode
        {
            get;
            set;
        }
    }
}
