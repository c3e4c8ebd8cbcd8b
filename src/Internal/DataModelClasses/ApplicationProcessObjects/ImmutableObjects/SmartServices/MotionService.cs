/*
 * Adds no members; it inherits the Enabled flag and the parent link from SmartService.
 */
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects.SmartServices;

internal class MotionService : SmartService, IMotionService
{
}
