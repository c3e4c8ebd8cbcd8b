/*
 * Nests a port group inside an ApplicationProcess, SimulatorExtension or another PortGroup as an
 * undoable command. The command switches on the container's runtime type to call the matching
 * AddPortGroup or RemovePortGroup. After adding, execute sets the group's parent and copies the
 * container's parent process; undo removes the group and clears both. Unsupported container types
 * throw before the group changes.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.SimulatorExtensionObjects;
using torneTec.Veos.Libraries.DataModel;
using System;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CommunicationCommands.PortContainerCommands
{
    /// <summary>
    /// This command adds a portGroup to a port-group, simulator extension or application process.
    /// </summary>
    internal class AddPortGroupCommand : AbstractAddCommand
    {
        public AddPortGroupCommand(IPortContainer affectedContainer, PortGroup toBeAddedObject)
            : base(affectedContainer, toBeAddedObject)
        {
        }

        private PortGroup PortGroup => (PortGroup)AffectedObject;

        protected override void InternalExecute()
        {
            switch (AffectedContainer)
            {
                case ApplicationProcess affectedProcess:
                    affectedProcess.AddPortGroup(PortGroup);
                    break;
                case SimulatorExtension affectedExtension:
                    affectedExtension.AddPortGroup(PortGroup);
                    break;
                // A group placed in a group takes its parent process from the containing group, so
                // nesting depth does not change which process it ends up with.
                case PortGroup affectedGroup:
                    affectedGroup.AddPortGroup(PortGroup);
                    break;
                default:
                    // Any container outside the three cases throws with its type name. A null
                    // container throws NullReferenceException from GetType here instead.
                    throw new ArgumentOutOfRangeException(nameof(AffectedContainer), AffectedContainer.GetType().Name);
            }

            PortGroup.SetParent((IPortContainer)AffectedContainer);
            // The process is copied once at execute. Only this group's own ParentProcess is
            // written, and nothing in this command updates ports or groups nested inside it.
            PortGroup.ParentProcess = ((IPortContainer)AffectedContainer).ParentProcess;
        }

        protected override void InternalUndo()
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
                    throw new ArgumentOutOfRangeException(nameof(AffectedContainer), AffectedContainer.GetType().Name);
            }

            // These links are cleared only after the container has given the group up. If
            // RemovePortGroup throws, the group keeps its parent and process.
            PortGroup.SetParent(null);
            PortGroup.ParentProcess = null;
        }
    }
}
