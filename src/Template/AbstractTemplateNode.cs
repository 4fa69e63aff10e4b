/*
 * Stores the id, parent link and ordered children that every template node shares, leaving
 * AcceptVisitor to the concrete node.
 */
using System.Collections;

namespace ESRI.ArcGIS.MetadataTranslator.Template {
    /// <summary>
    /// Base of every template node: an id, a parent and the children in the order added.
    /// </summary>
    public abstract class AbstractTemplateNode : ITemplateNode {
        private string id;
        private ITemplateNode parent;
        private IList children = new ArrayList ();

        protected AbstractTemplateNode (string id) {
            this.id = id;
        }

        public string ID { get { return id; } }

        public ITemplateNode Parent {
            get { return parent; }
            set { parent = value; }
        }

        public int NumChildren { get { return children.Count; } }

        public bool HasChildren { get { return 0 < children.Count; } }

        /// <summary>
        /// Children come back in insertion order; an index out of range throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public ITemplateNode this [int index] { get { return (ITemplateNode)children [index]; } }

        /// <summary>
        /// Does not set the child's Parent. The caller must set it separately to keep the tree's
        /// links consistent.
        /// </summary>
        public void AddChild (ITemplateNode childNode) {
            children.Add (childNode);
        }

        public abstract void AcceptVisitor (IVisitor visitor);
    }
}
