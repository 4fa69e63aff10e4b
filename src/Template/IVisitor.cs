namespace ESRI.ArcGIS.MetadataTranslator.Template
{
	/// <summary>
	/// Summary description for IVisitor.
	/// </summary>
  public interface IVisitor 
  {
    /// <summary>
    /// Visitor responsibility is to handle this element.
    /// </summary>
    /// <param name="elem">element to be visited</param>
    void VisitElement(TemplateElement elem);

    /// <summary>
    /// Visitor responsibility is to handle this comment.
    /// </summary>
    /// <param name="comment">comment to be visited</param>
    void VisitComment(XmlComment comment);

    /// <summary>
    /// Visitor responsibility is to handle the character data.
    /// </summary>
    /// <param name="chars">character data to be visited</param>
    void VisitChars(XmlCharacters chars);
    
    /// <summary>
    /// Visitor responsibility is to handle this goal instance
    /// </summary>
	 /// <param name="goalNode">node which contains the goal and variable
	 /// to be resolve</param>
	 void VisitGoal(GoalNode goalNode);

    /// <summary>
    /// Visitor responsibility is to handle this container instance
    /// A container is any arbitrary grouping of template elements
	 /// </summary>
	 /// <param name="node">node which contains zero or more other nodes</param>
    void VisitContainer(ContainerNode node);
    
    /// <summary>
    /// Visitor responsibility is to handle this choice instance
    /// A choice is like a if-then-else node.  It allows the template to
    /// determine if certain "if" cases should be processed, and if they
    /// are not, an alternative "else" could be sought.
	 /// </summary>
	 /// <param name="node">node which contains a choice</param>
    void VisitChoose(ChooseNode node);

    /// <summary>
    /// Visitor responsibility is to handle a external call
    /// </summary>
	 /// <param name="node">node which contains an external call</param>
    void VisitCallTemplate(CallTemplateNode node);

	 /// <summary>
	 /// Visitor responsibility is to handle a attribute for an element
	 /// </summary>
	 /// <param name="att">attribute object</param>
	 void VisitAttribute(TemplateAttribute att);
  }
}
