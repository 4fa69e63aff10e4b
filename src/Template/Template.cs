/*
 * Registers and creates template nodes: each Create method builds one node and records it by ID,
 * so the generator can resolve a call node's IDREF through the indexer. The string constants hold
 * the tag and attribute names of the template vocabulary, such as for-each, call and idref.
 */
using System.Xml;
using System.Collections;

namespace ESRI.ArcGIS.MetadataTranslator.Template {
    public class Template {
        public const string TAG_CHOOSE          = "choose";

        public const string TAG_TEMPLATE        = "templates";
        public const string TAG_FOR_EACH        = "for-each";
        public const string TAG_FOR_ONE         = "for-one";
        public const string TAG_FOR_SOME        = "for-some";
        public const string TAG_FOR_NONE        = "for-none";
        public const string TAG_FOR_A           = "for-a";
        public const string TAG_FOR_FIRST       = "for-first";
        public const string TAG_FOR             = "for";
        public const string TAG_FOR_RANGE       = "for-range";
        public const string TAG_TEST            = "test";
        public const string TAG_VALUE_OF        = "value-of";
        public const string TAG_FRAGMENT        = "template";
        public const string TAG_CALL_TEMPLATE   = "call";
        public const string TAG_ATTRIBUTE       = "attribute";
        public const string TAG_FOR_NOT_ANY     = "for-not-any";

        public const string ATT_ID              = "id";
        public const string ATT_BIND_ALL        = "bind-all";
        public const string ATT_IDREF           = "idref";
        public const string ATT_PARAMS          = "params";
        public const string ATT_ATTS               = "atts";
        public const string ATT_MATCH            = "match";
        public const string ATT_STORE           = "store";
        public const string ATT_SELECT          = "select";
        public const string ATT_REQUIRE         = "require";

        /// <summary>
        /// Maps each node ID to its node; every Create method adds to it through RecordId.
        /// </summary>
        Hashtable nodeTable = new Hashtable ();

        public Template () {

        }

        public ITemplateNode CreateXmlComment (string id, string data) {
            return RecordId(new XmlComment (id, data));
        }

        public ITemplateNode CreateXmlCharacters (string id, string data) {
            return RecordId (new XmlCharacters (id, data));
        }

        public GoalNode CreateGoal (string id, int mode) {
            // The cast is needed because RecordId returns the interface type.
            return (GoalNode)RecordId (new GoalNode (id, mode));
        }
        public ITemplateNode CreateElement (string id, string ns, string localName, string qName, XmlAttributeCollection atts) {
            return RecordId (new TemplateElement (id, ns, localName,  qName, atts));
        }

        public ITemplateNode CreateContainer (string id) {
            return RecordId (new ContainerNode (id));
        }

        public ITemplateNode CreateChoose (string id) {
            return RecordId (new ChooseNode (id));
        }

        public ITemplateNode CreateCallTemplate (string id, string idref) {
            return RecordId (new CallTemplateNode (id, idref));
        }
        public ITemplateNode CreateAttribute (string id, string qName, string select) {
            return RecordId (new TemplateAttribute (id, qName, select));
        }

        public ITemplateNode this [string nodeID] {
            get {
                // Unknown IDs give null, which the generator reports as InvalidIDREF.
                if (nodeTable.ContainsKey (nodeID)) return (ITemplateNode)nodeTable [nodeID];
                return null;
            }
        }

        private ITemplateNode RecordId (ITemplateNode node) {
            // Hashtable.Add throws when the ID is already recorded or is null, so every node must
            // carry a distinct non-null ID.
            nodeTable.Add (node.ID, node);
            return node;
        }
    }
}
