using System;
using System.Data;
using System.IO;
using System.Text;
using System.Linq;
using System.Threading;

namespace ZALBEFEN.DataSync.Drive.File.Xml
{
    /// <summary>
    /// Write XML Files
    /// </summary>
    public class XmlFileWriter : BaseFileWriter, ITargetFileWriter
    {
        /// <summary>
        /// Specialized XML code
        /// </summary>
        /// <param name="connectionString">The connection string to create the connection with the data repository.</param>
        /// <param name="optionsData">A collection of options used in transfers.</param>
        public XmlFileWriter(string connectionString, ITargetFileOperation optionsData, CancellationToken token = default(CancellationToken), int numberOfParallelDownloads = 4) : base(connectionString, token, numberOfParallelDownloads)
        {
            _targetFile = new XMLTargetFile(optionsData);
        }

        public override void CreateEmptyLocalFile(string tmpFileName, DataTable table)
        {
            // Writes a zero-length file, the same content Serialize produces for a table without
            // rows.
            System.IO.File.WriteAllText(tmpFileName, "");
        }

        /// <summary>
        /// Write the XML file, from a DataTable.
        /// </summary>
        /// <param name="table">Output data.</param>
        /// <param name="fileName">Path and XML file name</param>
        public override void Write(DataTable table, string fileName)
        {
            var xml = Serialize(table, _targetFile);
            System.IO.File.WriteAllText(fileName, xml);
        }

        public static string Serialize(DataTable table, ITargetFileOperation operation)
        {
            // No rows gives an empty string, not an empty root element, so Write creates a
            // zero-length file.
            if (table.Rows.Count == 0) return "";
            StringWriter writer = new StringWriter();
            // keepRootElement is true when SingleRecordPerFile is false, so only multi-record
            // files keep the root element.
            var keepRootElement = !((XMLTargetFile)operation).SingleRecordPerFile;
            string sxmlElem = ((XMLTargetFile)operation).ElementNodeName;
            string sxmlRoot = ((XMLTargetFile)operation).RootNodeName;
            if (string.IsNullOrEmpty(sxmlRoot)) sxmlRoot = "root";
            if (string.IsNullOrEmpty(sxmlElem)) sxmlElem = "item";

            DataSet dataSet = new DataSet();
            dataSet.DataSetName = sxmlRoot;
            // A copy of the caller's table is renamed and attached to a new DataSet, since a
            // DataTable can belong to one DataSet only.
            DataTable tableCopy = table.Copy();
            tableCopy.TableName = sxmlElem;
            dataSet.Tables.Add(tableCopy);
            // IgnoreSchema writes data only: one root element named sxmlRoot with one sxmlElem
            // element per row.
            dataSet.WriteXml(writer, XmlWriteMode.IgnoreSchema);

            StringBuilder stblock = writer.GetStringBuilder();
            if (!keepRootElement)
            {
                // Eliminar el inicio y el final en que normalmente aparece...
                string strOpening = "<" + sxmlRoot + ">";
                string strClosing = "</" + sxmlRoot + ">";
                // Cuts the root tags by length, leaving bare item elements. With root "root" this
                // removes 6 characters at the start and 7 at the end. Remove changes the builder
                // in place, so the second Length is already shortened.
                stblock = stblock.Remove(0, strOpening.Length).Remove((stblock.Length - strClosing.Length), strClosing.Length);
            }

            // Trim drops whitespace left at the edges after the root tags are cut.
            return stblock.ToString().Trim();
        }
    }

    /// <summary>
    /// Serialize casts its options to this type, so any other ITargetFileOperation throws
    /// InvalidCastException there.
    /// </summary>
    public class XMLTargetFile : TargetFileOptions, ITargetFileOperation
    {
        public XMLTargetFile() : base("")
        {
            SystemType = "xml";
            SystemTypeDisplay = "XML";
        }
        public XMLTargetFile(ITargetFileOperation options) : base(options)
        {
            SystemType = "xml";
            SystemTypeDisplay = "XML";
        }
    }
}
