/*
 * Builds a critical, long-format message, code 11, carrying a single integer step level.
 */
namespace torneTec.Veos.Components.ModelController.Messages
{
    using torneTec.Veos.Libraries.VeosCore.MessageHandling;

    public class InvalidStepLevelUsed : VeosBaseMessage
    {
        #region Constructors

        public InvalidStepLevelUsed(int level) : base(Severity.Critical)
        {
            this.ModuleName = ModelControllerComponent.ModuleName;
            this.MainModuleNumber = ModelControllerComponent.MainModuleNumber;
            this.SubModuleNumber = ModelControllerComponent.SubModuleNumber;
            this.MessageCode = 11;
            this.DialogFormat = DialogFormat.Long;
            // The level is passed as an int without conversion and no range is checked here, so
            // any value is accepted, negative ones included.
            this.AddParameter(level);
        }
        #endregion
    }
}
