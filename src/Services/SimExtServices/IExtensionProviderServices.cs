using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Services.SimExtServices
{
    /// <summary>
    /// Services to set the extension data of an extension data provider.
    /// </summary>
    public interface IExtensionProviderServices
    {
        void SetExtensionData(IExtensionDataDictionary extensionData);
    }
}
