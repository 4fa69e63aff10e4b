using System.Text;

namespace ESRI.ArcGIS.MetadataTranslator.Parser
{
    /// <summary>
    /// A small class to store the location of a token within a compilation
    /// unit, usually a file.  This will be helpful when we get to reporting errors
    /// in the compilation.
    /// </summary>
	public class Location
	{
        private string optionalFileName = null;

		/// <summary>
		/// A value of -1 marks a line or column that was not supplied.
		/// </summary>
		private int lineNumber = -1;
		private int columnNumber = -1;

        public Location(string optionalFileName, int lineNumber, int columnNumber)
		{
            this.optionalFileName = optionalFileName;
			this.lineNumber = lineNumber;
			this.columnNumber = columnNumber;
		}

        public string FileName
        {
            get 
            {
                return optionalFileName;
            }
        }

		public int LineNumber
		{
			get
			{
				return lineNumber;
			}
		}

		public int ColumnNumber
		{
			get
			{
				return columnNumber;
			}
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();

            // The file part is left out when no file name is known, e.g. "Line 3, Column 7"
            // instead of "File a.txt, Line 3, Column 7".
            if (optionalFileName != null)
            {
                sb.Append("File ").Append(optionalFileName).Append(", ");
            }
            sb.Append("Line ").Append(lineNumber).Append(", ");
            sb.Append("Column ").Append(columnNumber);

			return sb.ToString();
		}
	}
}
