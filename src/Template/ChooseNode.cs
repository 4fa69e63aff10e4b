/*
 * A choose node: the generator tries its goal children in order and stops at the first that
 * succeeds.
 */
namespace ESRI.ArcGIS.MetadataTranslator.Template {
    public class ChooseNode : AbstractTemplateNode {
        public ChooseNode (string id) : base (id) {}

        public override void AcceptVisitor (IVisitor visitor) {
            visitor.VisitChoose (this);
        }

        public override string ToString () {
            return "ChooseNode:" + GetHashCode ();
        }
    }
}
