/*
 * Abstract base with no members of its own, so it only adds the interface.
 */
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base.ImmutableObjects
{
    internal abstract class ImmutableObject : SimulationObject, IImmutableObject
    {
    }
}
