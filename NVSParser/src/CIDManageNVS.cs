/*
 * Reads an NVS description XML file and builds lookup tables of parameters, keyed both by their
 * string id and by their numeric Id. The constructor first loads the whole file to collect named
 * constants. It then walks the file again with a forward-only XmlTextReader. Each Model element,
 * and each DSCFG Data element met outside a Model, feeds the ParseXMLMap chain, which descends
 * through Param, Format, Record, Field and Enum elements, each method consuming the reader up to
 * its own end tag. DSCFG data is first rewritten into an in-memory Model whose refID references
 * are replaced by copies of the matching definitions from the Data/Common section, then parsed
 * with a second reader. Text values pass through ParseXMLText, which swaps in constant values by
 * name, and records without a Size get their field offsets and total size computed from their
 * fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using System.IO;
using System.Linq;

namespace NVSParser
{
    /// <summary>
    /// Holds the parse results. All parsing happens in the constructor through private methods, so
    /// the public dictionaries are complete once construction returns.
    /// </summary>
    public class CIDManageNVS
    {      
        /// <summary>
        /// The Data/Common element of the loaded document, which ParseCommon uses to resolve refID
        /// references. It is assigned only when the constructor's outer loop meets a DSCFG Data
        /// element, and ParseCommon edits this tree in place as it inlines references.
        /// </summary>
        private XElement common;
        private const string STR_NVSFILE_ROOT = "nvsFieldsInMemory";
        private const string STR_NVSFILE_SCHEMA = "schema";
        private const string STR_NVSFILE_REVISION = "revision";
        private const string STR_NVSFILE_ELEMENT = "nvsField";
        private const string STR_NVSFILE_ID = "id";
        private const string STR_NVSFILE_ADDRESS = "addr";
        private const string STR_NVSFILE_SIZE = "size";
        private const string STR_NVSFILE_CRC = "crcOffset";
        private const string STR_NVSFILE_NAME = "name";
        private const string STR_NVSFILE_HASH = "hash";
        
        private const string STR_PRESXML_ROOT = "NVSMemory";
        private const string STR_PRESXML_SCHEMA = "schema";
        private const string STR_PRESXML_REVISION = "revision";
        private const string STR_PRESXML_FIELD = "field";
        private const string STR_PRESXML_ID = "id";
        private const string STR_PRESXML_NAME = "name";
        private const string STR_PRESXML_VALUE = "value";
        private const string STR_PRESXML_DATATYPE = "DataType";
        private const string STR_PRESXML_DESCRIPTION = "Description";
        private const string STR_PRESXML_TYPE = "type";
        private const string STR_PRESXML_SIGNED = "signed";
        private const string STR_PRESXML_UNITS = "units";
        private const string STR_PRESXML_QVALUE = "qvalue";
        private const string STR_PRESXML_DEFAULT = "default";
        private const string STR_PRESXML_MINALLOWED = "minallowed";
        private const string STR_PRESXML_MAXALLOWED = "maxallowed";
        /// <summary>
        /// Element name for enum definitions, used for the common section, for DSCFG references and
        /// for Param children.
        /// </summary>
        private const string STR_PRESXML_ENUMELEMENT = "Enum";
        private const string STR_PRESXML_ENUMERATION = "Enumeration";

        /// <summary>
        /// Values reported through GetXMLInfo.
        /// </summary>
        private string strVerSchemaPresXML = "0.0.0";
        private string strRevisionPresXML = "0.0.0";
        private string strVerSchemaMapXML = "0.0.0";
        private string strRevisionMapXML = "0.0.0";

        /// <summary>
        /// Static, so all instances share it. Each constructor replaces it before the streaming
        /// pass, and ParseXMLText reads it during that pass.
        /// </summary>
        static Dictionary<string, string> constantLookup = new Dictionary<string, string>();  

        /// <summary>
        /// Shared definitions keyed by id. ParseXMLMapField and ParseXMLMapParam look an id up here
        /// first and parse the element's inline body only when the id is absent. Only
        /// ParseXMLMapCommonData adds entries, and Add throws on a repeated id.
        /// </summary>
        private Dictionary<string, NewNVSFormat_t> formatIdToNVSFormatDict = new Dictionary<string, NewNVSFormat_t>();
        private Dictionary<string, List<NewNVSEnumItem_t>> enumIdToNVSEnumListDict = new Dictionary<string, List<NewNVSEnumItem_t>>();
        private Dictionary<string, NewNVSRecord_t> recordIdToNVSRecordDict = new Dictionary<string, NewNVSRecord_t>();

        /// <summary>
        /// Results, with one entry per parameter id and one per numeric Id. A later Param
        /// overwrites an earlier one with the same key, and every Param without an Id child lands
        /// under -1.
        /// </summary>
        public Dictionary<string, NewNVSParam_t> paramIdToNVSParamDict = new Dictionary<string, NewNVSParam_t>();
        public Dictionary<int, NewNVSParam_t> paramNumToNVSParamDict = new Dictionary<int, NewNVSParam_t>();

        public struct EnumerationDef_t
        {
            public int nID;
            public string strName;
            public int nValue;
        }

        /// <summary>
        /// Data type description. When record sizes are computed, size is counted in bytes, and a
        /// size of 0 marks a field whose layout comes from its nested record instead.
        /// </summary>
        public struct NewNVSFormat_t
        {
            public string id;
            public string cType; // <Ctype> in XML
            public int size; // <Size> in XML
            public string type; // <Type> in XML
            public bool signed; // <Signed> in XML
            public int precision; // <Precision> in XML
        }
        public struct NewNVSEnumItem_t
        {
            public string name;
            public string value;
            public string stringRep; // This should be a friendly name such as might be displayed in the UI
        }
        /// <summary>
        /// One member of a record. The offset read from &lt;Offset&gt; is kept only when the
        /// enclosing record states a nonzero Size; otherwise ParseXMLMapRecord recomputes it.
        /// </summary>
        public struct NewNVSField_t
        {
            public string name;
            public int offset; // <Offset> in XML
            public int arraySize; // <Array> in XML
            public NewNVSFormat_t format; // FieldFormat in XML
            public NewNVSRecord_t record;
        }
        /// <summary>
        /// fieldList stays null when the Record element has no Values child.
        /// </summary>
        public struct NewNVSRecord_t
        {
            public string id;
            public List<NewNVSField_t> fieldList;
            public int size;
        }
        /// <summary>
        /// num and address are -1, and numOfElements is 1, when the Param lacks an Id, Address or
        /// Array child.
        /// </summary>
        public struct NewNVSParam_t
        {
            public int num; // <Id> in XML
            public string id; // 'id' attribute in XML
            public int numOfElements; // 'Array' in XML
            public NewNVSFormat_t format; // 'Format' in XML
            public NewNVSRecord_t record; // 'Record' in XML
            public List<NewNVSEnumItem_t> enumList; // 'Enum' in XML
            public int address; // 'Address' in XML
        }
        /// <summary>
        /// Reads the file twice: once as an XDocument for constants and the Common section, then
        /// once with a streaming reader for the parameters. The constants must be collected first,
        /// because ParseXMLText substitutes them during the second pass.
        /// </summary>
        public CIDManageNVS(string nvsXMLPath, string supportFolderPath)
        {
            XDocument doc = XDocument.Load(nvsXMLPath);

            // Constants are gathered from Data/Common/Constant elements anywhere in the document.
            // Each one needs Name and Value children, or First throws.
            var constantList = from thisConstant in doc.Descendants("Data").Descendants("Common").Descendants("Constant")
                               select thisConstant;

            // Replaced rather than kept, so the static table holds only this file's constants. A
            // repeated Name makes Add throw.
            constantLookup = new Dictionary<string, string>();
            foreach (XElement constant in constantList)
            {
                constantLookup.Add(constant.Descendants("Name").First().Value, constant.Descendants("Value").First().Value);
            }
            
            // First, parse the Map first
            XmlTextReader xmlReader = new XmlTextReader(nvsXMLPath);
            // Read returns false at the end of the file. The node checks below still run once on
            // that final call but match nothing, and then the loop stops.
            bool quitParsing = false;
            while (quitParsing == false)
            {
                quitParsing = !(xmlReader.Read());
                // A Model element hands the reader to ParseXMLMapModel, which consumes it through
                // the matching end tag. Because of this, Data elements inside a Model never reach
                // the DSCFG branch below.
                if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "Model")
                {
                    ParseXMLMapModel(ref xmlReader);
                }
                // If DSCFG, convert it and insert into Map
                else if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "Data" && xmlReader.GetAttribute("id") == "DSCFG")
                {
                    // common must be set before ConvertDSCFG, because ParseCommon resolves
                    // references against it. Only the first Data/Common element in the document is
                    // used.
                    common = doc.Descendants("Data").Descendants("Common").First();
                    // The converted DSCFG block is serialized and re-read so the same reader-based
                    // ParseXMLMapModel path can handle it. ConvertDSCFG leaves the original reader
                    // on the DSCFG end tag, so the outer loop resumes after it.
                    XmlTextReader newReader = new XmlTextReader(new StringReader(ConvertDSCFG(ref xmlReader).ToString()));
                        ParseXMLMapModel(ref newReader);
                }
            }
            xmlReader.Close();
        }
        /// <summary>
        /// Copies the four version strings into the caller's variables. The parameters shadow the
        /// fields, which is why the reads are this-qualified.
        /// </summary>
        public void GetXMLInfo(ref string strVerSchemaPresXML, ref string strRevisionPresXML,
                            ref string strVerSchemaMapXML, ref string strRevisionMapXML)
        {
            strVerSchemaPresXML = this.strVerSchemaPresXML;
            strRevisionPresXML = this.strRevisionPresXML;
            strVerSchemaMapXML = this.strVerSchemaMapXML;
            strRevisionMapXML = this.strRevisionMapXML;
        }
        /// <summary>
        /// Expects the reader on a DSCFG Data start tag and consumes through its end tag, wrapping
        /// each Param in a Model/Data tree that ParseXMLMapModel accepts. Each Param's id attribute
        /// moves into an Id child, and its extName becomes the new id attribute. After parsing, the
        /// param is therefore keyed by extName in paramIdToNVSParamDict and by the former id in
        /// paramNumToNVSParamDict, and that former id must parse as a decimal integer.
        /// </summary>
        private XDocument ConvertDSCFG(ref XmlTextReader xmlReader)
        {
            XDocument doc = new XDocument();
            XElement xModel = new XElement("Model");
            XElement xData = new XElement("Data", new XAttribute("id", "DSCFG"));
            
            bool quitParsing = false;
            while (quitParsing == false)
            {
                quitParsing = !(xmlReader.Read());
                if (xmlReader.NodeType == XmlNodeType.EndElement && xmlReader.Name == "Data")
                {
                    quitParsing = true;
                }
                else if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "Param")
                {
                    // Both attribute values must be read here, before ParseParamDSCFG moves the
                    // reader off the Param start tag.
                    xmlReader.MoveToAttribute("id");
                    string strId = xmlReader.Value;

                    xmlReader.MoveToAttribute("extName");
                    string strExtName = xmlReader.Value;

                    XElement xParam = ParseParamDSCFG(ref xmlReader);
                    xParam.Add(new XElement("Id", strId));
                    xParam.Add(new XAttribute("id", strExtName));
                    xData.Add(xParam);
                }
            }
            xModel.Add(xData);
            doc.Add(xModel);
            return doc;
        }
        /// <summary>
        /// Builds a Param element from a DSCFG Param's children, consuming through its end tag.
        /// Only Format, Enum, Record, Array and matching imp children are carried over; all other
        /// nodes are read past.
        /// </summary>
        private XElement ParseParamDSCFG(ref XmlTextReader xmlReader)
        {
            bool quitParsing = false;
            XElement xParam = new XElement("Param");

            while (quitParsing == false)
            {
                quitParsing = !(xmlReader.Read());
                if (xmlReader.NodeType == XmlNodeType.EndElement && xmlReader.Name == "Param")
                {
                    quitParsing = true;
                }
                else if (xmlReader.NodeType == XmlNodeType.Element && 
                            (xmlReader.Name == "Format" || xmlReader.Name == STR_PRESXML_ENUMELEMENT || xmlReader.Name == "Record"))
                {
                    string type = xmlReader.Name;
                    // A definition that cannot be found comes back as null. Adding null to xParam
                    // adds nothing, so that reference is dropped.
                    string refId = xmlReader.GetAttribute("refID");

                    // The resolved element still belongs to the common tree, so adding it places a
                    // copy in xParam.
                    xParam.Add(ParseCommon(type, refId));
                }
                // Need to convert Array for DSCFG (specifically Availability
                else if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "Array")
                {
                    string strArray = ParseXMLText(ref xmlReader);
                    // Hex is converted here because ParseXMLMapParam reads Array with a decimal
                    // Convert.ToInt32. For example, text or a constant resolving to "0x10" is
                    // written as 16. Convert.ToInt32 with base 16 accepts the 0x prefix.
                    int nArray = (strArray.Contains("0x")) ? Convert.ToInt32(strArray, 16) : Convert.ToInt32(strArray);
                    xParam.Add(new XElement("Array", nArray));
                }
                else if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "imp" && xmlReader.GetAttribute("hwvar") == "0650")
                {
                    // Only imp entries with the hwvar value shown supply an address, and a missing
                    // addrOffset counts as 0. If several match, each adds an Address element and
                    // ParseXMLMapParam keeps the last one.
                    int addrOffset = (xmlReader.GetAttribute("addrOffset") == null) ? 0 : Convert.ToInt32(xmlReader.GetAttribute("addrOffset"));
                    xParam.Add(new XElement("Address", addrOffset));
                }           
            }
            return xParam;
        }
        /// <summary>
        /// Finds the first element named type under common whose id attribute equals refId, then
        /// inlines any references nested inside it.
        /// </summary>
        private XElement ParseCommon(string type, string refId)
        {
            XElement xDefinition = common.Descendants(type).FirstOrDefault(element => element.Attribute("id") != null && element.Attribute("id").Value == refId);

            // Repeats until no element below the resolved one carries a refID, so nested
            // references several levels deep are inlined. A refID whose target is missing resolves
            // to null, and ReplaceWith(null) removes the element.
            while(xDefinition != null && xDefinition.Descendants().Any(el => el.Attribute("refID") != null))
            {
                // ToList takes a snapshot because ReplaceWith changes the tree being walked. The
                // replacements are made inside common itself, so a later lookup of the same
                // definition finds it already resolved.
                foreach (XElement el in xDefinition.Descendants().ToList())
                {
                    if (el.Attribute("refID") != null)
                    {
                        el.ReplaceWith(ParseCommon(el.Name.ToString(), el.Attribute("refID").Value));
                    }                    
                }
            }
            return xDefinition;
        }

        /// <summary>
        /// Consumes the reader through the Model end tag. Data elements with id NVSCFG or DSCFG are
        /// parsed for parameters; the nodes of any other Data are read past without being stored.
        /// </summary>
        private void ParseXMLMapModel(ref XmlTextReader xmlReader)
        {
            bool quitParsing = false;
            while (quitParsing == false)
            {
                quitParsing = !(xmlReader.Read());
                if (xmlReader.NodeType == XmlNodeType.EndElement && xmlReader.Name == "Model")
                {
                    quitParsing = true;
                }
                else if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "Data")
                {
                    xmlReader.MoveToAttribute("id");
                    string dataId = xmlReader.Value;
                    if (dataId == "NVSCFG" || dataId == "DSCFG")
                    {
                        ParseXMLMapNVSCFGData(ref xmlReader);
                    }
                }
            }
        }
        /// <summary>
        /// Reads a Data block up to its end tag and registers each Format, Enum and Record under
        /// its id attribute, so later references to that id reuse the definition. A repeated id
        /// makes Add throw. Field elements, including anything nested in them, are consumed up to
        /// the Field end tag and dropped.
        /// </summary>
        private void ParseXMLMapCommonData(ref XmlTextReader xmlReader)
        {
            bool quitParsing = false;
            while (quitParsing == false)
            {
                quitParsing = !(xmlReader.Read());
                if (xmlReader.NodeType == XmlNodeType.EndElement && xmlReader.Name == "Data")
                {
                    quitParsing = true;
                }
                else if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "Format")
                {
                    xmlReader.MoveToAttribute("id");
                    string formatId = xmlReader.Value;
                    NewNVSFormat_t format = ParseXMLMapFormat(ref xmlReader);
                    format.id = formatId;
                    formatIdToNVSFormatDict.Add(format.id, format);
                }
                else if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == STR_PRESXML_ENUMELEMENT)
                {
                    xmlReader.MoveToAttribute("id");
                    string enumId = xmlReader.Value;
                    List<NewNVSEnumItem_t> enumItemList = ParseXMLMapEnum(ref xmlReader);

                    enumIdToNVSEnumListDict.Add(enumId, enumItemList);
                }
                // Ignore Field info for now, probably not necessary
                else if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "Field")
                {
                    bool quitFieldParsing = false;
                    while (quitFieldParsing == false)
                    {
                        // Relies on the Field end tag being present; everything nested inside the
                        // Field is skipped along the way.
                        xmlReader.Read(); // Just read and ignore until we are at the end
                        if (xmlReader.NodeType == XmlNodeType.EndElement && xmlReader.Name == "Field")
                        {
                            quitFieldParsing = true;
                        }
                    }
                }
                else if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "Record")
                {
                    xmlReader.MoveToAttribute("id");
                    string recordId = xmlReader.Value;
                    NewNVSRecord_t record = ParseXMLMapRecord(ref xmlReader);
                    record.id = recordId;
                    recordIdToNVSRecordDict.Add(record.id, record);
                }
            }
        }
        /// <summary>
        /// Advances to the next text node and returns its trimmed value, or the value of the
        /// constant whose name equals that text. For example, with a constant named BUF_LEN whose
        /// Value is 64, the text "BUF_LEN" yields "64". Substitution goes only one level deep.
        /// Whitespace-only nodes are not Text nodes and are passed over. The search is not bounded
        /// by the current element, so the caller's element must hold text. At the end of input it
        /// returns an empty string.
        /// </summary>
        private string ParseXMLText(ref XmlTextReader xmlReader)
        {
            while (xmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Text)
                {
                    string s_text = xmlReader.Value.Trim();
                    if (constantLookup.ContainsKey(s_text))
                    {
                        return constantLookup[s_text];
                    }
                    else
                    {
                        return s_text;
                    }
                }
            }
            return "";
        }
        /// <summary>
        /// Fills a format from the children of a Format element, up to its end tag. Children
        /// missing from the XML keep their defaults (null, 0, false), and id is left for the caller
        /// to set. After constant substitution, Size and Precision must be decimal and Signed must
        /// be true or false in any letter case, or Convert throws.
        /// </summary>
        private NewNVSFormat_t ParseXMLMapFormat(ref XmlTextReader xmlReader)
        {
            NewNVSFormat_t format = new NewNVSFormat_t();

            bool quitParsing = false;
            while (quitParsing == false)
            {
                quitParsing = !(xmlReader.Read());
                if (xmlReader.NodeType == XmlNodeType.EndElement && xmlReader.Name == "Format")
                {
                    quitParsing = true;
                }
                else if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "Ctype")
                {
                    format.cType = ParseXMLText(ref xmlReader);
                }
                else if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "Size")
                {
                    format.size = Convert.ToInt32(ParseXMLText(ref xmlReader));
                }
                else if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "Type")
                {
                    format.type = ParseXMLText(ref xmlReader);
                }
                else if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "Precision")
                {
                    format.precision = Convert.ToInt32(ParseXMLText(ref xmlReader));
                }
                else if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "Signed")
                {
                    format.signed = Convert.ToBoolean(ParseXMLText(ref xmlReader));
                }
            }
            return format;
        }
        /// <summary>
        /// Collects Item children in document order until the Enum end tag. An Enum with no Items
        /// gives an empty list.
        /// </summary>
        private List<NewNVSEnumItem_t> ParseXMLMapEnum(ref XmlTextReader xmlReader)
        {
            List<NewNVSEnumItem_t> enumItemList = new List<NewNVSEnumItem_t>();
            bool quitParsing = false;
            while (quitParsing == false)
            {
                quitParsing = !(xmlReader.Read());
                if (xmlReader.NodeType == XmlNodeType.EndElement && xmlReader.Name == STR_PRESXML_ENUMELEMENT)
                {
                    quitParsing = true;
                }
                else if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "Item")
                {
                    NewNVSEnumItem_t item = ParseXMLMapEnumItem(ref xmlReader);
                    enumItemList.Add(item);
                }
            }
            return enumItemList;
        }
        /// <summary>
        /// Name, Value and StringRep stay null when missing. Value is kept as text and is not
        /// converted to a number.
        /// </summary>
        private NewNVSEnumItem_t ParseXMLMapEnumItem(ref XmlTextReader xmlReader)
        {
            NewNVSEnumItem_t enumItem = new NewNVSEnumItem_t();
            bool quitParsing = false;
            while (quitParsing == false)
            {
                quitParsing = !(xmlReader.Read());
                if (xmlReader.NodeType == XmlNodeType.EndElement && xmlReader.Name == "Item")
                {
                    quitParsing = true;
                }
                else if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "Name")
                {
                    enumItem.name = ParseXMLText(ref xmlReader);
                }
                else if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "Value")
                {
                    enumItem.value = ParseXMLText(ref xmlReader);
                }
                else if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "StringRep")
                {
                    enumItem.stringRep = ParseXMLText(ref xmlReader);
                }
            }
            return enumItem;
        }
        /// <summary>
        /// Reads one Field up to its end tag. A nested Record is always parsed inline rather than
        /// looked up, so field.record.id stays null. A Format whose id is already registered reuses
        /// that definition; otherwise it is parsed from its body.
        /// </summary>
        private NewNVSField_t ParseXMLMapField(ref XmlTextReader xmlReader)
        {
            NewNVSField_t field = new NewNVSField_t();

            bool quitParsing = false;
            while (quitParsing == false)
            {
                quitParsing = !(xmlReader.Read());
                if (xmlReader.NodeType == XmlNodeType.EndElement && xmlReader.Name == "Field")
                {
                    quitParsing = true;
                }
                else if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "Record")
                {
                    field.record = ParseXMLMapRecord(ref xmlReader);
                }
                else if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "Offset")
                {
                    field.offset = Convert.ToInt32(ParseXMLText(ref xmlReader));
                }
                else if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "Name")
                {
                    field.name = ParseXMLText(ref xmlReader);
                }
                else if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "Array")
                {
                    field.arraySize = Convert.ToInt32(ParseXMLText(ref xmlReader));
                }
                else if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "Format")
                {
                    xmlReader.MoveToAttribute("id");
                    string formatId = xmlReader.Value;
                    if (formatIdToNVSFormatDict.ContainsKey(formatId))
                    {
                        field.format = formatIdToNVSFormatDict[formatId];
                    }
                    else
                    {
                        NewNVSFormat_t format = ParseXMLMapFormat(ref xmlReader);
                        format.id = formatId;
                        field.format = format;
                    }
                }
            }
            return field;
        }
        /// <summary>
        /// Reads Values and Size up to the Record end tag. With a nonzero Size, the field offsets
        /// are kept as read. With no Size, or a Size of 0, the record is laid out below by packing
        /// fields back to back with no padding.
        /// </summary>
        private NewNVSRecord_t ParseXMLMapRecord(ref XmlTextReader xmlReader)
        {
            NewNVSRecord_t record = new NewNVSRecord_t();

            bool quitParsing = false;
            while (quitParsing == false)
            {
                quitParsing = !(xmlReader.Read());
                if (xmlReader.NodeType == XmlNodeType.EndElement && xmlReader.Name == "Record")
                {
                    quitParsing = true;
                }
                else if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "Values")
                {
                    record.fieldList = new List<NewNVSField_t>();
                    ParseXMLRecordValues(ref xmlReader, ref record.fieldList);
                }
                else if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "Size")
                {
                    record.size = Convert.ToInt32(ParseXMLText(ref xmlReader));
                }
            }
            if (record.size == 0)
            {
                // Calculate size and offsets
                // Inner loop adjusts offset relative to the previous field (or record)
                int currentRecordOffset = 0;
                // Example: a field of format size 4 with no Array, one of format size 2 with Array
                // 3, and a nested record of size 8 get offsets 0, 4 and 10, and the record size
                // becomes 4 + 6 + 8 = 18. fieldList must be non-null here, so a record without a
                // Size needs a Values child.
                for(int i=0;i< record.fieldList.Count; i++)
                {
                    NewNVSField_t adjustedField = record.fieldList[i];
                    adjustedField.offset = currentRecordOffset;
                    // A format size of 0 means the field is a nested record, whose size was
                    // already computed when that record was parsed. An Array of 0 or less counts
                    // as a single element.
                    int currentFieldSizeInBytes = (adjustedField.format.size==0) ? adjustedField.record.size : adjustedField.format.size;
                    if (adjustedField.arraySize > 0)
                    {
                        currentFieldSizeInBytes *= adjustedField.arraySize;
                    }
                    record.size += currentFieldSizeInBytes;
                    currentRecordOffset += currentFieldSizeInBytes;
                    // List indexing returns a copy of the struct, so the adjusted field must be
                    // written back or the new offset is lost.
                    record.fieldList[i] = adjustedField;
                }
            }
            return record;
        }
        /// <summary>
        /// Appends one parsed field per Field child, in document order, until the Values end tag.
        /// </summary>
        private void ParseXMLRecordValues(ref XmlTextReader xmlReader, ref List<NewNVSField_t> valueFieldList)
        {
            bool quitParsing = false;
            while (quitParsing == false)
            {
                quitParsing = !(xmlReader.Read());
                if (xmlReader.NodeType == XmlNodeType.EndElement && xmlReader.Name == "Values")
                {
                    quitParsing = true;
                }
                else if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "Field")
                {
                    valueFieldList.Add(ParseXMLMapField(ref xmlReader));
                }
            }
        }
        /// <summary>
        /// Parses each Param of a Data block until the Data end tag. Each call stores its own
        /// result in the public dictionaries.
        /// </summary>
        private void ParseXMLMapNVSCFGData(ref XmlTextReader xmlReader)
        {
            bool quitParsing = false;
            while (quitParsing == false)
            {
                quitParsing = !(xmlReader.Read());
                if (xmlReader.NodeType == XmlNodeType.EndElement && xmlReader.Name == "Data")
                {
                    quitParsing = true;
                }
                else if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "Param")
                {
                    ParseXMLMapParam(ref xmlReader);
                }
            }
        }
        /// <summary>
        /// Builds one parameter from a Param element and its children, up to the Param end tag.
        /// Format, Record and Enum reuse a registered definition with the same id when one exists;
        /// otherwise the body is parsed inline and is not registered.
        /// </summary>
        private void ParseXMLMapParam(ref XmlTextReader xmlReader)
        {
            NewNVSParam_t param = new NewNVSParam_t();
            // The id attribute must be read here, before the loop moves the reader on to child
            // nodes.
            xmlReader.MoveToAttribute("id");
            param.num = -1; // -1 is an unused number in the parameter list
            param.id = xmlReader.Value;
            // These defaults survive when the Param has no Array or Address child.
            param.numOfElements = 1;
            param.address = -1;
            bool quitParsing = false;
            while (quitParsing == false)
            {
                quitParsing = !(xmlReader.Read());
                if (xmlReader.NodeType == XmlNodeType.EndElement && xmlReader.Name == "Param")
                {
                    quitParsing = true;
                }
                else if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "Format")
                {
                    xmlReader.MoveToAttribute("id");
                    string formatId = xmlReader.Value;

                    if (formatIdToNVSFormatDict.ContainsKey(formatId))
                    {
                        param.format = formatIdToNVSFormatDict[formatId];
                    }
                    else
                    {
                        param.format = ParseXMLMapFormat(ref xmlReader);
                        param.format.id = formatId;
                    }
                }
                else if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "Array")
                {
                    param.numOfElements = Convert.ToInt32(ParseXMLText(ref xmlReader));
                }
                else if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "Id")
                {
                    // After constant substitution, Id must be a decimal integer.
                    param.num = Convert.ToInt32(ParseXMLText(ref xmlReader));
                }
                else if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "Record")
                {
                    xmlReader.MoveToAttribute("id");
                    string recordId = xmlReader.Value;
                    if (recordIdToNVSRecordDict.ContainsKey(recordId))
                    {
                        param.record = recordIdToNVSRecordDict[recordId];
                    }
                    else
                    {
                        param.record = ParseXMLMapRecord(ref xmlReader);
                        param.record.id = recordId;
                    }
                }
                else if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "Address")
                {
                    param.address = Convert.ToInt32(ParseXMLText(ref xmlReader));
                }
                else if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == STR_PRESXML_ENUMELEMENT)
                {
                    xmlReader.MoveToAttribute("id");
                    string enumId = xmlReader.Value;
                    if (enumIdToNVSEnumListDict.ContainsKey(enumId))
                    {
                        param.enumList = enumIdToNVSEnumListDict[enumId];
                    }
                    else
                    {
                        // An inline enum list keeps no id of its own.
                        param.enumList = ParseXMLMapEnum(ref xmlReader);
                    }
                }
            }

            // Indexer assignment, so a later Param with the same id or num replaces the earlier
            // one instead of throwing. Each dictionary gets its own copy of the struct, while
            // reference members such as enumList and record.fieldList are shared between the two
            // entries and with the lookup tables.
            paramIdToNVSParamDict[param.id] = param;
            paramNumToNVSParamDict[param.num] = param;
        }
    }
}
