/*
 * Recursively rewrites a mixed tree of plain HTML names, elements in the `ns` namespace and VML
 * elements into the editor's HTML. Each call handles one node and returns one of four things: an
 * `XElement`, a sequence of converted children, a string, or null. The LINQ to XML constructors
 * flatten sequences and skip nulls, so returning the children unwraps an element and returning
 * null drops it. Style text flows down through parameters: a `p` computes the div style used by
 * `paraContent`, and spans hand their merged style to inner text. The first matching branch wins,
 * so spans with no child elements are dropped before any later span branch is tried.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Globalization;
using OpenXmlPowerTools;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord
{
	public partial class ToHtml
	{
        /// <summary>
        /// `rootEl` is only searched for `ns` `style` elements to resolve class names, and
        /// `allnumberingElements` is appended to for every bullet. The three strings and
        /// `parentIsFE` are passed by value, so a change made in one branch reaches only that
        /// node's descendants.
        /// </summary>
        public virtual object ConvertToXHtml2(XElement rootEl, XNode node, string strParaDiv, string strAncestorStyle, string strParentStyle, List<XElement> allnumberingElements, Boolean parentIsFE)
        {
            // Non-element nodes such as comments or bare text fall through to the final null. Only
            // element children are ever recursed into, so text appears in the output only through
            // the `ns` `text` branch.
            if (node is XElement)
            {
                XElement el = (XElement)node;

                // An `img` must carry a `src` attribute, because every comparison below reads it
                // directly. Matching trims and lowercases with the invariant culture, so "
                // ../Images/Break_Page.gif " counts as the page-break marker.
                if (el.Name == "img")
                {
                    //Convert Image element to new tag as per new HTML format
                    if (el.Attribute("src").Value.Trim().ToLower(CultureInfo.InvariantCulture) != "../images/hardhyphen.gif" && el.Attribute("src").Value.Trim().ToLower(CultureInfo.InvariantCulture) != "../images/break_page.gif"
                        && el.Attribute("src").Value.Trim().ToLower(CultureInfo.InvariantCulture) != "../images/break_column.gif" && el.Attribute("src").Value.Trim().ToLower(CultureInfo.InvariantCulture) != "../images/bookmark.gif"
                        && el.Attribute("src").Value.Trim().ToLower(CultureInfo.InvariantCulture) != "../images/bookmarkc.gif")
                    {
                        // A real picture is replaced by a placeholder icon, and the original,
                        // untrimmed `src` is kept in `alt`. For example, src "media/image1.png"
                        // becomes src "../images/picturebox.gif" with alt "media/image1.png". A
                        // missing `id` or `name` becomes an empty attribute rather than being left
                        // out.
                        return new XElement(el.Name,
                                       new XAttribute("src", "../images/picturebox.gif"),
                                       new XAttribute("border", "0"),
                                       new XAttribute("alt", el.Attribute("src").Value),
                                       new XAttribute("id", el.Attribute("id") != null ? el.Attribute("id").Value : ""),
                                       new XAttribute("name", el.Attribute("name") != null ? el.Attribute("name").Value : ""));
                    }
                    else
                    {

                        // Marker images keep their own `src`, and `alt` gets a readable label
                        // chosen by the same trimmed, lowercased comparison. The `style` attribute
                        // is copied so that the marker keeps its height.
                        string strName = string.Empty;
                        if (el.Attribute("src").Value.Trim().ToLower(CultureInfo.InvariantCulture) == "../images/hardhyphen.gif") strName = "Hard hyphen";
                        else if (el.Attribute("src").Value.Trim().ToLower(CultureInfo.InvariantCulture) == "../images/break_page.gif") strName = "Page break";
                        else if (el.Attribute("src").Value.Trim().ToLower(CultureInfo.InvariantCulture) == "../images/break_column.gif") strName = "Column break";
                        else if (el.Attribute("src").Value.Trim().ToLower(CultureInfo.InvariantCulture) == "../images/bookmark.gif") strName = "Bookmark start";
                        else if (el.Attribute("src").Value.Trim().ToLower(CultureInfo.InvariantCulture) == "../images/bookmarkc.gif") strName = "Bookmark end";

                        //For keeping proper image height.
                        XAttribute strStyleAttr = el.Attribute("style");
                        return new XElement(el.Name,
                                       new XAttribute("src", el.Attribute("src").Value),
                                       new XAttribute("border", "0"),
                                       new XAttribute("alt", strName),
                                       new XAttribute("style", strStyleAttr == null ? string.Empty : strStyleAttr.Value),
                                       new XAttribute("id", el.Attribute("id") != null ? el.Attribute("id").Value : ""),
                                       new XAttribute("name", el.Attribute("name") != null ? el.Attribute("name").Value : ""));
                    }
                }
                else if (el.Name == "a")
                {
                    // Anchors whose `name` starts with "_msoanchor_" are removed together with
                    // everything inside them.
                    if (el.Attribute("name") != null && el.Attribute("name").Value.StartsWith("_msoanchor_"))
                        return null;
                    else if (el.Attribute("name") != null && el.Attribute("name").Value.StartsWith("_Toc"))
                    {
                        //Convert Toc items

                        XElement _paraElement = el.Ancestors(ns + "paraContent").FirstOrDefault();
                        // A TOC anchor is converted only when three things hold: it sits inside an
                        // `ns` `paraContent`, that element has a non-empty `paragraphId`, and a
                        // `taraBullet` sibling precedes the anchor. Otherwise it is dropped at the
                        // final return of this branch.
                        if (_paraElement != null)
                        {
                            // This attribute is spelled `paragraphId`, unlike the lowercase
                            // `paragraphid` read by the field-code branch.
                            string _paraID = _paraElement.Attribute("paragraphId") != null ? _paraElement.Attribute("paragraphId").Value : string.Empty;
                            // This takes the first preceding sibling named `taraBullet` in
                            // document order, not the nearest one.
                            XElement _bulletElement = el.ElementsBeforeSelf("taraBullet").FirstOrDefault();
                            // An empty paragraph id or a missing bullet means no marker is
                            // produced.
                            if (_paraID != string.Empty && _bulletElement != null)
                            {
                                // The bullet's full text value becomes the second half of the
                                // marker's `alt`.
                                string _nodeData = _bulletElement.Value;

                                // The `taraTemp` wrapper holds a TOC icon whose `alt` is
                                // "paragraphId|bulletText" and a rebuilt anchor with an empty
                                // `href`. For example, paragraph "P12" with bullet text "1.2"
                                // gives alt "P12|1.2". The anchor must have `id` and `style`
                                // attributes, because they are joined as "id|style" into the new
                                // `id`.
                                return new XElement("taraTemp",
                                           new XElement("img",
                                                       new XAttribute("src", "../images/toc.gif"),
                                                       new XAttribute("border", "0"),
                                                       new XAttribute("alt", _paraID + "|" + _nodeData)),
                                           new XElement(el.Name,
                                                        new XAttribute("name", el.Attribute("name").Value),
                                                        new XAttribute("href", ""),
                                                        new XAttribute("id", el.Attribute("id").Value + "|" + el.Attribute("style").Value))
                                                        );
                            }
                        }

                        // Any `_Toc` anchor that failed the checks above is removed entirely.
                        return null;
                    }
                    else
                    {
                        //To set paraContent as editable for footnote and endnote data.
                        if (el.Attribute("name") != null && (el.Attribute("name").Value.StartsWith("_ftnref") || el.Attribute("name").Value.StartsWith("_ednref")))
                        {
                            // This flag affects only this anchor's descendants. It changes how
                            // their `ns` `text` elements are emitted further down.
                            parentIsFE = true;
                        }
                        // Other anchors are copied with every attribute, and their element
                        // children are converted recursively.
                        return new XElement(el.Name,
                                       el.Attributes().Select(a => new XAttribute(a.Name, a.Value)),
                                       el.Elements().Select(e => ConvertToXHtml2(rootEl, e, strParaDiv, strAncestorStyle, strParentStyle, allnumberingElements, parentIsFE)));
                    }
                }
                else if (el.Name == "taraNonEditable")
                {
                    //Convert custom tags support attributes.
                    if (el.Ancestors(ns + "paraContent").Any())
                    {
                        // Inside a paragraph, the wrapper becomes a `span` that carries its
                        // identity and permission flags. The `class`, `id`, `type`, can-edit and
                        // can-delete attributes must all be present. The two optional flags are
                        // added only when they are non-empty.
                        return new XElement("span",
                            new XAttribute("class", el.Attribute("class").Value),
                            new XAttribute("id", el.Attribute("id").Value),
                            new XAttribute(dataTypeAttribute, el.Attribute("type").Value),
                            new XAttribute(dataCanEditAttribute, el.Attribute(dataCanEditAttribute).Value),
                            new XAttribute(dataCanDeleteAttribute, el.Attribute(dataCanDeleteAttribute).Value),
                            string.IsNullOrEmpty(el.Attribute(dataPRNonDeletableAttribute)?.Value) ? null : new XAttribute(dataPRNonDeletableAttribute, el.Attribute(dataPRNonDeletableAttribute).Value),
                            string.IsNullOrEmpty(el.Attribute(dataHasDuplicateDataSourceAttribute)?.Value) ? null : new XAttribute(dataHasDuplicateDataSourceAttribute, el.Attribute(dataHasDuplicateDataSourceAttribute).Value),
                            el.Elements().Select(e => ConvertToXHtml2(rootEl, e, strParaDiv, strAncestorStyle, strParentStyle, allnumberingElements, parentIsFE)));
                    }
                    else
                    {
                        // Outside a paragraph, the wrapper itself disappears. Its converted
                        // children are spliced into the caller's element in its place.
                        return el.Elements().Select(e => ConvertToXHtml2(rootEl, e, strParaDiv, strAncestorStyle, strParentStyle, allnumberingElements, parentIsFE));
                    }
                }
                else if (el.Name == "taraBullet")
                {
                    //Conver bullets to normal links so that we can click on links and it will show the properties.
                    string _ilvl = el.Attribute("ilvl") != null ? el.Attribute("ilvl").Value : "0";
                    // A missing `ilvl` or `ilfo` defaults to "0". For example, ilvl "2" with no
                    // ilfo gives href "#TaraBullet|2|0".
                    string _ilfo = el.Attribute("ilfo") != null ? el.Attribute("ilfo").Value : "0";
                    // A missing `style` becomes an empty style attribute on the link.
                    string _style = el.Attribute("style") != null ? el.Attribute("style").Value : "";
                    // The bullet becomes a non-editable `span` wrapping a link whose `href`
                    // encodes the level and list values. The bullet's converted children become
                    // the link text.
                    XElement _newLink = new XElement("span",
                                                     new XAttribute("class", "mceNonEditable"),
                                                     new XElement("a",
                                                                    new XAttribute("style", _style),
                                                                    new XAttribute("id", "TaraBullet"),
                                                                    new XAttribute("href", "#TaraBullet|" + _ilvl + "|" + _ilfo),
                                                el.Elements().Select(e => ConvertToXHtml2(rootEl, e, strParaDiv, strAncestorStyle, strParentStyle, allnumberingElements, parentIsFE))));
                    // The same element instance is both recorded here and returned into the output
                    // tree. Code that later works through the list therefore reaches the nodes
                    // that were actually emitted.
                    allnumberingElements.Add(_newLink);
                    // The result is returned directly, so a bullet is never unwrapped or dropped
                    // by later branches.
                    return _newLink;
                }
                else if (el.Name == "tarafieldcode")
                {
                    //Conver field code tags to temporary tag so that taraField won't execute before taraFieldCode while doing element replacement. 
                    int _delCount = el.Elements().Where(a => a.Name.ToString().ToLower(CultureInfo.InvariantCulture) != "del").Count();
                    // A field code with no children, or with only `del` children, is dropped. The
                    // comparison uses the lowercased full name string, so a namespaced `del` would
                    // not match and would count as content.
                    if (_delCount == 0) { return null; }
                    // Every attribute below falls back to an empty string, so the pipe-separated
                    // layout always keeps its position count.
                    string _parentId = el.Attribute("paragraphid") != null ? el.Attribute("paragraphid").Value : string.Empty;
                    string _psvfc = el.Attribute("psvfc") != null ? el.Attribute("psvfc").Value : string.Empty;
                    string _psvtype1 = el.Attribute("psvtype1") != null ? el.Attribute("psvtype1").Value : string.Empty;
                    string _psvtype2 = el.Attribute("psvtype2") != null ? el.Attribute("psvtype2").Value : string.Empty;
                    string _psvtype3 = el.Attribute("psvtype3") != null ? el.Attribute("psvtype3").Value : string.Empty;
                    string _value = el.Attribute("value") != null ? el.Attribute("value").Value : string.Empty;
                    // For example, paragraphid "P3", psvfc "DATE" and value "x" give "P3|DATE|x".
                    string _info = _parentId + "|" + _psvfc + "|" + _value;
                    // The three type fields are appended only when the first one is set. For
                    // example, psvtype1 "A" with the others empty gives "P3|DATE|x|A||".
                    if (_psvtype1 != string.Empty)
                    {
                        // The second and third types are appended even when empty, so the suffix
                        // always has three slots.
                        _info = _info + "|" + _psvtype1 + "|" + _psvtype2 + "|" + _psvtype3;
                    }
                    // The converted content is bracketed by an opening marker carrying `_info` and
                    // a closing marker whose `alt` is "paragraphId=" plus the paragraph id. Both
                    // sit inside one `taraTemp` wrapper.
                    return new XElement("taraTemp",
                                           new XElement("img",
                                                       new XAttribute("src", "../images/fieldcode.gif"),
                                                       new XAttribute("border", "0"),
                                                       new XAttribute("alt", _info)),
                                        el.Elements().Select(e => ConvertToXHtml2(rootEl, e, strParaDiv, strAncestorStyle, strParentStyle, allnumberingElements, parentIsFE)),
                                        new XElement("img",
                                               new XAttribute("src", "../images/fieldcodec.gif"),
                                               new XAttribute("border", "0"),
                                               new XAttribute("alt", "paragraphId=" + _parentId)));
                }
                else if (el.Name == "p")
                {
                    // Span styles from outside a paragraph must not leak into it, so both
                    // inherited style strings start empty at each `p`.
                    strAncestorStyle = string.Empty;
                    strParentStyle = string.Empty;
                    // This holds the resolved text of the paragraph's class style. It stays empty
                    // when there is no class or no matching style.
                    string _styleOfChildNode = string.Empty;

                    //The following logic is added to resolve paragraph css classes and add style for the paragraph
                    if (el.Attribute("class") != null)
                    {
                        // A class is resolved by finding the first `ns` `style` element whose
                        // `styleName` equals it and taking its text. Every `style` scanned must
                        // have a `styleName` attribute.
                        var styleFromXml = rootEl.Descendants(ns + "style").Where(e => e.Attribute("styleName").Value == el.Attribute("class").Value).FirstOrDefault();
                        if (styleFromXml != null)
                        {
                            _styleOfChildNode = styleFromXml.Value;
                        }
                    }


                    // The paragraph's inline style is read only for alignment here. The `p` itself
                    // keeps its original attributes below.
                    string _paraStyle = el.Attribute("style") != null ? el.Attribute("style").Value : string.Empty;




                    string _extractedStylestr;
                    // Alignment from the inline style wins over the class style, and left is the
                    // default. Matching is literal, so "text-align: center" with a space after the
                    // colon is read as left.
                    if (_paraStyle.Contains("text-align:"))
                    {
                        // The output always uses the spaced form, such as "text-align: center;".
                        _extractedStylestr = _paraStyle.Contains("text-align:right") ? "text-align: right;" : _paraStyle.Contains("text-align:center") ? "text-align: center;" : _paraStyle.Contains("text-align:justify") ? "text-align: justify;" : "text-align: left;";
                    }
                    else
                    {
                        // With no inline alignment, the same literal lookup runs on the class
                        // style text.
                        _extractedStylestr = _styleOfChildNode.Contains("text-align:right") ? "text-align: right;" : _styleOfChildNode.Contains("text-align:center") ? "text-align: center;" : _styleOfChildNode.Contains("text-align:justify") ? "text-align: justify;" : "text-align: left;";
                    }

                    // If the paragraph has highlighters then add the desired highlighters to the styles and add to the paragraph

                    string paraStyle = _extractedStylestr;
                    // Only the class style is searched for a background color. A highlight set in
                    // the inline style is not carried over.
                    if (_styleOfChildNode.Contains("background-color"))
                    {
                        // The text is cut from the last "background-color" to the end, then
                        // trimmed after its first semicolon. For example,
                        // "color:red;background-color:yellow;font-size:10pt;" becomes
                        // "background-color:yellow;".
                        var highlighters = _styleOfChildNode.Remove(0, _styleOfChildNode.LastIndexOf("background-color"));
                        // A declaration with no closing semicolon is ignored rather than
                        // half-copied.
                        if (!highlighters.Contains(";"))
                        {
                            highlighters = string.Empty;
                        }
                        else
                        {
                            // The trim is applied only when text follows the first semicolon.
                            if ((highlighters.Length > (highlighters.IndexOf(";") + 1)))
                            {
                                // This keeps everything up to and including the first semicolon.
                                highlighters = highlighters.Remove(highlighters.IndexOf(";") + 1);
                            }
                        }
                        // The result puts the highlight first, for example
                        // "background-color:yellow;text-align: left;".
                        paraStyle = highlighters + _extractedStylestr;
                    }

                    // The computed style is not set on the `p`. It goes down as `strParaDiv` and
                    // becomes the style of the `div` built in the `paraContent` branch.
                    XElement _paraResult = new XElement(el.Name,
                                   el.Attributes().Select(a => new XAttribute(a.Name, a.Value)),
                                   el.Elements().Select(e => ConvertToXHtml2(rootEl, e, paraStyle, strAncestorStyle, strParentStyle, allnumberingElements, parentIsFE)));
                    // The paragraph itself is always rebuilt, whatever its content.
                    return _paraResult;
                }
                else if (el.Name == "span" && !el.HasElements)
                {
                    //The following logic is to ignore the span tags without child elements
                    return null;
                }
                else if (el.Name == "span" && el.Parent.Name == "p" && (el.Attribute("class") != null || el.Attribute("style") != null))
                {
                    //The following logic is added for the ResolveDivCssClasses to resolve proper css classes for the div tag and add the resolved style to the element

                    var containerStyle = string.Empty;
                    // This branch takes only spans that sit directly under a `p`, carry a class or
                    // style, and have child elements.
                    if (el.Attribute("class") != null)
                    {
                        // This uses the same first-match class lookup as the paragraph branch.
                        var styleFromXml = rootEl.Descendants(ns + "style").Where(e => e.Attribute("styleName").Value == el.Attribute("class").Value).FirstOrDefault();
                        if (styleFromXml != null)
                        {
                            containerStyle = styleFromXml.Value;
                        }
                    }

                    // A missing inline style is treated as an empty string.
                    var styleValue = el.Attribute("style") != null ? el.Attribute("style").Value : string.Empty;

                    // The class style comes first, so inline declarations placed after it take
                    // precedence. For example, "font-weight:bold;" plus "color:red;" gives
                    // "font-weight:bold;color:red;".
                    var completeStyle = containerStyle.Trim() + styleValue.Trim();


                    // The span keeps its own attributes. Its merged style reaches descendants as
                    // `strAncestorStyle`.
                    return new XElement(el.Name,
                       el.Attributes().Select(a => new XAttribute(a.Name, a.Value)),
                       el.Elements().Select(e => ConvertToXHtml2(rootEl, e, strParaDiv, completeStyle, strParentStyle, allnumberingElements, parentIsFE)));
                }
                else if (el.Name == ns + "paraContent")
                {
                    // `dir` comes from the nearest `p` ancestor that has one. The attribute is
                    // emitted on the `div` only when it is non-empty.
                    string _direction = el.Ancestors("p").Attributes("dir").FirstOrDefault()?.Value;
                    // The ancestor check runs before the plain case.
                    if (el.Ancestors("taraNonEditable").Any())
                    {
                        //Check the parent element is taraNonEditable.
                        //If yes then get the attributes from taraNonEditable

                        IEnumerable<XElement> _nonEditableEle = el.Ancestors("taraNonEditable");
                        // `id` and `class` come from the nearest `taraNonEditable` ancestor that
                        // has them. If none has them, reading `.Value` fails.
                        string _id = _nonEditableEle.Attributes("id").FirstOrDefault().Value;
                        // `class` is looked up the same way.
                        string _class = _nonEditableEle.Attributes("class").FirstOrDefault().Value;
                        // The `paraContent` keeps its name and attributes and gets a single styled
                        // `div`. That `div` holds a `span` rebuilding the non-editable wrapper
                        // around the converted content.
                        return new XElement(el.Name,
                                        el.Attributes().Select(a => new XAttribute(a.Name, a.Value)),
                                            new XElement("div",
                                                new XAttribute("style", strParaDiv),
                                                string.IsNullOrEmpty(_direction) ? null : new XAttribute("dir", _direction),
                                                new XElement("span",
                                                    new XAttribute("class", _class),
                                                    new XAttribute("id", _id),
                                                    new XAttribute(dataTypeAttribute, el.Attribute("type") != null ? el.Attribute("type").Value : el.Ancestors("taraNonEditable").Attributes("type").FirstOrDefault().Value),
                                                    new XAttribute(dataCanEditAttribute, el.Attribute(dataCanEditAttribute) != null ? el.Attribute(dataCanEditAttribute).Value : el.Ancestors("taraNonEditable").Attributes(dataCanEditAttribute).FirstOrDefault().Value),
                                                    new XAttribute(dataCanDeleteAttribute, el.Attribute(dataCanDeleteAttribute) != null ? el.Attribute(dataCanDeleteAttribute).Value : el.Ancestors("taraNonEditable").Attributes(dataCanDeleteAttribute).FirstOrDefault().Value),
	                                                string.IsNullOrEmpty(el.Attribute(dataPRNonDeletableAttribute)?.Value) ? null : new XAttribute(dataPRNonDeletableAttribute, el.Attribute(dataPRNonDeletableAttribute).Value),
					                                string.IsNullOrEmpty(el.Attribute(dataHasDuplicateDataSourceAttribute)?.Value) ? null : new XAttribute(dataHasDuplicateDataSourceAttribute, el.Attribute(dataHasDuplicateDataSourceAttribute).Value),
                                                    el.Elements().Select(e => ConvertToXHtml2(rootEl, e, strParaDiv, strAncestorStyle, strParentStyle, allnumberingElements, parentIsFE))
                                                    )));
                    }
                    else
                    {
                        // Without a non-editable ancestor, the children are placed directly in the
                        // styled `div`.
                        return new XElement(el.Name,
                                        el.Attributes().Select(a => new XAttribute(a.Name, a.Value)),
                                            new XElement("div",
                                                new XAttribute("style", strParaDiv),
                                                string.IsNullOrEmpty(_direction) ? null : new XAttribute("dir", _direction),
                                                el.Elements().Select(e => ConvertToXHtml2(rootEl, e, strParaDiv, strAncestorStyle, strParentStyle, allnumberingElements, parentIsFE))
                                            ));
                    }
                }
                else if (el.Name == ns + "text"
                    || (el.Name == "span" && el.Parent.Name != "p" && (el.Attribute("class") != null || el.Attribute("style") != null))
                    || (el.Name == "span" && el.Attribute("class") == null && el.Attribute("style") == null))
                {
                    // This branch also handles spans under other parents and spans with neither a
                    // class nor a style. The variable name aside, it holds the full resolved class
                    // style text.
                    string strFontFamily = string.Empty;
                    if (el.Attribute("class") != null)
                    {
                        var styleFromXml = rootEl.Descendants(ns + "style").Where(e => e.Attribute("styleName").Value == el.Attribute("class").Value).FirstOrDefault();
                        if (styleFromXml != null)
                        {
                            strFontFamily = styleFromXml.Value;
                        }
                    }

                    // A missing inline style is treated as an empty string.
                    var styleValueForSpan = el.Attribute("style") != null ? el.Attribute("style").Value : string.Empty;

                    // The class style comes first, then the inline style, both trimmed.
                    var completeStyleForSpan = strFontFamily.Trim() + styleValueForSpan.Trim();

                    string strStyle;
                    //The below assignment is to handle nested text tags(test0001.docx - third line in 2nd column).
                    if (el.Name == ns + "text")
                    {
                        // For text elements, the style of the nearest enclosing non-`p` span wins
                        // over the style of the `p`-level span. Spans themselves inherit only the
                        // `p`-level span's style.
                        strStyle = strParentStyle.Trim() == string.Empty ? strAncestorStyle.Trim() : strParentStyle.Trim();
                    }
                    else
                    {
                        // The span's own style travels on to its children separately, as
                        // `strParentStyle`.
                        strStyle = strAncestorStyle.Trim();
                    }

                    // An empty font-family declaration is stripped from the own style.
                    if (completeStyleForSpan.Contains("font-family:;"))
                    {
                        completeStyleForSpan = completeStyleForSpan.Replace("font-family:;", string.Empty);
                    }
                    // The same empty declaration is stripped from the inherited style.
                    if (strStyle.Contains("font-family:;"))
                    {
                        strStyle = strStyle.Replace("font-family:;", string.Empty);
                    }

                    //Huge issue discovered in span styles(test0001.docx - refer Bold italic issue.jpg). Unless unwanted markups are removed(non-italic) spans are not working. Just a workaround is applied to resolve the issue for now.

                    if ((completeStyleForSpan.Contains("font-weight:bold;")) && strStyle.Contains("font-weight:bold;"))
                    {
                        strStyle = strStyle.Replace("font-weight:bold;", string.Empty);
                    }

                    // The inherited style goes first, so the element's own declarations come later
                    // and override it. Continuing the example, the result is
                    // "color:blue;font-weight:bold;".
                    completeStyleForSpan = strStyle + completeStyleForSpan;
                    // The check is repeated on the joined string, because the two halves were only
                    // cleaned separately.
                    if (completeStyleForSpan.Contains("font-family:;"))
                    {
                        completeStyleForSpan = completeStyleForSpan.Replace("font-family:;", string.Empty);
                    }

                    // `Value` joins all descendant text, so any markup nested inside a text
                    // element is flattened here.
                    var _value = el.Value;
                    //Case test1124(a)
                    if (el.Name == (ns + "text") &&
                        ((el.Parent.Name == ns + "paraContent" || el.Parent.Name == "tarafieldcode" || el.Parent.Name == "taraNonEditable" || el.Parent.Name == "taraBullet" || el.Parent.Name == "ins")
                        || !parentIsFE))
                    {
                        // Empty text adds nothing to the output.
                        if (string.IsNullOrEmpty(_value))
                        {
                            // An empty string is returned rather than null.
                            return string.Empty;
                        }
                        else if (el.Parent.Name == "span")
                        {
                            // A parent span already carries the style, so the raw text is returned
                            // to avoid a second span.
                            return _value;
                        }
                        else if (el.Parent.Name == "option")
                        {
                            // Text inside an `option` stays plain, since a `span` is not expected
                            // there.
                            return _value;
                        }
                        else
                        {
                            // Any other text is wrapped in a `span` that carries the merged style.
                            return new XElement("span", new XAttribute("style", completeStyleForSpan), _value);
                        }
                    }
                    else if (el.Name == ns + "text")
                    {
                        // Text under a footnote or endnote anchor, with a parent not in the listed
                        // set, is emitted as plain text without a styled span.
                        return _value;
                    }
                    else
                    {
                        // The span is rebuilt with its original `style` replaced by the merged
                        // one, and its other attributes are kept. No `style` attribute is written
                        // when the merge is empty. Its children receive the merged style as
                        // `strParentStyle`.
                        return new XElement(el.Name,
                                   completeStyleForSpan == string.Empty ? null : new XAttribute("style", completeStyleForSpan),
                                   el.Attributes().Where(b => b.Name != "style").Select(a => new XAttribute(a.Name, a.Value)),
                                    el.Elements().Select(e => ConvertToXHtml2(rootEl, e, strParaDiv, strAncestorStyle, completeStyleForSpan, allnumberingElements, parentIsFE)));
                    }
                }
                else if (el.Name == ns + "para" && el.Ancestors(ns + "para").Any())
                {
                    // A `ns` `para` nested inside another is kept as `NestedPara`. The outermost
                    // `para` is unwrapped by the next branch, because this check runs first.
                    return new XElement("NestedPara",
                        el.Elements().Select(e => ConvertToXHtml2(rootEl, e, strParaDiv, strAncestorStyle, strParentStyle, allnumberingElements, parentIsFE)));
                }
                else if (el.Name == "ins" || el.Name == ns + "para" || el.Name == ns + "image" || el.Name == ns + "chart"
                    || el.Name == VML.vml + "group" || el.Name == VML.vml + "shape" || el.Name == VML.vml + "textbox"
                    || el.Name == "taraSupportMisalignedColumns")
                {
                    // These wrappers disappear and their converted children are spliced into the
                    // parent. A VML `shape` or `textbox` is unwrapped here before the VML drop
                    // rule below can see it.
                    return el.Elements().Select(e => ConvertToXHtml2(rootEl, e, strParaDiv, strAncestorStyle, strParentStyle, allnumberingElements, parentIsFE));
                }
                else if (el.Name == "head" || el.Name == "del" || el.Name == VML.vml + "shapetype"
                    || el.Ancestors(VML.vml + "shape").Any() && (el.Name != "img") || el.Ancestors(VML.vml + "group").Any() &&
                        (el.Name != VML.vml + "shape"))
                {
                    // This drops `head`, `del`, VML `shapetype`, anything inside a VML `shape`
                    // other than `img`, and anything inside a VML `group` other than a `shape`.
                    // Elements already matched by earlier branches, such as `paraContent` or text,
                    // never reach this rule.
                    return null;
                }
                else if (el.Name == "html")
                {
                    // The root is rebuilt with only the `msxsl` and `tara` prefix declarations.
                    // The original `html` attributes are not copied.
                    return new XElement("html",
                        new XAttribute(XNamespace.Xmlns + "msxsl", "urn:schemas-microsoft-com:xslt"),
                        new XAttribute(XNamespace.Xmlns + "tara", "solratia:tara"),
                                     el.Elements().Select(e => ConvertToXHtml2(rootEl, e, strParaDiv, strAncestorStyle, strParentStyle, allnumberingElements, parentIsFE)));
                }
                else
                {
                    // Any other element is copied with its attributes, and its element children
                    // are converted recursively.
                    return new XElement(el.Name,
                                     el.Attributes().Select(a => new XAttribute(a.Name, a.Value)),
                                     el.Elements().Select(e => ConvertToXHtml2(rootEl, e, strParaDiv, strAncestorStyle, strParentStyle, allnumberingElements, parentIsFE)));
                }

            }

            // This null tells the calling constructor to omit the node.
            return null;
        }

    }
}
