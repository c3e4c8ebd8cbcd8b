/*
 * Adds metadata, file system identifier and source container setters to the naming services;
 * application process services inherit these.
 */
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Services.BaseServices
{
    /// <summary>
    /// Services common to all VPUs.
    /// </summary>
    public interface IVpuServices : INamedEntityServices
    {
        /// <summary>
        /// The metadata value comes from the immutable factory's CreateProcessMetaData.
        /// </summary>
        void SetMetaData(IProcessMetaData metaData);

        void SetFileSystemIdentifier(string fileName);

        void SetSourceContainer(ISourceContainer sourceContainer);
    }
}
