/*
 * Receives a message for a goal node that failed to parse, and messages about syntax errors.
 */
namespace ESRI.ArcGIS.MetadataTranslator.Template
{
  public interface ITemplateReaderObserver
  {
    void ErrorParsingGoal(GoalNode node, string msg);
    void SyntaxError(string msg);
  }
}
