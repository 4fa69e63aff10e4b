namespace ESRI.ArcGIS.MetadataTranslator.Template
{
	/// <summary>
	/// Summary description for IVisitable.
	/// </summary>
  public interface IVisitable
  {
	  /// <summary>
	  /// Calls the visit method of the visitor object.  This allows the visitor
	  /// to apply any changes that it needs to the instance.
	  /// </summary>
	  /// <param name="visitor">object that has been introduced to the node</param>
	  void AcceptVisitor(IVisitor visitor);
	}
}
