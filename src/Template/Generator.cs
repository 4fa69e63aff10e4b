/*
 * Walks a template node tree as a visitor and writes XML through an XmlWriter, evaluating goal
 * nodes with a solver and expanding their children once per solution. Bindings flow down through a
 * stack of substitution sets: each solution, with the outer bindings added, is pushed while its
 * children are visited and popped afterwards, and call nodes push a parameter-mapped set for the
 * callee. Errors go to the optional observer, whose answer sets a shared stop flag that makes
 * every later visit return at once. Solver must be set before any goal with a match is generated,
 * and named solution sets persist in a store across goals for the life of the generator.
 */
using System;
using System.IO;
using System.Xml;
using Debug = System.Diagnostics.Debug;
using System.Collections;
using ESRI.ArcGIS.MetadataTranslator.Util;
using ESRI.ArcGIS.MetadataTranslator.Model;

namespace ESRI.ArcGIS.MetadataTranslator.Template {
    public class Generator : IVisitor {
        private ISolver solver;
        private XmlNamespaceSupport nsSupport;
        /// <summary>
        /// The top entry holds the bindings in scope; pushes and pops are paired around each
        /// solution and each parameterised call.
        /// </summary>
        private Stack subsetStack;
        /// <summary>
        /// Solutions kept by store key: a goal with a match overwrites the entry, and a later goal
        /// naming the same key without a match reuses it.
        /// </summary>
        private Hashtable solStore;
        private XmlWriter xmlWriter;
        private IList observerList;
        private string currentNsDecl;

        /// <summary>
        /// Once true, every Visit method returns immediately, so nothing more is written; nothing
        /// here sets it back to false, so one stop ends the rest of the run for this instance.
        /// </summary>
        private bool stopGenerator = false;
        private Template template;
        private IGeneratorObserver observer;
        private ISolverTracer tracer;
        private Unification unify = new Unification ();
        private SubstitutionSet lastPoppedSubset;
        /// <summary>
        /// One watch per call node with children, pushed while that node's callee is visited; leaf
        /// goal successes consult only the top one.
        /// </summary>
        public Stack fragmentWatchStack = new Stack ();
        private ILog log;
        
        /// <summary>
        /// Remembers a calling node and the variables its bind-all list names; after a childless
        /// goal succeeds inside the callee, the caller's children are expanded only if every
        /// watched variable is bound.
        /// </summary>
        public class FragmentWatch {
            private CallTemplateNode node;
            private IList variables = new ArrayList ();

            public FragmentWatch (CallTemplateNode node) { this.node = node; }

            public void watch (string variableName) { variables.Add (variableName); }
            public void addList (string variablesList) {
                string [] variableNames = variablesList.Split (' ');
                for (int i = 0; i < variableNames.Length; i++) variables.Add (variableNames [i]);
            }
            /// <summary>
            /// With no watched variables this returns true, so a caller without bind-all expands
            /// its children on every childless success.
            /// </summary>
            public bool IsWatchAllBound (SubstitutionSet subset) {
                for (int i = 0; i < variables.Count; i++) {
                    // if any variable is not bound, then it fails
                    if (subset.Contains ((string) variables [i]) == false) return false;

                }
                return true;
            }
            /// <summary>
            /// Two passes: the first counts the unbound names to size the array, the second fills
            /// it in watch order. Example: watching a b c with only b bound gives [a, c].
            /// </summary>
            public string [] getUnboundList (SubstitutionSet subset) {
                int un = 0;
                for (int i = 0; i < variables.Count; i++) {
                    if (subset.Contains ((string) variables [i]) == false) un++;
                }

                string [] unbound = new string [un];
                un = 0;
                for (int i = 0; i < variables.Count; i++) {
                    if (subset.Contains ((string)variables[i]) == false) unbound [un++] = (string)variables [i];
                }
                
                return unbound;
            }

            public CallTemplateNode Caller {
                get { return node; }
            }
        } // FragmentWatch

        /// <summary>
        /// Passed to the observer to identify the failure; GeneratorObserverLog prints the member
        /// name in its message.
        /// </summary>
        public enum ErrorCode {
            ExpectedLiteral = 1,
            VariableNotFoundInSolutionSet = 2,
            ValueGoalMissingSelect = 3,
            InvalidStoreKey = 4,
            InvalidGoal = 5,
            UnboundVariable = 6,
            InvalidIDREF = 7, 
            LiteralConversion = 8,
            InvalidForSome = 9,
            InvalidForOne = 10,
            InvalidForNone = 11,
            InvalidForRange = 12,
            InvalidForA = 13,
            InvalidChildOfChoose = 14,
            InvalidParameterList = 15,
            InvalidInboundParamVariable = 16,
            InvalidOutboundParamVariable = 17,
        } // ErrorCode

        /// <summary>
        /// The writer stays with the caller; each Generate call brackets its output with
        /// WriteStartDocument and WriteEndDocument.
        /// </summary>
        public Generator (XmlWriter xmlWriter) {
            this.xmlWriter = xmlWriter;
            subsetStack = new Stack ();
            nsSupport = new XmlNamespaceSupport ();
            solStore = new Hashtable ();
            observerList = new ArrayList ();
            log = LogFactory.CreateLog (this);
        }

        public IGeneratorObserver Observer {
            get { return observer; }
            set { observer = value; }
        }

        public ISolver Solver {
            get { return solver; } 
            set { solver = value; }
        }

        /// <summary>
        /// The Template is kept so that call nodes met anywhere in the walk can resolve their
        /// IDREFs against it.
        /// </summary>
        public void Generate (TemplateUrl templateUrl) {
            xmlWriter.WriteStartDocument ();
            template = templateUrl.Template;
            templateUrl.Root.AcceptVisitor (this);
            xmlWriter.WriteEndDocument ();
        }

        /// <summary>
        /// The template passed here must be the one that recorded every node the walk will call by
        /// IDREF.
        /// </summary>
        public void Generate (ITemplateNode templateNode, Template template) {
            xmlWriter.WriteStartDocument ();
            this.template = template;
            templateNode.AcceptVisitor (this);
            xmlWriter.WriteEndDocument ();
        }

        /// <summary>
        /// The value comes from the binding that Select names in the current set; an unbound
        /// variable or a missing select makes doValueOf throw while the attribute is still open.
        /// </summary>
        public void VisitAttribute (TemplateAttribute att) {
            if (stopGenerator) return;

            att.WriteStartAttribute (xmlWriter);
            doValueOf (att, att.Select, peekCurrentSubstitutionSet (), null);
            att.WriteEndAttribute (xmlWriter);
        }

        public void VisitElement (TemplateElement elem) {
            if (stopGenerator) return;

            // Hands the element the bindings in scope before its start tag is written.
            elem.setSubstitutionSet = peekCurrentSubstitutionSet ();
            elem.WriteStartElement (xmlWriter);
            if (null != currentNsDecl) {
                string [] pairs = currentNsDecl.Split (',');
                if (0 != pairs.Length) {
                    for (int i = 0; i < pairs.Length; i++) {
                        // Each pair has the form "prefix:uri"; a leading colon declares the
                        // default namespace, and a pair with no colon has no prefix.
                        int colon = pairs [i].IndexOf (":");
                        string prefix = null;
                        string uri = null;
                        if (0 == colon) {
                            prefix = "";
                        } else if (0 < colon) {
                            // The prefix runs from the start of the pair up to the colon.
                            prefix = pairs [i].Substring (0, colon);
                        }
                        // With no colon, IndexOf gives -1, so the whole pair becomes the URI and
                        // prefix stays null, and the pair is rejected. Example: "x:urn:a" splits
                        // at its first colon into prefix x and URI urn:a.
                        uri = pairs [i].Substring (colon + 1);
                        if (null != prefix) {
                            if (0 < uri.Length) {
                                elem.WriteNSDecl (xmlWriter, prefix, uri);
                            } else {
                                throw new System.ApplicationException ("Error with NCNAME:URI pair, found: " + currentNsDecl);
                            }
                        } else {
                            throw new System.ApplicationException ("Error with NCNAME:URI pair, found: " + currentNsDecl);

                        }
                    }
                } else {
                    throw new System.ApplicationException ("Excpected comma separated pairs of NCNAME:URI for namespace declaration, found: " + currentNsDecl);
                }
                // Cleared so that the declarations apply only to this element.
                currentNsDecl = null;
            }

            if (null != observer) observer.GenerateElement (elem);

            if (elem.HasChildren) {
                for (int  i = 0; i < elem.NumChildren; i++) {
                        elem [i].AcceptVisitor (this);
                }
            }
            elem.WriteEndElement (xmlWriter);
        }

        /// <summary>
        /// Tries each child in order. A goal with a match runs through doGoal without error
        /// reporting, and the first that returns true ends the choose; a mode failure only returns
        /// false, so the next child is tried. A FOR child without a match visits its children and
        /// the loop goes on, and any other child is an InvalidChildOfChoose error.
        /// </summary>
        public void VisitChoose (ChooseNode node) {
            if (stopGenerator) return;

            if (node.HasChildren) {
                for (int i = 0; i < node.NumChildren; i++) {
                    GoalNode child = node [i] as GoalNode;
                    if (null != child) {
                        if (child.HasGoal) {
                            // With reportError false, the mode checks in doGoal stop nothing, but
                            // a missing required variable still sets the stop flag directly
                            // without consulting the observer.
                            bool done = doGoal (child, false);
                            if (done) return;
                        } else {
                            if (GoalNode.FOR == child.Mode) {
                                if (child.HasChildren) {
                                    for (int j = 0; j < child.NumChildren; j++) {
                                        child [j].AcceptVisitor (this);
                                    }
                                }
                            } else {
                                if (null != observer) stopGenerator = observer.GenerateError (ErrorCode.InvalidChildOfChoose, node [i], null);
                                else stopGenerator = true;
                            }
                        }
                    } else {
                        if (null != observer) stopGenerator = observer.GenerateError (ErrorCode.InvalidChildOfChoose, node [i], null);
                        else stopGenerator = true;
                    }
                }
            }
        }

        public void VisitContainer (ContainerNode node) {
            if (stopGenerator) return;

            iterateChildren (node);
        }

        public void VisitCallTemplate (CallTemplateNode node) {
            if (stopGenerator) return;

            // A null IDREF does nothing; an IDREF with no recorded node is an InvalidIDREF error.
            string idref = node.IDREF;
            if (null != idref) {
                ITemplateNode callee = template [idref];
                if (null != callee) {
                    if (log.IsTraceEnabled)
                        log.Trace (string.Format ("Entering template: {0}", callee.ToString ()));
                    bool hasParams = (null != node.Parameters) && (0 < node.Parameters.Length);

                    // The watch lets childless goal successes inside the callee expand this node's
                    // own children; it is popped after the callee returns.
                    if (node.HasChildren) {
                        // implicit parameter passing semantics affect child nodes
                        //
                        FragmentWatch fw = new FragmentWatch (node);
                        string bindall = node.BindAll;
                        if (null != bindall) fw.addList (bindall);
                        fragmentWatchStack.Push (fw);

                        if (hasParams) {
                            SubstitutionSet newSet = new SubstitutionSet ();
                            // The callee sees only the mapped variables, since the new set goes on
                            // top and peek reads only the top. It is pushed even when mapping
                            // fails; the stop flag then makes the callee's visit return at once,
                            // and the pop that follows still balances the push.
                            stopGenerator = node.PopulateSubset (peekCurrentSubstitutionSet (), newSet, observer);
                            pushCurrentSubstitutionSet (newSet);
                        }
                        callee.AcceptVisitor (this);
                        if (hasParams) subsetStack.Pop ();

                        fragmentWatchStack.Pop ();
                    } else {
                        if (hasParams) {
                            SubstitutionSet newSet = new SubstitutionSet ();
                            stopGenerator = node.PopulateSubset (peekCurrentSubstitutionSet (), newSet, observer);
                            pushCurrentSubstitutionSet (newSet);
                        }
                        callee.AcceptVisitor (this);
                        if (hasParams) subsetStack.Pop ();
                    }
                } else {
                    if (null != observer) stopGenerator = observer.GenerateError (ErrorCode.InvalidIDREF, node, null);
                    else stopGenerator = true;
                }
            }
        }
        
        public void VisitGoal (GoalNode goal) {
            if (stopGenerator) return;

            doGoal (goal, true);
        }
        
        public void VisitComment (XmlComment comment)  {
            if (stopGenerator) return;

            comment.WriteComment (xmlWriter);
        }

        public void VisitChars (XmlCharacters text) {
            if (stopGenerator) return;
            text.WriteString (xmlWriter);
        }

        /// <summary>
        /// Runs one goal and returns true when it counts as a success: non-null solutions, or an
        /// early success in FOR_NOT_ANY, TEST or VALUEOF. Mode rules check the solution count; with
        /// reportError false, mode failures return false without telling the observer.
        /// </summary>
        private bool doGoal (GoalNode goal, bool reportError) {
            // Every name in Require must already be bound before the solver runs; otherwise this
            // goal writes nothing.
            string requiredMissing = goal.ValidateRequired (peekCurrentSubstitutionSet ());
            if (null != requiredMissing) {
                if (null != observer && reportError) stopGenerator = observer.GenerateRequiredFailure (goal, requiredMissing);
                else stopGenerator = true;
                return false;
            }

            Solutions solutions = retrieveSolutions (goal);

            if (null != observer) {
                observer.GenerateGoal (goal, solutions);
            }

            if (null != solutions) {
                bool error = false;
                // FOR_NONE with any solutions object is an error, even when the object holds no
                // solutions.
                if (GoalNode.FOR_NONE == goal.Mode) {
                    error = true;
                    if (null != observer && reportError) stopGenerator = observer.GenerateError (ErrorCode.InvalidForNone, goal, solutions);
                } else if (GoalNode.FOR_RANGE == goal.Mode) {
                    // FOR_RANGE accepts Min to Max inclusive. Example: with Min 1 and Max 3, four
                    // solutions is an error and one passes.
                    if (solutions.Count > goal.Max) {
                        if (null != observer && reportError) stopGenerator = observer.GenerateError (ErrorCode.InvalidForRange, goal, solutions);
                        error = true;
                    } else if (solutions.Count < goal.Min) {
                        if (null != observer && reportError) stopGenerator = observer.GenerateError (ErrorCode.InvalidForRange, goal, solutions);
                        error = true;
                    }
                } else if (GoalNode.FOR_A == goal.Mode) {
                    if (1 < solutions.Count) {
                        if (null != observer && reportError) stopGenerator = observer.GenerateError (ErrorCode.InvalidForA, goal, solutions);
                        error = true;
                    }
                } else if (GoalNode.FOR_ONE == goal.Mode) {
                    if (1 != solutions.Count) {
                        if (null != observer && reportError) stopGenerator = observer.GenerateError (ErrorCode.InvalidForOne, goal, solutions);
                        error = true;
                    }
                } else if (GoalNode.FOR_NOT_ANY == goal.Mode) {
                    // premature return
                    return true;
                }

                if (error) return false;

                // TEST visits its children once with the outer bindings and pushes no solution.
                if (GoalNode.TEST == goal.Mode) {
                    iterateChildren (goal);
                    return true;
                } else if (0 < solutions.Count) {
                    for (int i = 0; i < solutions.Count; i++) {
                        SubstitutionSet s = solutions [i];
                        SubstitutionSet current = peekCurrentSubstitutionSet ();
                        // The outer bindings are added to the solution before it is pushed,
                        // because children read only the top of the stack.
                        if (!current.IsEmpty) s.Add (current);
                        pushCurrentSubstitutionSet (s);

                        // VALUEOF writes from the first solution only, then pops and returns.
                        if (GoalNode.VALUEOF == goal.Mode) {
                            doValueOf (goal, goal.Select, s, solutions);
                            popCurrentSubstitutionSet ();
                            return true;
                        }
                        
                        if (!goal.HasChildren) {
                            // A leaf goal inside a callee may expand the calling node's children
                            // instead.
                            GoalSuccessNoChildren (s);
                        } else {
                            iterateChildren (goal);
                        }
                        popCurrentSubstitutionSet ();
                        // FOR_FIRST stops after the first solution; other modes such as FOR_ALL
                        // repeat the children for every solution.
                        if (GoalNode.FOR_FIRST == goal.Mode) break;
                    }
                } else {
                    // empty solution set
                    if (GoalNode.VALUEOF == goal.Mode) {
                        // With zero solutions, VALUEOF reads the select from the outer bindings
                        // and throws if the variable is not bound there.
                        doValueOf (goal, goal.Select, peekCurrentSubstitutionSet (), solutions);
                    } else if (goal.HasChildren) {
                        iterateChildren (goal);
                    } else {
                        this.GoalSuccessNoChildren (this.peekCurrentSubstitutionSet ());
                    }
                }
            } else {
                // no solutions for the goal
                //
                if (GoalNode.FOR_RANGE == goal.Mode) {
                    // Null solutions mean evaluation failed or nothing was retrieved; FOR_RANGE
                    // counts this as an error only when Min asks for at least one.
                    if (0 < goal.Min) {
                        if (null != observer && reportError) stopGenerator = observer.GenerateError (ErrorCode.InvalidForRange, goal, solutions);
                    }
                } else if (GoalNode.FOR_SOME == goal.Mode) {
                    if (null != observer && reportError) stopGenerator = observer.GenerateError (ErrorCode.InvalidForSome, goal, solutions);
                } else if (GoalNode.FOR_ONE == goal.Mode) {
                    if (null != observer && reportError) stopGenerator = observer.GenerateError (ErrorCode.InvalidForOne, goal, solutions);
                } else if (GoalNode.FOR_NONE == goal.Mode) {
                    // FOR_NONE and FOR_NOT_ANY succeed here, so their children are visited with
                    // the outer bindings, but only when the goal has a match.
                    if (goal.HasGoal) {
                        iterateChildren (goal);
                    }        
                } else if (GoalNode.FOR_NOT_ANY == goal.Mode) {
                    if (goal.HasGoal) {
                        iterateChildren (goal);
                    }  
                } else if (GoalNode.VALUEOF == goal.Mode) {
                    doValueOf (goal, goal.Select, peekCurrentSubstitutionSet (), solutions);
                } else if (GoalNode.FRAGMENT == goal.Mode) {
                    // A FRAGMENT with neither a match nor a store key always reaches this branch,
                    // because retrieveSolutions gives null for it.
                    if (!goal.HasGoal) {
                        iterateChildren (goal);
                    }
                } else {
                    // Remaining modes, such as FOR_ALL, TEST, FOR_A or FOR_FIRST, report a plain
                    // failed goal that the observer may use to stop; FOR_RANGE, FOR_SOME and
                    // FOR_ONE take their own branches and skip this call.
                    if (null != observer) stopGenerator = observer.FailedGoal (goal);
                }
            }
            // Every path through the null branch returns false, so inside a choose the next child
            // is tried.
            return (null != solutions);
        }

        /// <summary>
        /// Inside a call node with children, expands that caller's children with the given subset,
        /// provided all watched bind-all variables are bound; otherwise it only logs the missing
        /// names at debug level. Outside any call, a leaf success writes nothing.
        /// </summary>
        private void GoalSuccessNoChildren (SubstitutionSet subset) {
            if ((0 < fragmentWatchStack.Count)) {
                FragmentWatch fw = (FragmentWatch)fragmentWatchStack.Peek ();
                if (fw.IsWatchAllBound (subset)) {
                    CallTemplateNode node = fw.Caller;
                    iterateChildren (node);
                } else {
                    if (log.IsDebugEnabled) {
                        string [] unbound = fw.getUnboundList (subset);
                        string msg = "the following variables were unbound for the calling template: ";
                        for (int i = 0; i < unbound.Length; i++) {
                            msg += unbound [i];
                            if (i + 1 < unbound.Length) msg += ", ";
                        }
                        log.Debug (msg);
                    }
                }
            } // else caller does not define an enclosing template
        }

        /// <summary>
        /// Writes the literal bound to select in subset through the data node. A bound term that is
        /// not a literal reports ExpectedLiteral and writes nothing. An unbound variable or a null
        /// select is reported and then thrown regardless of the observer's answer, which aborts the
        /// whole run.
        /// </summary>
        private void doValueOf (IDataTemplateNode dataNode, string select, SubstitutionSet subset, Solutions s) {
            if (null != select) {
                if (subset.Contains (select)) {
                    ITerm t = subset [select];
                    string str = BuiltIns.IsLiteralPredicate.CoerceLiteral (t);
                    if (null != str) {
                        dataNode.WriteData (xmlWriter, str);
                    } else {
                        if (null != observer) stopGenerator = observer.GenerateError (ErrorCode.ExpectedLiteral, dataNode as ITemplateNode, s);
                        else stopGenerator = true;
                    }
                } else {
                    if (null != observer) stopGenerator = observer.GenerateError (ErrorCode.UnboundVariable, dataNode as ITemplateNode, s);
                    else stopGenerator = true;
                    throw new Exception (GeneratorObserverLog.GetErrorMessage (ErrorCode.UnboundVariable, dataNode as ITemplateNode, s));
                }
            } else {
                if (null != observer) stopGenerator = observer.GenerateError (ErrorCode.ValueGoalMissingSelect, dataNode as ITemplateNode, s);
                else stopGenerator = true;
                throw new Exception (GeneratorObserverLog.GetErrorMessage (ErrorCode.ValueGoalMissingSelect, dataNode as ITemplateNode, s));
            }
        }

        private void iterateChildren (ITemplateNode node) {
            if (node.HasChildren) {
                for (int i = 0; i < node.NumChildren; i++) {
                    node [i].AcceptVisitor (this);
                }
            }
        }
        
        /// <summary>
        /// A goal with a match is instantiated with the current bindings and evaluated by the
        /// solver; a goal without one reads a stored set by key. Returns null when evaluation
        /// fails, the key is missing, or the goal has neither a match nor a store.
        /// </summary>
        private Solutions retrieveSolutions (GoalNode goal) {
            if (goal.HasGoal) {
                Solutions temp = Solutions.Create ();
                IExpression query = unify.Instantiate (goal.Match, this.peekCurrentSubstitutionSet ());
                bool success = solver.Eval (query, temp);

                // The result is stored even when evaluation fails, so a later goal reading this
                // key gets this Solutions object rather than null.
                if (null != goal.Store) {
                    if (solStore.ContainsKey (goal.Store)) {
                        if (log.IsDebugEnabled) log.Debug ("(overwrite) adding solutions to store '" + goal.Store + "'");
                        solStore.Remove (goal.Store);
                    } else {
                        if (log.IsDebugEnabled) log.Debug ("adding solutions to store '" + goal.Store + "'");
                    }
                    solStore.Add (goal.Store, temp);
                }

                if (log.IsDebugEnabled) {
                    // The query is instantiated again only to build the log text, and only when
                    // debug logging is on.
                    IExpression queryText = unify.Instantiate (goal.Match, this.peekCurrentSubstitutionSet ());
                    if (success) {
                        log.Debug ("SUCCEEDED (" + temp.Count + "): " + goal.ModeString () + " " + queryText);
                    } else {
                        log.Debug ("FAILED: " + goal.ModeString () + " " + queryText);
                    }
                }

                if (!success) return null;

                return temp;
            } else {
                if (null != goal.Store) {
                    string storeKey = goal.Store;
                    if (!solStore.ContainsKey (storeKey)) {
                        if (null != observer) stopGenerator = observer.GenerateError (ErrorCode.InvalidStoreKey, goal, null);
                        else stopGenerator = true;
                        return null;
                    }
                    return (Solutions)solStore [storeKey];
                }
                // VALUEOF and FRAGMENT may have no match; they get null without an error and are
                // handled in doGoal's null branch.
                if (GoalNode.VALUEOF == goal.Mode) return null;
                if (GoalNode.FRAGMENT == goal.Mode) return null;
                if (null != observer) stopGenerator = observer.GenerateError (ErrorCode.InvalidGoal, goal, null);
                else stopGenerator = true;
                return null;
            }
        }

        /// <summary>
        /// With nothing pushed, returns a fresh empty set, so callers never get null; anything
        /// added to that set is not kept.
        /// </summary>
        private SubstitutionSet peekCurrentSubstitutionSet () {
            if (0 < subsetStack.Count) {
                return subsetStack.Peek () as SubstitutionSet;
            }
            return new SubstitutionSet ();
        }

        private void pushCurrentSubstitutionSet (SubstitutionSet subset) {
            subsetStack.Push (subset);
        }

        private void popCurrentSubstitutionSet () {
            lastPoppedSubset = (SubstitutionSet)subsetStack.Pop ();
        }

        public ISolverTracer Tracer {
            get { return tracer; }
            set { tracer = value; }
        }
    } // Generator

    /// <summary>
    /// Observer that writes generator events to a log and answers each error with stopOnError,
    /// which the generator stores as its stop flag.
    /// </summary>
    public class GeneratorObserverLog : IGeneratorObserver {
        private ILog log;
        private bool hasErrors = false;
        private bool stopOnError = true;

        public GeneratorObserverLog (ILog log, bool stopOnError) {
            this.log = log;
            this.stopOnError = stopOnError;
        }

        public bool HasErrors {
            get { return hasErrors; }
        }

        public virtual void PostProcessError () {}

        #region IGeneratorObserver Members

        public void GenerateElement (TemplateElement elem) {
            if (log.IsTraceEnabled) log.Trace ("Generated Element: " + elem.ToString ());
        }

        public void GenerateGoal (GoalNode goal, Solutions solutions) {
            if (log.IsTraceEnabled) log.Trace ("Generated GoalNode: " + goal.ToString ());
        }

        /// <summary>
        /// The generator also uses this text for the exceptions it throws; when solutions are
        /// given, they are dumped after the heading line.
        /// </summary>
        public static string GetErrorMessage (Generator.ErrorCode errorCode, ITemplateNode node, Solutions solutions) {
            StringWriter wr = new StringWriter ();
            wr.WriteLine ("Error [" + errorCode.ToString () + "]: " + debugNode (node));
            if (null != solutions) solutions.Dump (wr);
            return wr.ToString ();
        }

        public static string GetRequiredErrorMessage (ITemplateNode node, string variableName) {
            return "Required variable is not bound to any value: " + variableName + ": " + debugNode (node);
        }
        /// <summary>
        /// Logs the failure and returns stopOnError, but does not set HasErrors.
        /// </summary>
        public bool GenerateRequiredFailure (ITemplateNode node, string variableName) {
            log.Error (GetRequiredErrorMessage (node, variableName));
            return stopOnError;
        }
        /// <summary>
        /// Sets HasErrors and runs the PostProcessError hook, which subclasses may override, before
        /// answering.
        /// </summary>
        public bool GenerateError (Generator.ErrorCode errorCode, ITemplateNode node, Solutions solutions) {
            log.Error (GetErrorMessage (errorCode, node, solutions));
            hasErrors = true;
            PostProcessError ();
            return stopOnError;
        }

        public bool FailedGoal (GoalNode node) {
            if (log.IsTraceEnabled) log.Trace ("Failed goal: " + debugNode (node));
            // careful...might not want this exit the choose semantics
            return false;
        }

        /// <summary>
        /// Builds context from the ToString of the parent, the node itself and its first child,
        /// each only when present.
        /// </summary>
        private static string debugNode (ITemplateNode node) {
            string ret = "";
            if (null != node.Parent) {
                ret += node.Parent.ToString ();
            }
            ret = ret + " " + node.ToString () + " ";
            if (0 < node.NumChildren) {
                ret += node [0].ToString ();
            }
            return ret;
        }
        #endregion
    } // GeneratorObserverLog
}
