using ESRI.ArcGIS.MetadataTranslator.Model;

namespace ESRI.ArcGIS.MetadataTranslator.Template
{
	/// <summary>
	/// Summary description for ITemplateGeneratorObserver.
	/// </summary>
  public interface IGeneratorObserver
  {
    /// <summary>
    /// Called when an element has been generated.  The generated element
    /// may not be part of the of the generated DOM.
    /// </summary>
    /// <param name="elem">generated template node</param>
    void GenerateElement(TemplateElement elem);

    /// <summary>
    /// Called with the solutions found for a goal.
    /// </summary>
    void GenerateGoal(GoalNode goal, Solutions solutions);

    /// <summary>
    /// Called when a goal failed to execute.
    /// </summary>
    /// <param name="goal">goal that failed to be solved</param>
    /// <returns> true if the observer can continue, false if
    /// the generation process should rollback.  Rollback will invoke the
    /// variable binding processes for a goal</returns>
    bool FailedGoal(GoalNode goal);

    /// <summary>
    /// Called when an error occurs during a generation stage
    /// </summary>
    /// <param name="node">node that being processed</param>
    /// <returns>true if the generator should recover, false otherwise</returns>
    bool GenerateError(Generator.ErrorCode errorCode, ITemplateNode node, Solutions solutions);	

    /// <summary>
    /// Called when variable is found to be required, but the variable 
    /// assigned to it is false.
    /// </summary>
    /// <param name="node">the template node that is being processed</param>
    /// <param name="variableName">variable name</param>
    /// <returns>true if the generator should recover, false otherwise</returns>
    bool GenerateRequiredFailure(ITemplateNode node, string variableName);
  }
}
