/*
 * Adds no members to SimulationObjectReference; it only implements the nullable interface.
 */
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base
{
    internal class SimulationObjectNullable<T> : SimulationObjectReference<T>, ISimulationObjectNullable<T>
        where T : class, ISimulationObject
    {
    }
}
