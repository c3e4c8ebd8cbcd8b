/*
 * Declares the setters shared by in-signal and out-signal services, on top of naming and extension
 * services. These cover the signal's shape (vector, variable size, element count, access index),
 * its transmission and timing, and its descriptive text.
 */
using torneTec.Veos.Components.ModelController.Services.BaseServices;
using torneTec.Veos.Components.ModelController.Services.SimExtServices;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Services.PortCommunicationServices
{
    /// <summary>
    /// Services common to in-signals and out-signals.
    /// </summary>
    public interface ISignalServices : INamedEntityServices, IExtensionProviderServices
    {
        void SetTransmissionType(ApplicationPortTransmissionType transmissionType);

        void SetIsVectorial(bool isVectorial);

        void SetIsVariableSize(bool isVariableSize);

        void SetOrigin(string origin);

        void SetShortElementPath(string shortElementPath);

        void SetDescription(string description);

        void SetUnit(string unit);

        /// <summary>
        /// The count is unsigned, so negative values cannot be passed.
        /// </summary>
        void SetNumberOfElements(uint numberOfElements);

        void SetAccessIndex(uint accessIndex);

        void SetFunctionModuleId(string functionModuleId);

        void SetPeriodicState(PeriodicState periodicState);

        void ResetSamplingInterval();

        /// <summary>
        /// The sampling interval is a double, and ResetSamplingInterval above clears it without a
        /// value.
        /// </summary>
        void SetSamplingInterval(double samplingInterval);
    }
}
