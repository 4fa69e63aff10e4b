/*
 * Decides which characters may start and continue identifiers: a letter or '_' starts one, and
 * digits and ':' may follow.
 */
using System; 

namespace ESRI.ArcGIS.MetadataTranslator.Parser
{
	/// <summary>
	/// Syntax tools. 
	/// </summary>
    public class Syntax
    {
        private Syntax()
        {
        }
        public static bool IsIdentifierStart(char ch)
        {
            return Char.IsLetter(ch) || ch == '_';
        }

        public static bool IsIdentifierPart(char ch)
        {
            return Char.IsLetter(ch) || ch == '_' || ch == ':' || Char.IsDigit(ch);
        }
    }
}
