/*
 * Descriptive strings for the bus configuration and communication matrix that a connector relates
 * to, plus a back-link to that connector. BusConnector.Initialize fills all four strings with a
 * default resource string and sets the parent. Nothing here validates the values.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;

using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Bus.ImmutableObjects
{
  internal class BusConnectorMetaData :
    ImmutableObject, IBusConnectorMetaData
  {
	#region Fields

	private IBusConnector parent;

    #endregion Fields

    #region Properties

    public string BusConfigurationName { get; set; }

    public string BusConfigurationPart { get; set; }

    public string CommunicationMatrixName { get; set; }

    public string CommunicationMatrixContentHash { get; set; }

    public IBusConnector Parent { get { return parent; } }



	#endregion Properties

	#region Methods


    /// <summary>
    /// Overwrites the owner link, and null detaches it. BusConnector.Initialize calls this before
    /// assigning the metadata.
    /// </summary>
    internal void SetParent(IBusConnector newParent)
    {
      parent = newParent;
    }

    #endregion Methods
  }
}
