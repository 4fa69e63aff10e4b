/*
 * A grouping node that writes nothing itself: the generator just visits its children, and ToString
 * shows its ID.
 */
namespace ESRI.ArcGIS.MetadataTranslator.Template {
    public class ContainerNode : AbstractTemplateNode {
        const string format = "container[{0}]";

        public ContainerNode (string id) : base (id) {}

        public override void AcceptVisitor (IVisitor visitor) {
            visitor.VisitContainer (this);
        }
        public override string ToString () {
            return string.Format (format, ID);
        }
    }
}
