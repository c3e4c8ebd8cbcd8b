namespace torneTec.Veos.Components.ModelController.Services.BaseServices
{
    /// <summary>
    /// Services common to all named simulation entities.
    /// </summary>
    public interface INamedEntityServices
    {
        void SetName(string name);

        void SetForeignReference(string foreignReference);
    }
}
