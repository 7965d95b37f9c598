/*
 * Reads the per-document cell map, an XML file stored as type "map", id "1", at a given
 * modification count, and answers cell questions for the Excel adapter. Cells are located by sheet
 * id, rowId and colId under /document/sheet/row/column. A cell counts as hidden if its sheet lists
 * its row or column under hidden, or if the cell carries hidden="Y". Displayed text depends on
 * whether the cell has a formula, datetime or number attribute, with HTML-decoded inner text as
 * the fallback. Callers either pass an already parsed map back in or use the batch method, which
 * parses the map once for many ids.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.FileStorage;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared.FileFormats.MSExcel;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSExcel
{
    /// <summary>
    /// Holds only the manager and its file store; each method reads the map again unless the caller
    /// supplies a parsed XmlDocument.
    /// </summary>
    public class MapGenerator
    {
        BSManager _bsMgr;
        FileStore _fileStore;

        public MapGenerator(BSManager bsMgr, string documentMapTemplate, string diffMapTemplate, string documentEditMapTemplate)
        {
            // All three template parameters are deprecated and ignored.
            _bsMgr = bsMgr;
            _fileStore = _bsMgr.FileStore;
        }


        /// <summary>
        /// Returns the xml document that facillitate easy accessing on the nodes
        /// </summary>
        /// <param name="documentId"></param>
        /// <param name="modificationCount"></param>
        /// <returns></returns>
        public XmlDocument GetXmlDocumentReady(int documentId, int modificationCount)
        {
            // The stream is closed in finally whether or not parsing fails; the returned document
            // is the caller's to keep or reuse.
            Stream mapStream = _fileStore.GetFile(documentId, "map", "1", modificationCount);
            
            try{
                XmlDocument xml = new XmlDocument();
                xml.Load(mapStream);

                return xml;
            }finally{
                Utils.CloseStreamSilent(mapStream);
            }            
        }

        /// <summary>
        /// Checks run in order: the shape of the id, sheet-level hidden rows and columns, then the
        /// cell element itself. Ids with fewer than three parts return an empty string.
        /// </summary>
        public string GetParagraphText(int documentId, int modificationCount, string paragraphId, ref XmlDocument xmlDocument)
        {
            // Loading into the ref argument lets the caller reuse the parsed map on its next call.
            if (xmlDocument == null)
            {
                xmlDocument = this.GetXmlDocumentReady(documentId, modificationCount);
            }

            try
            {
                #region Format the id to the 3 string array
                string[] idAttribute = paragraphId.Split(';');
                if (idAttribute.Length < 3)
                {
                    return "";
                }

                string sheetId = idAttribute[0];
                string rowId = idAttribute[1];
                string colId = idAttribute[2];
                #endregion

                // A listed hidden row or column wins even when the cell element has a value.
                bool itIsHidden = IsCellHidden(xmlDocument, sheetId, rowId, colId);

                if (itIsHidden)
                {
                    return "This is a hidden cell.";
                }

                // XPathLiteral quotes each id part, so a quote inside an id cannot end the literal
                // early.
                XmlNode resultNode = xmlDocument.SelectSingleNode("/document/sheet[@id=" + XPathLiteral(sheetId) + "]/row[@rowId=" + XPathLiteral(rowId) + "]/column[@colId=" + XPathLiteral(colId) + "]");
                #region Return the text value of the result node
                if (resultNode != null)
                {
                    // Having a hidden attribute skips every other branch, so a cell whose hidden
                    // value is anything but "Y" falls through to the null return.
                    if (resultNode.Attributes["hidden"] != null)
                    {
                        if (resultNode.Attributes["hidden"].Value != null)
                        {
                            if (resultNode.Attributes["hidden"].Value == "Y")
                            {
                                return "This is a hidden cell.";
                            }
                        }
                    }
                    else
                    {
                        // For a formula cell with children, the second child's text is returned
                        // when present, else the first child's; with no children the formula
                        // attribute itself is returned.
                        if (resultNode.Attributes["formula"] != null)
                        {
                            if (resultNode.Attributes["formula"].Value != null)
                            {
                                if (resultNode.Attributes["formula"].Value.Trim() != "")
                                {
                                    if (resultNode.HasChildNodes)
                                    {
                                        #region If the cell is a formula, return the formula and its result
                                        if (resultNode.FirstChild.NextSibling != null)
                                        {
                                            return (resultNode.FirstChild.NextSibling.InnerText);
                                        }
                                        else
                                        {
                                            return resultNode.FirstChild.InnerText;
                                        }
                                        #endregion
                                    }
                                    else
                                    {
                                        return resultNode.Attributes["formula"].Value;
                                    }
                                }
                                else
                                {
                                    // A blank formula attribute returns the cell's whole inner
                                    // text.
                                    return resultNode.InnerText;
                                }
                            }
                        }
                        else if (resultNode.Attributes["datetime"] != null)
                        {
                            if (resultNode.Attributes["datetime"].Value != null)
                            {
                                if (resultNode.Attributes["datetime"].Value.Trim() != "")
                                {
                                    if (resultNode.HasChildNodes)
                                    {
                                        #region If the cell is a datetime field, return the datetime refer to the actual language setup for the user
                                        // The second child's text is parsed in the culture
                                        // manager's default culture to see whether it falls before
                                        // 1900-01-01; text that does not parse makes
                                        // Convert.ToDateTime throw FormatException out of this
                                        // method.
                                        string strcultureCode = _bsMgr.CultureManager.DefaultCulture.CultureName; 
                                        CultureInfo processCulture = ExcelUtils.GetCurrentCultureSettings(strcultureCode);
                                        DateTime processDate = Convert.ToDateTime(resultNode.FirstChild.NextSibling.InnerText, processCulture);
                                        // Values before 1900 are shown as time only. With an en-US
                                        // culture, 1899-12-31 formats as "12/31/1899 12:00:00 AM",
                                        // and its first space-separated part, "12/31/1899", is
                                        // removed. "12/31/1899 10:30:00 AM" therefore becomes
                                        // "10:30:00 AM".
                                        if (processDate < new DateTime(1900, 1, 1))
                                        {
                                            DateTime dummyDt = new DateTime(1899, 12, 31);
                                            string dummyDtFormatString = dummyDt.ToString(processCulture).Split(' ')[0];
                                            string resDtStr = resultNode.FirstChild.NextSibling.InnerText;
                                            resDtStr = resDtStr.Replace(dummyDtFormatString, string.Empty);
                                            resDtStr = resDtStr.Trim();
                                            return resDtStr;
                                        }
                                        else
                                        {
                                            return resultNode.FirstChild.NextSibling.InnerText;
                                        }
                                        #endregion
                                    }
                                    else
                                    {
                                        return resultNode.Attributes["datetime"].Value;
                                    }
                                }
                            }
                        }
                        else if (resultNode.Attributes["number"] != null)
                        {
                            if (resultNode.Attributes["number"].Value != null)
                            {
                                if (resultNode.Attributes["number"].Value.Trim() != "")
                                {
                                    // Number cells with children return the second child's text;
                                    // with no children, the number attribute itself.
                                    if (resultNode.HasChildNodes)
                                    {
                                        return (resultNode.FirstChild.NextSibling.InnerText);
                                    }
                                    else
                                    {
                                        return resultNode.Attributes["number"].Value;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Cells with none of the three attributes return their text
                            // HTML-decoded, so an InnerText of "a &amp; b" becomes "a & b".
                            return System.Web.HttpUtility.HtmlDecode(resultNode.InnerText);
                        }
                    }
                }
                #endregion

                // Reached when the cell is not in the map, when its hidden attribute is not "Y",
                // or when its datetime or number attribute is blank.
                return null;
            }
            finally
            {
            }
        }

        // This method performs the same as GetParagraphText, 
        // however, return multiple paragraph contents within paragraphIds so as to avoid the reading of the same map file
        public Dictionary<string, string> GetHTMLParagraphText(int documentId, string[] paragraphIds, int modificationCount)
        {            
            // The map is parsed once for all ids, where GetParagraphText without a cached document
            // would parse it per id.
            XmlDocument xmlDocument = this.GetXmlDocumentReady(documentId, modificationCount);
            // Every distinct id starts as an empty string, so ids whose cell is missing keep ""
            // instead of being absent; a repeated id shares one key and is simply evaluated again.
            var distinctParagraphIds = new HashSet<string>(paragraphIds ?? Enumerable.Empty<string>().Distinct());
            var result = distinctParagraphIds.ToDictionary(p => p, p => string.Empty);

            foreach (var paragraphId in paragraphIds)
            {                
                #region Format the id to the 3 string array
                var addressParts = paragraphId.Split(';');
                if (addressParts.Length < 3)
                {
                    result[paragraphId] = string.Empty;
                    continue;
                }

                var sheetId = addressParts[0];
                var rowId = addressParts[1];
                var colId = addressParts[2];
                #endregion

                bool itIsHidden = IsCellHidden(xmlDocument, sheetId, rowId, colId);

                if (itIsHidden)
                {
                    result[paragraphId] = "This is a hidden cell.";
                    continue;
                }
                XmlNode resultNode = xmlDocument.SelectSingleNode("/document/sheet[@id=" + XPathLiteral(sheetId) + "]/row[@rowId=" + XPathLiteral(rowId) + "]/column[@colId=" + XPathLiteral(colId) + "]");
                #region Return the text value of the result node
                if (resultNode != null)
                {
                    // Unlike GetParagraphText, a hidden attribute other than "Y" does not stop
                    // evaluation.
                    var hiddenAttribute = resultNode.Attributes["hidden"];
                    if (hiddenAttribute != null && hiddenAttribute.Value == "Y")
                    {
                        result[paragraphId] = "This is a hidden cell.";
                        continue;
                    }

                    // Faster identification for the fileType to parse, based on the markup
                    var formulaAttribute = resultNode.Attributes["formula"];
                    // Formula handling matches GetParagraphText: second child's text, else first
                    // child's, else the formula attribute, or inner text when the attribute is
                    // blank.
                    if (formulaAttribute != null)
                    {
                        if (!string.IsNullOrWhiteSpace(formulaAttribute.Value))
                        {
                            if (resultNode.HasChildNodes)
                            {
                                // This Xml tag may not be defined if there is no result for a formula
                                if (resultNode.FirstChild.NextSibling != null)
                                {
                                    result[paragraphId] = resultNode.FirstChild.NextSibling.InnerText;
                                }
                                else
                                {
                                    result[paragraphId] = resultNode.FirstChild.InnerText;
                                }
                            }
                            else
                            {
                                result[paragraphId] = formulaAttribute.Value;
                            }
                        }
                        else
                        {
                            result[paragraphId] = resultNode.InnerText;
                        }
                    }
                    else
                    {
                        // Datetime handling matches GetParagraphText, including the pre-1900
                        // time-only trimming, except that a blank attribute yields the inner text
                        // instead of null.
                        var dateTimeAttribute = resultNode.Attributes["datetime"];
                        if (dateTimeAttribute != null && dateTimeAttribute.Value != null)
                        {
                            if (!string.IsNullOrWhiteSpace(dateTimeAttribute.Value))
                            {
                                if (resultNode.HasChildNodes)
                                {
                                    #region the cell is a datetime field, return the datetime refer to the actual language setup for the user
                                    string strcultureCode = _bsMgr.CultureManager.DefaultCulture.CultureName;
                                    CultureInfo processCulture = ExcelUtils.GetCurrentCultureSettings(strcultureCode);
                                    DateTime processDate = Convert.ToDateTime(resultNode.FirstChild.NextSibling.InnerText, processCulture);
                                    if (processDate < new DateTime(1900, 1, 1))
                                    {
                                        DateTime dummyDt = new DateTime(1899, 12, 31);
                                        string dummyDtFormatString = dummyDt.ToString(processCulture).Split(' ')[0];
                                        string resDtStr = resultNode.FirstChild.NextSibling.InnerText;
                                        resDtStr = resDtStr.Replace(dummyDtFormatString, string.Empty);
                                        resDtStr = resDtStr.Trim();
                                        result[paragraphId] = resDtStr;
                                    }
                                    else
                                    {
                                        result[paragraphId] = resultNode.FirstChild.NextSibling.InnerText;
                                    }
                                    #endregion
                                }
                                else
                                {
                                    result[paragraphId] = dateTimeAttribute.Value;
                                }
                            }
                            else
                            {
                                result[paragraphId] = resultNode.InnerText;
                            }
                        }
                        else 
                        {
                            // As with datetime, a blank number attribute yields the inner text
                            // rather than null.
                            var realNumberAttribute = resultNode.Attributes["number"];
                            if (realNumberAttribute != null && realNumberAttribute.Value != null)
                            {
                                if (!string.IsNullOrWhiteSpace(realNumberAttribute.Value))
                                {
                                    if (resultNode.HasChildNodes)
                                    {
                                        result[paragraphId] = resultNode.FirstChild.NextSibling.InnerText;
                                    }
                                    else
                                    {
                                        result[paragraphId] = realNumberAttribute.Value;
                                    }
                                }
                                else
                                {
                                    result[paragraphId] = resultNode.InnerText;
                                }
                            }
                            else
                            {
                                result[paragraphId] = System.Web.HttpUtility.HtmlDecode(resultNode.InnerText);
                            }
                        }                        
                    }
                }
                else
                {
                    // The paragraphId does not exist in the map, the paragraph may be an image, skip to the next iteration
                    continue;
                }
                #endregion                
            }

            return result;
        }

        /// <summary>
        /// Returns formula details rather than display text. The result is an empty FormulaValue
        /// for short ids or cells without a formula attribute, and IsHidden for hidden cells. The
        /// map is read and parsed on every call.
        /// </summary>
        public CellDTO GetExcelResultText(int documentId, int modificationCount, string paragraphId)
        {
            CellDTO cell = new CellDTO();
            Stream mapStream = _fileStore.GetFile(documentId, "map", "1", modificationCount);
            try{
                #region Format the id to the 3 string array
                // The id is checked before the map is parsed, so a malformed id skips the XML
                // load.
                string[] idAttribute = paragraphId.Split(';');
                if (idAttribute.Length < 3)
                {
                    cell.FormulaValue = string.Empty;
                    return cell;
                }

                string sheetId = idAttribute[0];
                string rowId = idAttribute[1];
                string colId = idAttribute[2];
                #endregion

                XmlDocument xml = new XmlDocument();
                xml.Load(mapStream);

                bool itIsHidden = IsCellHidden(xml, sheetId, rowId, colId);

                if (itIsHidden)
                {
                    // Cells hidden at sheet level also get an empty CellValue; a cell-level
                    // hidden="Y" only sets IsHidden.
                    cell.CellValue = "";
                    cell.IsHidden = true;
                    return cell;
                }

                XmlNode resultNode = xml.SelectSingleNode("/document/sheet[@id=" + XPathLiteral(sheetId) + "]/row[@rowId=" + XPathLiteral(rowId) + "]/column[@colId=" + XPathLiteral(colId) + "]");
                #region Return the text value of the result node
                if (resultNode != null)
                {
                    if (resultNode.Attributes["hidden"] != null)
                    {
                        if (resultNode.Attributes["hidden"].Value != null)
                        {
                            if (resultNode.Attributes["hidden"].Value == "Y")
                            {
                                cell.IsHidden = true;
                                return cell;
                            }
                        }
                    }
                    else
                    {
                        if (resultNode.Attributes["formula"] != null)
                        {
                            #region If the cell is a formula, return the formula and its result

                            if (resultNode.HasChildNodes)
                            {
                                // The formula type defaults to NONE (a plain value) when the formulas child has
                                // no type attribute.
                                string formulaTypeString = FormulaType.NONE.ToString();
                                if(resultNode.SelectSingleNode("formulas").Attributes["type"] != null)
                                    formulaTypeString = resultNode.SelectSingleNode("formulas").Attributes["type"].Value;

                                // The type string must match a FormulaType member name exactly for
                                // IsDefined to pass; otherwise cell.FormulaType keeps its default.
                                if (Enum.IsDefined(typeof(FormulaType), formulaTypeString))
                                    cell.FormulaType = (FormulaType)Enum.Parse(typeof(FormulaType), formulaTypeString, true);
                                
                                // When a second child exists, FormulaValue takes the first child's
                                // text, whereas GetParagraphText shows the second; with only one
                                // child the value is "(No Value)".
                                if (resultNode.FirstChild.NextSibling != null)
                                {
                                    cell.FormulaValue = resultNode.FirstChild.InnerText;
                                }
                                else
                                {
                                    cell.FormulaValue = "(No Value)";
                                }

                                return cell;
                            }
                            else
                            {
                                // A formula attribute with no child nodes reports the cell text
                                // prefixed with "Formula Result : ".
                                cell.FormulaValue = "Formula Result : " + resultNode.InnerText;
                                return cell;
                            }
                            #endregion
                        }
                        else
                        {
                            cell.FormulaValue = string.Empty;
                            return cell;
                        }
                    }
                }
                #endregion

                // Reached when the cell is missing or has a hidden attribute not equal to "Y", so
                // callers get null here rather than an empty CellDTO.
                return null;
            }finally{
                Utils.CloseStreamSilent(mapStream);
            }
        }

        /// <summary>
        /// Converts the id parts to numeric indexes through ExcelUtils, then searches the sheet's
        /// hidden section for a columns element with a matching column child or a rows element with
        /// a matching row child. Either match marks the cell hidden.
        /// </summary>
        public bool IsCellHidden(XmlDocument xml, string SheetId, string rowId, string cowId)
        {
            int hiddenCol = ExcelUtils.GetColumnIndexViaParagraphId(cowId);
            int hiddenRow = Convert.ToInt32(ExcelUtils.GetRowIndex(rowId));

            // The indexes are written between single quotes, so XPath compares them as strings
            // with the child text: column index 3 matches <column>3</column> but not
            // <column>03</column>.
            XmlNode isHiddenColumn = xml.SelectSingleNode("/document/sheet[@id=" + XPathLiteral(SheetId) + "]/hidden/columns[column='" + hiddenCol + "']");
            XmlNode isHiddenRow = xml.SelectSingleNode("/document/sheet[@id=" + XPathLiteral(SheetId) + "]/hidden/rows[row='" + hiddenRow + "']");
            if (isHiddenColumn != null || isHiddenRow != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Builds an XPath 1.0 string literal, which has no escape syntax. It uses single quotes
        /// when the value has none, double quotes when it has no double quote, and otherwise a
        /// concat() of pieces. For a'b"c it returns concat('a',"'",'b"c'), and null becomes ''.
        /// </summary>
        private static string XPathLiteral(string value)
        {
            value = value ?? string.Empty;
            if (value.IndexOf('\'') < 0)
                return "'" + value + "'";
            if (value.IndexOf('"') < 0)
                return "\"" + value + "\"";
            return "concat('" + value.Replace("'", "',\"'\",'") + "')";
        }

        /// <summary>
        /// Parses the map with LINQ to XML and returns the id and name of each sheet element under
        /// document, keyed by id. A sheet without an id or name attribute throws
        /// NullReferenceException, and two sheets with the same id make ToDictionary throw
        /// ArgumentException.
        /// </summary>
        public Dictionary<string, Map1Worksheet> GetAllMap1Worksheets(int documentId, int modificationCount)
        {
            var worksheetIds = new List<Map1Worksheet>();

            using (var mapStream = _fileStore.GetFile(documentId, "map", "1", modificationCount))
            {
                using (var textReader = new XmlTextReader(mapStream))
                {
                    //QC9.5: Use linq to process faster
                    var xdoc = XDocument.Load(textReader);
                    var xDocument = xdoc.Element("document");
                    var xSheets = xDocument.Elements("sheet");
                    foreach (var xSheet in xSheets)
                    {
                        var idAttr = xSheet.Attribute("id");
                        var nameAttr = xSheet.Attribute("name");

                        //only full two character worksheetid is safe for use as a hastable key. 1 digit id has conflicts.
                        var item = new Map1Worksheet();
                        item.WorksheetID = idAttr.Value;
                        item.WorksheetName = nameAttr.Value;
                        worksheetIds.Add(item);
                    }
                    Utils.CloseStreamSilent(mapStream);
                }
            }

            return worksheetIds.ToDictionary(ws=>ws.WorksheetID);
        }

        /// <summary>
        /// Pairs a sheet's id attribute from the map with its display name;
        /// FormatParagraphIdForDisplay reads the name through this type.
        /// </summary>
        public class Map1Worksheet
        {
            public string WorksheetID { get; set; }
            public string WorksheetName { get; set; }
        }
    }
}
