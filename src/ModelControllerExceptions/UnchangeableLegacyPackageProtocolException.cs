/*
 * Adds no state to VeosCoreException; the lone constructor forwards its message unchanged, giving
 * handlers a separate type to catch for this case.
 */
namespace torneTec.Veos.Components.ModelController.ModelControllerExceptions
{
    using torneTec.Veos.Libraries.VeosCore.Exceptions;
    public class UnchangeableLegacyPackageProtocolException : VeosCoreException
    {
        #region Constructors

        #region Public

        public UnchangeableLegacyPackageProtocolException(string message) : base(message)
        {
        }


        #endregion

        #endregion
    }
}
