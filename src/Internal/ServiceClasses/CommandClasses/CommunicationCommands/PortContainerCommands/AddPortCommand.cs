/*
 * Adds a port to an ApplicationProcess, SimulatorExtension or PortGroup as an undoable command.
 * The command dispatches on the container's runtime type because each kind has its own AddPort and
 * RemovePort. Execute changes the container's list first, then points the port at the container
 * and copies the container's parent process onto it. Undo reverses the list change and clears
 * both. Any other container type throws ArgumentOutOfRangeException before the port is touched.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.SimulatorExtensionObjects;
using torneTec.Veos.Libraries.DataModel;
using System;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CommunicationCommands.PortContainerCommands
{
    /// <summary>
    /// This command adds a port to a container (ApplicationProcess, SimulatorExtension, PortGroup).
    /// </summary>
    internal class AddPortCommand : AbstractAddCommand
    {
        public AddPortCommand(IPortContainer affectedContainer, Port toBeAddedObject)
            : base(affectedContainer, toBeAddedObject)
        {
        }

        private Port Port => (Port)AffectedObject;

        protected override void InternalExecute()
        {
            switch (AffectedContainer)
            {
                case ApplicationProcess affectedProcess:
                    affectedProcess.AddPort((IPort)AffectedObject);
                    break;
                case SimulatorExtension affectedExtension:
                    affectedExtension.AddPort((IPort)AffectedObject);
                    break;
                case PortGroup affectedGroup:
                    affectedGroup.AddPort((IPort)AffectedObject);
                    break;
                default:
                    // A null container also reaches this branch, since no type pattern matches
                    // null. The GetType call then throws NullReferenceException instead.
                    throw new ArgumentOutOfRangeException(nameof(AffectedContainer), AffectedContainer.GetType().Name);
            }

            // The parent is set only after a successful add, so an unsupported container leaves
            // the port's parent and process unchanged.
            Port.SetParent((IPortContainer)AffectedContainer);
            // The process is read from the container at execute time. A port added to a port group
            // therefore takes whatever ParentProcess that group has at that moment.
            Port.ParentProcess = ((IPortContainer)AffectedContainer).ParentProcess;
        }

        protected override void InternalUndo()
        {
            switch (AffectedContainer)
            {
                case ApplicationProcess affectedProcess:
                    affectedProcess.RemovePort((IPort)AffectedObject);
                    break;
                case SimulatorExtension affectedExtension:
                    affectedExtension.RemovePort((IPort)AffectedObject);
                    break;
                case PortGroup affectedGroup:
                    affectedGroup.RemovePort((IPort)AffectedObject);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(AffectedContainer), AffectedContainer.GetType().Name);
            }

            // Both links are cleared after removal, so the port no longer references the container
            // or process it was added to.
            Port.SetParent(null);
            Port.ParentProcess = null;
        }
    }
}
