/*
 * Carries no data beyond what VeosCoreException holds; its one constructor forwards the message,
 * and the separate type lets handlers single this case out.
 */
namespace torneTec.Veos.Components.ModelController.ModelControllerExceptions
{
    using torneTec.Veos.Libraries.VeosCore.Exceptions;
    public class InvalidUserCommunicationPackageNameException : VeosCoreException
    {
        #region Constructors

        #region Public

        public InvalidUserCommunicationPackageNameException(string message) : base(message)
        {
        }


        #endregion

        #endregion
    }
}
