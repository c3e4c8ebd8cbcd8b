/*
 * Builds a critical, long-format message, code 4, that pairs an item id with a collection name, in
 * that order.
 */
namespace torneTec.Veos.Components.ModelController.Messages
{
    using torneTec.Veos.Libraries.VeosCore.MessageHandling;

    public class InvalidItemIdInCollection : VeosBaseMessage
    {
        #region Constructors

        /// <summary>
        /// The id arrives already as a string, so callers must format it before constructing the
        /// message.
        /// </summary>
        public InvalidItemIdInCollection(string guid, string collectionName) : base(Severity.Critical)
        {
            this.ModuleName = ModelControllerComponent.ModuleName;
            this.MainModuleNumber = ModelControllerComponent.MainModuleNumber;
            this.SubModuleNumber = ModelControllerComponent.SubModuleNumber;
            this.MessageCode = 4;
            this.DialogFormat = DialogFormat.Long;
            this.AddParameter(guid);
            this.AddParameter(collectionName);
        }
        #endregion
    }
}
