/*
 * A pair of unsigned 16-bit indices, source and destination, attached to a signal connection. Each
 * index ranges from 0 to 65535.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;

using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Communication
{
  internal class ConnectionProperty : ImmutableObject, IConnectionProperty
  {
    #region Fields

    private ISignalConnection parent;

    #endregion Fields

    #region Constructors

    public ConnectionProperty()
    {
    }

    /// <summary>
    /// The parameterless constructor leaves both indices at 0. This one sets them directly without
    /// range or consistency checks. The parent still has to be set through SetParent.
    /// </summary>
    public ConnectionProperty(ushort sourceIndex, ushort destinationIndex)
    {
      SourceIndex = sourceIndex;
      DestinationIndex = destinationIndex;
    }

    #endregion Constructors

    #region Properties

    public ushort SourceIndex { get; set; }

    public ushort DestinationIndex { get; set; }

    public ISignalConnection Parent { get { return parent; } }

#endregion Properties

    #region Methods

    internal void SetParent(ISignalConnection newParent)
    {
      parent = newParent;
    }

    #endregion Methods
  }
}
