using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Services.TargetMachineServices
{
    /// <summary>
    /// Target machine services that only the persistence manager may use.
    /// </summary>
    public interface IPmTargetMachineServices : ITargetMachineServices
    {
        void SetIsReadOnly(bool isReadOnly);

        void SetDescriptionFile(IFileReference descriptionFile);

        void SetVersion(string version);
    }
}
