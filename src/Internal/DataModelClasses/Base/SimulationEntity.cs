/*
 * Initialize gives every new instance a fresh random Guid as Id during construction, and the
 * setter can replace it later.
 */
using System;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base
{
    internal abstract class SimulationEntity : SimulationObject, ISimulationEntity
    {
        internal override void Initialize() => Id = Guid.NewGuid();

        public virtual Guid Id
        {
            get;
            set;
        }
    }
}
