using System.Collections;

namespace ESRI.ArcGIS.MetadataTranslator.Util
{
	/// <summary>
	/// Namespace support that keeps its own stack of prefix tables, as SAX's NamespaceSupport
	/// does: prefixes are declared by the client into the innermost context and looked up from
	/// the innermost context outwards.
	/// </summary>
	public class SAXNamespaceSupport : INamespaceSupport
	{
		private Stack contexts = new Stack();

		/// <summary>
		/// Starts with one empty context.
		/// </summary>
		public SAXNamespaceSupport()
		{
			PushContext();
		}

		public string LookUpNamespace(string prefix)
		{
			// A Stack enumerates from the top, so inner declarations shadow outer ones.
			foreach (Hashtable context in contexts)
			{
				if (context.ContainsKey(prefix))
					return (string)context[prefix];
			}
			return null;
		}

		/// <summary>
		/// Fills parts with namespace, local part and qualified name. An unprefixed name takes
		/// the default namespace, or "" when none is declared or it names an attribute; an
		/// undeclared prefix gives null.
		/// </summary>
		public string[] ProcessName(string qName, string[] parts, bool isAttribute)
		{
			int colon = qName.IndexOf(':');
			string ns = colon == -1 && isAttribute ? "" : LookUpNamespace(colon == -1 ? "" : qName.Substring(0, colon));
			if (ns == null)
			{
				if (colon != -1)
					return null;
				ns = "";
			}
			parts[0] = ns;
			parts[1] = qName.Substring(colon + 1);
			parts[2] = qName;
			return parts;
		}

		public bool DeclarePrefix(string prefix, string ns)
		{
			((Hashtable)contexts.Peek())[prefix] = ns;
			return true;
		}

		public void PushContext()
		{
			contexts.Push(new Hashtable());
		}

		public void PopContext()
		{
			contexts.Pop();
		}
	}
}
