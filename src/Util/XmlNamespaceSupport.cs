using System;
using System.Xml;
using ESRI.ArcGIS.MetadataTranslator.Parser;
using ESRI.ArcGIS.MetadataTranslator.Util;

namespace ESRI.ArcGIS.MetadataTranslator.Util
{
	/// <summary><para>A Class providing namespace management for the Saxon XML parser
	/// that does not make use of any of the 3 "sources" of namespaces.
	/// It is the responsibility of the client application to track the
	/// mappings of prefix to URI within a document.</para>
	/// <para>This class uses either an XmlReader or a DOMNode indicating where
	/// to get the mappings from.</para>
	///
	/// <para><b>NOTE:</b> '2 default' and 'parent' source elements not supported.</para>
	///</summary>
	public class XmlNamespaceSupport : INamespaceSupport
	{
		/*-------------*
		 | Instances
		 *-------------*/
        private object source;

		/*-------------*
		 | Constructors
		 *-------------*/

        /// <summary>
        /// Construct an instance of the XmlNamespaceSupport.
        /// Set the source using the Source property.
        /// </summary>
        public XmlNamespaceSupport()
            : base()
        {
        }

        /// <summary>
        /// Construct an instance of the XmlNamespaceSupport.
        /// </summary>
        /// <param name="reader">the XmlReader to use as the source of namespace mappings.</param>
        public XmlNamespaceSupport(XmlReader reader)
            : base()
        {
            this.source = (reader);
        }

        /// <summary>
        /// Construct an instance of the XmlNamespaceSupport.
        /// </summary>
        /// <param name="node">the XmlNode to use as the source of namespace mappings.</param>
        public XmlNamespaceSupport(XmlNode node)
            : base()
        {
            this.source = (node);
        }

		/*---------------------*
		 | Management Methods
		 *---------------------*/

        /// <summary>
        /// Set the Source of Namespaces. This Source could be a
        /// XmlReader, or a XmlNode, depending on the underlying parser
        /// you are using to create instances of IQNames.
        ///
        /// This method needs to be / is called by the Parser.
        /// </summary>
        public object Source
        {
            get { return this.source; }
            set { this.source = value; }
        }

        /// <summary>
        /// Get the URI mapped to a prefix, or null if not found.
        /// </summary>
        /// <param name="prefix">a String containing the prefix to look for.</param>
        /// <returns>A String URI or null if not found.</returns>
        public string LookUpNamespace(string prefix)
        {
            return _LookUpNamespace(prefix);
        }


        /// <summary>
        /// Return the 3 element array of ns, lc, qname.
        /// </summary>
        /// <param name="qName">the qName to process.</param>
        /// <param name="parts">the array to set values in.</param>
        /// <param name="isAttribute">identifies if the name is an attribute.</param>
        /// <returns>the namespace, localpart, qname 3 element array.</returns>
        public string[] ProcessName(string qName, string[] parts, bool isAttribute)
        {
            // Slot 0 holds the namespace URI, slot 1 the local part and slot 2 the full qualified
            // name as given; callers index these positions directly.
            string[] name = new string[3] ;
            // qname chars are setup implicitly in the parser, internal.
            name[2] = String.Intern(qName);

            // so what namespaces element do I fit?
            // conversely, perhaps we should pass the parser through the parse.
            // is there anything usefull we can get from the parser that
            // would be conducive to making sure we deliver a ns
            // in scope (locally or globally) that is known, and used?
            int colon = qName.IndexOf( (char) ':');

            // An unprefixed name resolves through the default namespace, looked up with the empty
            // prefix; an unprefixed attribute is in no namespace.
            if (colon == (-1))
            {
                // there is no prefix so look up the default namespace.
                name[0] = isAttribute ? "" : _LookUpNamespace("");

                // With no default namespace in scope the name cannot be resolved, so null is
                // returned and the caller's parts array is left unchanged.
                if (name[0] != null)
                {
                    // Without a prefix the local part equals the whole qualified name, so the
                    // interned qname is reused.
                    name[1] = name[2];

                    // The caller's array is filled only on success, and it must hold at least
                    // three slots or the assignment throws.
                    parts[0] = name[0];
                    parts[1] = name[1];
                    parts[2] = name[2];
                }
                else
                {
                    // no ns defined, cannot process the name.
                    return null;
                }
            }
            else
            {
                // there is a prefix, lookup the mapping and then make
                // the name parts out of that.
                string prefix = qName.Substring(0, colon);
                // Everything after the first colon becomes the local part, so "a:b:c" yields
                // prefix "a" and local part "b:c".
                string localName = qName.Substring(colon + 1);

                // An unknown prefix gives a null namespace, which makes the whole call return null
                // rather than throw.
                string ns = _LookUpNamespace(prefix);
                if (ns != null)
                {
                    name[0] = ns;
                    // The local part is interned like the qname, so equal names from different
                    // calls share one string instance.
                    name[1] = String.Intern(localName);

                    // is this even possible? is contract satisfied?
                    parts[0] = name[0];
                    parts[1] = name[1];
                    parts[2] = name[2];
                }
                else
                {
                    // no prefix defined, cannot process the name.
                    return null;
                }
            }

            // The returned array and the caller's parts array hold the same three values, so
            // either can be used.
            return name;
        }

        /// <summary>
        /// Declare a Namespace prefix.  This method declares a
        /// prefix in the current Namespace context; the prefix will
        /// remain in force until this context is popped, unless it
        /// is shadowed in a descendant context.
        ///
        /// This is a no-op method.  Namespace sources exist elsewhere,
        /// or none at all.
        /// </summary>
        /// <param name="prefix">the namespace prefix to register.</param>
        /// <param name="ns">the namespace to register with the prefix.</param>
        public bool DeclarePrefix(string prefix, string ns)
        {
            // Declarations are never recorded here; mappings come only from the reader or node,
            // and false tells the caller the prefix was not stored.
            return false;
        }

        /// <summary>
        /// Saves the current context by copying it onto a stack.  To restore the
        /// context, an application must call PopContext.
        ///
        /// This is a no op method.
        /// </summary>
        public void PushContext()
        {
            // noop.
        }

        /// <summary>
        /// Return to the previous context. Pop the current namespace context off the
        /// stack and discard the current context, making all the in-scope prefixes
        /// from the outside world visible again.  Use this method after processing an
        /// an end tag to return to the previously declared namespace prefixes.
        ///
        /// This is a noop method.
        /// </summary>
        public void PopContext()
        {
            // noop
        }

        /// <summary>
        /// A helper method to encapsulate getting a lookup from one
        /// of the XmlReader or XmlNode.
        /// </summary>
        /// <param name="prefix">The prefix to find a ns for.</param>
        /// <returns>the ns for the prefix provided.</returns>
        private string _LookUpNamespace(String prefix)
        {
            // If no source has been set, or the source is neither an XmlReader nor an XmlNode,
            // every lookup yields null and every name fails to resolve.
            String ns = null;

            // The reader answers for the prefixes in scope at its current position, so results
            // depend on where the reader stands when the lookup is made.
            if ( source is XmlReader )
            {
                ns = ((XmlReader)source).LookupNamespace( prefix );
            }
            else if ( source is XmlNode )
            {
                // A node resolves the prefix from its own and its ancestors' declarations; it
                // answers "" for an undeclared prefix, which is made null like the reader's answer.
                ns = ((XmlNode)source).GetNamespaceOfPrefix(prefix);
                if (0 < prefix.Length && 0 == ns.Length)
                    ns = null;
            }

            return ns;
        }
	}
}
