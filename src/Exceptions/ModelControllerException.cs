using torneTec.Veos.Libraries.VeosCore.Exceptions;

namespace torneTec.Veos.Components.ModelController.Exceptions
{
    /// <summary>
    /// Thrown when the model controller rejects an operation or detects an invalid model state.
    /// </summary>
    public class ModelControllerException : VeosCoreException
    {
        public ModelControllerException(string message) : base(message)
        {
        }
    }
}
