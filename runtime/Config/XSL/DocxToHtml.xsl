<?xml version="1.0" encoding="utf-8"?>
<!-- Renders the flat WordML of a .docx (OpcTransformTool.OpcToXml: pkg:package/pkg:part) to the
     prerendered review page (MSWordAdapter customProperty docxToHtmlTemplate, loaded by
     Docx2Html for ToHtml.PreRenderWordDocx). PostProcessHTML1 stores the result as "html" "1" and
     PrepareTinyMCEFormattedXHTML turns it into "html" "2"; WordDocumentStructure reads "html" "1"
     line by line, so every tara: marker below starts its own line.
     A paragraph's id is the paragraphId of its taraParaMarker customXml where it has one, else
     its number among the body paragraphs outside text boxes, in document order, six digits wide;
     DocxDocumentMap.xsl and DocxDocumentEditMap.xsl number them the same way.
     Word comments are written as WordCommentsImporter reads them: commentstart/commentend at their
     range marks, an empty msocomanchor at the reference, and one msocomtxt div per comment after
     the body; the importer takes them out when the review imports Word comments. -->
<xsl:stylesheet version="1.0"
  xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
  xmlns:pkg="http://schemas.microsoft.com/office/2006/xmlPackage"
  xmlns:w="http://schemas.openxmlformats.org/wordprocessingml/2006/main"
  xmlns:r="http://schemas.openxmlformats.org/officeDocument/2006/relationships"
  xmlns:a="http://schemas.openxmlformats.org/drawingml/2006/main"
  xmlns:rel="http://schemas.openxmlformats.org/package/2006/relationships"
  xmlns:tara="solratia:tara"
  exclude-result-prefixes="pkg w r a rel">

  <xsl:output method="xml" omit-xml-declaration="yes" indent="no" encoding="utf-8"/>

  <xsl:param name="documentId" select="0"/>
  <xsl:param name="modificationCount" select="0"/>

  <xsl:variable name="nl" select="'&#10;'"/>
  <xsl:variable name="document" select="/pkg:package/pkg:part[@pkg:name='/word/document.xml']/pkg:xmlData/w:document | /w:document"/>
  <xsl:variable name="relationships" select="/pkg:package/pkg:part[@pkg:name='/word/_rels/document.xml.rels']/pkg:xmlData/rel:Relationships"/>
  <xsl:key name="style" match="w:style" use="@w:styleId"/>

  <xsl:template match="/">
    <html>
      <xsl:value-of select="$nl"/>
      <head>
        <xsl:value-of select="$nl"/>
        <style>
          <xsl:value-of select="$nl"/>
          <xsl:text>p{margin:0pt 0pt 6pt 0pt;}</xsl:text>
          <xsl:value-of select="$nl"/>
          <xsl:for-each select="$document/w:body//w:sectPr">
            <xsl:text>.TaraPageSection-</xsl:text>
            <xsl:value-of select="position()"/>
            <xsl:text>{width:</xsl:text>
            <xsl:value-of select="format-number((w:pgSz/@w:w - w:pgMar/@w:left - w:pgMar/@w:right) div 20, '0.0')"/>
            <xsl:text>pt;}</xsl:text>
            <xsl:value-of select="$nl"/>
          </xsl:for-each>
        </style>
        <xsl:value-of select="$nl"/>
        <tara:headerEnd/>
        <xsl:value-of select="$nl"/>
      </head>
      <xsl:value-of select="$nl"/>
      <body>
        <xsl:value-of select="$nl"/>
        <tara:body>
          <xsl:value-of select="$nl"/>
          <tara:sectionBreak sectionId="1"/>
          <xsl:value-of select="$nl"/>
          <xsl:apply-templates select="$document/w:body/*"/>
        </tara:body>
        <xsl:value-of select="$nl"/>
        <xsl:for-each select="/pkg:package/pkg:part[@pkg:name='/word/comments.xml']/pkg:xmlData/w:comments/w:comment">
          <div class="msocomtxt" id="_com_{@w:id}"><a class="msocomoff" data-nativecommentid="{@w:id}" data-parentnativecommentid="" data-author="{@w:author}" data-datetime="{@w:date}"/>
          <xsl:for-each select="w:p"><p><xsl:for-each select=".//w:t"><span><tara:text><xsl:value-of select="."/></tara:text></span></xsl:for-each></p></xsl:for-each>
          </div>
          <xsl:value-of select="$nl"/>
        </xsl:for-each>
      </body>
      <xsl:value-of select="$nl"/>
    </html>
  </xsl:template>

  <!-- Block containers: their contents take their place. -->
  <xsl:template match="w:sdt | w:customXml | w:ins | w:smartTag">
    <xsl:apply-templates select="w:sdtContent/* | *[not(self::w:sdtPr or self::w:sdtEndPr or self::w:customXmlPr or self::w:smartTagPr)]"/>
  </xsl:template>

  <xsl:template match="w:p">
    <xsl:variable name="paragraphId">
      <xsl:call-template name="paragraphId"/>
    </xsl:variable>
    <tara:para paragraphId="{$paragraphId}">
      <xsl:value-of select="$nl"/>
      <p>
        <xsl:variable name="style">
          <xsl:call-template name="paragraphStyle"/>
        </xsl:variable>
        <xsl:if test="string($style) != ''">
          <xsl:attribute name="style"><xsl:value-of select="$style"/></xsl:attribute>
        </xsl:if>
        <xsl:if test="w:pPr/w:bidi[not(@w:val='0' or @w:val='false')]">
          <xsl:attribute name="dir">rtl</xsl:attribute>
        </xsl:if>
        <xsl:value-of select="$nl"/>
        <tara:paraContent paragraphId="{$paragraphId}">
          <xsl:value-of select="$nl"/>
          <xsl:variable name="self" select="generate-id()"/>
          <xsl:variable name="runs" select=".//w:r[generate-id(ancestor::w:p[1]) = $self][not(ancestor::w:del or ancestor::w:moveFrom)]"/>
          <xsl:apply-templates select="$runs | .//w:commentRangeStart[generate-id(ancestor::w:p[1]) = $self] | .//w:commentRangeEnd[generate-id(ancestor::w:p[1]) = $self]"/>
          <xsl:if test="not($runs//w:t[string(.) != ''] or $runs//w:drawing)">
            <span><tara:text>&#160;</tara:text></span>
          </xsl:if>
          <xsl:value-of select="$nl"/>
        </tara:paraContent>
        <xsl:value-of select="$nl"/>
      </p>
      <xsl:value-of select="$nl"/>
    </tara:para>
    <xsl:value-of select="$nl"/>
    <xsl:if test="w:pPr/w:sectPr">
      <tara:sectionBreak sectionId="{count(preceding::w:sectPr) + 2}"/>
      <xsl:value-of select="$nl"/>
    </xsl:if>
  </xsl:template>

  <xsl:template match="w:tbl">
    <table border="1" cellspacing="0" cellpadding="2" style="border-collapse:collapse;">
      <xsl:value-of select="$nl"/>
      <xsl:for-each select="w:tr">
        <tr>
          <xsl:value-of select="$nl"/>
          <xsl:for-each select="w:tc | w:sdt/w:sdtContent/w:tc | w:customXml/w:tc">
            <td style="vertical-align:top;">
              <xsl:if test="w:tcPr/w:gridSpan">
                <xsl:attribute name="colspan"><xsl:value-of select="w:tcPr/w:gridSpan/@w:val"/></xsl:attribute>
              </xsl:if>
              <xsl:value-of select="$nl"/>
              <xsl:apply-templates select="*"/>
            </td>
            <xsl:value-of select="$nl"/>
          </xsl:for-each>
        </tr>
        <xsl:value-of select="$nl"/>
      </xsl:for-each>
    </table>
    <xsl:value-of select="$nl"/>
  </xsl:template>

  <xsl:template match="w:r">
    <xsl:variable name="style">
      <xsl:call-template name="runStyle"/>
    </xsl:variable>
    <xsl:for-each select="w:t | w:tab | w:br | w:cr | w:noBreakHyphen | w:drawing | w:commentReference">
      <xsl:choose>
        <xsl:when test="self::w:commentReference">
          <a class="msocomanchor" id="_anchor_{@w:id}" data-nativecommentid="{@w:id}"/>
        </xsl:when>
        <xsl:when test="self::w:t">
          <span style="{$style}"><tara:text><xsl:value-of select="."/></tara:text></span>
        </xsl:when>
        <xsl:when test="self::w:tab">
          <span style="{$style}"><tara:text>&#160;&#160;&#160;&#160;</tara:text></span>
        </xsl:when>
        <xsl:when test="self::w:noBreakHyphen">
          <span style="{$style}"><tara:text>&#8209;</tara:text></span>
        </xsl:when>
        <xsl:when test="self::w:drawing">
          <xsl:apply-templates select=".//a:blip[1]"/>
        </xsl:when>
        <xsl:otherwise>
          <br/>
        </xsl:otherwise>
      </xsl:choose>
    </xsl:for-each>
  </xsl:template>

  <!-- Pictures are embedded as data URIs from the package's binary parts. -->
  <xsl:template match="a:blip">
    <xsl:variable name="target" select="$relationships/rel:Relationship[@Id = current()/@r:embed]/@Target"/>
    <xsl:variable name="part" select="/pkg:package/pkg:part[@pkg:name = concat('/word/', $target)]"/>
    <xsl:if test="$part/pkg:binaryData">
      <img id="{@r:embed}" name="{$target}" border="0"
           src="data:{$part/@pkg:contentType};base64,{translate($part/pkg:binaryData, '&#10;&#13; ', '')}"/>
    </xsl:if>
  </xsl:template>

  <xsl:template match="w:commentRangeStart"><commentstart id="{@w:id}" data-nativecommentid="{@w:id}"/></xsl:template>
  <xsl:template match="w:commentRangeEnd"><commentend id="{@w:id}" data-nativecommentid="{@w:id}"/></xsl:template>
  <xsl:template match="*"/>

  <xsl:template name="paragraphId">
    <xsl:variable name="marker" select="w:customXml[1]/w:customXmlPr/w:attr[@w:name='paragraphId']/@w:val"/>
    <xsl:choose>
      <xsl:when test="string($marker) != ''"><xsl:value-of select="$marker"/></xsl:when>
      <xsl:otherwise><xsl:number level="any" count="w:p[not(ancestor::w:txbxContent)]" from="w:body" format="000001"/></xsl:otherwise>
    </xsl:choose>
  </xsl:template>

  <!-- Outline level 0..8 of the paragraph, its style or the style that one is based on; empty
       for body text. -->
  <xsl:template name="outlineLevel">
    <xsl:variable name="style" select="key('style', w:pPr/w:pStyle/@w:val)"/>
    <xsl:variable name="level">
      <xsl:choose>
        <xsl:when test="w:pPr/w:outlineLvl"><xsl:value-of select="w:pPr/w:outlineLvl/@w:val"/></xsl:when>
        <xsl:when test="$style/w:pPr/w:outlineLvl"><xsl:value-of select="$style/w:pPr/w:outlineLvl/@w:val"/></xsl:when>
        <xsl:otherwise><xsl:value-of select="key('style', $style/w:basedOn/@w:val)/w:pPr/w:outlineLvl/@w:val"/></xsl:otherwise>
      </xsl:choose>
    </xsl:variable>
    <xsl:if test="string($level) != '' and $level &lt; 9"><xsl:value-of select="$level"/></xsl:if>
  </xsl:template>

  <xsl:template name="paragraphStyle">
    <xsl:variable name="jc" select="w:pPr/w:jc/@w:val"/>
    <xsl:choose>
      <xsl:when test="$jc = 'center'">text-align:center;</xsl:when>
      <xsl:when test="$jc = 'right' or $jc = 'end'">text-align:right;</xsl:when>
      <xsl:when test="$jc = 'both' or $jc = 'distribute'">text-align:justify;</xsl:when>
    </xsl:choose>
    <xsl:if test="w:pPr/w:ind/@w:left | w:pPr/w:ind/@w:start">
      <xsl:text>margin-left:</xsl:text>
      <xsl:value-of select="(w:pPr/w:ind/@w:left | w:pPr/w:ind/@w:start)[1] div 20"/>
      <xsl:text>pt;</xsl:text>
    </xsl:if>
    <xsl:variable name="level">
      <xsl:call-template name="outlineLevel"/>
    </xsl:variable>
    <xsl:if test="string($level) != ''">
      <xsl:text>font-weight:bold;font-size:</xsl:text>
      <xsl:value-of select="16 - 2 * ($level &gt; 0) - 2 * ($level &gt; 1) - 2 * ($level &gt; 2)"/>
      <xsl:text>pt;</xsl:text>
    </xsl:if>
  </xsl:template>

  <xsl:template name="runStyle">
    <xsl:variable name="rPr" select="w:rPr"/>
    <xsl:if test="$rPr/w:b[not(@w:val='0' or @w:val='false')]">font-weight:bold;</xsl:if>
    <xsl:if test="$rPr/w:i[not(@w:val='0' or @w:val='false')]">font-style:italic;</xsl:if>
    <xsl:if test="$rPr/w:u[not(@w:val='none')]">text-decoration:underline;</xsl:if>
    <xsl:if test="$rPr/w:strike[not(@w:val='0' or @w:val='false')]">text-decoration:line-through;</xsl:if>
    <xsl:if test="$rPr/w:color[@w:val != 'auto']">color:#<xsl:value-of select="$rPr/w:color/@w:val"/>;</xsl:if>
    <xsl:if test="$rPr/w:highlight">background-color:<xsl:value-of select="$rPr/w:highlight/@w:val"/>;</xsl:if>
    <xsl:if test="$rPr/w:sz">font-size:<xsl:value-of select="$rPr/w:sz/@w:val div 2"/>pt;</xsl:if>
    <xsl:if test="$rPr/w:rFonts/@w:ascii">font-family:'<xsl:value-of select="$rPr/w:rFonts/@w:ascii"/>';</xsl:if>
    <xsl:if test="$rPr/w:vertAlign/@w:val = 'superscript'">vertical-align:super;</xsl:if>
    <xsl:if test="$rPr/w:vertAlign/@w:val = 'subscript'">vertical-align:sub;</xsl:if>
  </xsl:template>

</xsl:stylesheet>
