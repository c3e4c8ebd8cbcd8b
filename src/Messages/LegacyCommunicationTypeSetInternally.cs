/*
 * Builds a critical, long-format message, code 16, carrying one identifier string as its
 * parameter.
 */
namespace torneTec.Veos.Components.ModelController.Messages
{
    using torneTec.Veos.Libraries.VeosCore.MessageHandling;

    public class LegacyCommunicationTypeSetInternally : VeosBaseMessage
    {
        #region Constructors

        /// <summary>
        /// Only the id is recorded; the constructor takes no argument for the communication type,
        /// so the message does not say which type was set.
        /// </summary>
        public LegacyCommunicationTypeSetInternally(string id) : base(Severity.Critical)
        {
            this.ModuleName = ModelControllerComponent.ModuleName;
            this.MainModuleNumber = ModelControllerComponent.MainModuleNumber;
            this.SubModuleNumber = ModelControllerComponent.SubModuleNumber;
            this.MessageCode = 16;
            this.DialogFormat = DialogFormat.Long;
            this.AddParameter(id);
        }
        #endregion
    }
}
