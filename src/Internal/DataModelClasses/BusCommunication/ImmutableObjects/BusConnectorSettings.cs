/*
 * Abstract base for the protocol-specific settings of a bus connector, holding the shared default
 * baud rate and the link to the owning connector.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base.ImmutableObjects;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication.ImmutableObjects
{
    internal abstract class BusConnectorSettings : ImmutableObject, IBusConnectorSettings
    {
        private IBusConnector parent;

        #region IBusConnectorSettings Members

        /// <summary>
        /// Runs the base initialization and then sets DefaultBaudRate to 1. Objects that never pass
        /// through Initialize keep the ulong default of 0.
        /// </summary>
        internal override void Initialize()
        {
            base.Initialize();
            DefaultBaudRate = 1;
        }

        public virtual ulong DefaultBaudRate { get; set; }

        #endregion IBusConnectorSettings Members

        #region IChildSimulationObject<IBusConnector> Members

        public IBusConnector Parent => parent;

        internal void SetParent(IBusConnector newParent)
        {
            parent = newParent;
        }

        #endregion IChildSimulationObject<IBusConnector> Members
    }
}
