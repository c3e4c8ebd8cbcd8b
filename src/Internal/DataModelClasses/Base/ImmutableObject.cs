/*
 * A marker base that adds no members to SimulationObject and only implements the immutable-object
 * interface.
 */
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base
{
  internal class ImmutableObject :
    SimulationObject, IImmutableObject
  {
  }
}
