/*
 * Abstract base for smart services that holds the Enabled flag and the parent application process.
 * ExperimentationConfiguration.SetParent calls SetParent on each service it holds.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base.ImmutableObjects;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects.SmartServices;

internal abstract class SmartService : ImmutableObject, ISmartService
{
  #region Public Properties

  public virtual bool Enabled { get; set; }

  #endregion

  #region IChildSimulationObject Members

  private IApplicationProcess parent;

  public IApplicationProcess Parent => parent;

  /// <summary>
  /// Only replaces the stored reference.
  /// </summary>
  internal void SetParent(IApplicationProcess newParent)
  {
    parent = newParent;
  }

  #endregion
}
