// Plays the host framework: creates the component, wires its two required ports with the
// stand-ins from stubs/, starts it, builds a small model in one transaction and prints it.
using torneTec.Veos.Components;
using torneTec.Veos.Components.ApplicationCoreServices;
using torneTec.Veos.Components.ApplicationCoreServices.Environment;
using torneTec.Veos.Components.ModelController;
using torneTec.Veos.Components.ValidationController;
using torneTec.Veos.Libraries.DataModel;
using torneTec.Veos.Libraries.VeosCore.MessageHandling;

var messages = new List<VeosBaseMessage>();
// Every message submitted through the default forwarder is collected here so that the count and
// the text can be printed at the end. Subscribing before the component is created and started lets
// messages raised during start-up be caught as well.
VeosMessageForwarder.Default.MessageSubmitted += messages.Add;

using var environment = new ApplicationEnvironment(new Version(5, 2, 1));
// Both required ports are assigned in the object initializer, so they are set before Start is
// called below.
var component = new ModelControllerComponent
{
    RpApplicationCoreServices = new ApplicationCoreServicesPart(environment),
    RpValidationController = new ValidationControllerPart(),
};
// Start is called only after the ports are wired, and GetPart is called only after Start.
component.Start();
// The three factories of this interface drive everything below: entities come from EntityFactory,
// and changes to them go through ServiceFactory.
IModelController modelController = component.GetPart<IModelController>();

// The code here creates the entities with no names or links; the transaction below names them and
// links them into one tree.
var entities = modelController.EntityFactory;
IExecutableApplication application = entities.CreateExecutableApplication();
IApplicationProcess sender = entities.CreateApplicationProcess();
IApplicationProcess receiver = entities.CreateApplicationProcess();
IPort outPort = entities.CreatePort();
IPort inPort = entities.CreatePort();
// The type double meets the struct and IConvertible constraint of the generic signal creators. The
// in-signal below uses the same type so that the two can be connected.
IOutSignal<double> speedOut = entities.CreateOutSignal<double>();
IInSignal<double> speedIn = entities.CreateInSignal<double>();

// The arguments are the application to change, true for activateStacks, and a description; hidden
// keeps its default of false. The using block disposes the transaction after Commit has run.
using (var transaction = modelController.ServiceFactory.GetTransaction(application, true, "Build example"))
{
    // Each Get...Services call on this provider returns the services for one entity within this
    // transaction; the executable application services need no argument.
    var services = transaction.ServiceProvider;
    services.GetExecutableApplicationServices().SetName("ExampleApplication");
    services.GetExecutableApplicationServices().AddApplicationProcess(sender);
    services.GetExecutableApplicationServices().AddApplicationProcess(receiver);
    services.GetApplicationProcessServices(sender).SetName("Sender");
    services.GetApplicationProcessServices(receiver).SetName("Receiver");
    // The out-port goes under the sender and the in-port under the receiver, which later decides
    // the process names printed for the connection.
    services.GetApplicationProcessServices(sender).AddPort(outPort);
    services.GetApplicationProcessServices(receiver).AddPort(inPort);
    services.GetPortServices(outPort).SetName("OutPort");
    services.GetPortServices(inPort).SetName("InPort");
    services.GetPortServices(outPort).AddOutSignal(speedOut);
    services.GetPortServices(inPort).AddInSignal(speedIn);
    services.GetOutSignalServices(speedOut).SetName("Speed");
    services.GetOutSignalServices(speedOut).SetNumberOfElements(1); // a new out-signal has none, a new in-signal one
    services.GetInSignalServices(speedIn).SetName("Speed");
    // The returned ISignalConnection is discarded, because the output loop reads connections back
    // through the application's communication packages.
    services.GetSignalConnectionServices(speedOut, speedIn).Connect();
    // Commit is called inside the using block, before the transaction is disposed.
    transaction.Commit();
}

Console.WriteLine($"Executable application '{application.Name}'");
foreach (IApplicationProcess process in application.ApplicationProcesses)
{
    // Version is printed even though this example never sets it.
    Console.WriteLine($"  Application process '{process.Name}' (version {process.Version})");
    foreach (IPort port in process.Ports)
    {
        Console.WriteLine($"    Port '{port.Name}'");
        // The loops use the non-generic signal interfaces, so DataType is how the printed element
        // type is shown.
        foreach (IOutSignal signal in port.OutSignals)
            Console.WriteLine($"      Out-signal '{signal.Name}' ({signal.DataType})");
        foreach (IInSignal signal in port.InSignals)
            Console.WriteLine($"      In-signal '{signal.Name}' ({signal.DataType})");
    }
}
foreach (ICommunicationPackage package in application.CommunicationPackages)
{
    Console.WriteLine($"  Communication package '{package.Name}' ({package.PackageType}, {package.Protocol})");
    // The loop walks from each end of the connection to its port and then to the owning process.
    // For the model above it prints "Sender.Speed -> Receiver.Speed".
    foreach (ISignalConnection connection in package.SignalConnections)
        Console.WriteLine($"    Connection {connection.OutSignalReference.Value.Parent.ParentProcess.Name}.{connection.OutSignalReference.Value.Name}"
                          + $" -> {connection.InSignalReference.Value.Parent.ParentProcess.Name}.{connection.InSignalReference.Value.Name}");
}
// The count covers every message captured since the subscription, from start-up through the
// transaction.
Console.WriteLine($"Messages submitted: {messages.Count}");
foreach (VeosBaseMessage message in messages)
    Console.WriteLine($"  {message}");
