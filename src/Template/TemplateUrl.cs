using System;
using System.IO;
using ESRI.ArcGIS.MetadataTranslator.Template;

namespace ESRI.ArcGIS.MetadataTranslator.Template
{
	public class TemplateUrl
	{
		public TemplateUrl(string url)	{
			sourceLocator = new Uri(url);
		}

		public TemplateUrl(string workingFolder, string url) {
			Uri uri = new Uri(url, UriKind.RelativeOrAbsolute);
			if (uri.IsAbsoluteUri) {
				sourceLocator = uri;
			} else {
				// The folder's URI is spelled out in full, so that a '#' in url starts a fragment.
				Uri folder = new Uri(Path.GetFullPath(workingFolder + Path.DirectorySeparatorChar));
				sourceLocator = new Uri(new Uri(folder.AbsoluteUri), url);
			}
		}

		public TemplateUrl(string url, ITemplateReaderObserver observer)	: this(url) {
			this.observer = observer;
		}

		public ITemplateNode Root {
			get {
				init();
				return node;
			}
		}

		public Template Template {
			get {
				init();
				return template;
			}
		}

		/// <summary>
		/// Initializes (lazily) by parsing the properties passed into the constructor. 
		/// </summary>
		private void init() {					
			// The flag is set before parsing. If parsing throws, later calls return null members
			// and do not retry.
			if (isInit)
				return;
			this.isInit = true;
			TemplateReader reader = new TemplateReader();
			if (observer != null) {
				reader.Observer = observer;
			}
			reader.Parse(sourceLocator.AbsoluteUri);
			template = reader.Template;

			string fragment = sourceLocator.Fragment;
			if (fragment != null && fragment.Length > 0) {
				// A URL fragment names a template by id. For example, "x.xml#main" looks up "main"
				// after the '#' is removed.
				node = template[fragment.Substring(1)];
			} else {
				node = reader.Root;
			}			
			if (node == null) {
				if (fragment != null && fragment.Length > 0)
					throw new Exception("Template not found: \""+sourceLocator.AbsoluteUri+"#"+fragment+"\"");
				else
					throw new Exception("Root template not found: \""+sourceLocator.AbsoluteUri+"\"");
			}
		}			

		private Uri sourceLocator;
		private bool isInit = false;

		// The parsed template 
		private ITemplateNode node = null;
		private Template template = null;

		// An optional observer for the template reader.
		private ITemplateReaderObserver observer = null;
	}
}
