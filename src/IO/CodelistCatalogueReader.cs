/*
 * Loads a gmx codelist catalogue XML document and turns each code definition into facts asserted
 * into the model. For every gmx:CodeListDictionary with a gml:id, each gmx:CodeDefinition that has
 * a gml:id and a gml:identifier yields one CT_CodelistCatalogue struct for the identifier. It
 * yields one more struct for each gml:name alternative. Each struct holds a QName built from the
 * resolver's base URI and the dictionary id, the identifier text, and a (name, codeSpace) tuple.
 * Count reports how many facts the last read asserted.
 */
using System;
using System.Collections;
using System.Xml;
using System.Xml.XPath;

using ESRI.ArcGIS.MetadataTranslator.BuiltIns;
using ESRI.ArcGIS.MetadataTranslator.Model;
using ESRI.ArcGIS.MetadataTranslator.Parser;

namespace ESRI.ArcGIS.MetadataTranslator.IO
{
    public class CodelistCatalogueReader : IXMLAssertionReader
    {
        private IAssert model;
        private const string GMX_NS = "http://www.isotc211.org/2005/gmx";
        private const string GML_NS = "http://www.opengis.net/gml";
        
        private int count;
        private UriResolver uriResolver = new UriResolver();

        public CodelistCatalogueReader(IAssert model)
        {
            this.model = model;
            CT_CodelistCatalogue = factory.CreateQName(GMX_NS, "CT_CodelistCatalogue", "gmx:CT_CodelistCatalogue");
        }

        public void Read(XmlReader reader)
        {
            XmlDocument doc = new XmlDocument();
            // A null resolver keeps the loader from fetching external DTDs or entities referenced
            // by the document.
            doc.XmlResolver = null;
            doc.Load(reader);
            read(doc);
        }

        public void Read(XmlDocument document)
        {
            read(document);
        }
        
        public void Read(string filename)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(filename);
            // The locator is set only after Load succeeds. On the same reader, a later Read with a
            // different file name throws from the resolver, while the same name is accepted.
            uriResolver.SourceLocator = filename;
            read(doc);
        }

        // get the number of assertions in the model.
        public int Count
        {
            get { return count; }
        }
        
        public UriResolver Resolver
        {
            get { return uriResolver; }
        }

        private void read(XmlDocument xmlDoc)
        {
            // Count restarts on each read, so it reflects only the most recent document.
            count = 0;

            XPathNavigator navigator = xmlDoc.CreateNavigator();
            XmlNamespaceManager manager = new XmlNamespaceManager(navigator.NameTable);
            manager.AddNamespace("gmx", GMX_NS);
            manager.AddNamespace("gml", GML_NS);
            manager.AddNamespace("", "");   // use default namespace if one is defined, i.e. assigned an empty prefix

            // Check for baseURL
            XmlAttribute xmlBaseAttr = (XmlAttribute)xmlDoc.SelectSingleNode("//gmx:CT_CodelistCatalogue/@xml:base", manager);
            // xml:base is taken only from the catalogue element. The resolver accepts it once and
            // requires it to be absolute, so a relative value, or a second document carrying
            // xml:base, throws here.
            if (xmlBaseAttr != null)
            {
                uriResolver.XmlBaseUri = xmlBaseAttr.Value;
            }

            XmlNodeList nodelist = xmlDoc.SelectNodes("//gmx:CodeListDictionary", manager);
            if (nodelist == null || nodelist.Count == 0)
            {
                return;
            }

            IEnumerator j = nodelist.GetEnumerator();
            while (j.MoveNext())
            {
                XmlElement dictionaryElem = (XmlElement) j.Current;
                // Dictionaries without gml:id are skipped, since that id becomes the local name of
                // every fact they produce.
                XmlAttribute idAttr = dictionaryElem.Attributes["id", GML_NS];
                if (idAttr != null)
                {
                    string codeListID = idAttr.Value;

                    XmlNodeList definitionList = dictionaryElem.SelectNodes("gmx:codeEntry/gmx:CodeDefinition", manager);
                    if (definitionList == null || definitionList.Count == 0)
                    {
                        continue;
                    }

                    IEnumerator k = definitionList.GetEnumerator();
                    while (k.MoveNext())
                    {
                        XmlElement codeEntryElem = (XmlElement) k.Current;
                        // A definition with no gml:id, or with no gml:identifier below,
                        // contributes no facts at all.
                        XmlAttribute codeAttr = (XmlAttribute) codeEntryElem.SelectSingleNode("@gml:id", manager);   
                        if (codeAttr != null)
                        {
                            string code = codeAttr.Value;
                            XmlElement codeElem = (XmlElement) codeEntryElem.SelectSingleNode("gml:identifier", manager);
                            if (codeElem != null)
                            {
                                // A missing codeSpace attribute, here and below, reads as "".
                                string codeSpace = codeElem.GetAttribute("codeSpace");
                                string codeName = codeElem.InnerText;

                                string identifierCodeName = codeName;
                                // The identifier is asserted with itself as the name. For example,
                                // identifier abc with codeSpace X in dictionary D gives the struct
                                // (base#D, abc, (abc, X)).
                                assert(uri(), codeListID, identifierCodeName, codeSpace, identifierCodeName);
                                count++;

                                // And now the alternativeExpression is the gml:name element
                                XmlNodeList nameList = codeEntryElem.SelectNodes("gml:name", manager);
                                if (nameList != null && nameList.Count > 0)
                                {
                                    IEnumerator l = nameList.GetEnumerator();
                                    while (l.MoveNext())
                                    {
                                        XmlElement nameElem = (XmlElement) l.Current;
                                        // Each name fact keeps the identifier as its value, so all
                                        // names of one code share the same second argument. The
                                        // codeSpace is read again for each name and becomes ""
                                        // when the name lacks one.
                                        codeSpace = nameElem.GetAttribute("codeSpace");
                                        codeName = nameElem.InnerText;
                                        assert(uri(), codeListID, identifierCodeName, codeSpace, codeName);
                                        count++;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        private string uri()
        {
            // The resolver's precedence decides the namespace: explicit base first, then xml:base,
            // then the file location. When none is set, the QName gets a null namespace.
            string baseUri = uriResolver.GetCalculatedBaseUri();
            if (baseUri != null)
            {
                return suffix(baseUri);
            }
            return null;
        }

        /// <summary>
        /// Adds a fragment separator so the dictionary id reads as a fragment; a base ending in
        /// c.xml becomes c.xml#. A URI that already holds a # anywhere is returned unchanged.
        /// </summary>
        private static string suffix(string uri)
        {
            if (uri == null)
            {
                return null;
            }
            if (uri.Contains("#"))
            {
                return uri;
            }
            return uri + "#";
        }

        private void assert(string uri, string codeListID,
            string identifierCodeName,
            string codeSpace, string codeName)
        {
            // The dictionary id becomes the local name under the base URI namespace.
            IQNameTerm qname = factory.CreateQName(uri, codeListID);
            ILiteralTerm value = factory.CreateLiteral(identifierCodeName);
            ILiteralTerm name = factory.CreateLiteral(codeName);
            ILiteralTerm space = factory.CreateLiteral(codeSpace);
            ITuple tuple = factory.CreateTuple(name, space);
            // The functor is the gmx:CT_CodelistCatalogue QName built once in the constructor.
            IStruct struc = factory.CreateStruct(CT_CodelistCatalogue, 
                qname, value, tuple);
            model.Assert(struc);
        }

        #region Error Handling
        private IAssertionReaderErrorHandler errorHandler;
        public IAssertionReaderErrorHandler ErrorHandler
        {
            get { return errorHandler; }
            set { errorHandler = value; }
        }

        /// <summary>
        /// Because the factory is static, it is initialized before any constructor runs, which the
        /// constructor relies on when it builds CT_CodelistCatalogue.
        /// </summary>
        private static TermFactory factory = new TermFactory();
        private IQNameTerm CT_CodelistCatalogue;

        #endregion
    }
}
