using System;

namespace torneTec.Veos.Components.ModelController.Services.PortCommunicationServices
{
    /// <summary>
    /// Services to change an in-signal of the given data type.
    /// </summary>
    public interface IInSignalServices<TSignalDataType> : ISignalServices where TSignalDataType : struct, IConvertible
    {
        void SetInitialValues(TSignalDataType[] initialValues);
    }
}
