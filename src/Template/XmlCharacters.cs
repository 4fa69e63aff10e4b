using System.Xml;

namespace ESRI.ArcGIS.MetadataTranslator.Template
{
	/// <summary>
	/// A character data node returned internally by the template reader
	/// when it locates text to copy into the translated output file.
	/// </summary>
	public class XmlCharacters : AbstractTemplateNode {
		
		/// <summary>
		/// Holds a text node from the template, which is written escaped as element content.
		/// </summary>
		public XmlCharacters(string id, string chars) : base(id) {
			this.chars = chars;
		}

		public string Chars {
			get {
				return chars;
			}
		}

		public override void AcceptVisitor(IVisitor visitor) {
			visitor.VisitChars(this);
		}

		public void WriteString(XmlWriter xmlWriter) {
			xmlWriter.WriteString(chars);
		}

		public override string ToString()
		{
			// For debugging only. Output goes through WriteString, not as a CDATA section.
			return "<[CDATA[" + chars + "]]>";
		}

		private string chars;
	}
}
