/*
 * The constructor calls the virtual Initialize, so overrides run before derived constructor
 * bodies.
 */
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base
{
    internal abstract class SimulationObject : ISimulationObject
    {
        public SimulationObject() => Initialize();

        internal virtual void Initialize()
        {
        }
    }
}
