/*
 * Base for commands that put a parentless child object into a simulation entity. The constructor
 * refuses any object that already has a parent and keeps the target container. The step methods
 * report Add for execute and redo and Remove for undo, always against that container.
 */
using System.Collections.Generic;
using torneTec.Veos.Components.ModelController.Exceptions;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;
using torneTec.Veos.Components.ModelController.Internal.NotificationManagementClasses;
using torneTec.Veos.Components.ModelController.Internal.TransactionManagementClasses;
using torneTec.Veos.Components.ModelController.Messages;
using torneTec.Veos.Components.ModelController.Properties;
using torneTec.Veos.Components.ModelController.TransactionManagement;
using torneTec.Veos.Libraries.DataModel;
using torneTec.Veos.Libraries.VeosCore.MessageHandling;
using System.Diagnostics.CodeAnalysis;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses
{
    [SuppressMessage("Microsoft.Performance", "CA1812", Justification = "dynamically instantiated")]
    internal abstract class AbstractAddCommand : AbstractCommand
    {
        /// <summary>
        /// Target entity captured at construction. The step methods use it instead of reading the
        /// object's Parent, which was null when the command was built.
        /// </summary>
        protected readonly SimulationEntity AffectedContainer;


        protected AbstractAddCommand( ISimulationEntity affectedContainer, IChildSimulationObject<ISimulationEntity> toBeAddedObject )
            : base( toBeAddedObject )
        {
            // An object still attached to any parent is refused with a ModelControllerException,
            // so it has to be removed from its current parent first.
            if ( toBeAddedObject.Parent != null )
            {
                throw new ModelControllerException( "Cannot add a simulation object that already has a parent!" );
            }
            // Direct cast: a container that is not the internal SimulationEntity type fails here
            // with InvalidCastException.
            AffectedContainer = (SimulationEntity) affectedContainer;
        }

        protected override ExecutedTransactionStep InternalGetExecuteStep()
        {
            return new ExecutedTransactionStep( AffectedObject, AffectedContainer, ChangeTypesEnum.Add );
        }

        /// <summary>
        /// Undoing an add is reported as a Remove from the same stored container.
        /// </summary>
        protected override ExecutedTransactionStep InternalGetUndoStep()
        {
            return new ExecutedTransactionStep( AffectedObject, AffectedContainer, ChangeTypesEnum.Remove );
        }

        protected override ExecutedTransactionStep InternalGetRedoStep()
        {
            return new ExecutedTransactionStep( AffectedObject, AffectedContainer, ChangeTypesEnum.Add );
        }
    }
}
