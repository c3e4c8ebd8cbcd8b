/*
 * Models a bus cluster, a named entity owned by an executable application that groups bus
 * channels, each found by Id or by name. The internal setters change the channels and the parent
 * link, and neither side updates the other.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Collections;
using torneTec.Veos.Libraries.DataModel;
using System.Collections.Generic;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication
{
    internal class BusCluster : NamedSimulationEntity, IBusCluster
    {
        /// <summary>
        /// Add ignores null channels and channels whose Id is already held. Lookup by name returns
        /// the first exact, culture-invariant match, or null when none matches.
        /// </summary>
        private readonly ReadOnlyNamedEntityCollection<IBusChannel> channels;
        private IExecutableApplication parent;

        public virtual BusProtocol Protocol { get; set; }


        #region IBusCluster Members

        public virtual IReadOnlyNamedEntityCollection<IBusChannel> Channels => channels;

        internal void AddChannel(IBusChannel channel)
        {
            channels.Add(channel);
        }

        internal void RemoveChannel(IBusChannel channel)
        {
            channels.Remove(channel);
        }

        #endregion IBusCluster Members

        #region IChildSimulationObject<IExecutableApplication> Members

        public IExecutableApplication Parent => parent;

        internal void SetParent(IExecutableApplication newParent)
        {
            parent = newParent;
        }

        #endregion IChildSimulationObject<IExecutableApplication> Members

        public BusCluster()
        {
            channels = new ReadOnlyNamedEntityCollection<IBusChannel>();
        }
    }
}
