using System;
using System.Collections;

namespace ESRI.ArcGIS.MetadataTranslator.Schema
{
	/// <summary>
	/// Summary description for ISchemaModel.
	/// </summary>
	public interface ISchemaModel : IAssert
	{
    /// <summary>
    /// Where the schema was read from.
    /// </summary>
    String Source { get; }

    /// <summary>
    /// Enumerates the statements that were asserted into the schema.
    /// </summary>
    IEnumerator Statements { get; }
    
    /// <summary>
    /// IValidationObserver sets an observer on the schema.  IValidationObserver
    /// will
    /// get callbacks as the model is validation.  The user can then make
    /// a decision to investigate further.
    /// </summary>
    IValidationObserver Observer { set; get; }
    /// <summary>
    /// Validates the model using the observer if it is set.
    /// </summary>
    /// <param name="model"></param>
	  /// <returns>true if model passes validation, false otherwise</returns>
	  bool ValidateModel(ISolver model);
	}
}
