using System;
using System.Xml;

namespace ESRI.ArcGIS.MetadataTranslator.Template
{
	/// <summary>
	/// A Comment node returned internally by the template reader
	/// when it locates a &lt;!-- ..... --&gt; to copy into the 
	/// translated output file.
	/// </summary>
	public class XmlComment : AbstractTemplateNode {
		
		/// <summary>
		/// Holds a template comment that is copied to the output. Comments beginning with "//"
		/// never reach this class.
		/// </summary>
		public XmlComment(string id, string comment) : base(id) {
			this.comment = comment;
		}

		public string Comment {
			get {
				return comment;
			}
		}

		/// <summary>
		/// Writes the comment node out to the <code>XmlWriter</code>. 
		/// @param xmlWriter the XML output stream to write this import node to.
		/// </summary>
		public void WriteComment(XmlWriter xmlWriter) {
			xmlWriter.WriteComment(comment);
		}

		public override void AcceptVisitor(IVisitor visitor) {
			visitor.VisitComment(this);
		}

		public override string ToString()
		{
			// Debug form only. For example, " note " prints as "<!-- note -->".
			return String.Format(format, comment);
		}


		private string comment;
		private const string format = "<!--{0}-->";
	}
}
