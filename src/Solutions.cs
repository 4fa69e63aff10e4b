/*
 * Holds the substitution sets found while solving an expression, in the order they were added. It
 * also carries three match fields that callers set and read themselves. Instances come only from
 * Create. Enumeration and the indexer expose the stored sets; Dump prints each set's bindings one
 * per line, while ToLinear and ToString print one line per set.
 */
using System;
using System.Collections;
using System.IO;
using ESRI.ArcGIS.MetadataTranslator.Model;

namespace ESRI.ArcGIS.MetadataTranslator {
public class Solutions : IEnumerable {
    /// <summary>
    /// There is no duplicate check: adding the same or an equal set twice gives two entries.
    /// </summary>
    public void Add(SubstitutionSet subset) {
        sets.Add(subset);
    }

    bool hadMatch = false;
    public bool Matched {
        get {
            return hadMatch;
        }
        set {
            hadMatch = value;
        }
    }
     
    bool matchSuccess = false;
    public bool MatchSuccess {
        get {
            return matchSuccess;
        }
        set {
            matchSuccess = value;
        }
    }
     
    IExpression matchedExpression = null;
    public IExpression MatchedExpression {
        get {
            return matchedExpression;
        }
        set {
            matchedExpression = value;
        }
    }

    private IList sets = new ArrayList();

    private Solutions() {
    }

    public static Solutions Create() {
        return new Solutions();
    }

    public int Count {
        get { return sets.Count; }
    }

     
    /// <summary>
    /// An entry that is not a SubstitutionSet comes back as null, and an index outside 0 to Count-1
    /// throws.
    /// </summary>
    public SubstitutionSet this[int index] {
        get {
            return sets[index] as SubstitutionSet;
        }
    }

    public void Dump(TextWriter w) {
        for (int i = 0; i < sets.Count; i++) {
            w.WriteLine("(" + i + ") ----------------");
            SubstitutionSet s = (SubstitutionSet)sets[i];
            s.Dump(w);
        }
    }

    //-- return string buffer of all solutions;
    public override string ToString() {
        StringWriter sw = new StringWriter();
        ToLinear(sw);
        return sw.ToString();
    }

    //-- return string buffer of all solutions;
    public void ToLinear(TextWriter w) {
        for (int i = 0; i < sets.Count; i++) {
            SubstitutionSet s = (SubstitutionSet)sets[i];
            w.WriteLine("(" + i + ") ----------------");
            w.WriteLine(s.ToLinear());
        }
    }

    /// <summary>
    /// Writes to the standard error stream.
    /// </summary>
    public void Dump() {
        this.Dump(Console.Error);
    }


#region IEnumerable Members

     
    public IEnumerator GetEnumerator() {
        return sets.GetEnumerator();
    }

#endregion

}
}
