/*
 * Builds a fatal-severity, long-format message, code 8, whose only parameter is the file path
 * passed in.
 */
namespace torneTec.Veos.Components.ModelController.Messages
{
    using torneTec.Veos.Libraries.VeosCore.MessageHandling;

    public class FileNotFound : VeosBaseMessage
    {
        #region Constructors

        public FileNotFound(string filePath) : base(Severity.Fatal)
        {
            this.ModuleName = ModelControllerComponent.ModuleName;
            this.MainModuleNumber = ModelControllerComponent.MainModuleNumber;
            this.SubModuleNumber = ModelControllerComponent.SubModuleNumber;
            this.MessageCode = 8;
            this.DialogFormat = DialogFormat.Long;
            // Only this one parameter is added, so the message identifies the file solely by the
            // path string the caller supplies.
            this.AddParameter(filePath);
        }
        #endregion
    }
}
