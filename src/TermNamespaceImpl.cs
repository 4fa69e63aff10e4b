/*
 * Ordered collection of TypeDef entries for one namespace. Add refuses an entry that the list
 * already contains by Equals and returns false; otherwise it appends the entry and returns true.
 * Enumeration follows insertion order.
 */
using System.Collections;

namespace ESRI.ArcGIS.MetadataTranslator {
public class TermNamespaceImpl : ITermNamespace, IEnumerable {
    private string ns;
    private IList table;

     
    public TermNamespaceImpl(string ns) {
        this.ns = ns;
        table = new ArrayList();
    }

     
    public bool Add(TypeDef termDef) {
         
        if (table.Contains(termDef)) {
            return false;
        }
         
        table.Add(termDef);
        return true;
    }

     
    public IEnumerator GetEnumerator() {
        return table.GetEnumerator();
    }
}
}
