// STAND-IN: this file is not Crystal Reports. The report renderer is served by no registry, so this
// plain stand-in holds only the members that CommonLibBusinessLogic.SavePortfolioReport calls.
// ExportToDisk renders nothing: it writes a small file at the given path holding the group
// selection formula, in place of the rendered PDF.
using System.IO;

namespace CrystalDecisions.Shared
{
    /// <summary>
    /// Export formats of the stand-in.
    /// </summary>
    public enum ExportFormatType
    {
        PortableDocFormat
    }
}

namespace CrystalDecisions.CrystalReports.Engine
{
    /// <summary>
    /// The report's data definition: the selection formula that filters its groups.
    /// </summary>
    public class DataDefinition
    {
        /// <summary>
        /// Group selection formula, such as {Table.Field} = 'G102'.
        /// </summary>
        public string GroupSelectionFormula { get; set; } = "";
    }

    /// <summary>
    /// A report document of the stand-in.
    /// </summary>
    public class ReportDocument
    {
        /// <summary>
        /// Data definition of the report.
        /// </summary>
        public DataDefinition DataDefinition { get; } = new DataDefinition();

        /// <summary>
        /// Writes the export file at the given path, holding the selection formula.
        /// </summary>
        /// <param name="formatType">Export format</param>
        /// <param name="fileName">File path</param>
        public void ExportToDisk(CrystalDecisions.Shared.ExportFormatType formatType, string fileName)
        {
            File.WriteAllText(fileName, formatType + "\n" + DataDefinition.GroupSelectionFormula);
        }
    }
}
