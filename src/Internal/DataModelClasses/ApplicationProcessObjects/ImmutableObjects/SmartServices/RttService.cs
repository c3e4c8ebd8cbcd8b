/*
 * Extends SmartService with a base step size stored as a double and a switch for TensorFlow.
 */
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects.SmartServices;

internal class RttService : SmartService, IRttService
{
  #region Public Properties

  public virtual double RttBaseStepSize { get; set; }
  public virtual bool EnableTensorFlow { get; set; }

  #endregion
}
