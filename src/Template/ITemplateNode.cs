namespace ESRI.ArcGIS.MetadataTranslator.Template
{
	/// <summary>
	/// Summary description for ITemplateNode.
	/// </summary>
  public interface ITemplateNode : IVisitable { 
   
    /// <summary>
    /// Returns the number of child nodes that this template has.
    /// </summary>
    int NumChildren { get; }

    /// <summary>
    /// Gets the indexth child node of this template
    /// </summary>
    /// <returns>template node</returns> 
    ITemplateNode this[int index] { get; }
       
    /// <summary>
    /// Tells whether the node has any child nodes.
    /// </summary>
    bool HasChildren { get; }
   
    /// <summary>
    /// Sets and Gets the parent
    /// </summary>
    /// <value>ITemplateNode object that is the parent of this template</value>
    ITemplateNode Parent 
    { 
      get; 
      set;
    }

    /// <summary>
    /// Adds a child to the template node.
    /// </summary>
    /// <param name="childNode">template node to add.</param>
    void AddChild(ITemplateNode childNode);

    /// <summary>
    /// Identifier of the node.
    /// </summary>
    string ID { get; }
	}
}
