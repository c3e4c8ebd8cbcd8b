/*
 * Takes a port group out of an ApplicationProcess, SimulatorExtension or PortGroup as an undoable
 * command. Execute dispatches on the container's runtime type to call its RemovePortGroup, then
 * clears the group's parent and process. Undo adds the group back through the matching
 * AddPortGroup and sets its parent and process from the container again. Containers of other types
 * throw.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.SimulatorExtensionObjects;
using torneTec.Veos.Libraries.DataModel;
using System;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CommunicationCommands.PortContainerCommands
{
    /// <summary>
    /// This command removes a port group from a port group, simulator extension or application process.
    /// </summary>
    internal class RemovePortGroupCommand : AbstractRemoveCommand
    {
        /// <summary>
        /// The given container is used as is and is not compared with the group's current parent,
        /// so it must be the container that actually holds the group.
        /// </summary>
        public RemovePortGroupCommand(IPortContainer affectedEntity, PortGroup toBeRemovedObject)
            : base(affectedEntity, toBeRemovedObject)
        {
        }

        private PortGroup PortGroup => (PortGroup)AffectedObject;

        protected override void InternalExecute()
        {
            switch (AffectedContainer)
            {
                case ApplicationProcess affectedProcess:
                    affectedProcess.RemovePortGroup(PortGroup);
                    break;
                case SimulatorExtension affectedExtension:
                    affectedExtension.RemovePortGroup(PortGroup);
                    break;
                case PortGroup affectedGroup:
                    affectedGroup.RemovePortGroup(PortGroup);
                    break;
                default:
                    // Unsupported container types throw with their name. A null container makes
                    // the GetType call throw NullReferenceException instead.
                    throw new ArgumentOutOfRangeException(nameof(AffectedContainer), AffectedContainer.GetType().Name);
            }

            PortGroup.SetParent(null);
            // Only the removed group's own links are cleared. Ports and groups nested inside it
            // keep whatever parent process they already had.
            PortGroup.ParentProcess = null;
        }

        protected override void InternalUndo()
        {
            switch (AffectedContainer)
            {
                case ApplicationProcess affectedProcess:
                    affectedProcess.AddPortGroup(PortGroup);
                    break;
                case SimulatorExtension affectedExtension:
                    affectedExtension.AddPortGroup(PortGroup);
                    break;
                case PortGroup affectedGroup:
                    affectedGroup.AddPortGroup(PortGroup);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(AffectedContainer), AffectedContainer.GetType().Name);
            }

            PortGroup.SetParent((IPortContainer)AffectedContainer);
            // The process is read from the container at undo time rather than saved at execute, so
            // the group picks up the container's current ParentProcess.
            PortGroup.ParentProcess = ((IPortContainer)AffectedContainer).ParentProcess;
        }
    }
}
