using System;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Services.SimExtServices
{
    /// <summary>
    /// Services to change the elements of an extension data list.
    /// </summary>
    public interface IExtensionDataListServices
    {
        void AddExtensionProperty(IConvertible value);

        void UpdatePrimitiveValue(int elementId, IConvertible newValue);

        void AddExtensionProperty(IExtensionElement value);

        void RemoveExtensionProperty(IExtensionElement value);

        void RemoveExtensionProperty(int elementId);
    }
}
