/*
 * Writes one XML attribute whose value comes from a bound variable. The generator calls
 * WriteStartAttribute, writes the value named by Select through WriteData, then calls
 * WriteEndAttribute; the qualified name is split into namespace, prefix and local name on the
 * first write and reused after that.
 */
using System;
using System.Xml;
using Debug = System.Diagnostics.Debug;

using ESRI.ArcGIS.MetadataTranslator.Model;

namespace ESRI.ArcGIS.MetadataTranslator.Template {
	public class TemplateAttribute : AbstractTemplateNode, IDataTemplateNode {
        private SubstitutionSet subset;
        private string ns;
        private string localName;
        private string prefix;
        private string select;
        private string qName;
        private bool isInit = false;

        public TemplateAttribute (string id, string qName, string select) : base (id) {
            this.qName = qName;
            this.select = select;
        }

        public string Namespace { get { return ns; } }
        public string LocalName { get { return localName; } }
        public string Prefix { get { return prefix; } }
        public string Select { get { return select; } }

        /// <summary>
        /// Picks the XmlWriter overload from the parts present: no namespace passes a null URI, a
        /// namespace without a prefix lets the writer choose one, and both together are passed as
        /// given.
        /// </summary>
        public void WriteStartAttribute (XmlWriter xmlWriter) {
            if (!isInit) {
                init (xmlWriter);
            }
            // With no namespace, the writer resolves the prefix, if any, from the scope.
            if (null == ns || 0 == ns.Length) xmlWriter.WriteStartAttribute (prefix, localName, null);
            else {
                if (null == prefix || 0 == prefix.Length) xmlWriter.WriteStartAttribute (localName, ns);
                else xmlWriter.WriteStartAttribute (prefix, localName, ns);
            }
        }

        public void WriteEndAttribute (XmlWriter xmlWriter) {
            xmlWriter.WriteEndAttribute ();
        }

        private void init (XmlWriter xmlWriter) {
            // Runs once, on the first write, using that writer to parse the QName; with a null
            // qName nothing is parsed and every part stays null.
            isInit = true;
            if (null != qName) {

                // ParseQName gives namespace, prefix and local name in that order, or null when
                // the name cannot be parsed.
                string [] data = TemplateElement.ParseQName (xmlWriter, qName);
                if (null != data) {
                    ns = data [0];
                    prefix = data [1];
                    localName = data [2];
                } else {
                    throw new Exception ("Can't parse QName: " + qName);
                }
            }
        }

        public SubstitutionSet setSubstitutionSet {
            set {subset = value;}
        }

        private string getValueOf (string select) {
            if (null != subset) {
                if (subset.Contains (select)) {
                    ITerm t = subset [select];
                    string str = BuiltIns.IsLiteralPredicate.CoerceLiteral (t);
                    if (null != str) {
                        return str;
                    } else {
                        throw new Exception ("Can't resolve variable in element node, variable value is not a literal, found: " + t);
                    }
                } else {
                    throw new Exception ("Can't resolve variable in element node, substitution set does not contain variable: " + select);
                }
            } else {
                throw new Exception ("Can't resolve variable in element node, substitution set is null.");
            }
        }

        /// <summary>
        /// Between WriteStartAttribute and WriteEndAttribute, the text becomes the attribute's
        /// value.
        /// </summary>
        public void WriteData (XmlWriter xmlWriter, string str) {
            xmlWriter.WriteString (str);
        }

        public override void AcceptVisitor (IVisitor visitor) {
            visitor.VisitAttribute (this);
        }

        public override string ToString () {
            // Shows the name in angle brackets, with the prefix when one was parsed; before the
            // first write both parts are still null.
            if (null != prefix && 0 < prefix.Length) {
                return "<" + prefix + ":" + localName + ">";
            }
            return "<" + localName + ">";
        }
    } // TemplateAttribute
}
