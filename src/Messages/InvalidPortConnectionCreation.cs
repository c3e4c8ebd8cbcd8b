/*
 * Builds a critical, long-format message, code 18, with three parameters in order: source id,
 * destination id and a free-text reason.
 */
namespace torneTec.Veos.Components.ModelController.Messages
{
    using torneTec.Veos.Libraries.VeosCore.MessageHandling;

    public class InvalidPortConnectionCreation : VeosBaseMessage
    {
        #region Constructors

        public InvalidPortConnectionCreation(string sourceId, string destinationId, string reason) : base(Severity.Critical)
        {
            this.ModuleName = ModelControllerComponent.ModuleName;
            this.MainModuleNumber = ModelControllerComponent.MainModuleNumber;
            this.SubModuleNumber = ModelControllerComponent.SubModuleNumber;
            this.MessageCode = 18;
            this.DialogFormat = DialogFormat.Long;
            this.AddParameter(sourceId);
            this.AddParameter(destinationId);
            // The reason comes last, after both ids, so the ids always take the first two
            // parameter positions.
            this.AddParameter(reason);
        }
        #endregion
    }
}
