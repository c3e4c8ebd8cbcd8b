/*
 * Describes one memory segment by name, a byte-sized continuous number, a 32-bit start address and
 * a 32-bit size, plus a link to its parent application process.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base.ImmutableObjects;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects.SmartServices;

internal class MemorySegment : ImmutableObject, IMemorySegment
{
  #region Public Properties

  public virtual string SegmentName { get; set; }
  public virtual byte ContinuousNumber { get; set; }
  public virtual uint StartAddress { get; set; }
  public virtual uint SizeInBytes { get; set; }

  #endregion

  #region IChildSimulationObject Members

  private IApplicationProcess parent;

  public IApplicationProcess Parent => parent;

  /// <summary>
  /// Segments get a parent only through this call; XcpService.AddMemorySegment does not set it.
  /// </summary>
  internal void SetParent(IApplicationProcess newParent)
  {
    parent = newParent;
  }

  #endregion
}
