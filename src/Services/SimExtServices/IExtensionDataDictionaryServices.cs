using System;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Services.SimExtServices
{
    /// <summary>
    /// Services to change the properties of an extension data dictionary.
    /// </summary>
    public interface IExtensionDataDictionaryServices
    {
        void SetExtensionProperty(string key, IConvertible value);

        void UpdatePrimitiveValue(string key, IConvertible newValue);

        void SetExtensionProperty(string key, IExtensionElement value);

        void RemoveExtensionProperty(string key);
    }
}
