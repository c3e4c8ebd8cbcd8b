using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;
using torneTec.Veos.Libraries.DataModel;
using System;
using ExtensionElement = torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base.ExtensionElement;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.SimExtCommands
{
    /// <summary>
    /// command to change the value of an <see cref="ExtensionPrimitive{T}"/> which is contained in an <see cref="ExtensionAttribute"/>
    /// </summary>
    internal class ChangePrimitiveExtensionPropertyCommand : AbstractCommand
    {
        /// <summary>
        /// new value to be set
        /// </summary>
        private readonly IConvertible newValue;

        /// <summary>
        /// old value stored to allow undo operation
        /// </summary>
        private readonly IConvertible oldValue;

        /// <summary>
        /// primitive value to be modified
        /// </summary>
        private readonly ExtensionPrimitive primitiveObject;

        /// <summary>
        /// default ctor to initialize the command
        /// </summary>
        /// <param name="containingElement">parent extension attribute</param>
        /// <param name="affectedObject">generic primitive value to be modified</param>
        /// <param name="value">new value</param>
        public ChangePrimitiveExtensionPropertyCommand(IExtensionElement containingElement, IExtensionPrimitive affectedObject, IConvertible value)
            : base(containingElement)
        {
            // Both values are captured at construction; undo restores the primitive's value from
            // that moment.
            this.newValue = value;
            this.oldValue = affectedObject.Value;
            // The cast requires the concrete ExtensionPrimitive type and fails at construction
            // otherwise.
            this.primitiveObject = (ExtensionPrimitive)affectedObject;
        }

        /// <inheritdoc cref="AbstractCommand.InternalExecute"/>
        protected override void InternalExecute()
        {
            // The base object is the containing element, while the change is applied to the
            // primitive directly.
            this.primitiveObject.Value = this.newValue;
        }

        /// <inheritdoc cref="AbstractCommand.InternalUndo"/>
        protected override void InternalUndo()
        {
            this.primitiveObject.Value = this.oldValue;
        }
    }
}
