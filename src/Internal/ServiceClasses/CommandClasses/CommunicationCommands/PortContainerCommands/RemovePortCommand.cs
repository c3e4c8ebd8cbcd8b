/*
 * Removes a port from an ApplicationProcess, SimulatorExtension or PortGroup as an undoable
 * command. It mirrors the add command in reverse: execute calls the container-specific RemovePort
 * and then clears the port's parent and process. Undo adds the port back and restores both from
 * the container. The container is dispatched by runtime type, and other types throw
 * ArgumentOutOfRangeException.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.SimulatorExtensionObjects;
using torneTec.Veos.Libraries.DataModel;
using System;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CommunicationCommands.PortContainerCommands
{
    /// <summary>
    /// This command removes a port from a port-container (ApplicationProcess, SimulatorExtension, PortGroup).
    /// </summary>
    internal class RemovePortCommand : AbstractRemoveCommand
    {
        /// <summary>
        /// The container is taken as given and is not checked against the port's current parent.
        /// Execute removes from this container even if the port sits elsewhere.
        /// </summary>
        public RemovePortCommand(IPortContainer affectedEntity, Port toBeRemovedObject)
            : base(affectedEntity, toBeRemovedObject)
        {
        }

        private Port Port => (Port)AffectedObject;

        protected override void InternalExecute()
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
                    // This branch is reached by unsupported types. A null container also ends
                    // here, and GetType then throws NullReferenceException.
                    throw new ArgumentOutOfRangeException(nameof(AffectedContainer), AffectedContainer.GetType().Name);
            }

            Port.SetParent(null);
            // The parent process is cleared together with the parent, so a removed port keeps no
            // tie to the process it was part of.
            Port.ParentProcess = null;
        }

        protected override void InternalUndo()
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
                    throw new ArgumentOutOfRangeException(nameof(AffectedContainer), AffectedContainer.GetType().Name);
            }

            Port.SetParent((IPortContainer)AffectedContainer);
            // Undo restores the process from the container as it is now, not a value saved when
            // the port was removed. If the container moved to another process meanwhile, the port
            // follows it.
            Port.ParentProcess = ((IPortContainer)AffectedContainer).ParentProcess;
        }
    }
}
