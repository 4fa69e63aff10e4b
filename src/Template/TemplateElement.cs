/*
 * Represents a literal output element of a template and writes it to an XmlWriter:
 * WriteStartElement opens it and writes its attributes, and WriteEndElement closes it. Plain
 * attributes are copied, xmlns attributes are rewritten as namespace declarations, and the atts
 * attribute expands into attributes whose values come from variables in the substitution set, so
 * that set must be assigned before such an element is written.
 */
using System;
using System.Xml;

namespace ESRI.ArcGIS.MetadataTranslator.Template
{
	public class TemplateElement : AbstractTemplateNode
	{
		public TemplateElement(string id, string ns, string localName, string prefix, XmlAttributeCollection atts) : base(id)
		{
			this.ns = ns;
			this.localName = localName;			
			this.prefix = prefix;
			this.attributes = atts;
		}

		/// <summary>
		/// Splits on colons into four slots: the writer's lookup of the first token, the first
		/// token, the local name and the whole string; "title" gives ["", "", "title", "title"],
		/// and "a:b:c" gives null.
		/// </summary>
		public static string [] ParseQName(XmlWriter writer, string qname) {
			string [] parts = qname.Split(new char[]{':'});
			if (parts.Length == 0) {
				// ERROR: empty QName
				return null;
			} else if (parts.Length >= 3) {
				// ERROR: Too many tokens in QName.
				return null;
			}
			string[] result = new string[4];
			if (parts.Length == 1) {
				result[0] = "";
				result[1] = "";
				result[2] = parts[0];
				result[3] = qname;
			} else {
				// The first token is looked up as a namespace URI in the writer's current scope;
				// LookupPrefix returns null if it is not in scope.
				string prefix = writer.LookupPrefix(parts[0]);
				result[0] = prefix;
				result[1] = parts[0];
				result[2] = parts[1];
				result[3] = qname;
			}
			return result;
		}

		private void writeAtts(XmlWriter xmlWriter) {						
			for (int i=0; i<attributes.Count; i++) {
				if (TemplateReader.GOAL_NS.Equals(attributes[i].NamespaceURI) && 
					"atts".Equals(attributes[i].LocalName)) {
					// Write QNames from generator specified list.
					string attStr = attributes[i].Value;
					// The value is read as pairs of "QNAME variable"; "x:y v1 z v2" writes two
					// attributes, and an odd token count throws.
					string[] qnames = attStr.Split(new char[]{' '});
					int j = 0;
					while (j<qnames.Length) {
						string qname = qnames[j++];
						if (j >= qnames.Length) {
							throw new Exception("Odd number of tokens for @q:att, expected list of <QNAME VariableName>, found: "+attStr);
						}
						string[] qarray = ParseQName(xmlWriter, qname);
						if (qarray == null)
							throw new Exception("Cannot resolve attribute qname, found: " + qname);

						string var = qnames[j++];
						string attValue = getValueOf(var);
						// Slot 1 is passed as the prefix, slot 2 as the local name and slot 0 as
						// the namespace.
						xmlWriter.WriteAttributeString(qarray[1], qarray[2], qarray[0], attValue);
					}
				} else if (attributes[i].Prefix.Equals("xmlns")) {
					WriteNSDecl(xmlWriter, attributes[i].LocalName, attributes[i].Value);
				} else {
					xmlWriter.WriteAttributeString(attributes[i].Prefix, attributes[i].LocalName, attributes[i].NamespaceURI, attributes[i].Value);
				}
			}
		}

		/// <summary>
		/// Attributes are written straight after the start tag, since XmlWriter accepts them only
		/// before any content; an empty prefix leaves the choice of prefix to the writer.
		/// </summary>
		public void WriteStartElement(XmlWriter xmlWriter) {
			if (ns == null || ns.Length == 0) {
				xmlWriter.WriteStartElement(localName, ns);
				writeAtts(xmlWriter);
			} else {
				if (prefix == null || prefix.Length == 0) {
					xmlWriter.WriteStartElement(localName, ns);
					writeAtts(xmlWriter);
				} else {
					xmlWriter.WriteStartElement(prefix, localName, ns);
					writeAtts(xmlWriter);
				}
			}
		}

		public SubstitutionSet setSubstitutionSet {			
			set {
				this.subset = value;
			}
		}

		/// <summary>
		/// Throws if no substitution set was given, if the variable is missing, or if its value
		/// cannot be coerced to a literal string.
		/// </summary>
		private string getValueOf(string select) {
			if (subset != null) {
				if (subset.Contains(select)) {
					Model.ITerm result = subset[select];
					string value = ESRI.ArcGIS.MetadataTranslator.BuiltIns.IsLiteralPredicate.CoerceLiteral(result);
					if (value != null)
						return value;
					else 
						throw new Exception("Can't resolve variable in element node, variable value is not a literal, found: "+result);
				} else {
					throw new Exception("Can't resolve variable in element node, substitution set does not contain variable: "+select);
				}
			} else {
				throw new Exception("Can't resolve variable in element node, substitution set is null.");
			}
		}

		public void WriteNSDecl(XmlWriter xmlWriter, string prefix, string uri) {
			xmlWriter.WriteAttributeString("xmlns", prefix, null, uri);
		}

		public void WriteEndElement(XmlWriter xmlWriter) {
			xmlWriter.WriteEndElement();
		}

		public string Namespace {
			get {
				return this.ns;
			}
		}

		public string LocalName {
			get {
				return this.localName;
			}
		}

		public string Prefix {
			get {
				return this.prefix;
			}
		}

		#region Override for AbstractTemplateNode

		public override void AcceptVisitor(IVisitor visitor) {
			visitor.VisitElement(this);
		}

		public override string ToString()
		{
			if (prefix != null && prefix.Length > 0) {
				return "<" + prefix + ":" + localName + ">";
			} else {
				return "<" + localName + ">";
			}
		}

		#endregion

		#region Private Memmbers
		private SubstitutionSet subset;
		private string ns, localName, prefix;
		private XmlAttributeCollection attributes;
		#endregion
	}
}
