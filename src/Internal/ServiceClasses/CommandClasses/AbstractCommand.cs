using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses;
using torneTec.Veos.Components.ModelController.Internal.NotificationManagementClasses;
using torneTec.Veos.Components.ModelController.Internal.TransactionManagementClasses;
using torneTec.Veos.Libraries.DataModel;
using torneTec.Veos.Libraries.VeosCore.MessageHandling;
using torneTec.Veos.Components.ModelController.TransactionManagement;
using torneTec.Veos.Components.ModelController.Messages;
using torneTec.Veos.Components.ModelController.ModelControllerExceptions;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CommunicationCommands;
using torneTec.Veos.Components.ModelController.Properties;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses
{
    // <summary>
    // This defines the base of command pattern, and it is an abstract class that all sub commands should derive from it. The command pattern is used to execute different services.
    // </summary>
    abstract class AbstractCommand : IDisposable
    {
        // <summary>
        // Gets the object that the service is applied to.
        // </summary>
        internal readonly ISimulationObject AffectedObject;

        #region Command Execution Procedure

        // <summary>
        // Gets the current execution status of the command.
        // </summary>
        internal CommandCurrentStatus CurrentStatus { get; private set; }
        // <summary>
        // Executes the command.
        // </summary>
        protected abstract void InternalExecute();


        // <summary>
        // Undoes the command.
        // </summary>
        protected abstract void InternalUndo();
        #endregion



        /// <summary>
        /// Commands run before and after this one in the same transaction; their steps are reported
        /// around this command's own step.
        /// </summary>
        protected readonly List<AbstractCommand> PostCommands = new List<AbstractCommand>();
        protected readonly List<AbstractCommand> PreCommands = new List<AbstractCommand>();

        #region Constructors
        // <summary>
        // Initializes a new instance of AbstractCommand
        // </summary>
        // <param name="affectedObject">The simulation object on which the command is applied</param>
        protected AbstractCommand( ISimulationObject affectedObject )
        {
            // A new command reports no step until it has been executed.
            CurrentStatus = CommandCurrentStatus.NotExecuted;
            AffectedObject = affectedObject;
        }
        #endregion

        #region GetExecutedSteps Command
        /// <summary>
        /// A property change is reported against the object's parent when the object is a child,
        /// otherwise with a null parent.
        /// </summary>
        protected virtual ExecutedTransactionStep InternalGetExecuteStep()
        {
            IChildSimulationObject<ISimulationEntity> childAffectedObject = AffectedObject as IChildSimulationObject<ISimulationEntity>;
            ISimulationEntity affectedObjectParent = childAffectedObject != null ? childAffectedObject.Parent : null;
            return new ExecutedTransactionStep( AffectedObject, ChangeTypesEnum.Change, affectedObjectParent );
        }

        protected virtual ExecutedTransactionStep InternalGetUndoStep()
        {
            IChildSimulationObject<ISimulationEntity> childAffectedObject = AffectedObject as IChildSimulationObject<ISimulationEntity>;
            ISimulationEntity affectedObjectParent = childAffectedObject != null ? childAffectedObject.Parent : null;
            return new ExecutedTransactionStep( AffectedObject, ChangeTypesEnum.Change, affectedObjectParent );
        }

        protected virtual ExecutedTransactionStep InternalGetRedoStep()
        {
            IChildSimulationObject<ISimulationEntity> childAffectedObject = AffectedObject as IChildSimulationObject<ISimulationEntity>;
            ISimulationEntity affectedObjectParent = childAffectedObject != null ? childAffectedObject.Parent : null;
            return new ExecutedTransactionStep( AffectedObject, ChangeTypesEnum.Change, affectedObjectParent );
        }

        /// <summary>
        /// The step reported follows the last action taken: Executed, Undone or Redone pick the
        /// matching step, and NotExecuted gives null.
        /// </summary>
        private ExecutedTransactionStep GetExecutedTransactionStep()
        {
            switch ( CurrentStatus )
            {
                case CommandCurrentStatus.NotExecuted:
                    return null;
                case CommandCurrentStatus.Executed:
                    return InternalGetExecuteStep();
                case CommandCurrentStatus.Undone:
                    return InternalGetUndoStep();
                case CommandCurrentStatus.Redone:
                    return InternalGetRedoStep();
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        // <summary>
        // Gets the executed step and its related post and pre commands
        // </summary>
        // <returns>
        // An enumerable containing the steps of all the pre and post commands as well as of this command itself
        // </returns>
        internal IEnumerable<ExecutedTransactionStep> GetExecutedSteps( Int32 level )
        {
            // Level -1 means unlimited depth, since it is passed on unchanged and never reaches 0; 0 returns
            // only this command's step, and each further level adds one layer of pre and post
            // commands. Any value below -1 is reported and then thrown.
            if ( level < -1 )
            {
                VeosMessageForwarder.Default.Submit( new InvalidStepLevelUsed( level ) );
                throw new InvalidStepLevelException( String.Format( Resources.InvalidStepLevelMessage, level ) );
            }
            else
            {
                if ( level != 0 )
                {
                    // For example, level 1 yields each pre command's own step, then this step,
                    // then each post command's own step, without their nested commands.
                    foreach ( AbstractCommand command in PreCommands )
                        foreach ( ExecutedTransactionStep step in command.GetExecutedSteps( Math.Max( level - 1, -1 ) ) )
                            yield return step;
                }

                // This can be null when the command has not been executed, so consumers have to
                // allow null steps.
                yield return GetExecutedTransactionStep();

                if ( level != 0 )
                {
                    foreach ( AbstractCommand command in PostCommands )
                        foreach ( ExecutedTransactionStep step in command.GetExecutedSteps( Math.Max( level - 1, -1 ) ) )
                            yield return step;
                }
            }
        }
        #endregion GetExecutedSteps Command

        #region Public Commands
        public virtual void Dispose()
        { }

        // <summary>
        // Executes the pre commands; register the command to current transaction
        // </summary>
        // <param name="currentTransaction">The current transaction</param>
        internal void Execute( Transaction currentTransaction )
        {
            // Pre commands run and are placed first, so the transaction holds them ahead of this
            // command and can undo them in reverse order.
            foreach ( AbstractCommand command in PreCommands )
            {
                command.Execute( currentTransaction );
            }

            InternalExecute();

            // The command is placed only after its own execute succeeded, so one that throws is
            // never recorded, though pre commands already run stay recorded.
            currentTransaction.PlaceCommand( this );

            foreach ( AbstractCommand command in PostCommands )
            {
                command.Execute( currentTransaction );
            }
            // The status is set only after the post commands, so if one of them throws, this
            // command stays NotExecuted while already placed in the transaction.
            CurrentStatus = CommandCurrentStatus.Executed;
        }

        // <summary>
        // Wrapper to <see cref="InternalUndo()"/>.
        // </summary>
        internal void Undo()
        {
            InternalUndo();
            CurrentStatus = CommandCurrentStatus.Undone;
        }

        // <summary>
        // Wrapper to <see cref="InternalExecute()"/>.
        // </summary>
        internal void Redo()
        {
            // Redo runs the same execute logic again, without running pre or post commands and
            // without placing the command a second time.
            InternalExecute();
            CurrentStatus = CommandCurrentStatus.Redone;
        }

        /// <summary>
        /// Returns the command to NotExecuted, so it reports a null step again.
        /// </summary>
        internal void ResetCommand()
        {
            CurrentStatus = CommandCurrentStatus.NotExecuted;
        }


        #endregion Public Commands
    }
}
