/*
 * A SmartService that adds one setting, NumberOfCosimulationParticipants. It is stored as a byte,
 * so it ranges from 0 to 255 and defaults to 0.
 */
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects.SmartServices
{
    internal class DsModelAccessService :
        SmartService, IDsModelAccessService
    {
        #region implementation IDsModelAccessService

        public virtual byte NumberOfCosimulationParticipants { get; set; }

        #endregion
    }
}
