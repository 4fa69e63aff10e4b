/*
 * Holds one query goal: its mode constant, the match clause passed to the solver, and options for
 * storing solutions, selecting a value, requiring bindings and bounding the solution count. The
 * generator reads these to decide how the children are expanded, and WriteData lets value-of write
 * the selected literal as text.
 */
using System;
using System.Xml;

namespace ESRI.ArcGIS.MetadataTranslator.Template {

    public class GoalNode : AbstractTemplateNode, IDataTemplateNode {
        /// <summary>
        /// Modes are compared only for equality; ModeString gives each one its tag-style name, with
        /// FOR_ALL shown as for-each.
        /// </summary>
        public const int FOR_ALL    = 1;
        public const int FOR_ONE    = 2;
        public const int FOR_SOME   = 7;
        public const int FOR_NONE   = 8;
        public const int FOR_NOT_ANY = 13;
        public const int FOR_A      = 10;
        public const int FOR_FIRST  = 11;
        public const int FOR_RANGE  = 9;
        public const int TEST       = 3;
        public const int VALUEOF    = 4;
        public const int FRAGMENT   = 5;
        public const int FOR_UNKNOWN = 6;
        public const int FOR        = 12;

        /// <summary>
        /// -1 means unset; Min and Max are read only for FOR_RANGE.
        /// </summary>
        private int mode = -1;
        private int iMin = -1;
        private int iMax = -1;
        
        private Model.IDisjunction clause;
        private string strClause;
        private string store;
        private string select;
        private string strToString;
        private string require;

        public GoalNode (string id, int mode) : base (id) {
            this.mode = mode;
        }

        public int Mode { get { return mode; } }

        public string Select { get { return select; } set { select = value; } }

        public string Require { get { return require; } set { require = value; } }

        public Model.IDisjunction Match { get { return clause; } set { clause = value;}}
        /// <summary>
        /// A goal has a match only when its clause holds at least one element; without one it draws
        /// on a store or, for VALUEOF and FRAGMENT, on the outer bindings.
        /// </summary>
        public bool HasGoal { get { return (null != clause && 0 < clause.Count); }}

        public string MatchString { get { return strClause; } set { strClause = value;}}

        public string Store { get { return store; } set { store = value; }}

        public int Min { get { return iMin; } set { iMin = value; }}
        public int Max { get { return iMax; } set { iMax = value; }}

        // @return null if no problems found, the first required variable that wasn't satisfied otherwise
        public string ValidateRequired (SubstitutionSet subset) {
            // Require is a space-separated list checked in order. Example: "a b" with only a bound
            // returns b.
            if (null == require || 0 == require.Length) return null;
            string [] variables = require.Split (' ');
            for (int i = 0; i < variables.Length; i++) {
                if (!subset.Contains (variables [i])) return variables [i];
            }
            return null;
        }

        public string ModeString () {
            string modeStr;
            if (GoalNode.FOR_ALL == mode) modeStr = "for-each";
            else if (GoalNode.FOR_NONE == mode) modeStr = "for-none";
            else if (GoalNode.FOR_NOT_ANY == mode) modeStr = "for-not-any";
            else if (GoalNode.FOR_ONE == mode) modeStr = "for-one";
            else if (GoalNode.FOR_RANGE == mode) modeStr = "for-range";
            else if (GoalNode.FOR_SOME == mode) modeStr = "for-some";
            else if (GoalNode.FOR_UNKNOWN == mode) modeStr = "unknown";
            else if (GoalNode.FRAGMENT == mode) modeStr = "fragment[" + ID + "]";
            else if (GoalNode.TEST == mode) modeStr = "test";
            else if (GoalNode.VALUEOF == mode) modeStr = "value-of";
            else if (GoalNode.FOR_A == mode) modeStr = "for-a";
            else if (GoalNode.FOR == mode) modeStr = "for";
            else if (GoalNode.FOR_FIRST == mode) modeStr = "for-first";
            else modeStr = "*undef_mode*:" + mode;
            return modeStr;
        }
        
        public override string ToString () {
            // Built on the first call and cached, so later changes to Select or MatchString are
            // not reflected.
            if (null == strToString) {
                string modeStr = ModeString ();

                System.Text.StringBuilder sb = new System.Text.StringBuilder ();

                sb.Append (modeStr);

                if (GoalNode.VALUEOF == mode) sb.Append (" select: " + select);
                else {
                    sb.Append (" clause: " + strClause);
                }
                strToString = sb.ToString ();
            }

            return strToString;
        }

        public override void AcceptVisitor (IVisitor visitor) {
            visitor.VisitGoal (this);
        }

        /// <summary>
        /// XmlWriter.WriteString escapes the value and writes it as text in the current element or
        /// attribute.
        /// </summary>
        public void WriteData (XmlWriter xmlWriter, string str) {
            xmlWriter.WriteString (str);
        }
    } // GoalNode
}
