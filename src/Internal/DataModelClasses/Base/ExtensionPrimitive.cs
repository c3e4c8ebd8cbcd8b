/*
 * Holds one IConvertible value as an extension element, inheriting ExtensionElement's age-based
 * ordering and parent link.
 */
using System;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base
{
    internal class ExtensionPrimitive : ExtensionElement, IExtensionPrimitive
    {
        public virtual IConvertible Value
        {
            get;
            set;
        }
    }
}
