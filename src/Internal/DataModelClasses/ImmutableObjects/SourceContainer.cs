/*
 * Records the source of a named entity: a URI part, a file path, a timestamp, a hash algorithm
 * name and a hash value, plus a back-link to the owner. The strings are null until assigned.
 * TimeStamp defaults to DateTime.MinValue. The parent type is the general named entity, so any
 * named entity can own one.
 */
using System;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;

using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ImmutableObjects
{
  internal class SourceContainer : ImmutableObject, ISourceContainer
  {
	#region Fields

	private INamedSimulationEntity parent;

    #endregion Fields

    #region Properties

    public string UriPart { get; set; }

    public string FilePath { get; set; }

    public DateTime TimeStamp { get; set; }

    public string HashAlgorithmName { get; set; }

    public string HashValue { get; set; }

    public INamedSimulationEntity Parent { get { return parent; } }
	

	#endregion Properties

	#region Methods


    internal void SetParent(INamedSimulationEntity newParent)
    {
      parent = newParent;
    }

    #endregion Methods
  }
}
