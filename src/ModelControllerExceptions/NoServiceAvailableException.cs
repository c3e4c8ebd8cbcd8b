/*
 * A VeosCoreException subtype with a single message constructor that passes through to the base
 * class and adds no fields or behaviour.
 */
namespace torneTec.Veos.Components.ModelController.ModelControllerExceptions
{
    using torneTec.Veos.Libraries.VeosCore.Exceptions;
    public class NoServiceAvailableException : VeosCoreException
    {
        #region Constructors

        #region Public

        public NoServiceAvailableException(string message) : base(message)
        {
        }


        #endregion

        #endregion
    }
}
