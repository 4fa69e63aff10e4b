/*
 * Adds kind tests and narrowing casts to predicates: a caller checks an IsX flag and then calls
 * the matching AsX to get the specific interface. The shown implementations override only the
 * pairs that apply to them, and IsGround is false for variables and true for a container only when
 * every part is ground.
 */
namespace ESRI.ArcGIS.MetadataTranslator.Model
{
	/// <summary>
	/// Summary description for ITerm.
	/// </summary> 
	
	public interface ITerm  : IPredicate
	{ 
		bool IsTuple { get; }
    bool IsURI { get; }
    bool IsQName { get; }
    bool IsNumber { get; }
    bool IsLiteral { get; }
    bool IsAtom { get; }
    bool IsStruct { get; }
    bool IsList { get; }
    bool IsGround { get; }
    bool IsVariable { get; }
    
    IVarTerm AsVariable();
    
    ILiteralTerm AsLiteral();
    
    INumberTerm AsNumber();
    
    IURITerm AsURI();
    
    IQNameTerm AsQName();
		
    IStruct AsStruct();
    
    ITermList AsList();
	
    ITuple AsTuple();
	}
}
