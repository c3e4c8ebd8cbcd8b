/*
 * A VeosCoreException subtype with one constructor that passes its message through unchanged; the
 * distinct type lets callers catch this case separately.
 */
namespace torneTec.Veos.Components.ModelController.ModelControllerExceptions
{
    using torneTec.Veos.Libraries.VeosCore.Exceptions;
    public class ChangePackageTypeException : VeosCoreException
    {
        #region Constructors

        #region Public

        public ChangePackageTypeException(string message) : base(message)
        {
        }


        #endregion

        #endregion
    }
}
