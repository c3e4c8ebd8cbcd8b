using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Services.ApplicationProcessServices
{
    /// <summary>
    /// Application process services that only the persistence manager may use.
    /// </summary>
    public interface IPmApplicationProcessServices : IApplicationProcessServices
    {
        void SetIsReadOnly(bool isReadOnly);

        void SetDescriptionFile(IFileReference descriptionFile);

        void SetVersion(string version);
    }
}
