/*
 * Builds the model controller's data model entities, most in two overloads: one with a
 * caller-supplied Guid assigned to Id, one without. Application processes, simulator extensions
 * and target machines are stamped with the first two components of the application environment's
 * product version, read on every call. Generic in and out signals are created only after
 * CheckSignalDataType accepts the type argument. User communication packages take a numbered name
 * from a counter shared by both overloads. DestroyExecutableApplication runs the other way,
 * tearing down an application and its processes and target machines exactly once.
 */
namespace torneTec.Veos.Components.ModelController.Internal.Factories;

using System;
using torneTec.Veos.Components.ModelController.Factories;
using DataModelClasses.ExecutableApplicationObjects;
using DataModelClasses.ApplicationProcessObjects;
using DataModelClasses.BusCommunication;
using DataModelClasses.Base;
using DataModelClasses.PortCommunication;
using DataModelClasses.PortCommunication.Generic;
using DataModelClasses.SimulatorExtensionObjects;
using DataModelClasses.TargetMachineObjects;
using Exceptions;
using torneTec.Veos.Libraries.DataModel;

/// <summary>
/// Entity factory implementation.
/// </summary>
internal class EntityFactory : IEntityFactory
{
    /// <summary>
    /// Contains the instance of the <see cref="ModelControllerPart"/>.
    /// </summary>
    private readonly ModelControllerPart modelControllerPart;

    /// <summary>
    /// Creates a new instance of <see cref="EntityFactory"/>.
    /// </summary>
    /// <param name="modelControllerPart">Instance of <see cref="ModelControllerPart"/>.</param>
    internal EntityFactory(ModelControllerPart modelControllerPart)
    {
        // The part is stored as given and dereferenced only when a versioned entity is created, so
        // any environment or version change shows up in later creations.
        this.modelControllerPart = modelControllerPart;
    }

    /// <inheritdoc />
    public IExecutableApplication CreateExecutableApplication()
    {
        return new ExecutableApplication();
    }

    /// <inheritdoc />
    public IExecutableApplication CreateExecutableApplication(Guid id)
    {
        // The id is assigned through an object initializer after the parameterless constructor has
        // run, so the constructor's own Id value is overwritten.
        return new ExecutableApplication { Id = id };
    }

    /// <inheritdoc />
    public IApplicationProcess CreateApplicationProcess(Guid id)
    {
        return new ApplicationProcess { Id = id, Version = this.modelControllerPart.ApplicationEnvironment.ProductVersion.ToString(2), };
    }

    /// <inheritdoc />
    public IApplicationProcess CreateApplicationProcess()
    {
        return new ApplicationProcess { Version = this.modelControllerPart.ApplicationEnvironment.ProductVersion.ToString(2), };
    }

    /// <inheritdoc />
    public ISimulatorExtension CreateSimulatorExtension(Guid id)
    {
        return new SimulatorExtension { Id = id, Version = this.modelControllerPart.ApplicationEnvironment.ProductVersion.ToString(2) };
    }

    /// <inheritdoc />
    public ISimulatorExtension CreateSimulatorExtension()
    {
        return new SimulatorExtension { Version = this.modelControllerPart.ApplicationEnvironment.ProductVersion.ToString(2), };
    }

    /// <inheritdoc />
    public IBusConnector CreateBusConnector()
    {
        return new BusConnector();
    }

    /// <inheritdoc />
    public IBusConnector CreateBusConnector(Guid id)
    {
        return new BusConnector() { Id = id };
    }

    /// <summary>
    /// Checks if the use of <typeparamref name="TSignalDataType"/> is allowed for any signal.
    /// </summary>
    /// <typeparam name="TSignalDataType">Type of the signal.</typeparam>
    /// <returns><c>true</c> if <typeparamref name="TSignalDataType"/> is allowed for signals; otherwise, <c>false</c>.</returns>
    private bool CheckSignalDataType<TSignalDataType>()
    {
        // default of a value type is its zero value, which is boxed and matched by runtime type
        // below; for int, default is 0 and matches the int case, while an IConvertible struct such
        // as decimal or char falls through to false.
        var dataType = default(TSignalDataType);

        switch (dataType)
        {
            // bool is listed apart from the numeric types but gives the same result.
            case bool _:
                return true;
            case sbyte _:
            case byte _:
            case short _:
            case ushort _:
            case int _:
            case uint _:
            case long _:
            case ulong _:
            case float _:
            case double _:
                return true;
            default:
                return false;
        }
    }

    /// <inheritdoc />
    public IInSignal<TSignalDataType> CreateInSignal<TSignalDataType>() where TSignalDataType : struct, IConvertible
    {
        // The check runs before construction, so an unsupported type argument throws
        // ModelControllerException("DataType") and no signal is created; the three other signal
        // factory methods follow the same order.
        if (this.CheckSignalDataType<TSignalDataType>())
        {
            return new InSignal<TSignalDataType>();
        }

        throw new ModelControllerException("DataType");
    }

    /// <inheritdoc />
    public IInSignal<TSignalDataType> CreateInSignal<TSignalDataType>(Guid id) where TSignalDataType : struct, IConvertible
    {
        if (this.CheckSignalDataType<TSignalDataType>())
        {
            return new InSignal<TSignalDataType> { Id = id };
        }

        throw new ModelControllerException("DataType");
    }

    /// <inheritdoc />
    public IOutSignal<TSignalDataType> CreateOutSignal<TSignalDataType>() where TSignalDataType : struct, IConvertible
    {
        if (this.CheckSignalDataType<TSignalDataType>())
        {
            return new OutSignal<TSignalDataType>();
        }

        throw new ModelControllerException("DataType");
    }

    /// <inheritdoc />
    public IOutSignal<TSignalDataType> CreateOutSignal<TSignalDataType>(Guid id) where TSignalDataType : struct, IConvertible
    {
        if (this.CheckSignalDataType<TSignalDataType>())
        {
            return new OutSignal<TSignalDataType> { Id = id };
        }

        throw new ModelControllerException("DataType");
    }

    /// <inheritdoc />
    public IBinaryInSignal CreateBinaryInSignal()
    {
        return new BinaryInSignal();
    }

    /// <inheritdoc />
    public IBinaryInSignal CreateBinaryInSignal(Guid id)
    {
        return new BinaryInSignal() { Id = id };
    }

    /// <inheritdoc />
    public IBinaryOutSignal CreateBinaryOutSignal()
    {
        return new BinaryOutSignal();
    }

    /// <inheritdoc />
    public IBinaryOutSignal CreateBinaryOutSignal(Guid id)
    {
        return new BinaryOutSignal() { Id = id };
    }

    /// <inheritdoc />
    public IPortGroup CreatePortGroup()
    {
        return new PortGroup();
    }

    /// <inheritdoc />
    public IPortGroup CreatePortGroup(Guid id)
    {
        return new PortGroup() { Id = id };
    }

    /// <inheritdoc />
    public IPort CreatePort()
    {
        return new Port();
    }

    /// <inheritdoc />
    public IPort CreatePort(Guid id)
    {
        return new Port { Id = id};
    }

    /// <inheritdoc />
    public ISignalGroup CreateSignalGroup()
    {
        return new SignalGroup();
    }

    /// <inheritdoc />
    public ISignalGroup CreateSignalGroup(Guid id)
    {
        return new SignalGroup() { Id = id};
    }

    /// <inheritdoc />
    public IBusCluster CreateBusCluster()
    {
        return new BusCluster();
    }

    /// <inheritdoc />
    public IBusCluster CreateBusCluster(Guid id)
    {
        return new BusCluster() {  Id = id};
    }

    /// <inheritdoc />
    public IBusChannel CreateBusChannel()
    {
        return new BusChannel();
    }

    /// <inheritdoc />
    public IBusChannel CreateBusChannel(Guid id)
    {
        return new BusChannel() { Id = id };
    }

    /// <inheritdoc />
    public ICommunicationPackage CreateCommunicationPackage()
    {
        // UserCounter is static and post-incremented, so the name uses the value before the
        // increment: with the counter at 3 the name is formatted with 3 and the counter becomes 4.
        // Both overloads share it, so numbering continues across every user package created.
        return new CommunicationPackage() { PackageType = CommunicationPackageType.User, Name = string.Format(Properties.Resources.UserCommunicationPackageName, CommunicationPackage.UserCounter++) };
    }

    /// <inheritdoc />
    public ICommunicationPackage CreateCommunicationPackage(Guid id)
    {
        return new CommunicationPackage() { Id = id, PackageType = CommunicationPackageType.User, Name = string.Format(Properties.Resources.UserCommunicationPackageName, CommunicationPackage.UserCounter++) };
    }

    /// <inheritdoc />
    public ISignalConnection CreateSignalConnection()
    {
        return new SignalConnection();
    }

    /// <inheritdoc />
    public ISignalConnection CreateSignalConnection(Guid id)
    {
        return new SignalConnection() { Id = id };
    }

    /// <inheritdoc />
    public void DestroyExecutableApplication(IExecutableApplication executableApplication)
    {
        if (executableApplication == null)
        {
            // A null argument is rejected before the cast, so it throws ArgumentNullException
            // rather than a cast or null reference error.
            throw new ArgumentNullException(nameof(executableApplication));
        }

        // The cast requires the concrete ExecutableApplication; any other IExecutableApplication
        // implementation throws InvalidCastException here.
        var application = (ExecutableApplication)executableApplication;
        // The flag is checked and then set before any teardown, so a repeated call returns at once
        // and processes and target machines are not destroyed twice.
        if (application.IsDestroyed)
        {
            return;
        }
        application.IsDestroyed = true;

        // The null-conditional operators let an application with no service provider or no
        // transaction manager skip the clearing and still be destroyed; redo is cleared first,
        // then undo.
        application.ServiceProvider?.TransactionManager?.ClearRedoStack();
        application.ServiceProvider?.TransactionManager?.ClearUndoStack();

        // Application processes are destroyed before target machines, each cast to its concrete
        // type, which throws InvalidCastException for a foreign implementation.
        foreach (var appProcess in application.ApplicationProcesses)
        {
            ((ApplicationProcess)appProcess).Destroy();
        }

        foreach (var targetMachine in application.TargetMachines)
        {
            ((TargetMachine)targetMachine).Destroy();
        }
    }

    /// <inheritdoc />
    public ITargetMachine CreateTargetMachine()
    {
        // Target machines get the same two-field version stamp as processes and extensions, taken
        // from the environment at the time of this call.
        return new TargetMachine { Version = this.modelControllerPart.ApplicationEnvironment.ProductVersion.ToString(2) };
    }

    /// <inheritdoc />
    public ITargetMachine CreateTargetMachine(Guid id)
    {
        return new TargetMachine() { Id = id, Version = this.modelControllerPart.ApplicationEnvironment.ProductVersion.ToString(2) };
    }

    /// <inheritdoc />
    public IExtensionDataDictionary CreateExtensionDataDictionary()
    {
        return new ExtensionDataDictionary();
    }

    /// <inheritdoc />
    public IExtensionDataList CreateExtensionDataList()
    {
        return new ExtensionDataList(true);
    }
}
