/*
 * Declares a node that writes a string of data to an XmlWriter.
 */
using System.Xml;

namespace ESRI.ArcGIS.MetadataTranslator.Template
{
  public interface IDataTemplateNode
  {
		void WriteData(XmlWriter xmlWriter, string data);
	}
}
