/*
 * Holds the translator's namespace URI constants and two shared terms. UNDEF is the QName "undef"
 * in the schema namespace, and DONT_CARE is "_" in the variable namespace. Each property returns
 * the same static instance on every call, and the class cannot be instantiated.
 */
using ESRI.ArcGIS.MetadataTranslator.Model.Impl;

namespace ESRI.ArcGIS.MetadataTranslator {
public class Namespaces {
    private Namespaces() { }

    public const string NS_VAR = "http://www.esri.com/metadata/translator/var/";
    public const string NS_SCHEMA = "http://www.esri.com/metadata/translator/schema/";
    public const string NS_CONTROL = "http://www.esri.com/metadata/translator/ctrl/";
    public const string NS_METADATA = "http://www.esri.com/metadata/translator/instance/";

    private const string undef = "undef";
    public static Model.ITerm UNDEF {
        get {
            return UNDEF_TERM;
        }
    }

    private static Model.ITerm UNDEF_TERM = new QNameTerm(Namespaces.NS_SCHEMA, Namespaces.undef);

    public static Model.ITerm DONT_CARE {
        get {
            return DONT_CARE_TERM;
        }
    }

    private static Model.ITerm DONT_CARE_TERM = new QNameTerm(Namespaces.NS_VAR, "_");
}
}
