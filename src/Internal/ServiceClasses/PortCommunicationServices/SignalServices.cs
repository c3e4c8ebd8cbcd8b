/*
 * Shared implementation of the property setters for in-signals and out-signals. Each setter
 * compares the requested value with the signal's current one and, only when they differ, builds a
 * matching command and executes it on the transaction given to the constructor. Setting a value
 * equal to the current one therefore creates no command and leaves the transaction untouched. The
 * sampling-interval and extension-data setters skip that comparison and always execute a command.
 * The signal is reached by casting the serviced object to the internal Signal type on every
 * access.
 */
using System;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.BaseServices;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CommunicationCommands.SignalCommands;
using torneTec.Veos.Components.ModelController.Services.PortCommunicationServices;
using torneTec.Veos.Components.ModelController.Services.SimExtServices;
using torneTec.Veos.Libraries.DataModel;
using C = torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication;
using T = torneTec.Veos.Components.ModelController.Internal.TransactionManagementClasses;
using ICMD = torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CoSimCommands;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.PortCommunicationServices
{
    /// <summary>
    /// Common base class for OutSignal and InSignal services. Contains the actual implementations
    /// </summary>
    internal abstract class SignalServices : NamedEntityServices, ISignalServices, IExtensionProviderServices
    {
        protected SignalServices( ISignal port, T.Transaction currentTransaction )
            : base( port, currentTransaction )
        {
        }

        #region IPortServices Members

        public void SetTransmissionType( ApplicationPortTransmissionType transmissionType )
        {
            if ( Signal.TransmissionType != transmissionType )
            {
                // The command is built with the signal and the new value; Execute then places it
                // on the transaction, which makes it available to undo and redo.
                var setTransmissionTypeCommand = new SetTransmissionTypeCommand( Signal, transmissionType );
                setTransmissionTypeCommand.Execute( CurrentTransaction );
            }
        }

        /// <summary>
        /// Sets the 'IsVectorial' Property of the Port
        /// </summary>
        /// <param name="isVectorial">New value for the IsVectorial property of the AbstractPort.</param>
        public void SetIsVectorial( bool isVectorial )
        {
            // The Boolean setters use the same guard, so repeated calls with the current flag add
            // nothing to the transaction.
            if ( Signal.IsVectorial != isVectorial )
            {
                var isVectorialCommand = new SetIsVectorialCommand( Signal, isVectorial );
                isVectorialCommand.Execute( CurrentTransaction );
            }
        }

        /// <summary>
        /// Sets the 'IsVariableSize' Property of the Port
        /// </summary>
        /// <param name="isVariableSize">New value for the IsVariableSize property of the AbstractPort.</param>
        public void SetIsVariableSize( bool isVariableSize )
        {
            if ( Signal.IsVariableSize != isVariableSize )
            {
                var isVariableSizeCommand = new SetIsVariableSizeCommand( Signal, isVariableSize );
                isVariableSizeCommand.Execute( CurrentTransaction );
            }
        }

        public void SetOrigin( string origin )
        {
            // String != compares by value, so an equal string from another source counts as no
            // change, while null and an empty string count as different.
            if ( Signal.Origin != origin )
            {
                var originCommand = new SetOriginCommand( Signal, origin );
                originCommand.Execute( CurrentTransaction );
            }
        }

        public void SetShortElementPath( string shortElementPath )
        {
            if ( Signal.ShortElementPath != shortElementPath )
            {
                var shortElementPathCommand = new SetShortElementPathCommand( Signal, shortElementPath );
                shortElementPathCommand.Execute( CurrentTransaction );
            }
        }

        public void SetDescription( string description )
        {
            if ( Signal.Description != description )
            {
                var descriptionCommand = new SetDescriptionCommand( Signal, description );
                descriptionCommand.Execute( CurrentTransaction );
            }
        }

        public void SetUnit( string unit )
        {
            if ( Signal.Unit != unit )
            {
                var unitCommand = new SetUnitCommand( Signal, unit );
                unitCommand.Execute( CurrentTransaction );
            }
        }

        /// <summary>
        /// Virtual, so a derived signal service may replace the size check or the command; this
        /// base version compares the unsigned count directly.
        /// </summary>
        public virtual void SetNumberOfElements( UInt32 numberOfElements )
        {
            if ( Signal.NumberOfElements != numberOfElements )
            {
                var numberOfElementsCommand = new SetNumberOfElementsPortCommand( Signal, numberOfElements );
                numberOfElementsCommand.Execute( CurrentTransaction );
            }
        }

        public void SetAccessIndex( UInt32 accessIndex )
        {
            // Unsigned index compared directly: for example, setting 3 when AccessIndex is already
            // 3 returns without creating a command.
            if ( Signal.AccessIndex != accessIndex )
            {
                var accessIndexCommand = new SetAccessIndexCommand( Signal, accessIndex );
                accessIndexCommand.Execute( CurrentTransaction );
            }
        }

        public void SetFunctionModuleId( String functionModuleId )
        {
            if ( Signal.FunctionModuleId != functionModuleId )
            {
                var functionModuleIdCommand = new SetFunctionModuleIdCommand( Signal, functionModuleId );
                functionModuleIdCommand.Execute( CurrentTransaction );
            }
        }

        public void SetPeriodicState( PeriodicState periodicState )
        {
            if ( Signal.PeriodicState != periodicState )
            {
                var periodicStateCommand = new SetPeriodicStateCommand( Signal, periodicState );
                periodicStateCommand.Execute( CurrentTransaction );
            }
        }

        /// <summary>
        /// Passes null as the interval, where SetSamplingInterval passes a number. The command is
        /// executed even if no interval was set.
        /// </summary>
        public void ResetSamplingInterval()
        {
            var samplingIntervalCommand = new SetSamplingIntervalCommand( Signal, null );
            samplingIntervalCommand.Execute( CurrentTransaction );
        }

        public void SetSamplingInterval( double samplingInterval )
        {
            ServiceProvider.CheckNull( samplingInterval );

            // There is no comparison with the current interval here, so repeating the same value
            // still adds a command to the transaction.
            var samplingIntervalCommand = new SetSamplingIntervalCommand( Signal, samplingInterval );
            samplingIntervalCommand.Execute( CurrentTransaction );
        }

        #endregion IPortServices Members

        #region Internals

        /// <summary>
        /// Re-cast on every access, so a serviced object that is not the internal Signal type makes
        /// each setter throw InvalidCastException.
        /// </summary>
        private C.Signal Signal
        {
            get
            {
                return (C.Signal) ServicedObject;
            }
        }

        /// <summary>
        /// Implements IExtensionProviderServices using the SetExtensionDataCommand from the
        /// namespace aliased as ICMD. It executes whatever the current extension data is.
        /// </summary>
        public void SetExtensionData( IExtensionDataDictionary extensionData )
        {
            var setExtensionDataCommand = new ICMD.SetExtensionDataCommand( Signal, extensionData );
            setExtensionDataCommand.Execute( CurrentTransaction );
        }
        #endregion
    }
}
