/*
 * Groups a communication package with one input signal and one output signal in plain fields, with
 * no behavior of its own.
 */
namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.DeepCopyCommands
{
  using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication;

  internal class ConnectionInstruction
  {
    internal CommunicationPackage CommunicationPackage;

    internal InSignal InSignal;

    internal OutSignal OutPort;
  }
}
