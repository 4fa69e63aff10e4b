using System;

namespace ESRI.ArcGIS.MetadataTranslator.Model
{
	/// <summary>
	/// Summary description for IRule.
	/// </summary>
	public interface IRule : IPredicate, ICloneable
  {
	  /// <summary>
	  /// Head, optional guard predicates and body; IsImplication sets the direction of the arrow.
	  /// </summary>
	  ITerm Head { get; }
    IPredicate[] Guard { get; }
    IPredicate Body { get; }
    bool IsImplication { get; }
	}
}
