/*
 * Converts one paragraph's HTML fragment into simplified HTML by wrapping it in a root element
 * with namespace declarations, parsing it as XML and walking the nodes with a single XmlReader.
 * Styles on span and font elements are turned into nested font, strong, em, u, strike, sup and sub
 * tags, and the spans themselves are dropped. Field codes, bullets, anchors, line breaks and
 * images become placeholder images or rebuilt tags. Nested content goes back through the same
 * method with recursiveCall set to true. Only the outermost call adds a paragraph-alignment div,
 * and an XML parse failure returns the input text rather than an exception.
 */
using System;
using System.Data; 
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Globalization; 
 
using System.Linq;

 
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml;
using W = DocumentFormat.OpenXml.Wordprocessing;

using Selnomex.Tara.BusinessServices;
using Selnomex.Tara.Shared;
 

namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord
{
public partial class ToHtml
{

 
 
 /// <summary>
 /// Returns the converted HTML for passInString. previousStyle is tag text: the style and class of
 /// its "&lt;p" tag and the class of its "&lt;span" tag are read from it and resolved against the
 /// styleSheet text. parentStyle, when it is not blank, is used as the inline style for text that
 /// is not inside a span, which lets recursive calls inherit the style of the enclosing span. For a
 /// top-level call previousStyle must not be null, because the alignment step calls Contains on it.
 /// </summary>
 private string FormatHTMLParagraphText(string passInString, string paragraphId, string styleSheet, string previousStyle, 
    Boolean recursiveCall,string parentStyle )
	{
    // hyperlink holds the opening tag being built for whatever is emitted next, not only links;
    // concat1 and concat2 hold the matching closing tag or the trailing content.
    string previousstylenamehtml, paragraphstylenamehtml, currentstylenamehtml, hyperlink = "", concat1, concat2;
    string formattedhtmlparagraph = ""; 
    string span1stylevalue = "";
    string span2stylevalue = "";  
    string classstylevalue = "";
    // Collects the output of every node in document order; it is the return value once whitespace
    // has been processed.
    string targetElement = ""; 
    // The inline style of the current span. It carries into recursive calls as parentStyle and is
    // cleared after each span is emitted.
    string paraStyle = ""; 
    string fieldcodesigntagdata, wordextractedtext, value;
    string hyperlinkstylevalue;
    string temp;  
    Boolean spanelement = false;
    // Is not reset at the top of each loop pass. It is set only when a span is read: true when the
    // span's content was captured as markup and must be emitted without HTML encoding, false when
    // the content was plain text and must be encoded.
    Boolean spanendelement = false; 
    Boolean paragraphlevelp;

    // True when the input has no text once markup is removed. In that case empty spans still emit
    // a non-breaking space, so the paragraph does not collapse, and table-of-contents images get
    // an empty caption.
    Boolean placeholderfield = false;
	// The untouched input. It is returned when the conversion yields nothing or when reading a
	// smart tag fails, before any encoding or wrapping has been applied.
	string passInStringClone = string.Copy(passInString);

    // Declared outside the try block so that the finally block can close it on every exit path.
    System.Xml.XmlReader  reader = null;
	try
	{
		if (log.IsDebugEnabled) log.Debug("FormatHTMLParagraphText paragraphid=" + paragraphId + " input=" + passInString);  
		
		// Decided from the raw input before any rewriting, so markup-only fragments such as an
		// empty span count as placeholders.
		if (HtmlUtils.RemoveHtmlFormating(passInString).Trim() == "")
        {
			placeholderfield = true;
		}

    // Each psvfc attribute value may hold characters that are illegal in XML. Every occurrence of
    // the raw value is HTML-encoded in passInString. The value is then removed from the scan copy,
    // and the emptied attribute with it, so that the next RetrieveValue call reaches the following
    // psvfc occurrence. For example, a value a<b becomes a&lt;b.
    int psvfccount  = SharedUtils.CountOccurenceInString(passInString, "psvfc");

    String strtocheck = passInString;
    for (int i = 1; i <= psvfccount; i++)
    {
        string rawvalue = SharedUtils.RetrieveValue(strtocheck, "psvfc");
        if (rawvalue != null && rawvalue.Trim() != "")
        {
            passInString = passInString.Replace(rawvalue, HttpUtility.HtmlEncode(rawvalue));
            strtocheck = strtocheck.Replace(rawvalue,"");
            strtocheck = strtocheck.Replace("psvfc=\"\"","");

        }
    }

		// Image tags that end with border="0"> are rewritten to self-close, because an unclosed
		// img would make the XML reader throw.
		if (passInString.Contains("<img"))
		{
			passInString = passInString.Replace(" border=\"0\">", " border=\"0\" />");

		}		
		//To make it as valid XML file
		passInString = "<html xmlns:w=\"http://schemas.microsoft.com/office/word/2003/wordml\" xmlns:o=\"urn:schemas-microsoft-com:office:office\" xmlns:v=\"urn:schemas-microsoft-com:vml\" xmlns:WX=\"http://schemas.microsoft.com/office/word/2003/auxHint\" xmlns:aml=\"http://schemas.microsoft.com/aml/2001/core\" xmlns:w10=\"urn:schemas-microsoft-com:office:word\" xmlns:tara=\"solratia:tara\" xmlns:st1=\"urn:schemas-microsoft-com:office:smarttags\" xmlns:st2=\"urn:schemas:contacts\">" + HtmlUtils.CloseBRTag(passInString) + "</html>"; 

		// The wrapped text is fed to the XmlReader as UTF-8 bytes through a MemoryStream that
		// starts at position 0.
		byte[] byteArray = Encoding.UTF8.GetBytes(passInString); 
		MemoryStream ms = new MemoryStream(byteArray); 
		ms.Position = 0; 

		// Paragraph-level style sources used only by the final alignment step: the inline style of
		// the "<p" tag, and the stylesheet rule for that tag's class.
		previousstylenamehtml = HtmlUtils.RetrieveSpecificStyleValue(previousStyle, "<p", "style");
		paragraphstylenamehtml = HtmlUtils.RetrieveStyleValue(styleSheet, "." + HtmlUtils.RetrieveSpecificStyleValue(previousStyle, "<p", "class"));

		reader = System.Xml.XmlReader.Create(ms);

 	
        // A blank parentStyle leaves paraStyle as an empty string, so the Contains checks further
        // down never see null in the text branch.
        if (parentStyle != null)
        {
            if (parentStyle.Trim() != "")
            {
                paraStyle = parentStyle;              
            }
        }       
             
		// Each pass handles the node under the reader with fresh tag builders. At the end of the
		// pass the reader advances one node and skips a single end element. Branches that have
		// already moved the reader onto the next element use continue to avoid that extra advance.
		while (!reader.EOF)
		{
			spanelement = false;
			// Opening tags are appended in order, and closing tags are inserted at the front of
			// the post builder so that they nest correctly. Bold and then italic give
			// "<strong><em>" before the text and "</em></strong>" after it.
			StringBuilder newtagsprestring = new StringBuilder();
			StringBuilder newtagspoststring = new StringBuilder();
			StringBuilder wordextractedstring = new StringBuilder(); 

			// Comments, processing instructions and end elements skip every branch and only move
			// the reader forward at the bottom of the loop.
			if (reader.NodeType == System.Xml.XmlNodeType.Element || reader.NodeType == System.Xml.XmlNodeType.Text || reader.NodeType == System.Xml.XmlNodeType.Whitespace)
			{
				// Tracked deletions are dropped. ReadInnerXml consumes the whole del subtree, and
				// continue avoids the bottom Read, which would otherwise skip the node that
				// follows.
				if (reader.Name.Equals("del"))
				{
          reader.ReadInnerXml();
          continue;
				}
				else if (reader.Name.Equals("span") || reader.Name.Equals("font"))
				{ 
					// A span's own style attribute replaces whatever style was inherited,
					// including parentStyle.
					paraStyle = reader.GetAttribute("style");
					span2stylevalue = reader.GetAttribute("class");						        

					//target span element								
					if (paraStyle == null)
					{
						// Without an inline style, the span takes the stylesheet rule for the span
						// class named in previousStyle. A null previousStyle leaves paraStyle
						// null, and the whole style block below is then skipped.
						paraStyle = previousStyle;
            if (paraStyle != null)
            {
                paraStyle = HtmlUtils.RetrieveStyleValue(styleSheet, "." + HtmlUtils.RetrieveSpecificStyleValue(paraStyle, "<span", "class"));
            }
        }
                                      
					// The class style is always left as a string, empty when the span has no
					// class, so the Contains checks further down can run on it.
					if (span2stylevalue != null)
					{
						span2stylevalue = HtmlUtils.RetrieveStyleValue(styleSheet, span2stylevalue);							
					}
					else
					{
						span2stylevalue = "";
					}		
            
					//target span element value
					reader.Read();												      
				
					// After the Read above, the reader is on the span's first child. A text child
					// is kept as plain text and later HTML-encoded; any other child leaves the
					// value empty and takes the else path.
					if (reader.Value != "")
					{         
						wordextractedstring.Append(reader.Value);       
						spanendelement = false;
					} 					         
					else
					{      
						// An empty span lands on its end element. Nothing is captured, but
						// spanendelement is still set to true.
						if (reader.NodeType != System.Xml.XmlNodeType.EndElement)
						{
							if (reader.NodeType == System.Xml.XmlNodeType.Element)
							{
								// A bullet inside a span becomes a named anchor carrying the
								// encoded ilvl and ilfo values, and its text is formatted
								// recursively. continue is used when ReadString has left the
								// reader on the next element, so that element is processed in the
								// next pass.
								if ((reader.Name.Equals("taraBullet")))
								{
									//This is for HTML Editable 
									hyperlink = "<a name=\"TaraBullet\" href=\"#TaraBullet|" + HttpUtility.HtmlAttributeEncode(reader.GetAttribute("ilvl")) + "|" + HttpUtility.HtmlAttributeEncode(reader.GetAttribute("ilfo")) + "\">";
									formattedhtmlparagraph = FormatHTMLParagraphText(HttpUtility.HtmlEncode(reader.ReadString()), paragraphId, 
										styleSheet, previousStyle, true, paraStyle) + "</a>";								
									targetElement = targetElement + hyperlink + formattedhtmlparagraph;
									if (reader.NodeType == System.Xml.XmlNodeType.Element)
									{
										continue;										
									} 
								}
								else
								{
									//Support HTML editor ready, however editor will treat this as literal string.
                  wordextractedstring.Append(reader.ReadOuterXml());
                  // ReadOuterXml has already moved the reader past the child element. The value of
                  // the node it landed on, such as trailing text inside the span, is appended
                  // HTML-encoded after the raw markup.
                  wordextractedstring.Append(HttpUtility.HtmlEncode(reader.Value));
                  }
							}							
							else
							{
								// Any other node kind with an empty value has its inner markup
								// taken raw, followed by the encoded value of the node the reader
								// moves to.
								wordextractedstring.Append(reader.ReadInnerXml());
                  wordextractedstring.Append(HttpUtility.HtmlEncode(reader.Value));                  
							}
						}
						// Marks the captured content as markup, so the output step appends it
						// without HTML encoding.
						spanendelement = true; 
					}	
						
					if (paraStyle != null)
					{
						// A font-family in either the inline or the class style produces a font
						// element from the template "<font {1} {2}>". {1} becomes the face
						// attribute, and {2} becomes a font-size style that keeps a {3} slot for
						// the remaining inline style.
						if ((paraStyle.Contains("font-family:") || span2stylevalue.Contains("font-family:")) && wordextractedstring.ToString() != "")
						{
							
							if (!(paraStyle.Contains("font-weight:") || paraStyle.Contains("font-style:") 
								||paraStyle.Contains("text-align:")) && (span2stylevalue == ";" || span2stylevalue.Trim() == ""))
							{
								//only font family need to be displayed - {1}
								hyperlink = "<font {1} {2}>";
								// The face comes only from paraStyle. When paraStyle has no
								// font-family, the " {1}" slot is removed together with its
								// leading space. For example, "font-family:Arial;" gives <font
								// face="Arial" {2}>.
								hyperlinkstylevalue = HtmlUtils.ExtractHTMLPart(paraStyle, new char[] { ';' }, "font-family:", true);
								if (hyperlinkstylevalue.Trim() == "")
								{
									hyperlink = hyperlink.Replace(" {1}", "");
								}
								else
								{
									hyperlink = hyperlink.Replace("{1}", "face=\"" + hyperlinkstylevalue + "\"");
								}
							}
							else
							{
								hyperlink = "<font {1} {2}>";
								hyperlinkstylevalue = HtmlUtils.ExtractHTMLPart(paraStyle, new char[] { ';' }, "font-family:", true);
								if (hyperlinkstylevalue.Trim() == "")
								{
									hyperlink = hyperlink.Replace(" {1}", "");
								}
								else
								{
									hyperlink = hyperlink.Replace("{1}", "face=\"" + hyperlinkstylevalue + "\"");
								}
							}										
							// Family and size are taken out of paraStyle here, so they are not
							// repeated when the leftover inline style later fills {3}.
							paraStyle = HtmlUtils.ReplaceFontStyleElement(paraStyle, "font-family:");
							hyperlinkstylevalue = HtmlUtils.ExtractHTMLPart(paraStyle, new char[] { ';' }, "font-size:", true);
							paraStyle = HtmlUtils.ReplaceFontStyleElement(paraStyle, "font-size:");

							// When the inline style has no size, the font-size from the stylesheet
							// rule for previousStyle's span class is used instead.
							if (hyperlinkstylevalue.Trim() == "")
							{
								currentstylenamehtml = previousStyle;
								currentstylenamehtml = HtmlUtils.RetrieveStyleValue(styleSheet, "." + 
									HtmlUtils.RetrieveSpecificStyleValue(currentstylenamehtml, "<span", "class"));
								hyperlinkstylevalue = HtmlUtils.ExtractHTMLPart(currentstylenamehtml, new char[] { ';' }, "font-size:", true);
							}
							if (hyperlinkstylevalue.Trim() == "")
							{
								hyperlink = hyperlink.Replace(" {2}", "");
							}
							else
							{
								// {3} is left inside the style attribute on purpose and is filled
								// or removed once all formatting properties have been stripped
								// from paraStyle.
								hyperlink = hyperlink.Replace("{2}", "style=\"font-size:" + hyperlinkstylevalue + ";{3}\"");
							} 
									
							
							// Family and size are stripped from the class style as well, so that
							// only its other declarations can reach the style slot.
							if (span2stylevalue.Contains("font-family:") || span2stylevalue.Contains("font-size:"))
							{								
								temp = HtmlUtils.ExtractHTMLPart(span2stylevalue, new char[] { ';' }, "font-family:", true);
								span2stylevalue = HtmlUtils.ReplaceFontStyleElement(span2stylevalue, "font-family:");
								temp = HtmlUtils.ExtractHTMLPart(span2stylevalue, new char[] { ';' }, "font-size:", true);
								span2stylevalue = HtmlUtils.ReplaceFontStyleElement(span2stylevalue, "font-size:");

								if (span2stylevalue.Trim() != "")
								{
									// A trailing semicolon is trimmed so that joining the leftover
									// with ";{3}" does not produce a doubled separator.
									if (span2stylevalue.LastIndexOf(";") == span2stylevalue.Length - 1)
									{
										span2stylevalue = span2stylevalue.Substring(0, span2stylevalue.LastIndexOf(";"));
									}
									if (span2stylevalue == ";")
									{
										hyperlink = hyperlink;
									}
									else
									{
										hyperlink = hyperlink.Replace("{3}", span2stylevalue + ";{3}\"");
									}
								}
							} 	

							// Normalises the font element's style attribute: whitespace is
							// cleaned, a trailing semicolon is dropped, and a space is added after
							// each ";" and ":". For example, font-size:10pt;{3} becomes font-size:
							// 10pt; {3}, which is why "; {3}" is also removed later on.
							hyperlinkstylevalue = HtmlUtils.RetrieveSpecificStyleValue(hyperlink, "<font", "style");
							temp = HtmlUtils.CleanWhiteSpace(hyperlinkstylevalue);
							if (temp.Length > 0 && temp.Substring(temp.Length - 1, 1) == ";")
							{
								temp = temp.Substring(0, temp.Length - 1);
							} 
							temp = temp.Replace(";", "; ").Replace(":", ": ");
							hyperlink = hyperlink.Replace(hyperlinkstylevalue, temp);			
						
							// The closing font tag goes to the front of the post builder, so any
							// tags added later are closed before it.
							concat1 = "</font>"; 							
							newtagsprestring.Append(hyperlink); 							
							newtagspoststring.Insert(0, concat1);
						}
						else
						{ 
							// Marks this span as fully formatted in this branch. The generic bold,
							// italic and other checks after this block then skip it, so tags are
							// not emitted twice.
							spanelement = true;
							span1stylevalue = "";
							classstylevalue = "";
							// Only styles that mention one of the formatting properties handled
							// below are considered. "normal" is included so that an explicit
							// font-weight:normal or font-style:normal can cancel a bold or italic
							// inherited from the class rule.
							if (paraStyle.Contains("font-size:") || paraStyle.Contains("bold") || paraStyle.Contains("normal")
											|| paraStyle.Contains("italic") || paraStyle.Contains("underline") 
											|| paraStyle.Contains("line-through") 
											|| paraStyle.Contains("vertical-align:+") || paraStyle.Contains("vertical-align:-"))
							{
								span1stylevalue = paraStyle;
							}
							if (span2stylevalue.Contains("font-size:") || span2stylevalue.Contains("bold") || span2stylevalue.Contains("normal") 
								|| span2stylevalue.Contains("italic") || span2stylevalue.Contains("underline") 
								|| span2stylevalue.Contains("line-through") 
								|| span2stylevalue.Contains("vertical-align:+") || span2stylevalue.Contains("vertical-align:-"))
							{
								classstylevalue = span2stylevalue;
							}					

							// currentstylenamehtml is the stylesheet rule for the span class named
							// in previousStyle, and it contributes bold, italic and other flags
							// alongside the span's own styles.
							currentstylenamehtml = previousStyle;
							if (currentstylenamehtml != null)
							{
								currentstylenamehtml = HtmlUtils.RetrieveStyleValue(styleSheet, "." + HtmlUtils.RetrieveSpecificStyleValue(currentstylenamehtml, "<span", "class"));
							}					
						
							if (currentstylenamehtml != null || span1stylevalue.Trim() != "")
							{
								currentstylenamehtml = currentstylenamehtml ?? "";
								// A size in the inline style takes precedence over the class
								// rule's size, while the face always comes from the class rule.
								if ( currentstylenamehtml.Contains("font-family:") || currentstylenamehtml.Contains("font-size:") || span1stylevalue.Contains("font-size:"))
								{
									hyperlink = "<font {1} {2}>";

									hyperlinkstylevalue = HtmlUtils.ExtractHTMLPart(currentstylenamehtml, new char[] { ';' }, "font-family:", true);
									if (hyperlinkstylevalue.Trim() == "")
									{
										hyperlink = hyperlink.Replace(" {1}", "");
									}
									else
									{
										hyperlink = hyperlink.Replace("{1}", "face=\"" + hyperlinkstylevalue + "\"");
									}
								
									span1stylevalue = HtmlUtils.ReplaceFontStyleElement(span1stylevalue, "font-family:");
									hyperlinkstylevalue = span1stylevalue.Contains("font-size:") ? HtmlUtils.ExtractHTMLPart(span1stylevalue, new char[] { ';' }, "font-size:", true) 
										: HtmlUtils.ExtractHTMLPart(currentstylenamehtml, new char[] { ';' }, "font-size:", true);
									span1stylevalue = HtmlUtils.ReplaceFontStyleElement(span1stylevalue, "font-size:"); 
									
									if (hyperlinkstylevalue.Trim() == "")
									{
										currentstylenamehtml = previousStyle; 
										currentstylenamehtml = HtmlUtils.RetrieveStyleValue(styleSheet, "." + 
											HtmlUtils.RetrieveSpecificStyleValue(currentstylenamehtml, "<span", "class"));
										hyperlinkstylevalue = HtmlUtils.ExtractHTMLPart(currentstylenamehtml, new char[] { ';' }, "font-size:", true);
									}
									if (hyperlinkstylevalue.Trim() == "")
									{
										hyperlink = hyperlink.Replace(" {2}", "");
									}
									else
									{
										hyperlink = hyperlink.Replace("{2}", "style=\"font-size:" + hyperlinkstylevalue + ";{3}\"");
									}

									hyperlinkstylevalue = HtmlUtils.RetrieveSpecificStyleValue(hyperlink, "<font", "style");
									temp = HtmlUtils.CleanWhiteSpace(hyperlinkstylevalue);
									if (temp.Length > 0 && temp.Substring(temp.Length - 1, 1) == ";")
									{
										temp = temp.Substring(0, temp.Length - 1);
									} 
									temp = temp.Replace(";", "; ").Replace(":", ": ");
									hyperlink = hyperlink.Replace(hyperlinkstylevalue, temp);			
						
									concat1 = "</font>"; 
									newtagsprestring.Append(hyperlink); 
									newtagspoststring.Insert(0, concat1);
								}
								// Bold is emitted when any of the three sources says bold, unless
								// the inline style or the class rule's font-weight says normal.
								// The bold declaration is then removed so that it does not
								// reappear in the style slot. For example,
								// "font-weight:bold;color:red;" leaves "color:red;".
								hyperlinkstylevalue = HtmlUtils.ExtractHTMLPart(currentstylenamehtml, new char[] { ';' }, "font-weight:", true);
								if ((currentstylenamehtml.Contains("bold") || span1stylevalue.Contains("bold") || classstylevalue.Contains("bold")) 
									&& !span1stylevalue.Contains("font-weight:normal") 
									&& !hyperlinkstylevalue.Contains("normal"))
								{
									hyperlink = "<strong>";							
									concat1 = "</strong>";
									span1stylevalue = span1stylevalue.Replace("font-weight:bold;", "");
									classstylevalue = classstylevalue.Replace("font-weight:bold;", "");
									newtagsprestring.Append(hyperlink); 
									newtagspoststring.Insert(0, concat1);
								}
								hyperlinkstylevalue = HtmlUtils.ExtractHTMLPart(currentstylenamehtml, new char[] { ';' }, "font-style:", true);
								if ((currentstylenamehtml.Contains("italic") || span1stylevalue.Contains("italic") || classstylevalue.Contains("italic")) 
									&& !span1stylevalue.Contains("font-style:normal")
									&& !hyperlinkstylevalue.Contains("normal"))
								{
									hyperlink = "<em>";							
									concat1 = "</em>";
									span1stylevalue = span1stylevalue.Replace("font-style:italic;", "");							
									classstylevalue = classstylevalue.Replace("font-style:italic;", "");
									newtagsprestring.Append(hyperlink); 
									newtagspoststring.Insert(0, concat1);
								}
								// Underline has no "normal" override; any source that mentions
								// underline wins.
								if (currentstylenamehtml.Contains("underline") || span1stylevalue.Contains("underline") || classstylevalue.Contains("underline"))
								{
									hyperlink = "<u>";							
									concat1 = "</u>";
									span1stylevalue = span1stylevalue.Replace("text-decoration:underline;", "");
									classstylevalue = classstylevalue.Replace("text-decoration:underline;", "");
									newtagsprestring.Append(hyperlink); 
									newtagspoststring.Insert(0, concat1);
								}        
								// Both the plain and the combined line-through declarations are
								// removed, because the combined form also contains "underline" and
								// has already produced u.
								if (currentstylenamehtml.Contains("line-through") || span1stylevalue.Contains("line-through") || classstylevalue.Contains("line-through"))
								{
									hyperlink = "<strike>";							
									concat1 = "</strike>";
									span1stylevalue = span1stylevalue.Replace("text-decoration:line-through;", "");
									span1stylevalue = span1stylevalue.Replace("text-decoration:line-through underline;", "");
									classstylevalue = classstylevalue.Replace("text-decoration:line-through;", "");
									classstylevalue = classstylevalue.Replace("text-decoration:line-through underline;", "");
									newtagsprestring.Append(hyperlink); 
									newtagspoststring.Insert(0, concat1);
								}  
								// The sign after vertical-align chooses sup or sub, but only the
								// exact "+3pt;" and "-3pt;" declarations are stripped. Any other
								// offset stays in the style slot.
								if (currentstylenamehtml.Contains("vertical-align:+") || span1stylevalue.Contains("vertical-align:+") || classstylevalue.Contains("vertical-align:+"))
								{
									hyperlink = "<sup>";							
									concat1 = "</sup>";
									span1stylevalue = span1stylevalue.Replace("vertical-align:+3pt;", "");
									classstylevalue = classstylevalue.Replace("vertical-align:+3pt;", "");
									newtagsprestring.Append(hyperlink); 
									newtagspoststring.Insert(0, concat1);
								} 
								if (currentstylenamehtml.Contains("vertical-align:-") || span1stylevalue.Contains("vertical-align:-") || classstylevalue.Contains("vertical-align:-"))
								{
									hyperlink = "<sub>";							
									concat1 = "</sub>";
									span1stylevalue = span1stylevalue.Replace("vertical-align:-3pt;", "");
									classstylevalue = classstylevalue.Replace("vertical-align:-3pt;", "");
									newtagsprestring.Append(hyperlink); 
									newtagspoststring.Insert(0, concat1);
								}
								// The class rule's text-transform is added to the inline style
								// with a separating semicolon when one is needed. For example,
								// "color:red" becomes "color:red;text-transform: uppercase".
								if (currentstylenamehtml.Contains("text-transform:"))
								{
									temp = "text-transform: " + HtmlUtils.ExtractHTMLPart(currentstylenamehtml, new char[] { ';' }, "text-transform:", true);
									if (span1stylevalue.LastIndexOf(";") == span1stylevalue.Length - 1 && span1stylevalue.Length != 0 && temp.Trim() != "")
									{
										span1stylevalue = span1stylevalue + temp;
									}
									else if (span1stylevalue.LastIndexOf(";") < span1stylevalue.Length - 1 && span1stylevalue.Length != 0 && temp.Trim() != "")
									{
										span1stylevalue = span1stylevalue + ";" + temp;
									}
									else if (span1stylevalue.Length == 0)
									{
										span1stylevalue = temp;
									}
								}
							}
							// tag close issue correct element insert with strong italic underline etc....
							
							if (span1stylevalue.Trim() != "")
							{
								// Fills the style slot with what is left of the inline style once
								// the formatting properties have been removed. If nothing is left,
								// the slot is removed together with its separator.
								newtagsprestring = newtagsprestring.Replace("{3}", span1stylevalue);
                
							}
							else
							{
				newtagsprestring = newtagsprestring.Replace(";{3}", "").Replace("; {3}", "");
							}
            
						}
					
						// This second set of checks applies only to spans that went through the
						// font-family branch (spanelement is false) and that produced some text.
						// It reads paraStyle and the class style directly, rather than the
						// filtered copies used above.
						currentstylenamehtml = HtmlUtils.RetrieveStyleValue(styleSheet, "." + HtmlUtils.RetrieveSpecificStyleValue(previousStyle, "<span", "class"));
						if (currentstylenamehtml == null)
						{
							currentstylenamehtml = "";
						} 	
						hyperlinkstylevalue = HtmlUtils.ExtractHTMLPart(currentstylenamehtml, new char[] { ';' }, "font-weight:", true);
						// Bold from the class rule is cancelled by a normal weight in either the
						// inline style or the rule. Bold written explicitly inline or in the
						// span's class style is always emitted.
						if ((paraStyle.Contains("bold") || span2stylevalue.Contains("bold") 
							|| (currentstylenamehtml.Contains("bold") 
							&& !paraStyle.Contains("font-weight:normal")
							&& !hyperlinkstylevalue.Contains("normal")))
							&& wordextractedstring.ToString() != "" && spanelement == false)
						{
							hyperlink = "<strong>";							
							concat1 = "</strong>";
							paraStyle = paraStyle.Replace("font-weight:bold;", "");
							span2stylevalue = span2stylevalue.Replace("font-weight:bold;", "");
							newtagsprestring.Append(hyperlink); 
							newtagspoststring.Insert(0, concat1);
						}
						hyperlinkstylevalue = HtmlUtils.ExtractHTMLPart(currentstylenamehtml, new char[] { ';' }, "font-style:", true);
						// Italic here looks only at the inline and class styles. A normal
						// font-style in the inline style or in the class rule suppresses it.
						if ((paraStyle.Contains("italic") || span2stylevalue.Contains("italic")) 
							&& wordextractedstring.ToString() != "" && spanelement == false
							&& !paraStyle.Contains("font-style:normal")
							&& !hyperlinkstylevalue.Contains("normal"))
						{
							hyperlink = "<em>";							
							concat1 = "</em>";
							paraStyle = paraStyle.Replace("font-style:italic;", "");
							span2stylevalue = span2stylevalue.Replace("font-style:italic;", "");
							newtagsprestring.Append(hyperlink); 
							newtagspoststring.Insert(0, concat1);
						}
						if ((paraStyle.Contains("underline") || span2stylevalue.Contains("underline")) 
							&& wordextractedstring.ToString() != "" && spanelement == false)
						{
							hyperlink = "<u>";							
							concat1 = "</u>";
							paraStyle = paraStyle.Replace("text-decoration:underline;", "");
							span2stylevalue = span2stylevalue.Replace("text-decoration:underline;", "");
							newtagsprestring.Append(hyperlink); 
							newtagspoststring.Insert(0, concat1);
						}        
						if ((paraStyle.Contains("line-through") || span2stylevalue.Contains("line-through")) 
							&& wordextractedstring.ToString() != "" && spanelement == false)
						{
							hyperlink = "<strike>";							
							concat1 = "</strike>";
							paraStyle = paraStyle.Replace("text-decoration:line-through;", "");
							paraStyle = paraStyle.Replace("text-decoration:line-through underline;", "");
							span2stylevalue = span2stylevalue.Replace("text-decoration:line-through;", "");
							span2stylevalue = span2stylevalue.Replace("text-decoration:line-through underline;", "");
							newtagsprestring.Append(hyperlink); 
							newtagspoststring.Insert(0, concat1);
						}  
						if ((paraStyle.Contains("vertical-align:+") || span2stylevalue.Contains("vertical-align:+")) 
							&& wordextractedstring.ToString() != "" && spanelement == false)
						{
							hyperlink = "<sup>";							
							concat1 = "</sup>";
							paraStyle = paraStyle.Replace("vertical-align:+3pt;", "");
							span2stylevalue = span2stylevalue.Replace("vertical-align:+3pt;", "");
							newtagsprestring.Append(hyperlink); 
							newtagspoststring.Insert(0, concat1);
						} 
						if ((paraStyle.Contains("vertical-align:-") || span2stylevalue.Contains("vertical-align:-")) 
							&& wordextractedstring.ToString() != "" && spanelement == false)
					{
							hyperlink = "<sub>";							
							concat1 = "</sub>";
							paraStyle = paraStyle.Replace("vertical-align:-3pt;", "");
							span2stylevalue = span2stylevalue.Replace("vertical-align:-3pt;", "");
							newtagsprestring.Append(hyperlink); 
							newtagspoststring.Insert(0, concat1);
						}
					}
					// Puts the leftover inline style into the style slot of the font tag. In the
					// other branch the slot has already been replaced, so this changes nothing
					// there.
					if (paraStyle != null && paraStyle.Trim() != "")
					{
						newtagsprestring = newtagsprestring.Replace("{3}", paraStyle);
					}
					else
					{
						newtagsprestring = newtagsprestring.Replace(";{3}", "");
						newtagsprestring = newtagsprestring.Replace("; {3}", "");					
					} 
						
						// Avoids extra unwanted BR tags in IE
						paraStyle = "";
					
				}
				else if (reader.Name.Equals("tarafieldcode"))
				{
					// A field code becomes an opening field image, the field's displayed markup, a
					// closing field image that carries paragraphId, and then any text that
					// followed the field, formatted recursively. The alt text of the opening image
					// joins encoded attributes with '|', and &quot; in psvfc is turned back into a
					// quote before it is encoded.
					string strippedHTMLcode = "", fieldcodedata = "", tempWordExtractStr = "", tempWordTaggedStr = "";
					bool typeTagExists = false, tagOpen = false;
					fieldcodesigntagdata = "<img src=\"../images/fieldcodec.gif\" border=\"0\" alt=\"paragraphId=" + paragraphId + "\" />";
					if ((reader.GetAttribute("psvtype1") != null) && (reader.GetAttribute("psvtype2") != null) && 
                    (reader.GetAttribute("psvtype3") != null))
                    {
                            hyperlink = "<img src=\"../images/fieldcode.gif\" border=\"0\" alt=\"" + HttpUtility.HtmlAttributeEncode(reader.GetAttribute("paragraphid")) + "|" + HtmlUtils.ConvertToTinyMCEFormat(HttpUtility.HtmlEncode(reader.GetAttribute("psvfc").Replace("&quot;", "\""))) + "|" + HttpUtility.HtmlAttributeEncode(reader.GetAttribute("value")) + "|" + HttpUtility.HtmlAttributeEncode(reader.GetAttribute("psvtype1")) + "|" + HttpUtility.HtmlAttributeEncode(reader.GetAttribute("psvtype2")) + "|" + HttpUtility.HtmlAttributeEncode(reader.GetAttribute("psvtype3")) + "|" + HttpUtility.HtmlAttributeEncode(reader.GetAttribute("defaultValue")) + "\" />";
                    }
					else if (reader.GetAttribute("value").Trim() != HtmlUtils.RemoveHtmlFormating(reader.GetAttribute("value").Trim()))
					{
						hyperlink = "<img src=\"../images/fieldcode.gif\" border=\"0\" alt=\"" + HttpUtility.HtmlAttributeEncode(reader.GetAttribute("paragraphid")) + "|" + HtmlUtils.ConvertToTinyMCEFormat(HttpUtility.HtmlEncode(reader.GetAttribute("psvfc").Replace("&quot;", "\""))) + "|" + HtmlUtils.ConvertToTinyMCEFormat(HttpUtility.HtmlEncode(reader.GetAttribute("value").Trim())) + "\" />";
					}
					else
                    {
                            hyperlink = "<img src=\"../images/fieldcode.gif\" border=\"0\" alt=\"" + HttpUtility.HtmlAttributeEncode(reader.GetAttribute("paragraphid")) + "|" + HtmlUtils.ConvertToTinyMCEFormat(HttpUtility.HtmlEncode(reader.GetAttribute("psvfc").Replace("&quot;", "\""))) + "|" + HttpUtility.HtmlAttributeEncode(reader.GetAttribute("value").Trim()) + "\" />";
					}
					
					// Saved before Read moves the reader off the field element. Every later match
					// compares the collected content against this value.
					value = reader.GetAttribute("value");
					reader.Read();
					//To strip HTML Code 
					while (!reader.EOF)  
					{ 
						if (!reader.Name.Equals("tarafieldcode")) 
						{
							fieldcodedata = reader.ReadOuterXml();	
							if ((reader.Value != null) && reader.Value.Trim() != "")
							{
								if (value != HtmlUtils.RemoveHtmlFormating(tempWordTaggedStr + fieldcodedata))
								{
									fieldcodedata += reader.Value;
								}
								else
								{
									tempWordExtractStr = reader.Value;
								}
							}
						}
						else if (reader.Name.Equals("tarafieldcode") && (reader.NodeType != System.Xml.XmlNodeType.EndElement))
						{
							// A nested field start ends collection, because the check at the
							// bottom of the loop breaks whenever hyperlink is not blank.
							typeTagExists = true;
						}
						else
						{
							// The field's own end element is stepped over.
							reader.Read();
						}

						//When no more statement added at the end, when Value match get printed.
						//Hence used tagOpen checking.
						if (((fieldcodedata == "") && (value.Trim() != "")) || (fieldcodedata.Contains("</tarafieldcode>")))
						{
							fieldcodedata = fieldcodedata + reader.Value;
							tagOpen = true;
						}

						// Display markup keeps its tags, with span renamed to font, while
						// strippedHTMLcode keeps only the text for comparison with value.
						tempWordTaggedStr += fieldcodedata.Replace("<span", "<font").Replace("</span>", "</font>");
						strippedHTMLcode += HtmlUtils.RemoveHtmlFormating(fieldcodedata);			
										
						// The match is case-insensitive. It also accepts a value that matches only
						// after HTML decoding, so a value that holds entities still matches the
						// plain text.
						if (value.ToUpper(CultureInfo.InvariantCulture) == strippedHTMLcode.ToUpper(CultureInfo.InvariantCulture) || HttpUtility.HtmlEncode(strippedHTMLcode) == HttpUtility.HtmlEncode(HttpUtility.HtmlDecode(value)))
						{
							//Reached Field Code Value												
							break;
						}
						else if (strippedHTMLcode.Length >= value.Length && value.Length > 0)
						{
							if (strippedHTMLcode.Substring(0, value.Length).ToUpper(CultureInfo.InvariantCulture) == value.ToUpper(CultureInfo.InvariantCulture) 
								|| (strippedHTMLcode.IndexOf(value) > 0 && strippedHTMLcode.Substring(strippedHTMLcode.IndexOf(value), value.Length).ToUpper(CultureInfo.InvariantCulture) == value.ToUpper(CultureInfo.InvariantCulture)))
							{ 
								//Removing extra Value characters
								if (SharedUtils.CountOccurenceInString(tempWordTaggedStr, value) > 1)
								{
									if (strippedHTMLcode.IndexOf(value) > 1)
									{
										tempWordExtractStr = HttpUtility.HtmlEncode(strippedHTMLcode.Substring(strippedHTMLcode.IndexOf(value) + value.Length));
									}
									else
									{
										tempWordExtractStr = strippedHTMLcode.IndexOf(value) == 0 ? 
											HttpUtility.HtmlEncode(strippedHTMLcode.Substring(value.Length)) : HttpUtility.HtmlEncode(strippedHTMLcode.Substring(strippedHTMLcode.IndexOf(value) + value.Length));
									}
								}
								else
								{
									if (strippedHTMLcode.IndexOf(value) > 1)
									{
										tempWordExtractStr = HttpUtility.HtmlEncode(strippedHTMLcode.Substring(strippedHTMLcode.IndexOf(value) + value.Length));
									}
									else
									{
										if (value.Trim() != "")
										{
											tempWordExtractStr = HttpUtility.HtmlEncode(strippedHTMLcode.Replace(value,""));
										}
									}									
								}
								
								
								if (SharedUtils.CountOccurenceInString(tempWordTaggedStr, tempWordExtractStr) > 1)
								{
									if (tempWordTaggedStr.EndsWith(tempWordExtractStr))
										tempWordTaggedStr = tempWordTaggedStr.Substring(0, tempWordTaggedStr.Length - 1);
								}
								else
								{
									// The trailing text is removed from the display markup so that
									// it is not shown both inside the field and after it.
									if (tempWordExtractStr.Trim() != "")
										tempWordTaggedStr = tempWordTaggedStr.Replace(HttpUtility.HtmlDecode(tempWordExtractStr), "");	
								
									if (value != tempWordTaggedStr)
									{
										tempWordTaggedStr = tempWordTaggedStr.Trim();
									}
								}
								break;							
							}
						}
						if (typeTagExists && hyperlink.Trim() != "")
						{
							break;
						}
			
					}
					// A field with no collected display markup shows its value attribute instead.
					if (tempWordTaggedStr.Trim() == "")
					{
						tempWordTaggedStr = value;
					}	
                    
					// The unescaped trailing text is kept for the containment test below. Any
					// angle brackets left in it are re-encoded before recursive formatting parses
					// it as XML.
					wordextractedtext = tempWordExtractStr;
					if (SharedUtils.CountOccurenceInString(tempWordExtractStr, ">") > 0 || SharedUtils.CountOccurenceInString(tempWordExtractStr, "<") > 0)
					{
						tempWordExtractStr = tempWordExtractStr.Replace(">", HttpUtility.HtmlEncode(">"));
						tempWordExtractStr = tempWordExtractStr.Replace("<", HttpUtility.HtmlEncode("<"));
					}
					targetElement += hyperlink + tempWordTaggedStr + fieldcodesigntagdata + FormatHTMLParagraphText(tempWordExtractStr, paragraphId, styleSheet, previousStyle, true, paraStyle);

					// Decides whether the bottom Read runs. continue is used unless content was
					// appended from the current node or the reader sits on text or whitespace.
					if (tagOpen == false && (reader.NodeType != System.Xml.XmlNodeType.Text && reader.NodeType != System.Xml.XmlNodeType.Whitespace))
						continue;

					if (reader.NodeType == System.Xml.XmlNodeType.Element || reader.NodeType == System.Xml.XmlNodeType.Text || reader.NodeType == System.Xml.XmlNodeType.Whitespace)
					{
						if (!reader.Value.Contains(wordextractedtext) && !reader.Value.Contains(value))
							continue;

						if (wordextractedtext.Trim() == "" && reader.NodeType != System.Xml.XmlNodeType.Text)
							continue;                              

						// Text that follows the field but was not taken into it is formatted
						// recursively and appended here. It then falls through to the bottom Read,
						// which moves past it.
						if (tagOpen == false && (reader.NodeType == System.Xml.XmlNodeType.Text || reader.NodeType == System.Xml.XmlNodeType.Whitespace))
						{				
							tempWordExtractStr = reader.Value;
							if (SharedUtils.CountOccurenceInString(tempWordExtractStr, ">") > 0 || SharedUtils.CountOccurenceInString(tempWordExtractStr, "<") > 0)
							{
								tempWordExtractStr = tempWordExtractStr.Replace(">", HttpUtility.HtmlEncode(">"));
								tempWordExtractStr = tempWordExtractStr.Replace("<", HttpUtility.HtmlEncode("<"));
							}

							targetElement += FormatHTMLParagraphText(tempWordExtractStr, paragraphId, styleSheet, previousStyle, true, paraStyle);
						}
					}
				}
				else if (SharedUtils.IsMatchValue(reader.Name, @"st[0-9]{1}:[a-z,A-Z]"))
				{      
					hyperlink = "<img src=\"../images/smarttag.gif\" border=\"0\" alt=\"paragraphId=" 
						+ paragraphId + "|" + reader.Name;
      
					switch (reader.Name)
					{ 
						case "st1:metricconverter":
							hyperlink += "|ProductID=" + reader.GetAttribute("ProductID");
							break;
						case "st1:time":
							hyperlink += "|Minute=" + reader.GetAttribute("Minute") + "|Hour=" + reader.GetAttribute("Hour");
								break;
						case "st1:date":
							hyperlink += "|Year=" + reader.GetAttribute("Year") + "|Day=" + reader.GetAttribute("Day") 
								+ "|Month=" + reader.GetAttribute("Month")
								+ "|ls=" + reader.GetAttribute("ls");
							break;
						case "st1:phone":
							hyperlink += "|phonenumber=" + reader.GetAttribute("phonenumber") 
								+ "|o:ls=" + reader.GetAttribute("o:ls");
							break;
					}
						                                                                
					hyperlink += "|w:st=" + reader.GetAttribute("w:st");
					
					try
					{
						// A failure to read the smart tag's inner XML abandons the whole
						// conversion and returns the original input as it was passed in.
						wordextractedtext = reader.ReadInnerXml();
						//Remove HTML Tag
						value = HtmlUtils.RemoveHtmlFormating(wordextractedtext);
					}
					catch (System.Xml.XmlException)
					{
						return passInStringClone;
					}

					//target element
					if (value.Trim() != "")
					{
						hyperlink += "|value=" + value + "\" />"; 
					}
					else
					{
						hyperlink += "\" />"; 
					}
					// ReadInnerXml has already moved past the smart tag, so continue is used when
					// the next node is one this loop handles, to avoid skipping it.
					targetElement += FormatHTMLParagraphText(wordextractedtext, paragraphId, 
						styleSheet, previousStyle, true, paraStyle);
					
					if (reader.NodeType == System.Xml.XmlNodeType.Element || reader.NodeType == System.Xml.XmlNodeType.Text || reader.NodeType == System.Xml.XmlNodeType.Whitespace)
					{
						continue;
					}
				}
				else if (reader.Name.Equals("taraBullet"))
				{
					// A top-level bullet is converted the same way as one inside a span: an anchor
					// with encoded ilvl and ilfo values around its recursively formatted text.
					hyperlink = "<a name=\"TaraBullet\" href=\"#TaraBullet|" + HttpUtility.HtmlAttributeEncode(reader.GetAttribute("ilvl")) + "|" + HttpUtility.HtmlAttributeEncode(reader.GetAttribute("ilfo")) + "\">";
					formattedhtmlparagraph = FormatHTMLParagraphText(HttpUtility.HtmlEncode(reader.ReadString()), paragraphId, 
						styleSheet, previousStyle, true, paraStyle) + "</a>";					
					targetElement = targetElement + hyperlink + formattedhtmlparagraph;
					
					if (reader.NodeType == System.Xml.XmlNodeType.Element)
					{
						continue;
					}
				}
				else if (reader.Name.Equals("a"))
				{
					// An anchor without a name is rebuilt with an encoded href and an optional
					// encoded style, and its content is formatted recursively. Text that
					// ReadInnerXml leaves the reader on is formatted and appended after the
					// closing tag.
					if (reader.GetAttribute("name") == null)
					{
						hyperlink = "<a href=\"" + HttpUtility.HtmlAttributeEncode(reader.GetAttribute("href")) + "\" {1}>";
						if (reader.GetAttribute("style") != null)
						{
							concat1 = reader.GetAttribute("style").ToString();
						}
						else
						{
							concat1 = "";
						}
						if (concat1.Trim() == "")
						{
							hyperlink = hyperlink.Replace(" {1}", "");
						}
						else
						{
							hyperlink = hyperlink.Replace("{1}", "style=\"" + HttpUtility.HtmlAttributeEncode(concat1) + "\"");
						}
						concat2 = FormatHTMLParagraphText(reader.ReadInnerXml(), paragraphId, styleSheet, 
							previousStyle, true, paraStyle)	+ "</a>";
						if (reader.NodeType == System.Xml.XmlNodeType.Text || reader.NodeType == System.Xml.XmlNodeType.Whitespace)
						{
							concat2 += FormatHTMLParagraphText(HttpUtility.HtmlEncode(reader.Value), paragraphId, styleSheet, 
								previousStyle, true, paraStyle);
						}

						targetElement = targetElement + hyperlink + concat2;
						
						if (reader.NodeType == System.Xml.XmlNodeType.Element)
						{
							continue;
						}
					}
					else if (reader.GetAttribute("name") != null)
					{  
						// Only named anchors whose name contains "_Toc" produce output. A
						// table-of-contents image is emitted whose caption is the plain text
						// output so far, or empty for placeholder paragraphs. When both id and
						// style are present they are joined with '|' in the id attribute. Other
						// named anchors are dropped.
						if (reader.GetAttribute("name").Contains("_Toc"))
                        {                                 
							hyperlink = "<img src=\"../images/toc.gif\" border=\"0\" alt=\"" + paragraphId + "|" + ((placeholderfield) ? "" : HtmlUtils.RemoveHtmlFormating(targetElement)) + "\" />";
 
							if (reader.GetAttribute("id") != null && reader.GetAttribute("style") != null)
							{ 
								concat2 = "<a name=\"" + HttpUtility.HtmlAttributeEncode(reader.GetAttribute("name")) + "\" href=\"" + HttpUtility.HtmlAttributeEncode(reader.GetAttribute("href")) + "\" id=\"" + HttpUtility.HtmlAttributeEncode(reader.GetAttribute("id")) + "|" + HttpUtility.HtmlAttributeEncode(reader.GetAttribute("style")) + "\">";
							}
							else
							{
								concat2 = "<a name=\"" + HttpUtility.HtmlAttributeEncode(reader.GetAttribute("name")) + "\" href=\"" + HttpUtility.HtmlAttributeEncode(reader.GetAttribute("href")) + "\">";
							}
							reader.Read();
							if (reader.NodeType == System.Xml.XmlNodeType.Element)
							{
								concat1 = HttpUtility.HtmlEncode(reader.ReadString()) + "</a>";
							}
							else if (reader.NodeType == System.Xml.XmlNodeType.Text || reader.NodeType == System.Xml.XmlNodeType.Whitespace)
							{
								// A single space becomes a non-breaking space so that the browser
								// does not collapse it.
								if (reader.Value == " ")
								{
									concat1 = "&#160;";
								}
								else
								{
									concat1 = HttpUtility.HtmlEncode(reader.Value);
								}
							}
							else
							{
								concat1 = "</a>";
							}
							targetElement = targetElement + hyperlink + concat2 + concat1;
						}
					}
				}				
				else if (reader.Name.Equals("br"))
				{
					// Line breaks are rebuilt as self-closing tags, keeping only the clear and
					// style attributes, each encoded.
					if (reader.GetAttribute("clear") != null  && reader.GetAttribute("style") != null)
					{
						hyperlink = "<br clear=\"" + HttpUtility.HtmlAttributeEncode(reader.GetAttribute("clear")) + "\" style=\"" + HttpUtility.HtmlAttributeEncode(reader.GetAttribute("style")) + "\"/>";
					}
					else if (reader.GetAttribute("clear") != null)
					{
						hyperlink = "<br clear=\"" + HttpUtility.HtmlAttributeEncode(reader.GetAttribute("clear")) + "\"/>";
					}
					else if (reader.GetAttribute("style") != null)
					{
						hyperlink = "<br style=\"" + HttpUtility.HtmlAttributeEncode(reader.GetAttribute("style")) + "\"/>";
					}
					else
					{
						hyperlink = "<br />";
					}
					
					targetElement += hyperlink;
				}
				else if (reader.Name.Equals("img"))
				{
					// The hard-hyphen image is kept as a fixed tag. Any other image becomes a
					// picture placeholder whose alt text holds the original encoded src.
					if (reader.GetAttribute("src").Trim().ToLower(CultureInfo.InvariantCulture) != "../images/hardhyphen.gif")
					{
						hyperlink = "<img src=\"../images/picturebox.gif\" border=\"0\" alt=\"" + HttpUtility.HtmlAttributeEncode(reader.GetAttribute("src")) + "\" />";
					}
					else if(reader.GetAttribute("src").Trim().ToLower(CultureInfo.InvariantCulture) == "../images/hardhyphen.gif")
					{
						hyperlink = "<img border=\"0\" src=\"../images/hardhyphen.gif\" alt=\"Hard hyphen\"/>";
					}
					targetElement = targetElement + hyperlink;						
				}
				else
				{					
					// Text outside spans is formatted like span content, using paraStyle, which is
					// empty after a span or parentStyle in recursive calls. span2stylevalue still
					// holds the class style of the most recent span, so text that follows a span
					// can take on that span's class formatting.
					if (reader.NodeType == System.Xml.XmlNodeType.Text  || reader.NodeType == System.Xml.XmlNodeType.Whitespace)
					{	
						span1stylevalue = "";
						classstylevalue = "";
						if (paraStyle.Contains("font-size:") || paraStyle.Contains("bold") || paraStyle.Contains("normal") 
							|| paraStyle.Contains("italic") || paraStyle.Contains("underline") 
							|| paraStyle.Contains("line-through") 
							|| paraStyle.Contains("vertical-align:+") || paraStyle.Contains("vertical-align:-"))
						{
							span1stylevalue = paraStyle;
						}
						if (span2stylevalue.Contains("font-size:") || span2stylevalue.Contains("bold") || span2stylevalue.Contains("normal")
							|| span2stylevalue.Contains("italic") || span2stylevalue.Contains("underline") 
							|| span2stylevalue.Contains("line-through") 
							|| span2stylevalue.Contains("vertical-align:+") || span2stylevalue.Contains("vertical-align:-"))
						{
							classstylevalue = span2stylevalue;
						}					

						currentstylenamehtml = previousStyle;
						if (currentstylenamehtml != null)
						{
							currentstylenamehtml = HtmlUtils.RetrieveStyleValue(styleSheet, "." + HtmlUtils.RetrieveSpecificStyleValue(currentstylenamehtml, "<span", "class"));
						}			
						if (currentstylenamehtml != null || span1stylevalue.Trim() != "")
						{
							currentstylenamehtml = currentstylenamehtml ?? "";
							// Unlike the span branch, a font-size in the class style also triggers
							// the font element here, although the size value itself comes from the
							// inline style or the class rule.
							if (currentstylenamehtml.Contains("font-family:") || currentstylenamehtml.Contains("font-size:") || span1stylevalue.Contains("font-size:") 
								|| classstylevalue.Contains("font-size:"))
							{
								hyperlink = "<font {1} {2}>";

								hyperlinkstylevalue = HtmlUtils.ExtractHTMLPart(currentstylenamehtml, new char[] { ';' }, "font-family:", true);
								if (hyperlinkstylevalue.Trim() == "")
								{
									hyperlink = hyperlink.Replace(" {1}", "");
								}
								else
								{
									hyperlink = hyperlink.Replace("{1}", "face=\"" + hyperlinkstylevalue + "\"");
								}
                
								span1stylevalue = HtmlUtils.ReplaceFontStyleElement(span1stylevalue, "font-family:");
								hyperlinkstylevalue  = span1stylevalue.Contains("font-size:") ? 
									HtmlUtils.ExtractHTMLPart(span1stylevalue, new char[] { ';' }, "font-size:", true) : 
									HtmlUtils.ExtractHTMLPart(currentstylenamehtml, new char[] { ';' }, "font-size:", true);
								span1stylevalue = HtmlUtils.ReplaceFontStyleElement(span1stylevalue, "font-size:"); 

								if (hyperlinkstylevalue.Trim() == "")
								{
									currentstylenamehtml = previousStyle; 
									currentstylenamehtml = HtmlUtils.RetrieveStyleValue(styleSheet, "." + 
										HtmlUtils.RetrieveSpecificStyleValue(currentstylenamehtml, "<span", "class"));
									hyperlinkstylevalue = HtmlUtils.ExtractHTMLPart(currentstylenamehtml, new char[] { ';' }, "font-size:", true);
								}
								if (hyperlinkstylevalue.Trim() == "")
								{
									hyperlink = hyperlink.Replace(" {2}", "");
								}
								else
								{
									hyperlink = hyperlink.Replace("{2}", "style=\"font-size:" + hyperlinkstylevalue + ";{3}\"");
								}

								hyperlinkstylevalue = HtmlUtils.RetrieveSpecificStyleValue(hyperlink, "<font", "style");
								temp = HtmlUtils.CleanWhiteSpace(hyperlinkstylevalue);
								if (temp.Length > 0 && temp.Substring(temp.Length - 1, 1) == ";")
								{
									temp = temp.Substring(0, temp.Length - 1);
								} 
								temp = temp.Replace(";", "; ").Replace(":", ": ");
								hyperlink = hyperlink.Replace(hyperlinkstylevalue, temp);			
						
								concat1 = "</font>"; 

								newtagsprestring.Append(hyperlink); 
								newtagspoststring.Insert(0, concat1);
							}
							hyperlinkstylevalue = HtmlUtils.ExtractHTMLPart(currentstylenamehtml, new char[] { ';' }, "font-weight:", true);
							if ((currentstylenamehtml.Contains("bold") || span1stylevalue.Contains("bold") || classstylevalue.Contains("bold")) 
									&& !span1stylevalue.Contains("font-weight:normal")
									&& !hyperlinkstylevalue.Contains("normal"))
							{
								hyperlink = "<strong>";							
								concat1 = "</strong>";
								span1stylevalue = span1stylevalue.Replace("font-weight:bold;", "");
								
								newtagsprestring.Append(hyperlink); 
								newtagspoststring.Insert(0, concat1);
							}
							hyperlinkstylevalue = HtmlUtils.ExtractHTMLPart(currentstylenamehtml, new char[] { ';' }, "font-style:", true);
							if ((currentstylenamehtml.Contains("italic") || span1stylevalue.Contains("italic") || classstylevalue.Contains("italic")) 
								&& !span1stylevalue.Contains("font-style:normal")
								&& !hyperlinkstylevalue.Contains("normal"))
							{
								hyperlink = "<em>";							
								concat1 = "</em>";
								span1stylevalue = span1stylevalue.Replace("font-style:italic;", "");
								
								newtagsprestring.Append(hyperlink); 
								newtagspoststring.Insert(0, concat1);
							}
							if (currentstylenamehtml.Contains("underline") || span1stylevalue.Contains("underline") || classstylevalue.Contains("underline"))
							{
								hyperlink = "<u>";							
								concat1 = "</u>";
								span1stylevalue = span1stylevalue.Replace("text-decoration:underline;", "");
								
								newtagsprestring.Append(hyperlink); 
								newtagspoststring.Insert(0, concat1);
							}        
							if (currentstylenamehtml.Contains("line-through") || span1stylevalue.Contains("line-through") || classstylevalue.Contains("line-through"))
							{
								hyperlink = "<strike>";							
								concat1 = "</strike>";
								span1stylevalue = span1stylevalue.Replace("text-decoration:line-through;", "");
								span1stylevalue = span1stylevalue.Replace("text-decoration:line-through underline;", "");
								classstylevalue = classstylevalue.Replace("text-decoration:line-through;", "");
								classstylevalue = classstylevalue.Replace("text-decoration:line-through underline;", "");
								newtagsprestring.Append(hyperlink); 
								newtagspoststring.Insert(0, concat1);
							}         
							if (currentstylenamehtml.Contains("vertical-align:+") || span1stylevalue.Contains("vertical-align:+") || classstylevalue.Contains("vertical-align:+"))
							{
								hyperlink = "<sup>";							
								concat1 = "</sup>";
								span1stylevalue = span1stylevalue.Replace("vertical-align:+3pt;", "");
								newtagsprestring.Append(hyperlink); 
								newtagspoststring.Insert(0, concat1);
							} 
							if (currentstylenamehtml.Contains("vertical-align:-") || span1stylevalue.Contains("vertical-align:-") || classstylevalue.Contains("vertical-align:-"))
							{
								hyperlink = "<sub>";							
								concat1 = "</sub>";
								span1stylevalue = span1stylevalue.Replace("vertical-align:-3pt;", "");
								newtagsprestring.Append(hyperlink); 
								newtagspoststring.Insert(0, concat1);
							}	
						} 
						
						// tag close issue correct element insert with strong italic underline etc....
						if (span1stylevalue.Trim() != "")
						{
							newtagsprestring = newtagsprestring.Replace("{3}", span1stylevalue);
              
						}
						else
						{
							newtagsprestring = newtagsprestring.Replace(";{3}", "");
							newtagsprestring = newtagsprestring.Replace("; {3}", "");					
						}
              
						
					
						// Single spaces become non-breaking spaces, and other text is HTML-encoded
						// before it is wrapped in the tags collected for it.
						if (reader.Value != "")
						{
							if (reader.Value == " ")
							{
								targetElement = targetElement + newtagsprestring.ToString() + "&#160;" + newtagspoststring.ToString();
							}
							else
							{
								targetElement = targetElement + newtagsprestring.ToString() + HttpUtility.HtmlEncode(reader.Value) + newtagspoststring.ToString();
							}
						}
						else if (reader.NodeType == System.Xml.XmlNodeType.EndElement && wordextractedstring.ToString() == "" && placeholderfield)
						{
							targetElement = targetElement + newtagsprestring.ToString() + "&#160;" + newtagspoststring.ToString();
						}
					}
				}
			}
			
			// Emits span content collected in this pass. Captured markup is appended raw, and
			// plain text is encoded. When nothing was collected, only placeholder paragraphs
			// sitting on an end element get a non-breaking space.
			if (spanendelement)
			{
				if (wordextractedstring.ToString() != "")
				{
					if (wordextractedstring.ToString() == " ")
					{
						targetElement = targetElement + newtagsprestring.ToString() + "&#160;" + newtagspoststring.ToString(); 
					}
					else
					{
						targetElement = targetElement + newtagsprestring.ToString() + wordextractedstring.ToString() + newtagspoststring.ToString();
					}
				}
				else if (reader.NodeType == System.Xml.XmlNodeType.EndElement && wordextractedstring.ToString() == "" && placeholderfield)
				{
					targetElement = targetElement + newtagsprestring.ToString() + "&#160;" + newtagspoststring.ToString(); 
				}
			}
			else
			{
				if (wordextractedstring.ToString() != "")
				{
					if (wordextractedstring.ToString() == " ")
					{
						targetElement = targetElement + newtagsprestring.ToString() + "&#160;" + newtagspoststring.ToString(); 
					}
					else
					{
						targetElement = targetElement + newtagsprestring.ToString() + HttpUtility.HtmlEncode(wordextractedstring.ToString()) + newtagspoststring.ToString();
					}
				}
				else if (reader.NodeType == System.Xml.XmlNodeType.EndElement && wordextractedstring.ToString() == "" && placeholderfield)
				{
					targetElement = targetElement + newtagsprestring.ToString() + "&#160;" + newtagspoststring.ToString(); 
				}
			}
			// Advances past the handled node and then past one end element, so that closing span
			// or paragraph tags never reach the branches above.
			reader.Read();

			if (!reader.EOF)
			{
				if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
					reader.Read();
			}
		}

		// Alignment is applied only by the outermost call, so recursive fragments are not wrapped
		// in nested divs. The p tag's inline text-align takes priority over its class rule. For
		// example, <p style="text-align:center"> wraps the output in <div align="center">.
		if (!recursiveCall)
		{
			paragraphlevelp = false; 
			if (previousstylenamehtml.Trim() != "")
			{
				hyperlinkstylevalue = HtmlUtils.ExtractHTMLPart(previousstylenamehtml, new char[] { ';' }, "text-align:", true); 
				if (hyperlinkstylevalue.Trim() != "")
				{					
					targetElement = "<div align=\"" + hyperlinkstylevalue + "\">" + targetElement + "</div>";
					paragraphlevelp = true;
				} 
			}
			if (paragraphstylenamehtml.Trim() != "" && !paragraphlevelp)
			{
				hyperlinkstylevalue = HtmlUtils.ExtractHTMLPart(paragraphstylenamehtml, new char[] { ';' }, "text-align:", true); 
				if (hyperlinkstylevalue.Trim() != "")
				{					
					targetElement = "<div align=\"" + hyperlinkstylevalue + "\">" + targetElement + "</div>";	
				}			
			}
			// Paragraph styles named Normal-H or Normal-P are forced to left alignment unless an
			// inline alignment was already applied. This wrapper can sit around a div built from
			// the class rule.
			if ((previousStyle.Contains("Normal-H") || previousStyle.Contains("Normal-P")) && !paragraphlevelp)
			{
				targetElement = "<div align=\"left\">" + targetElement + "</div>";
			}
		} 
		if (targetElement.Contains("<br"))
		{
			// Bare br tags left in the output by the branches that append raw markup are made
			// self-closing.
			targetElement = targetElement.Replace("<br>", "<br />");
		}
		// When nothing was emitted, the original input is returned with its whitespace processed
		// instead of an empty string.
		if (targetElement.Trim() == "") return HtmlUtils.RemoveWhiteSpace(passInStringClone);
		return HtmlUtils.RemoveWhiteSpace(targetElement);   
}
catch(System.Xml.XmlException) 
{
	// On a parse failure the root wrapper is stripped again and the text is returned. This text
	// already includes the psvfc encoding and the image self-closing rewrites.
	return HtmlUtils.RemoveWhiteSpace(passInString.Replace("<html xmlns:w=\"http://schemas.microsoft.com/office/word/2003/wordml\" xmlns:o=\"urn:schemas-microsoft-com:office:office\" xmlns:v=\"urn:schemas-microsoft-com:vml\" xmlns:WX=\"http://schemas.microsoft.com/office/word/2003/auxHint\" xmlns:aml=\"http://schemas.microsoft.com/aml/2001/core\" xmlns:w10=\"urn:schemas-microsoft-com:office:word\" xmlns:tara=\"solratia:tara\" xmlns:st1=\"urn:schemas-microsoft-com:office:smarttags\" xmlns:st2=\"urn:schemas:contacts\">","").Replace("</html>","")); 
                     
}
finally
{ 
	// The reader is closed on every path, including the early return from the smart tag branch.
	if (reader != null)
	{
		reader.Close();
	}
}
}
}
}
