using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;
using torneTec.Veos.Libraries.DataModel;
using ExtensionElement = torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base.ExtensionElement;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.SimExtCommands
{
    /// <summary>
    /// command to set extension data matching the given key to certain value
    /// </summary>
    internal class SetExtensionPropertyCommand : AbstractCommand
    {
        /// <summary>
        /// name of property to be set
        /// </summary>
        private readonly string key;

        /// <summary>
        /// new value to be set
        /// </summary>
        private readonly IExtensionElement newValue;

        /// <summary>
        /// old value stored to allow undo operation
        /// </summary>
        private readonly IExtensionElement oldValue;

        /// <summary>
        /// indicates whether an entry with the given key already existed
        /// </summary>
        private readonly bool keyAlreadyExisted;

        /// <summary>
        /// default ctor to initialize the command
        /// </summary>
        /// <param name="affectedObject">parent <see cref="ExtensionAttribute"/> to set property on</param>
        /// <param name="key">name of property</param>
        /// <param name="value">new value of element</param>
        public SetExtensionPropertyCommand(IExtensionDataDictionary affectedObject, string key, IExtensionElement value)
            : base(affectedObject)
        {
            this.key = key;
            // Records whether this is an overwrite or an insert; undo either restores the old
            // entry or only removes the key.
            this.keyAlreadyExisted = affectedObject.Values.ContainsKey(key);
            this.newValue = value;
            if (keyAlreadyExisted)
            {
                // Kept so undo can put back the replaced instance.
                this.oldValue = affectedObject.Values[key];
            }
        }

        /// <inheritdoc cref="AbstractCommand.InternalExecute"/>
        protected override void InternalExecute()
        {
            // intentionally not using the Remove method but instead overwriting the old value
            ((ExtensionDataDictionary)AffectedObject).Add(key, newValue);
            ((ExtensionElement)newValue)?.SetParent(((ExtensionElement)AffectedObject).Parent);

            // The replaced value is detached only after the new one is attached, so it no longer
            // reports the dictionary's parent.
            if (keyAlreadyExisted)
            {
                ((ExtensionElement)oldValue)?.SetParent(null);
            }
        }

        /// <inheritdoc cref="AbstractCommand.InternalUndo"/>
        protected override void InternalUndo()
        {
            ((ExtensionDataDictionary)AffectedObject).Remove(key);
            ((ExtensionElement)newValue)?.SetParent(null);

            // For a fresh key, removing it is the whole undo; for an overwrite, the old value goes
            // back under the same key.
            if (keyAlreadyExisted)
            {
                ((ExtensionDataDictionary)AffectedObject).Add(key, oldValue);
                ((ExtensionElement)oldValue)?.SetParent(((ExtensionElement)AffectedObject).Parent);
            }
        }
    }
}
