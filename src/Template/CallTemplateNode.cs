/*
 * Expands a call to another template node, named by its IDREF, and can map variables from the
 * caller's bindings into a fresh set for the callee through a space-separated params list. Before
 * the generator visits the callee, it resolves IDREF against the Template, uses BindAll to decide
 * when the caller's own children are expanded, and calls PopulateSubset.
 */
using System;
using Debug = System.Diagnostics.Debug;

namespace ESRI.ArcGIS.MetadataTranslator.Template {
    public class CallTemplateNode : AbstractTemplateNode {
        private string idref;

        public CallTemplateNode (string id, string idref) : base (id) {
            this.idref = idref;
        }

        public string IDREF {
            get { return idref; }
            set { idref = value; }
        }

        private string bindall;
        public string BindAll {
            get { return bindall; }
            set { bindall = value; }
        }

        public string Parameters {
            get { return parameters; }
            set { parameters = value; }
        }

        private string parameters;

        /// <summary>
        /// Returns the value the generator stores as its stop flag: false when there are no
        /// parameters or every pair maps; on a bad pair, the observer's answer, or an exception
        /// when there is no observer. Example: params "x a y b" copies the term bound to a in
        /// inSubset under the name x, and the term bound to b under y, into outSubset.
        /// </summary>
        public bool PopulateSubset (SubstitutionSet inSubset, SubstitutionSet outSubset, IGeneratorObserver observer) {
            if ((null == parameters) || (0 == parameters.Length)) return false;
            string [] parameterPairs = parameters.Split (' ');
            // An odd word count means a name lacks its variable, as in "x a y".
            if (1 == (parameterPairs.Length % 2)) {
                if (null != observer) return observer.GenerateError (Generator.ErrorCode.InvalidParameterList, this, null);
                throw new Exception ("Parameter list syntax error, must be in the form of {name variable name variable ...}, found:" + parameters);
            }
            for (int i = 0; i < parameterPairs.Length; i++) {
                string outbound = parameterPairs [i];
                // The pre-increment consumes the second word of each pair, so the loop advances
                // two words per pass.
                string inbound = parameterPairs [++i];
                if (inSubset.Contains (inbound)) {
                    // Each outbound name may be bound once; a repeat such as "x a x b" is an
                    // error.
                    if (outSubset.Contains (outbound)) {
                        if (null != observer) return observer.GenerateError (Generator.ErrorCode.InvalidOutboundParamVariable, this, null);
                        throw new Exception ("Outbound subset already contains bound term for variable: " + outbound);
                    }
                    Model.ITerm t = inSubset [inbound];
                    outSubset.Add (outbound, t);
                } else {
                    if (null != observer) return observer.GenerateError (Generator.ErrorCode.InvalidInboundParamVariable, this, null);
                    throw new Exception ("Inbound subset doesn't contain a bound term for variable: " + inbound);
                }
            }
            return false;
        }

        public override void AcceptVisitor (IVisitor visitor) {
            visitor.VisitCallTemplate (this);
        }

        public override string ToString () {
            return "CallTemplateNode:" + GetHashCode ();
        }
    } // CallTemplateNode
}
