/*
 * Marks an XML element boundary in a term, holding the element's qualified name and whether it
 * opens or closes. Eval always returns true, and ToString prints <x> or </x> for a name that
 * prints as x, depending on the start flag.
 */
namespace ESRI.ArcGIS.MetadataTranslator.Model.Impl
{
	/// <summary>
	/// Summary description for XmlStartElementImpl.
	/// </summary>
	public class XmlStartElementImpl : AbstractTerm, IXmlStartElement
	{
		IQNameTerm qterm;
		/// <summary>
		/// The default of true is always overwritten by the only constructor.
		/// </summary>
		bool       start = true;

    public XmlStartElementImpl(IQNameTerm qterm, bool start)
    {
      this.qterm = qterm;
      this.start = start;
    }

    public override object Clone()
    {
      // The name is cloned and the start flag is copied, so the clone prints the same tag.
      return new XmlStartElementImpl((IQNameTerm) qterm.Clone(), start);
    }

    public override void Visit(IExpressionVisitor visitor) 
    {
    }

    public override bool Eval(ISolver solver, Solutions sols) 
    {
      return true;
    }

    public IQNameTerm QNameTerm { get  { return qterm; } }

    public override string ToString() 
    {
      if (start)
      {
        return "<" + qterm.ToString() + ">";
      } 
      else 
      {
        return "</" + qterm.ToString() + ">";
      }
    }
	}
}
