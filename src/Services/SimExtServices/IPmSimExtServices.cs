using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Services.SimExtServices
{
    /// <summary>
    /// Simulator extension services that only the persistence manager may use.
    /// </summary>
    public interface IPmSimExtServices : ISimExtServices
    {
        void SetIsReadOnly(bool isReadOnly);

        void SetDescriptionFile(IFileReference descriptionFile);

        void SetVersion(string version);
    }
}
