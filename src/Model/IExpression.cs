namespace ESRI.ArcGIS.MetadataTranslator.Model
{
	/// <summary>
	/// Represents the entire class of data structures that can be viewed
	/// as data for the logic program.
	/// </summary>
	public interface IExpression
	{
	  /// <summary>
	  /// Methods to allow the visitors to have proper access 
	  /// </summary>
	  /// <param name="visitor"></param>
	  void Visit(IExpressionVisitor visitor);
	}
}
