/*
 * Derives from VeosCoreException and only forwards a message string; its value to callers is a
 * distinct type that catch clauses can match on.
 */
namespace torneTec.Veos.Components.ModelController.ModelControllerExceptions
{
    using torneTec.Veos.Libraries.VeosCore.Exceptions;
    public class NonEmptyStandardCommunicationPackageException : VeosCoreException
    {
        #region Constructors

        #region Public

        public NonEmptyStandardCommunicationPackageException(string message) : base(message)
        {
        }

        #endregion
        #endregion
    }
}
