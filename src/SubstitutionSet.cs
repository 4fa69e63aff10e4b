/*
 * Maps variable labels to the terms bound to them under a first-binding-wins rule. An existing
 * binding is never replaced, and a new binding for the same label is accepted only when it equals
 * the bound term. CreateChild copies the table, optionally merging in another set's bindings, and
 * Add(SubstitutionSet) merges in place. In both merges the bindings already present win, and
 * conflicting ones are dropped without notice. The cut flag can only be set, and copies start
 * uncut.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using ESRI.ArcGIS.MetadataTranslator.Model;
using ESRI.ArcGIS.MetadataTranslator.Model.Impl;

namespace ESRI.ArcGIS.MetadataTranslator {
public class SubstitutionSet {
    private bool isCut = false;
    private Hashtable varTable = new Hashtable();

    public SubstitutionSet() {
    }

    //-- create a copy of this subset;
    public SubstitutionSet CreateChild() {
        SubstitutionSet s = new SubstitutionSet();
        System.Collections.IEnumerator e = varTable.Keys.GetEnumerator();
        while (e.MoveNext()) {
            s.varTable.Add(e.Current, varTable[e.Current]);
        }
        return s;
    }

    //-- create a copy of this subset;
    public SubstitutionSet CreateChild(SubstitutionSet subset) {
        SubstitutionSet s = new SubstitutionSet();

        System.Collections.IEnumerator e = varTable.Keys.GetEnumerator();
        while (e.MoveNext()) {
            s.varTable.Add(e.Current, varTable[e.Current]);
        }

        e = subset.varTable.Keys.GetEnumerator();
        while (e.MoveNext()) {
            if (!s.Contains((string) e.Current)) {
                s.varTable.Add(e.Current, subset.varTable[e.Current]);
            }
        }
        return s;
    }

    //-- add in any new variable bindings to this;
    public void Add(SubstitutionSet other) {
        System.Collections.IEnumerator e = other.varTable.Keys.GetEnumerator();
        while (e.MoveNext()) {
            if (!varTable.Contains(e.Current)) {
                varTable.Add(e.Current, other.varTable[e.Current]);
            }
        }
    }

    //-- returns true if this has no variable bindings;
    public bool IsEmpty {
        get {
            return varTable.Count == 0;
        }
    }

    //-- return true if new assignment can be made;
    public bool CanAdd(string varLabel, Model.ITerm term) {
        return this._canAdd(varLabel, term);
    }

    //-- add a new variable substitution.  If already there, must be the same;
    public bool Add(string varLabel, ITerm term) {
        if (this._canAdd(varLabel, term)) {
            if (!varTable.ContainsKey(varLabel)) {
                varTable.Add(varLabel, term);
            }
            return true;
        }

        return false;
    }

     
    /// <summary>
    /// Returns null for an unbound label rather than throwing.
    /// </summary>
    public Model.ITerm this[string varLabel] {
        get {
            if (varTable.ContainsKey(varLabel)) {
                return (Model.ITerm) varTable[varLabel];
            }

            return null;
        }
    }

     
    public bool Contains(string varLabel) {
        if (varTable.ContainsKey(varLabel)) {
            return true;
        }
         
        return false;
    }

    public void Cut() {
        isCut = true;
    }

     
    public bool IsCut {
        get {
            return isCut;
        }
    }

    public void Dump() {
        this.Dump(Console.Error);
    }

    public void Dump(TextWriter w) {
        // Hashtable order is unspecified, so lines here and in ToLinear need not follow insertion
        // order.
        System.Collections.IEnumerator e = varTable.Keys.GetEnumerator();
        while (e.MoveNext()) {
            w.WriteLine((e.Current?.ToString()) + " => " + varTable[e.Current]?.ToString());
        }
    }

    //-- return string buffer of all solutions;
    public string ToLinear() {
        System.Collections.IEnumerator e = varTable.Keys.GetEnumerator();
        StringBuilder buf = new StringBuilder();
        while (e.MoveNext()) {
            buf.Append("{" + (e.Current?.ToString()) + "=>" + varTable[e.Current]?.ToString() + "} ");
        }

        return buf.ToString();
    }


    /// <summary>
    /// Equality uses the new term's Equals, so what counts as the same binding depends on the term
    /// type.
    /// </summary>
    private bool _canAdd(string varLabel, Model.ITerm term) {
        //-- if varLabel already assigned, then must match...
        if (varTable.ContainsKey(varLabel)) {
            Model.ITerm bind = varTable[varLabel] as Model.ITerm;
            if (term.Equals(bind)) {
                return true;
            }

            return false;
        }

        return true;
    }
}
}
