// ReSharper disable once CheckNamespace
namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.ApplicationProcessServices
{
    using Libraries.DataModel;
    using ModelController.Internal.DataModelClasses.ApplicationProcessObjects;
    using ModelController.Internal.ServiceClasses.BaseServices;
    using ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessCommands.SignalCommands;
    using ModelController.Internal.TransactionManagementClasses;
    using ModelController.Services.ApplicationProcessServices;

    /// <summary>
    /// Base for services that edit a Signal inside a transaction. Almost every setter compares the
    /// new value with the current one and builds and executes a command only when they differ, so
    /// unchanged values add nothing to the transaction. The exception is the sampling interval,
    /// whose methods always execute their command.
    /// </summary>
    internal abstract class SignalServices : NamedEntityServices, ISignalServices
    {
        protected SignalServices(ISignal port, Transaction currentTransaction)
            : base(port, currentTransaction)
        {
        }

        /// <summary>
        /// Casts the serviced object; any ISignal that is not the internal Signal type throws here.
        /// </summary>
        private Signal Signal => (Signal)ServicedObject;

        public void SetTransmissionType(ApplicationPortTransmissionType transmissionType)
        {
            if (Signal.TransmissionType != transmissionType)
            {
                var command = new SetTransmissionTypeCommand(Signal, transmissionType);
                command.Execute(CurrentTransaction);
            }
        }

        public void SetIsVectorial(bool isVectorial)
        {
            if (Signal.IsVectorial != isVectorial)
            {
                var command = new SetIsVectorialCommand(Signal, isVectorial);
                command.Execute(CurrentTransaction);
            }
        }

        public void SetOrigin(string origin)
        {
            // String comparison is by value and ordinal; null and an empty string count as
            // different, so changing null to "" still produces a command.
            if (Signal.Origin != origin)
            {
                var command = new SetOriginCommand(Signal, origin);
                command.Execute(CurrentTransaction);
            }
        }

        public void SetDescription(string description)
        {
            if (Signal.Description != description)
            {
                var command = new SetDescriptionCommand(Signal, description);
                command.Execute(CurrentTransaction);
            }
        }

        public void SetUnit(string unit)
        {
            if (Signal.Unit != unit)
            {
                var command = new SetUnitCommand(Signal, unit);
                command.Execute(CurrentTransaction);
            }
        }

        /// <summary>
        /// Virtual so that derived services can change how the element count is applied.
        /// </summary>
        public virtual void SetNumberOfElements(uint numberOfElements)
        {
            if (Signal.NumberOfElements != numberOfElements)
            {
                // Uses the port variant of the element-count command, not a signal-specific one.
                var command = new SetNumberOfElementsPortCommand(Signal, numberOfElements);
                command.Execute(CurrentTransaction);
            }
        }

        public void SetAccessIndex(uint accessIndex)
        {
            if (Signal.AccessIndex != accessIndex)
            {
                var command = new SetAccessIndexCommand(Signal, accessIndex);
                command.Execute(CurrentTransaction);
            }
        }

        public void SetFunctionModuleId(string functionModuleId)
        {
            if (Signal.FunctionModuleId != functionModuleId)
            {
                var command = new SetFunctionModuleIdCommand(Signal, functionModuleId);
                command.Execute(CurrentTransaction);
            }
        }

        public void SetDataType(SignalDataType portDataType)
        {
            if (Signal.DataType != portDataType)
            {
                var command = new SetPortDataTypeCommand(Signal, portDataType);
                command.Execute(CurrentTransaction);
            }
        }

        public void SetPeriodicState(PeriodicState periodicState)
        {
            if (Signal.PeriodicState != periodicState)
            {
                var command = new SetPeriodicStateCommand(Signal, periodicState);
                command.Execute(CurrentTransaction);
            }
        }

        /// <summary>
        /// Always executes, with no comparison; null clears the sampling interval.
        /// </summary>
        public void ResetSamplingInterval()
        {
            var command = new SetSamplingIntervalCommand(Signal, null);
            command.Execute(CurrentTransaction);
        }

        /// <summary>
        /// Unlike most setters here, there is no comparison with the current value, so a command
        /// runs even when the interval is unchanged.
        /// </summary>
        public void SetSamplingInterval(double samplingInterval)
        {
            ServiceProvider.CheckNull(samplingInterval);

            var command = new SetSamplingIntervalCommand(Signal, samplingInterval);
            command.Execute(CurrentTransaction);
        }
    }
}
