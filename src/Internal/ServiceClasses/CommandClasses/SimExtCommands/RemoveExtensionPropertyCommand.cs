using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;
using torneTec.Veos.Libraries.DataModel;
using System.Linq;
using ExtensionElement = torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base.ExtensionElement;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.SimExtCommands
{
    /// <summary>
    /// command to remove certain extension data
    /// </summary>
    internal class RemoveExtensionPropertyCommand : AbstractCommand
    {
        /// <summary>
        /// name of property to be removed
        /// </summary>
        private readonly string key;

        /// <summary>
        /// value of property to be removed
        /// </summary>
        private readonly IExtensionElement oldValue;

        /// <summary>
        /// indicates whether property key was still present at time of execute/remove
        /// </summary>
        private readonly bool keyExists;

        /// <summary>
        /// default ctor to initialize the command for remove operations based on a string as key
        /// </summary>
        /// <param name="affectedObject">parent <see cref="ExtensionAttribute"/> to remove property from</param>
        /// <param name="key">key of value to be removed</param>
        public RemoveExtensionPropertyCommand(IExtensionDataDictionary affectedObject, string key)
            : base(affectedObject)
        {
            this.key = key;
            // Presence is recorded at construction; if the key was absent, undo adds nothing back
            // to the dictionary.
            this.keyExists = affectedObject.Values.ContainsKey(key);
            if (this.keyExists)
            {
                // The removed value is kept so undo can reinsert the same instance under the same
                // key.
                oldValue = affectedObject.Values[key];
            }
        }

        /// <summary>
        /// default ctor to initialize the command for remove operations based on a value (list-case)
        /// </summary>
        /// <param name="affectedObject">parent <see cref="ExtensionAttribute"/> to remove property from</param>
        /// <param name="value">actual value to be removed</param>
        public RemoveExtensionPropertyCommand(IExtensionDataList affectedObject, IExtensionElement value)
            : base(affectedObject)
        {
            // List case: keyExists stays false and key stays null, so only the list branches in
            // execute and undo apply.
            this.oldValue = value;
        }

        /// <inheritdoc cref="AbstractCommand.InternalExecute"/>
        protected override void InternalExecute()
        {
            // The dictionary is removed from by key and the list by value, matching which
            // constructor built the command.
            if (AffectedObject is ExtensionDataDictionary attr)
                attr.Remove(key);
            else if (AffectedObject is ExtensionDataList list)
                list.RemoveValue(oldValue);

            ((ExtensionElement)oldValue)?.SetParent(null);
        }

        /// <inheritdoc cref="AbstractCommand.InternalUndo"/>
        protected override void InternalUndo()
        {
            // A dictionary whose key was missing at construction skips reinsertion, yet the parent
            // of oldValue, which is then null, is still handled safely.
            if (AffectedObject is ExtensionDataDictionary attr && keyExists)
                attr.Add(key, oldValue);
            else if (AffectedObject is ExtensionDataList list)
                list.AddValue(oldValue);

            ((ExtensionElement)oldValue)?.SetParent(((ExtensionElement)AffectedObject).Parent);
        }
    }
}
