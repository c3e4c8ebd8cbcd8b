/*
 * A SmartService that adds one flag, HasAddressInformationInTrc, which stays false until it is
 * set.
 */
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects.SmartServices
{
    internal class DsDaqService :
        SmartService, IDsDaqService
    {
        #region implementation IDsDaqService

        public virtual bool HasAddressInformationInTrc { get; set; }

        #endregion
    }
}
