/*
 * Builds an informational, long-format message, code 21, with source id, destination id and a
 * reason as its three parameters, in that order.
 */
namespace torneTec.Veos.Components.ModelController.Messages
{
    using torneTec.Veos.Libraries.VeosCore.MessageHandling;

    public class NotPossibleToReconnectPorts : VeosBaseMessage
    {
        #region Constructors

        /// <summary>
        /// It has the same three-string shape as code 18 but uses informational severity instead of
        /// critical.
        /// </summary>
        public NotPossibleToReconnectPorts(string sourceId, string destinationId, string reason) : base(Severity.Informational)
        {
            this.ModuleName = ModelControllerComponent.ModuleName;
            this.MainModuleNumber = ModelControllerComponent.MainModuleNumber;
            this.SubModuleNumber = ModelControllerComponent.SubModuleNumber;
            this.MessageCode = 21;
            this.DialogFormat = DialogFormat.Long;
            this.AddParameter(sourceId);
            this.AddParameter(destinationId);
            this.AddParameter(reason);
        }
        #endregion
    }
}
