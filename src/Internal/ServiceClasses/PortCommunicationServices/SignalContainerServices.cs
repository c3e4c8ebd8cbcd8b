/*
 * Exposes add and remove operations for a signal container's in-signals, out-signals and signal
 * groups. Each valid request becomes a command executed on the transaction handed to the
 * constructor. Every method first passes its argument to ServiceProvider.CheckNull, then looks up
 * its Id in the matching collection: adds go ahead only when the Id is absent, and removes only
 * when it is present. A request that fails that check changes nothing and instead submits an
 * InvalidItemIdInCollection message naming the Id and the collection. The container is reached by
 * casting the serviced object to the internal SignalContainer type.
 */
using System;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.BaseServices;
using torneTec.Veos.Components.ModelController.Messages;
using torneTec.Veos.Components.ModelController.Services.PortCommunicationServices;
using torneTec.Veos.Libraries.DataModel;
using torneTec.Veos.Libraries.VeosCore.MessageHandling;
using C = torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication;
using T = torneTec.Veos.Components.ModelController.Internal.TransactionManagementClasses;
using ICMD = torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CommunicationCommands.SignalContainerCommands;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.PortCommunicationServices
{
    internal class SignalContainerServices : NamedEntityServices, ISignalContainerServices
    {
        public SignalContainerServices( ISignalContainer simulationEntity, T.Transaction currentTransaction )
            : base( simulationEntity, currentTransaction )
        {
        }

        #region ISignalContainerServices Members

        public void AddInSignal( IInSignal inSignal )
        {
            ServiceProvider.CheckNull( inSignal );

            // The duplicate check is by Id only, so a different object sharing an Id with a member
            // is refused too.
            if ( !SignalContainer.InSignals.Contains( inSignal.Id ) )
            {
                // The cast to the internal InSignal type throws InvalidCastException for any other
                // IInSignal implementation.
                var addInSignalCommand = new ICMD.AddInSignalCommand( SignalContainer, (C.InSignal) inSignal );
                // Execute runs the pre commands, applies the change, places the command on the
                // transaction and then runs the post commands, so the change is recorded for undo
                // and redo.
                addInSignalCommand.Execute( CurrentTransaction );
            }
            else
            {
                // A duplicate is reported, not thrown, and the method returns no value, so the
                // caller is not told that the add was skipped.
                VeosMessageForwarder.Default.Submit( new InvalidItemIdInCollection( inSignal.Id.ToString(), "ISignalContainer.InSignals" ) );
            }
        }

        public void RemoveInSignal( IInSignal inSignal )
        {
            ServiceProvider.CheckNull( inSignal );

            // Removal is keyed by Id as well, so the object passed in only needs to share the Id
            // of a member for the command to be built.
            if ( SignalContainer.InSignals.Contains( inSignal.Id ) )
            {
                var removeInSignalCommand = new ICMD.RemoveInSignalCommand( SignalContainer, (C.InSignal) inSignal );
                removeInSignalCommand.Execute( CurrentTransaction );
            }
            else
            {
                VeosMessageForwarder.Default.Submit( new InvalidItemIdInCollection( inSignal.Id.ToString(), "ISignalContainer.InSignals" ) );
            }
        }

        public void AddOutSignal( IOutSignal outSignal )
        {
            ServiceProvider.CheckNull( outSignal );

            if ( !SignalContainer.OutSignals.Contains( outSignal.Id ) )
            {
                var addOutSignalCommand = new ICMD.AddOutSignalCommand( SignalContainer, (C.OutSignal) outSignal );
                addOutSignalCommand.Execute( CurrentTransaction );
            }
            else
            {
                VeosMessageForwarder.Default.Submit( new InvalidItemIdInCollection( outSignal.Id.ToString(), "ISignalContainer.OutSignals" ) );
            }
        }

        public void RemoveOutSignal( IOutSignal outSignal )
        {
            ServiceProvider.CheckNull( outSignal );

            // Same pattern for out-signals, checked against OutSignals rather than InSignals.
            if ( SignalContainer.OutSignals.Contains( outSignal.Id ) )
            {
                var removeOutSignalCommand = new ICMD.RemoveOutSignalCommand( SignalContainer, (C.OutSignal) outSignal );
                removeOutSignalCommand.Execute( CurrentTransaction );
            }
            else
            {
                VeosMessageForwarder.Default.Submit( new InvalidItemIdInCollection( outSignal.Id.ToString(), "ISignalContainer.OutSignals" ) );
            }
        }

        /// <summary>
        /// Adds a signal group unless one with the same id is already among the container's signal
        /// groups.
        /// </summary>
        public void AddSignalGroup( ISignalGroup signalGroup )
        {
            ServiceProvider.CheckNull( signalGroup );

            if ( !SignalContainer.SignalGroups.Contains( signalGroup.Id ) )
            {
                var addSignalGroupCommand = new ICMD.AddSignalGroupCommand( SignalContainer, (C.SignalGroup) signalGroup );
                addSignalGroupCommand.Execute( CurrentTransaction );
            }
            else
            {
                VeosMessageForwarder.Default.Submit( new InvalidItemIdInCollection( signalGroup.Id.ToString(), "ISignalContainer.SignalGroups" ) );
            }
        }

        /// <summary>
        /// Removes a signal group only if its id is found among the container's signal groups.
        /// </summary>
        public void RemoveSignalGroup( ISignalGroup signalGroup )
        {
            ServiceProvider.CheckNull( signalGroup );

            if ( SignalContainer.SignalGroups.Contains( signalGroup.Id ) )
            {
                var removeSignalGroupCommand = new ICMD.RemoveSignalGroupCommand( SignalContainer, (C.SignalGroup) signalGroup );
                removeSignalGroupCommand.Execute( CurrentTransaction );
            }
            else
            {
                VeosMessageForwarder.Default.Submit( new InvalidItemIdInCollection( signalGroup.Id.ToString(), "ISignalContainer.SignalGroups" ) );
            }
        }

        #endregion

        /// <summary>
        /// Re-cast on every access, so a serviced object of any other type makes each method throw
        /// InvalidCastException here.
        /// </summary>
        private C.SignalContainer SignalContainer
        {
            get
            {
                return (C.SignalContainer) ServicedObject;
            }
        }
    }
}
