using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Communication;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessCommands.DeepCopyCommands
{
    /// <summary>
    /// A field wrapper to simply create connections while deep copying.
    /// </summary>
    internal class ConnectionInstruction
    {
        /// <summary>
        /// Plain fields that hold one package together with the input and output signal to be
        /// connected once the deep copy has created them.
        /// </summary>
        internal CommunicationPackage communicationPackage;
        internal InSignal inSignal;
        internal OutSignal outPort;
    }
}
