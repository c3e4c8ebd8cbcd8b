/*
 * Base for commands that take a child object out of the entity that is its current parent. The
 * constructor checks that relationship and keeps the entity. The step methods report Remove for
 * execute and redo and Add for undo, all against that entity.
 */
using System.Diagnostics.CodeAnalysis;
using torneTec.Veos.Components.ModelController.Exceptions;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;
using torneTec.Veos.Components.ModelController.Internal.TransactionManagementClasses;
using torneTec.Veos.Components.ModelController.Messages;
using torneTec.Veos.Libraries.DataModel;
using torneTec.Veos.Libraries.VeosCore.MessageHandling;
using torneTec.Veos.Components.ModelController.TransactionManagement;
using torneTec.Veos.Components.ModelController.Internal.NotificationManagementClasses;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses
{
    [SuppressMessage("Microsoft.Performance", "CA1812", Justification = "dynamically instantiated")]
    abstract internal class AbstractRemoveCommand : AbstractCommand
    {

        protected readonly SimulationEntity AffectedContainer;
        protected AbstractRemoveCommand( ISimulationEntity affectedEntity, IChildSimulationObject<ISimulationEntity> toBeRemovedObject )
            : base( toBeRemovedObject )
        {
            // Interface references are compared by reference here, so the object must be attached
            // to exactly this entity instance; otherwise a ModelControllerException is thrown.
            if ( toBeRemovedObject.Parent != affectedEntity )
            {
                throw new ModelControllerException( "Cannot remove a simulation object from an entity that is not its parent!" );
            }
            // Direct cast: an entity that is not the internal SimulationEntity type fails here
            // with InvalidCastException.
            AffectedContainer = (SimulationEntity) affectedEntity;
        }

        protected override ExecutedTransactionStep InternalGetExecuteStep()
        {
            return new ExecutedTransactionStep( AffectedObject, AffectedContainer, ChangeTypesEnum.Remove );
        }

        /// <summary>
        /// Undo puts the object back, so it is reported as an Add into the stored entity.
        /// </summary>
        protected override ExecutedTransactionStep InternalGetUndoStep()
        {
            return new ExecutedTransactionStep( AffectedObject, AffectedContainer, ChangeTypesEnum.Add );
        }

        protected override ExecutedTransactionStep InternalGetRedoStep()
        {
            return new ExecutedTransactionStep( AffectedObject, AffectedContainer, ChangeTypesEnum.Remove );
        }
    }
}
