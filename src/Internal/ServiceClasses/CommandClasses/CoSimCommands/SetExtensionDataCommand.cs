/*
 * Replaces the extension-data dictionary of a simulator extension, signal or bus connector as an
 * undoable command. The constructor captures the object's current dictionary, or null when it has
 * none, so undo can restore it. Execute and undo mirror each other. Each one resets the object,
 * sets the target dictionary when it is not null, then detaches the outgoing dictionary's parent
 * and attaches the incoming one to the object. Any other object type throws
 * ArgumentOutOfRangeException carrying the type's full name.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.SimulatorExtensionObjects;
using torneTec.Veos.Libraries.DataModel;
using System;
using ExtensionElement = torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base.ExtensionElement;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CoSimCommands
{
    internal class SetExtensionDataCommand : AbstractCommand
    {
        private readonly IExtensionDataDictionary newData;
        private readonly IExtensionDataDictionary oldData;

        public SetExtensionDataCommand(IExtensionDataProvider affectedObject, IExtensionDataDictionary extensionData)
            : base(affectedObject)
        {
            this.newData = extensionData;
            // Captured at construction, so undo restores the data that was present when the
            // command was built, not when it ran.
            this.oldData = affectedObject.ExtensionData.HasValue ? affectedObject.ExtensionData.Value : null;
        }

        /// <summary>
        /// The old dictionary is detached before the new one is attached, so if both are the same
        /// instance it ends up parented to the object.
        /// </summary>
        protected override void InternalExecute()
        {
            switch (AffectedObject)
            {
                case SimulatorExtension r:
                    // The reset comes first, so a null newData leaves the object with no extension
                    // data rather than the previous dictionary.
                    r.ResetExtensionData();
                    if (this.newData != null)
                        r.SetExtensionData(newData);
                    break;
                case Signal s:
                    s.ResetExtensionData();
                    if (this.newData != null)
                        s.SetExtensionData(newData);
                    break;
                case BusConnector c:
                    c.ResetExtensionData();
                    if (this.newData != null)
                        c.SetExtensionData(newData);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(this.AffectedObject.GetType().FullName);
            }

            ((ExtensionDataDictionary)this.oldData)?.SetParent(null);
            ((ExtensionDataDictionary)this.newData)?.SetParent((IExtensionDataProvider)this.AffectedObject);
        }

        /// <summary>
        /// Repeats execute's steps with oldData and newData swapped; when oldData was null, the
        /// object is left reset with no data set.
        /// </summary>
        protected override void InternalUndo()
        {
            switch (this.AffectedObject)
            {
                case SimulatorExtension r:
                    r.ResetExtensionData();
                    if (this.oldData != null)
                        r.SetExtensionData(this.oldData);
                    break;
                case Signal s:
                    s.ResetExtensionData();
                    if (this.oldData != null)
                        s.SetExtensionData(this.oldData);
                    break;
                case BusConnector c:
                    c.ResetExtensionData();
                    if (this.oldData != null)
                        c.SetExtensionData(this.oldData);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(this.AffectedObject.GetType().FullName);
            }

            ((ExtensionDataDictionary)this.newData)?.SetParent(null);
            ((ExtensionDataDictionary)this.oldData)?.SetParent((IExtensionDataProvider)this.AffectedObject);
        }
    }
}
