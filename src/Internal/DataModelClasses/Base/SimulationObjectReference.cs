/*
 * HasValue is computed from Value on every read, so assigning null makes it false at once.
 */
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base
{
    internal class SimulationObjectReference<T> : ISimulationObjectReference<T>
        where T : class, ISimulationObject
    {
        public bool HasValue => Value is not null;

        public T Value
        {
            get;
            set;
        }
    }
}
