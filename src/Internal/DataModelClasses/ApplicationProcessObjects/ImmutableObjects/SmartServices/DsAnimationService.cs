/*
 * Adds no members to SmartService and only implements IDsAnimationService as its own type.
 */
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects.SmartServices
{
    internal class DsAnimationService :
        SmartService, IDsAnimationService
    {
    }
}
