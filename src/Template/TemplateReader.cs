using System;
using System.Diagnostics;
using System.Xml;
using System.IO;

using ESRI.ArcGIS.MetadataTranslator.Util;
using ESRI.ArcGIS.MetadataTranslator.Model;
using ESRI.ArcGIS.MetadataTranslator.Model.Impl;
using ESRI.ArcGIS.MetadataTranslator.Parser;

namespace ESRI.ArcGIS.MetadataTranslator.Template
{
	/// <summary>
	/// Summary description for TemplateReader.
	/// </summary>
	public class TemplateReader  {

		/// <summary>
		/// Namespace URI for Transformer templates language. 
		/// </summary>
		public const string GOAL_NS = "http://www.esri.com/metadata/translator/template/";

		// Goal modes handed to the template when creating goal nodes.
		private const int FOR_EACH = GoalNode.FOR_ALL;
		/// <summary>
		/// These codes are passed to CreateGoal. Element form and inline form map "for"
		/// differently: FOR_ELEMENT for the element, FOR_INLINE for the attribute.
		/// </summary>
		private const int FOR_ONE = GoalNode.FOR_ONE;
		private const int TEST = GoalNode.TEST;
		private const int VALUE_OF = GoalNode.VALUEOF;
		private const int TEMPLATE = GoalNode.FRAGMENT;
		private const int FOR_INLINE = GoalNode.FOR_UNKNOWN;
		private const int FOR_SOME = GoalNode.FOR_SOME;
		private const int FOR_NONE = GoalNode.FOR_NONE;
		private const int FOR_RANGE = GoalNode.FOR_RANGE;
		private const int FOR_A = GoalNode.FOR_A;
		private const int FOR_FIRST = GoalNode.FOR_FIRST;
		private const int FOR_ELEMENT = GoalNode.FOR;
		private const int FOR_NOT_ANY = GoalNode.FOR_NOT_ANY;

		#region Constructor
		
		/// <summary>
		/// Cnostructs a new XML template reader. 
		/// </summary> 
		public TemplateReader() {
			this.template = new Template();
			ns = new XmlNamespaceSupport();
			log = LogFactory.CreateLog(this);
		}
		#endregion
		
		#region Public Members

		public ITemplateNode Parse(StreamReader sr) {
			document = new XmlDocument();
			XmlTextReader textReader = new XmlTextReader(sr);
			// A null resolver keeps external entities and DTDs from being fetched during load. The
			// XmlReader overload depends on the caller's reader settings instead.
			textReader.XmlResolver = null;
			document.Load(textReader);
			return _Parse();
		}

		public ITemplateNode Parse(XmlReader reader) {
			document = new XmlDocument();
			document.Load(reader);
			return _Parse();
		}

		public ITemplateNode Parse(string url) {
			document = new XmlDocument();
			document.XmlResolver = null;
			document.Load(url);
			return _Parse();
		}

		/// <summary>
		/// Returns the reference to the abstract internal node 
		/// representation of the parsed XML document. 
		/// The internal representation uses doubly linked lists
		/// for its collections nodes and clients should be aware
		/// of the change in the semntics of methods on the interface
		/// ITemplateNode.
		///  
		/// @return the internal template representation. 
		/// </summary>
		public ITemplateNode Parse(XmlDocument document) {
			// A reader keeps its Template, root and GenSym counter between calls. After the first
			// parse, root is never reset, so later parses return the first root.
			this.document = document;
			return this._Parse();
		}

		/// <summary>
		/// @return the internal template representation. 
		/// </summary>
		public Template Template {
			get {
				return template;
			}
		}

		/// <summary>
		/// The observer used by the template reader to record template
		/// parsing errors.
		/// </summary>
		public ITemplateReaderObserver Observer {
			get {
				return observer;
			}
			set {
				observer = value;
			}
		}

		/// <summary>
		/// @return the internal template representation. 
		/// </summary>
		public ITemplateNode Root {
			get {
				return root;
			}
		}        

		#endregion
		
		#region Private Members

		/// <summary>
		/// The main routine to call when we want to start parsing
		/// a template. 
		/// </summary>
		private ITemplateNode _Parse() {
			// Only the first top-level element is parsed. Comments and processing instructions
			// before it are ignored. A document with no element returns null.
			if (log.IsDebugEnabled) log.Debug("Parsing template...");
			XmlNodeList list = document.ChildNodes;			
			for (int i=0; i<list.Count; i++) {				
				if (XmlNodeType.Element == list[i].NodeType) {
					this.Parse(list[i], null);
					return root;
				}	
			}
			return null;
		}

		/// <summary>
		/// 
		/// @param parent @param child
		/// </summary>
		private void addChild(ITemplateNode parent, ITemplateNode child) {
			parent.AddChild(child);
			child.Parent = parent;
		}

		private void Parse(XmlNode xmlNode, ITemplateNode parentNode) {
			
			// A null node also covers inline goals, which attach themselves and parse their own
			// children. Returning here keeps them from being walked twice.
			ITemplateNode node = ParseForNode(xmlNode, parentNode);
			if (node == null) return;

			if (log.IsTraceEnabled) log.Trace("Parse() <"+xmlNode.LocalName+"> to "+node.ID);

			if (node != null) {
				if (parentNode != null)
					this.addChild(parentNode, node);
				// The first node created becomes root. This is normally the document element, or
				// its goal when it carries an inline query attribute.
				if (this.root == null)
					root = node;
			}
			for (int i = 0; i < xmlNode.ChildNodes.Count; i++) {
				this.Parse(xmlNode.ChildNodes[i], node);
			}
		}

		private ITemplateNode ParseForNode(XmlNode xmlNode, ITemplateNode parentNode) {
			if (xmlNode.NodeType == XmlNodeType.Element) {
				return ParseElementForNode((XmlElement)xmlNode, parentNode);
			} else if (xmlNode.NodeType == XmlNodeType.Comment) {
				return ParseCommentForNode((System.Xml.XmlComment)xmlNode);
			} else if (xmlNode.NodeType == XmlNodeType.Text) {
				return ParseCharsForNode((XmlCharacterData)xmlNode);
			} else {
				return null;
			}
		}

		private ITemplateNode ParseCommentForNode(System.Xml.XmlComment xmlNode) {
			// Comments that begin with "//" are template-only notes and are not copied to the
			// output.
			if (xmlNode.Data.StartsWith("//")) // skip script comments
				return null;
			return template.CreateXmlComment(GenSym(), xmlNode.Data);
		}

		private ITemplateNode ParseCharsForNode(XmlCharacterData xmlNode) {
			return template.CreateXmlCharacters(GenSym(), xmlNode.Value);
		}

		private ITemplateNode ParseElementForNode(XmlElement xmlNode, ITemplateNode parentNode) {

			// Elements in the goal namespace are query constructs. Every other element is output,
			// possibly wrapped in an inline goal.
			if (GOAL_NS.Equals(xmlNode.NamespaceURI)) {
				// Match clauses are parsed against the namespace declarations in scope at this
				// element.
				ns.Source = xmlNode;

				int mode = -1;
				string id = getValue(xmlNode.Attributes, "id");
				if (id == null)
					id = GenSym();
				
				// choose always gets a generated id; an id attribute on it is ignored.
				if ("choose".Equals(xmlNode.LocalName)) {
					return template.CreateChoose(GenSym());
				} else if ("templates".Equals(xmlNode.LocalName)) {
					return template.CreateContainer(id);
				} else if ("for-each".Equals(xmlNode.LocalName)) {
					mode = FOR_EACH;
				} else if ("for-one".Equals(xmlNode.LocalName)) {
					mode = FOR_ONE;
				} else if ("for-some".Equals(xmlNode.LocalName)) {
					mode = FOR_SOME;					
				} else if ("for-none".Equals(xmlNode.LocalName)) {
					mode = FOR_NONE;
				} else if ("for-not-any".Equals(xmlNode.LocalName)) {
					mode = FOR_NOT_ANY;
				} else if ("for-a".Equals(xmlNode.LocalName)) {
					mode = FOR_A;
				} else if ("for-first".Equals(xmlNode.LocalName)) {
					mode = FOR_FIRST;
				} else if ("for".Equals(xmlNode.LocalName)) {
					mode = FOR_ELEMENT;
				} else if ("for-range".Equals(xmlNode.LocalName)) {
					mode = FOR_RANGE;
				} else if ("test".Equals(xmlNode.LocalName)) {
					mode = TEST;
				} else if ("value-of".Equals(xmlNode.LocalName)) {
					mode = VALUE_OF;
				} else if ("template".Equals(xmlNode.LocalName)) {
					mode = TEMPLATE;
				} else if ("attribute".Equals(xmlNode.LocalName)) {
					// An attribute element can itself carry an inline query attribute. The goal
					// then wraps it, and the element is parsed again beneath that goal. Because
					// the match attribute was removed, the second pass builds a plain attribute
					// node.
					GoalNode inlineGoal = ExtractInlineGoal(xmlNode, parentNode);
					if (inlineGoal != null) {						
						this.Parse(xmlNode, inlineGoal);
						return null;
					} else {					
						string name = null;
						string selectStr = null;
						for (int i=0; i<xmlNode.Attributes.Count; i++) {
							if ("name".Equals(xmlNode.Attributes[i].LocalName)) {
								name = xmlNode.Attributes[i].Value;
							} else if ("select".Equals(xmlNode.Attributes[i].LocalName)) {
								selectStr = xmlNode.Attributes[i].Value;
							} else {
								if (observer != null)
									observer.SyntaxError("Unexpected attribute: " + xmlNode.Attributes[i].ToString());
								return null;
							}
						}
						if (name == null) {
							throw new Exception("Attribute node requires a name attribute.");
						}
						return template.CreateAttribute(GenSym(), name, selectStr);
					}
				} else if ("call".Equals(xmlNode.LocalName)) {
					string idref = xmlNode.GetAttribute("idref");
					if (idref == null || idref.Length == 0)
						throw new Exception("Call template node requires a idref attribute.");

					CallTemplateNode t = (CallTemplateNode)template.CreateCallTemplate(GenSym(), idref);

					string bindAll = xmlNode.GetAttribute("bind-all");
					t.BindAll = bindAll;

					string parameters = xmlNode.GetAttribute("params");
					t.Parameters = parameters;
					return t;
				} else {
					if (observer != null)
						observer.SyntaxError("Unknown query element: "+xmlNode.LocalName);
					return null;
				}

						
				// This path is reached only by the mode-setting branches. Every other branch has
				// already returned. PopulateGoal may still return null on an unknown attribute or
				// a bad match clause, and the element is then dropped with its children.
				return this.PopulateGoal(template.CreateGoal(id, mode), xmlNode.Attributes);				
			} else {

				ns.Source = xmlNode;
				// Match Templates
				// Update every element that contains a match attribute 
				// implying a "for-each" block. 
				// Check to see if we have an attribute with the form: @match="...."
				// where match is the name of the mode, and "..." is a logical expression
				// to be evaluated.
				XmlAttribute matchAttribute = null;
				int mode = -1;
				// "atts" and "value-of" pass the validity check, but getModeFromName maps them to
				// -1, so they are skipped. The scan goes on to find a real query attribute. Only
				// the first query attribute counts.
				for (int i = 0; i < xmlNode.Attributes.Count; i++) {
					if (GOAL_NS.Equals(xmlNode.Attributes[i].NamespaceURI)) {
						if (this.isValidInlineAttribute(xmlNode.Attributes[i])) {
							mode = getModeFromName(xmlNode.Attributes[i].LocalName);
							if (mode == -1) continue;
							matchAttribute = xmlNode.Attributes[i];
							break;
						} else {
							if (observer != null)
								observer.SyntaxError("Unknown query attribute "+xmlNode.Attributes[i].LocalName+" on element: "+xmlNode.ToString());
							return null;
						}
					}
				}
				// With no query attribute, the element is copied as is. Any "atts" attribute is
				// left for TemplateElement to expand.
				if (matchAttribute == null || mode == -1) {
					return template.CreateElement(GenSym(), xmlNode.NamespaceURI, xmlNode.LocalName, xmlNode.Prefix, xmlNode.Attributes);
				}
				GoalNode goal = template.CreateGoal(GenSym(), mode);
				string matchAttributeValue = matchAttribute.Value;
				goal.MatchString = matchAttributeValue;
				// Here a bad clause is reported but the goal is kept, with a null Match.
				// ExtractInlineGoal returns null in the same case.
				try {
					goal.Match = this.ParseClause(matchAttributeValue);
				} catch (Exception e) {
					if (observer != null)
						observer.ErrorParsingGoal(goal, e.Message);
				}
				// The match attribute must be removed before re-parsing. Otherwise the same
				// element would produce the goal again, forever. Removing it also keeps it out of
				// the output.
				xmlNode.Attributes.Remove(matchAttribute);
				// On the document element there is no parent, and the goal becomes the root.
				if (parentNode != null)
					this.addChild(parentNode, goal);
				else if (this.root == null)
					root = goal;
				// The same element is parsed again as a child of the goal. On that pass it becomes
				// an ordinary TemplateElement.
				this.Parse(xmlNode, goal);
				return null;
			}
		}


		/// <summary>
		/// Same scan as the inline branch of ParseElementForNode, used for goal-namespace attribute
		/// elements. It returns null when there is no query attribute or the clause fails to parse.
		/// </summary>
		private GoalNode ExtractInlineGoal(XmlElement xmlNode, ITemplateNode parentNode) {
			// Check to see if we have an attribute with the form: @match="...."
			// where match is the name of the mode, and "..." is a logical expression
			// to be evaluated.
			XmlAttribute matchAttribute = null;
			int mode = -1;
			for (int i = 0; i < xmlNode.Attributes.Count; i++) {
				if (GOAL_NS.Equals(xmlNode.Attributes[i].NamespaceURI)) {
					if (this.isValidInlineAttribute(xmlNode.Attributes[i])) {
						mode = getModeFromName(xmlNode.Attributes[i].LocalName);
						if (mode == -1) continue;
						matchAttribute = xmlNode.Attributes[i];
						break;
					} else {
						if (observer != null)
							observer.SyntaxError("Unknown query attribute \""+xmlNode.Attributes[i].LocalName+"\" on element: \""+xmlNode.LocalName+"\"");
						return null;
					}
				}
			}
			if (matchAttribute == null || mode == -1) {
				return null;						
			}
			GoalNode goal = template.CreateGoal(GenSym(), mode);
			string matchAttributeValue = matchAttribute.Value;
			goal.MatchString = matchAttributeValue;
			try {
				goal.Match = this.ParseClause(matchAttributeValue);
			} catch (Exception e) {
				if (observer != null)
					observer.ErrorParsingGoal(goal, e.Message);
				return null;
			}
			// This step also adds the goal to the parent. The caller must not add it again.
			xmlNode.Attributes.Remove(matchAttribute);
			this.addChild(parentNode, goal);
			return goal;
		}

		private int getModeFromName(string name) {
			int mode = -1;
			if ("for-each".Equals(name)) {
				mode = FOR_EACH;
			} else if ("for-one".Equals(name)) {
				mode = FOR_ONE;
			} else if ("for-some".Equals(name)) {
				mode = FOR_SOME;
			} else if ("for-none".Equals(name)) {
				mode = FOR_NONE;
			} else if ("for-not-any".Equals(name)) {	
				mode = FOR_NOT_ANY;
			} else if ("for-a".Equals(name)) {
				mode = FOR_A;
			} else if ("for-first".Equals(name)) {
				mode = FOR_FIRST;
			} else if ("for".Equals(name)) {
				mode = FOR_INLINE;
			} else if ("test".Equals(name)) {
				mode = TEST;
			}
			return mode;
		}

		private bool isValidInlineAttribute(XmlAttribute att) {
			string name = att.LocalName;
			if ("atts".Equals(name)) return true;
			if ("for-each".Equals(name)) return true;
			if ("for-one".Equals(name)) return true;
			if ("for-some".Equals(name)) return true;
			if ("for-none".Equals(name)) return true;
			if ("for-not-any".Equals(name)) return true;
			if ("for-a".Equals(name)) return true;
			if ("for-first".Equals(name)) return true;
			if ("for".Equals(name)) return true;
			if ("test".Equals(name)) return true;
			if ("value-of".Equals(name)) return true;
			return false;
		}

		/// <summary>
		/// A match clause is parsed as a disjunction. A parse error throws, and callers report it
		/// through the observer.
		/// </summary>
		private IDisjunction ParseClause(string strClause) {
			Scanner aScanner = new Scanner(strClause);
			MetaParser aParser = new MetaParser(aScanner, ns);
			return aParser.ParseDisjunction();
		}


		/// <summary>
		/// Generate a unique symbol name to use to name a template node. 
		/// @returns a unique ID
		/// </summary>
		private string GenSym() {
			// The counter starts at -1, so the first id is "_GEN0". Ids are unique only within one
			// reader.
			count++;
			return "_GEN"+count;
		}
        
		private string getValue(XmlAttributeCollection atts, string name) {
			XmlNode node = atts.GetNamedItem(name);
			if (node != null) {
				return node.Value;
			}
			return null;
		}

		// Interpret a standalone XML fragment as a goal node. 
		private GoalNode PopulateGoal(GoalNode node, XmlAttributeCollection atts) {
			// Only match, store, select, require, min, max and id are allowed. Any other attribute
			// drops the whole goal.
			string matchStr = null;
			string storeStr = null;
			string selectStr = null;
			string requireStr = null;
			for (int i = 0; i < atts.Count; i++) {
				if ("match".Equals(atts[i].LocalName)) {
					matchStr = atts[i].Value;
				} else if ("store".Equals(atts[i].LocalName)) {
					storeStr = atts[i].Value;
				} else if ("select".Equals(atts[i].LocalName)) {
					selectStr = atts[i].Value;
				} else if ("require".Equals(atts[i].LocalName)) {
					requireStr = atts[i].Value;
				} else if ("min".Equals(atts[i].LocalName)) {
					node.Min = Int32.Parse(atts[i].Value);
				} else if ("max".Equals(atts[i].LocalName)) {
					node.Max = Int32.Parse(atts[i].Value);
				} else if ("id".Equals(atts[i].LocalName)) {
					// skip, already set in template.addGoal call
				} else {
					if (observer != null) {
						observer.SyntaxError("Unknown query attribute \""+atts[i].LocalName+"\" with value: \""+atts[i].Value+"\"");
					}
                    return null;
				}
			}
			node.Store = storeStr;
			node.MatchString = matchStr;
			node.Select = selectStr;
			node.Require = requireStr;
			if (matchStr != null) {
				try {
					node.Match = ParseClause(matchStr);
					
				} catch (Exception e) {
					if (observer != null) 
						observer.ErrorParsingGoal(node, e.Message);
					return null;
				}
			}	
            return node;	
		}

		#endregion
		
		#region Private Members

		// Internal representation of the template file. 
		private ITemplateNode root = null;
		private XmlDocument document = null;
		private Template template;
		private int count = -1;
		private XmlNamespaceSupport ns;

		private ILog log;

		private ITemplateReaderObserver observer;

        #endregion
	}
}
