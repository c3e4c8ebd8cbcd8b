/*
 * A plain VeosCoreException subtype: one constructor passes the message to the base, and nothing
 * else is added, so only its type distinguishes it.
 */
namespace torneTec.Veos.Components.ModelController.ModelControllerExceptions
{
    using torneTec.Veos.Libraries.VeosCore.Exceptions;
    public class TransactionWrongUsageException : VeosCoreException
    {
        #region Constructors

        #region Public

        public TransactionWrongUsageException(string message) : base(message)
        {
        }


        #endregion

        #endregion
    }
}
