/*
 * Converts XML message text into ADO.NET tables and column definitions. ToDataTable loads the text
 * and selects nodes by a root path. It copies those nodes under a fresh root, flattens each child
 * element into an attribute with ElementsToAttributes, and lets DataSet.ReadXml infer the table.
 * Parse and BuildDataTableSchema derive column definitions or an empty schema table from that
 * result. AsDataTableSchema reuses the Message and RootPath fixed by the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Xml;
using System.IO;
using System.Xml.Serialization;

namespace ZALBEFEN.DataSync.Dynamic.MessageParser
{
    public class DZXmlParser : IMessageParser
    {
        #region IMessageParser
        public event ExecutionDebugOutputDelegate OnOutput;
        public string Message { get; private set; }
        public string RootPath { get; private set; }
        public MessageContentType MessageType { get; private set; }
        public DZXmlParser(string message)
        {
            Message = message;
            RootPath = null;
            MessageType = MessageContentType.XML;
        }
        public DZXmlParser(string message, string rootPath)
        {
            Message = message;
            RootPath = rootPath;
            MessageType = MessageContentType.XML;
        }
        /// <summary>
        /// Columns come from sampling the override message through ToDataTable, not from Message.
        /// Each column records the override root path as both path and fullPath. Empty content
        /// gives an empty table, so the result is an empty array.
        /// </summary>
        public MessageColumnDefinition[] Parse(string messageOverride, string rootPathOverride)
        {
            List<MessageColumnDefinition> l = new List<MessageColumnDefinition>();

            DataTable dt = this.ToDataTable(messageOverride, rootPathOverride);

            foreach (DataColumn dc in dt.Columns)
            {
                MessageColumnDefinition c = new MessageColumnDefinition();
                c.columnName = dc.ColumnName;
                c.DataType = dc.DataType;
                c.fullPath = rootPathOverride;
                c.path = rootPathOverride;
                l.Add(c);
            }

            return l.ToArray();
        }
        /// <summary>
        /// A non-empty schemaDef takes precedence over sampling the XML. Dictionary.Add throws if
        /// two definitions share a column name. The returned table has columns only and no rows.
        /// msgContentColumn is added as a string column unless a column of that name already
        /// exists.
        /// </summary>
        public DataTable BuildDataTableSchema(string xml, string rootPath, out Dictionary<string, MessageColumnDefinition> schemaRef, string msgContentColumn = null, string schemaDef = null)
        {
            MessageColumnDefinition[] tokend = null;
            if (!string.IsNullOrEmpty(schemaDef))
            {
                tokend = MessageColumnDefinition.Parse(schemaDef);
                schemaRef = new Dictionary<string, MessageColumnDefinition>();
                foreach (MessageColumnDefinition d in tokend)
                {
                    schemaRef.Add(d.columnName, d);
                }
            }
            else
            {
                tokend = this.Parse(xml, rootPath);
                schemaRef = new Dictionary<string, MessageColumnDefinition>();
                foreach (MessageColumnDefinition d in tokend)
                {
                    schemaRef.Add(d.columnName, d);
                }
            }

            DataTable dt = new DataTable();
            foreach (MessageColumnDefinition col in tokend)
                dt.Columns.Add(col.columnName, col.DataType);

            if (!string.IsNullOrEmpty(msgContentColumn) && !dt.Columns.Contains(msgContentColumn))
            {
                dt.Columns.Add(msgContentColumn);
            }
            return dt;
        }
        /// <summary>
        /// Same as the overload above, but the name-to-definition map is discarded.
        /// </summary>
        public DataTable BuildDataTableSchema(string message, string rootPath, string msgContentColumn = null, string schemaDef = null)
        {
            Dictionary<string, MessageColumnDefinition> schemaRef;
            DataTable dt = this.BuildDataTableSchema(message, rootPath, out schemaRef, msgContentColumn, schemaDef);
            return dt;
        }
        /// <summary>
        /// Rebuilt on every read from the constructor's message and root path, so each access
        /// parses the XML again.
        /// </summary>
        public DataTable AsDataTableSchema
        {
            get
            {
                return this.BuildDataTableSchema(this.Message, this.RootPath);
            }
        }
        #endregion

        /// <summary>
        /// Returns the input itself when no XPaths are given, and otherwise edits a clone. A child
        /// with content becomes an attribute named after it, e.g.
        /// &lt;item&gt;&lt;id&gt;5&lt;/id&gt;&lt;n a="x"&gt;N&lt;/n&gt;&lt;/item&gt; becomes
        /// &lt;item id="5" n="N" a="x"/&gt;. An empty child such as &lt;z/&gt; leaves only its
        /// copied attributes.
        /// </summary>
        public XmlDocument ElementsToAttributes(XmlDocument xd, string[] xpaths, bool returnInnerXml = false)
        {
            if (xpaths == null || xpaths.Length == 0)
                return xd;

            XmlDocument workoutputXdoc = (XmlDocument)xd.Clone();

            foreach (string xpath in xpaths)
            {
                XmlNodeList workoutput_nodes = workoutputXdoc.SelectNodes(xpath);
                if (workoutput_nodes != null)
                {
                    for (int i = 0; i < workoutput_nodes.Count; i++)
                    {
                        XmlNode xn = workoutput_nodes[i];
                        // Elements without children are already flat and are left unchanged.
                        if (xn.ChildNodes.Count == 0)
                            continue;

                        foreach (XmlNode child in xn.ChildNodes)
                        {
                            if (child.HasChildNodes)
                            {
                                XmlAttribute x = workoutputXdoc.CreateAttribute(child.Name);
                                x.Value = returnInnerXml ? child.InnerXml : child.InnerText;
                                xn.Attributes.Append(x);
                            }

                            if (child.Attributes != null)
                                foreach (XmlAttribute attr in child.Attributes)
                                {
                                    xn.Attributes.Append((XmlAttribute)attr.Clone());
                                }
                        }

                        while (xn.ChildNodes.Count > 0) // remove the element childnodes
                            xn.RemoveChild(xn.ChildNodes[0]);
                    }
                }
            }

            return workoutputXdoc;

        }

        /// <summary>
        /// Uses the same loading and root-path defaulting as ToDataTable, but keeps any Atom
        /// namespace and returns the selected XmlNodeList itself.
        /// </summary>
        public object GetObjectsForDocument(string content, string rootPath = null)
        {
            XmlDocument xmlDoc = new XmlDocument();

            try
            {
                xmlDoc.LoadXml(content);
            }
            catch (XmlException xe)
            {
                if (xe.Message.ToLower().Contains("multiple root"))
                {
                    content = "<root>" + content + "</root>";
                    xmlDoc.LoadXml(content);
                }
                else if ((rootPath ?? "").Length == 0)
                    throw;
            }
            // The default path selects the document element, e.g. "/feed", or "/root" after the
            // wrapper has been added.
            if ((rootPath ?? "").Length == 0) rootPath = "/" + xmlDoc.DocumentElement.Name;
            XmlNodeList root = xmlDoc.SelectNodes(rootPath);

            return root;
        }

        /// <summary>
        /// Returns an empty table for null or empty content, or when the root path matches nothing.
        /// Otherwise one row per flattened element is produced.
        /// </summary>
        public DataTable ToDataTable(string content, string rootPath = null, int maxRows = -1, string msgContentColumn = null, string schemaDef = null)
        {
            DataTable ret = new DataTable();

            if (string.IsNullOrEmpty(content))
                return ret;

            XmlDocument xmlDoc = new XmlDocument();

            try
            {
                // Only this exact default Atom namespace declaration is stripped. Without that,
                // unprefixed XPath names in rootPath would not match the Atom elements.
                content = content.Replace(" xmlns=\"http://www.w3.org/2005/Atom\"", "");
                xmlDoc.LoadXml(content);
            }
            catch (XmlException xe)
            {
                // Several top-level elements are wrapped in a synthetic <root> and loaded again.
                // This is detected only by the exception message text. Any other XmlException is
                // rethrown when no root path is given, and otherwise leaves the document empty.
                if (xe.Message.ToLower().Contains("multiple root"))
                {
                    content = "<root>" + content + "</root>";
                    xmlDoc.LoadXml(content);
                }
                else if ((rootPath ?? "").Length == 0)
                    throw;
            }
            if ((rootPath ?? "").Length == 0) rootPath = "/" + xmlDoc.DocumentElement.Name;
            XmlNodeList root = xmlDoc.SelectNodes(rootPath);
            // With no matching nodes, the initial empty table is returned.
            if (root.Count > 0)
            {

                // Each match is rebuilt under a new <root> from its name, inner XML and
                // attributes, so matches from any depth become siblings.
                XmlDocument workOutput = new XmlDocument();
                XmlElement workOutputRoot = workOutput.CreateElement("root");
                foreach (XmlElement xe in root)
                {
                    XmlElement wo = workOutput.CreateElement(xe.Name);
                    wo.InnerXml = xe.InnerXml;
                    foreach (XmlAttribute attr in xe.Attributes)
                        wo.SetAttribute(attr.Name, attr.Value);
                    workOutputRoot.AppendChild(wo);
                }
                workOutput.AppendChild(workOutputRoot);



                // Only the first copied element's name is flattened, and "//" also reaches
                // same-named descendants at any depth.
                string[] xpaths = new string[] { "//" + workOutputRoot.FirstChild.Name };
                XmlDocument wout = ElementsToAttributes(workOutput, xpaths, true);
                String wouts = wout.OuterXml;
                DataSet wdst = new DataSet();

                // ReadXml infers the schema, and only the first inferred table is kept. For
                // example, <root><item id="5" n="N"/></root> gives a table named item with string
                // columns id and n.
                wdst.ReadXml(new MemoryStream(Encoding.UTF8.GetBytes(wouts)));

                DataTable wdt = new DataTable();
                if (wdst.Tables.Count > 0)
                    wdt = wdst.Tables[0];

                // Row i is paired with the i-th flattened element by position. Any lookup failure
                // is swallowed, leaving that cell null.
                if (!string.IsNullOrEmpty(msgContentColumn))
                {
                    if (!wdt.Columns.Contains(msgContentColumn))
                        wdt.Columns.Add(msgContentColumn);

                    for (int i = 0; i < wdt.Rows.Count; i++)
                    {
                        try
                        {
                            wdt.Rows[i][msgContentColumn] = wout.DocumentElement.ChildNodes[i].OuterXml;
                        }
                        catch
                        {

                        }
                    }
                }

                // Copying detaches the table from the DataSet. When maxRows is greater than zero
                // it caps the result, e.g. 5 rows with maxRows 2 keeps the first 2, and zero or
                // less means no limit.
                ret = wdt.Copy();
                if (maxRows > 0 && ret.Rows.Count > maxRows)
                {
                    ret = ret.Rows.Cast<DataRow>().Take(maxRows).CopyToDataTable();
                }
            }

            return ret;
        }

        
    }
}
