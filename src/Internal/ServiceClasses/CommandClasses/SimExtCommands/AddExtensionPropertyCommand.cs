using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;
using torneTec.Veos.Libraries.DataModel;
using ExtensionElement = torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base.ExtensionElement;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.SimExtCommands
{
    /// <summary>
    /// command to add a value to the underlying <see cref="ExtensionAttribute"/>-list of extension-data
    /// </summary>
    internal class AddExtensionPropertyCommand : AbstractCommand
    {
        /// <summary>
        /// value to be inserted
        /// </summary>
        private readonly IExtensionElement value;

        /// <summary>
        /// basic ctor to initialize the command
        /// </summary>
        /// <param name="affectedObject">parent <see cref="IExtensionAttribute"/></param>
        /// <param name="value">value to be added, can be a <see cref="AbstractPrimitive{T}"/>, <see cref="IExtensionDataList"/> or <see cref="IExtensionDataDictionary"/></param>
        public AddExtensionPropertyCommand(IExtensionDataList affectedObject, IExtensionElement value) : base(affectedObject)
        {
            // Null is tolerated by the parent assignment in execute and undo, which use the
            // null-conditional operator.
            this.value = value;
        }

        /// <inheritdoc cref="AbstractCommand.InternalExecute"/>
        protected override void InternalExecute()
        {
            ((ExtensionDataList)AffectedObject).AddValue(value);
            ((ExtensionElement)value)?.SetParent(((ExtensionElement)AffectedObject).Parent);
        }

        /// <inheritdoc cref="AbstractCommand.InternalUndo"/>
        protected override void InternalUndo()
        {
            ((ExtensionDataList)AffectedObject).RemoveValue(value);
            ((ExtensionElement)value)?.SetParent(null);
        }
    }
}
