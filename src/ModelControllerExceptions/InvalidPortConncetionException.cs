/*
 * Adds nothing to VeosCoreException except its own type; the single constructor forwards the
 * message string unchanged to the base class.
 */
namespace torneTec.Veos.Components.ModelController.ModelControllerExceptions
{
    using torneTec.Veos.Libraries.VeosCore.Exceptions;
    public class InvalidPortConncetionException : VeosCoreException
    {
        #region Constructors

        #region Public

        public InvalidPortConncetionException(string message) : base(message)
        {
        }

        #endregion
        #endregion
    }
}
