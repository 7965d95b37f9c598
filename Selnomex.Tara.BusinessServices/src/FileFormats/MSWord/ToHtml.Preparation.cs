/*
 * Converts a stored Word document into HTML for the TinyMCE editor, with an older path and a newer
 * path. In the older path, PreRenderWordDoc_Pre_4_2 transforms WordML version "1" with an XSLT and
 * stores the result as html version "1". PrepareTinyMCEFormattedHTML_Pre_4_2 then reads that html
 * line by line and writes html version "2", rewriting each marked paragraph through
 * FormatHTMLParagraphText. In the newer path, PreRenderWordDocx writes HTML to a temporary file
 * and returns its path, and PrepareTinyMCEFormattedXHTML loads such a file, reshapes it and stores
 * it as html version "2". Every stored file is keyed by document id and modification count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Xml.Linq;
using System.Xml.Schema;
using System.IO;

using Selnomex.Tara.Common;
using Selnomex.Tara.BusinessServices;
using Selnomex.Tara.BusinessServices.FileStorage;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BusinessServices.Rdb;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord
{
    public partial class ToHtml
    {
        /// <summary>
        /// The output is a copy of the input with three changes: style body lines are gathered into
        /// header, each block between a start marker and its matching end marker is replaced by
        /// formatted text, and lines consumed inside those blocks are not copied one by one.
        /// </summary>
        public void PrepareTinyMCEFormattedHTML_Pre_4_2(int documentId, int modificationCount)
        {
            // The start marker has no closing bracket because its tag carries attributes such as
            // paragraphId.
            String stag = "<tara:paraContentStart";
            String etag = "<tara:paraContentEnd />";
            String contents = "";

            String l, paragraphId;
            // Collects the style lines without newlines, from "<style>" up to but not including
            // the headerEnd marker, and is passed to every formatted paragraph.
            String header = "";
            String palignb4, palign = "";

            Stream inHTMLStream = _fileStore.GetFile(documentId, "html", "1", modificationCount);
            StreamReader inHTMLReader = null;
            StreamWriter outHTMLWriter = null;

            String tmpHTMLFile = _bsMgr.GetTempFilename("tinymceHTML", "html");
            Stream outHTMLStream = new FileStream(tmpHTMLFile, System.IO.FileMode.Create);
            // The empty temp file is stored as html version "2" before WriteFile opens that
            // version for the actual output.
            _fileStore.StoreFile(documentId, "html", "2", ".html", modificationCount, outHTMLStream);
            Stream MyHTMLStreamWriter = _fileStore.WriteFile(documentId, "html", "2", modificationCount);

            try
            {
                inHTMLReader = new StreamReader(inHTMLStream);
                outHTMLWriter = new StreamWriter(MyHTMLStreamWriter);

                //write the html open tag
                l = inHTMLReader.ReadLine();
                if (log.IsDebugEnabled) log.Debug("PrepareTinyMCEFormattedHTML_Pre_4_2 1:" + l);
                // The first line is copied unchanged, and the loop still checks it for a style or
                // start tag.
                outHTMLWriter.WriteLine(l);
                while (!inHTMLReader.EndOfStream)
                {
                    if (l.Contains("<style>"))
                    {
                        header += "<style>";

                        while (!inHTMLReader.EndOfStream)
                        {
                            l = inHTMLReader.ReadLine();
                            if (log.IsDebugEnabled) log.Debug("PrepareTinyMCEFormattedHTML_Pre_4_2 2:" + l);
                            // The headerEnd line is neither added to header nor written out.
                            if (l.Contains("<tara:headerEnd />"))
                                break;

                            header += l;
                        }
                    }

                    if (l.Contains(stag))
                    {
                        paragraphId = ExtractAttribute(l, "paragraphId");

                        String pSingleTag = "";
                        String pSingleTagNestedPara = "";

                        bool isNestedSingle = false;
                        bool isSingle = false;

                        int tagCount = 1;
                        // tagCount starts at 1 for the outer start tag, rises with each nested
                        // start and falls with each end, so the block closes only on an end line
                        // that brings it to 0.
                        while (!l.Contains(etag) || tagCount > 0)
                        {
                            palignb4 = palign;
                            l = inHTMLReader.ReadLine();
                            if (log.IsDebugEnabled) log.Debug("PrepareTinyMCEFormattedHTML_Pre_4_2 3:" + l);

                            if (l.Contains(stag))
                            {
                                tagCount++;
                                pSingleTag = l;
                                isNestedSingle = true;
                                // Blanking the nested start line keeps it out of both texts; it is
                                // written out later as pSingleTag.
                                l = "";
                            }

                            if (l.Contains(etag))
                            {
                                tagCount--;
                                if (isNestedSingle)
                                {
                                    isSingle = true;
                                }
                            }

                            // Worked case: outer start, text A, nested start (count 2), text B,
                            // end (count 1), text C, end (count 0). This writes the formatted A+C,
                            // the end marker, the nested start tag, the formatted B, and the end
                            // marker again.
                            if (l.Contains(etag) && tagCount <= 0)
                            {
                                outHTMLWriter.WriteLine(FormatHTMLParagraphText(contents, paragraphId, header, palignb4, false, ""));
                                outHTMLWriter.WriteLine(l);
                                contents = "";

                                if (isNestedSingle & isSingle)
                                {
                                    outHTMLWriter.WriteLine(pSingleTag);
                                    outHTMLWriter.WriteLine(FormatHTMLParagraphText(pSingleTagNestedPara, paragraphId, header, palignb4, false, ""));
                                    outHTMLWriter.WriteLine(l);
                                }

                            }
                            else if (isNestedSingle && !isSingle)
                            {
                                // Lines after a nested start go into the nested text until its end
                                // marker sets isSingle. After that, lines go back to the outer
                                // contents.
                                pSingleTagNestedPara += l;
                            }
                            else if (!l.Contains(etag))
                            {
                                contents += l;
                            }
                        }
                    }


                    // palign holds the line before the next one read, so palignb4 is the line just
                    // before the start tag, and it is passed as the alignment argument.
                    palign = l;
                    l = inHTMLReader.ReadLine();
                    if (log.IsDebugEnabled) log.Debug("PrepareTinyMCEFormattedHTML_Pre_4_2 4:" + l);
                    outHTMLWriter.WriteLine(l);
                }
            }
            finally
            {
                // Readers are closed before their underlying streams, and the temp file is removed
                // even if the conversion throws.
                if (inHTMLReader != null) inHTMLReader.Close();
                if (outHTMLWriter != null) outHTMLWriter.Close();

                Utils.CloseStreamSilent(inHTMLStream);
                Utils.CloseStreamSilent(MyHTMLStreamWriter);
                Utils.CloseStreamSilent(outHTMLStream);
                Utils.DeleteFileSilent(tmpHTMLFile);
            }
        }

        /// <summary>
        /// Runs the Word-to-HTML XSLT over WordML version "1" and stores the output as html version
        /// "1", then extracts images from the same parsed WordML.
        /// </summary>
        public void PreRenderWordDoc_Pre_4_2(IFileLogger flog, int documentId, int modificationCount)
        {
            Stream inWordMLStream = null;
            String outHTMLFile = null;
            Stream outHTMLStream = null;

            try
            {
                inWordMLStream = _fileStore.GetFile(documentId, "wordml", "1", modificationCount);

                XPathDocument wordMLDoc =
                    new XPathDocument(inWordMLStream);
                // XPathDocument keeps the parsed content in memory, so the input stream can be
                // closed before the transform.
                inWordMLStream.Close();
                inWordMLStream = null;

                outHTMLFile = _bsMgr.GetTempFilename("prerender", "html");
                outHTMLStream = new FileStream(outHTMLFile, System.IO.FileMode.Create);

                XslCompiledTransform xsltTransform = new XslCompiledTransform();
                xsltTransform.Load(_wordToHtmlTemplate);

                XsltArgumentList xsltArgs = new XsltArgumentList();
                // Passes documentId to the stylesheet as a parameter in the empty namespace.
                xsltArgs.AddParam("documentId", "", documentId);

                flog.Log("ToHtml-PreRenderWordDoc-Begin");
                xsltTransform.Transform(wordMLDoc, xsltArgs, outHTMLStream);
                flog.Log("ToHtml-PreRenderWordDoc-End");

                outHTMLStream.Close();
                outHTMLStream = null;

                // The output file was closed to finish writing and is reopened for reading so it
                // can be stored.
                outHTMLStream = new FileStream(outHTMLFile, System.IO.FileMode.Open);
                _fileStore.StoreFile(documentId, "html", "1", ".html", modificationCount, outHTMLStream);

                try
                {
                    // image load 
                    flog.Log("ToHtml-PreRenderWordDoc-ExtractAllImages-Begin");
                    _msWordAdapter.Images.ExtractAllImages(documentId, modificationCount, wordMLDoc);
                    flog.Log("ToHtml-PreRenderWordDoc-ExtractAllImages-End");
                }
                catch (Exception ex)
                {
                    flog.Log("ToHtml-PreRenderWordDoc-ExtractAllImages-Fail");
                    flog.Log("Exception :" + ex);
                    log.Error("image extraction failed for document " + documentId, ex);
                }

                outHTMLStream.Close();
                outHTMLStream = null;
            }
            finally
            {
                Utils.CloseStreamSilent(inWordMLStream);
                Utils.CloseStreamSilent(outHTMLStream);

                // The temp HTML file is deleted once it is stored or when a failure occurs.
                Utils.DeleteFileSilent(outHTMLFile);
            }
        }

        /// <summary>
        /// The returned temp file is not deleted here; the caller owns it.
        /// PrepareTinyMCEFormattedXHTML can take it as input.
        /// </summary>
        public String PreRenderWordDocx(IFileLogger flog, String wordMLFilePath, int documentId, int modificationCount)
        {
            String htmlFilePath = _bsMgr.GetTempFilename("prerender", "html");
            var doc = _bsMgr.ReviewManager.GetDocument((RdbTransaction)null, documentId);
            XPathDocument wordMLDoc = new XPathDocument(wordMLFilePath);
            String xsltTemplate = _docxToHtmlTemplate;

            using (FileStream outHTMLStream = new FileStream(htmlFilePath, FileMode.OpenOrCreate))
            {

                var docxt = new BusinessServices.FileFormats.MSWord.Preparation.Transformation.Docx2Html(xsltTemplate, 																										  wordMLDoc, 
                    																										  flog, 																										  new Preparation.Transformation.Docx2HtmlSettings() 
                    																										  																	{ DocumentId = documentId, ModificationCount = modificationCount });
				
                // An "X" anywhere in the document's AdvancedSetting selects the plain Transform. A
                // null, blank or X-less setting uses CompiledTransform.
                if (!string.IsNullOrWhiteSpace(doc.AdvancedSetting) && doc.AdvancedSetting.Contains("X"))
                {
                    docxt.Transform(outHTMLStream);
                }
                else
                {
                    // use compiled version
                    docxt.CompiledTransform(outHTMLStream);
                }
            } // using

            return htmlFilePath;
        }

        /// <summary>
        /// Converts the temp HTML into XHTML, moves nested paragraphs out of their paragraphs,
        /// numbers the non-editable numbers, and stores the result as html version "2".
        /// </summary>
        public void PrepareTinyMCEFormattedXHTML(int documentId, int modificationCount, string tmpHtmlFilePath)
        {
            XDocument xDocument = XDocument.Load(tmpHtmlFilePath, LoadOptions.PreserveWhitespace);
            XElement rootElement = xDocument.Root;
            List<XElement> nonEditableNumberNodes = new List<XElement>();

            // stage 0: Convert HTML to XHTML2
            XElement resultXDocument = (XElement)ConvertToXHtml2(rootElement, rootElement, 
                                                                 string.Empty, string.Empty, string.Empty,
                                                                 nonEditableNumberNodes, false);

            // Each NestedPara is placed right after its enclosing p. Single throws unless there is
            // exactly one p ancestor.
            if (resultXDocument.Descendants("NestedPara").Any())
            {
                // The list is a snapshot, so the tree can be changed while the loop runs over it.
                var nodes = resultXDocument.Descendants("NestedPara").Select(nestedp => nestedp).ToList();
                foreach (var n in nodes)
                {
                    var parent = n.Ancestors("p").Single();
                    // Because n still has a parent, LINQ to XML adds a copy here.
                    parent.AddAfterSelf(n);
                }
                // Now remove the original ones after they were copied to their new place.
                nodes.Remove();
            }

            // stage 3: Fix non editable number
            int counter = 0;
            // Ids follow the order in which ConvertToXHtml2 filled the list, so three nodes get
            // nonEditNumId_0, nonEditNumId_1 and nonEditNumId_2.
            foreach (var element in nonEditableNumberNodes)
            {
                element.Add(new XAttribute("id", "nonEditNumId_" + counter));
                counter++;
            }

            // The wrapper tags are removed as text so their children stay in place. HtmlDecode
            // turns "&amp;nbsp;" into "&nbsp;", which undoes the escaping that ToString applies.
            string resultString = resultXDocument.ToString()
                .Replace("<taraTemp>", string.Empty)
                .Replace("</taraTemp>", string.Empty)
                .Replace("<NestedPara>", string.Empty)
                .Replace("</NestedPara>", string.Empty)
                .Replace("&amp;nbsp;", System.Web.HttpUtility.HtmlDecode("&amp;nbsp;"));


            // The stream is disposed after the store, whether or not the store succeeds.
            using (var stream = GenerateStreamFromString(resultString))
            {
                _fileStore.StoreFile(documentId, "html", "2", ".html", modificationCount, stream);
            }

        }
    }
}
