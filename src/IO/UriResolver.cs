/*
 * Holds up to three bases for resolving relative references: an explicit base URI, an xml:base
 * from the document, and the location of the source file. Each can be set only once, and a second
 * assignment throws; the source locator is the exception, accepting a repeat of the same value.
 * Both resolving methods consult the bases in the same order (explicit base, then xml:base, then
 * source location) and use the first one that is set.
 */
using System;

namespace ESRI.ArcGIS.MetadataTranslator.IO
{
    public class UriResolver
    {
        public UriResolver()
        {
        }

        /// <summary>
        /// The strings keep what callers passed, and the Uri fields hold the parsed forms the
        /// resolving methods use.
        /// </summary>
        private string strBaseUri, strXmlBase, strSourceLocator;
        private Uri baseUri, xmlBase, sourceLocator;

        public string SourceLocator
        {
            get { return strSourceLocator; }
            set
            {
                // Repeating the same value does nothing, so one file can be named again. A null
                // value with nothing set falls through, and the Uri constructor then throws.
                if (value != null && value.Equals(strSourceLocator))
                {
                    return;
                }
                if (strSourceLocator == null)
                {
                    strSourceLocator = value;
                    // Relative paths are accepted here, unlike BaseUri and XmlBaseUri, which must
                    // be absolute or the Uri constructor throws; they are taken from the current
                    // folder, since a base must be absolute.
                    sourceLocator = new Uri(strSourceLocator, UriKind.RelativeOrAbsolute);
                    if (!sourceLocator.IsAbsoluteUri)
                        sourceLocator = new Uri(System.IO.Path.GetFullPath(strSourceLocator));
                }
                else
                {
                    throw new Exception("Source locator previously set to: " + strSourceLocator);
                }
            }
        }

        public string BaseUri
        {
            get { return strBaseUri; }
            set
            {
                if (strBaseUri == null)
                {
                    strBaseUri = value;
                    // The value must be absolute, or the Uri constructor throws
                    // UriFormatException.
                    baseUri = new Uri(strBaseUri, UriKind.Absolute);
                }
                else
                {
                    throw new Exception("Base URI previously set to: " + strBaseUri);
                }
            }
        }

        public string XmlBaseUri
        {
            get { return strXmlBase; }
            set
            {
                if (strXmlBase == null)
                {
                    strXmlBase = value;
                    xmlBase = new Uri(strXmlBase, UriKind.Absolute);
                }
                else
                {
                    throw new Exception("XML Base URI previously set to: " + strXmlBase);
                }
            }
        }

        /// <summary>
        /// An absolute input comes back in its absolute form. A relative one is combined with the
        /// first base that is set; for example, b.xml against a source file a.xml in folder d gives
        /// d/b.xml as a file URI. With no base set, the relative path is returned as given.
        /// </summary>
        public string GetAbsoluteUriFromPath(string path)
        {
            string abs = null;
            Uri value = new Uri(path, UriKind.RelativeOrAbsolute);
            if (value.IsAbsoluteUri)
            {
                abs = value.AbsoluteUri;
            }
            else if (null != baseUri)
            {
                abs = new Uri(baseUri, path).AbsoluteUri;
            }
            else if (null != xmlBase)
            {
                abs = new Uri(xmlBase, path).AbsoluteUri;
            }
            else if (null != sourceLocator)
            {
                abs = new Uri(sourceLocator, path).AbsoluteUri;
            }
            else
            {
                abs = path;
            }
            return abs;
        }

        /// <summary>
        /// Uses the same precedence as GetAbsoluteUriFromPath but returns the base itself as an
        /// absolute URI, or null when none is set.
        /// </summary>
        public string GetCalculatedBaseUri()
        {
            if (null != baseUri)
            {
                return baseUri.AbsoluteUri;
            }
            if (null != xmlBase)
            {
                return xmlBase.AbsoluteUri;
            }
            if (null != sourceLocator)
            {
                return sourceLocator.AbsoluteUri;
            }
            return null;
        }
    }
}
