/*
 * A SmartService with two bypass settings: a port held as ushort (0 to 65535) and a one-byte
 * address extension (0 to 255).
 */
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects.SmartServices
{
    internal class BypassService :
        SmartService, IBypassService
    {
        #region implementation IBypassService

        public virtual ushort BypassServicePort { get; set; }
        public virtual byte BypassAddressExtension { get; set; }

        #endregion
    }
}
