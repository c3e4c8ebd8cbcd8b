/*
 * A VeosCoreException subtype whose only constructor hands its message straight to the base, so
 * catch blocks can tell it apart by type.
 */
namespace torneTec.Veos.Components.ModelController.ModelControllerExceptions
{
    using torneTec.Veos.Libraries.VeosCore.Exceptions;

    public class InvalidStepLevelException : VeosCoreException
    {
        #region Constructors

        #region Public

        public InvalidStepLevelException(string message) : base(message)
        {
        }

        #endregion

        #endregion
    }
}
