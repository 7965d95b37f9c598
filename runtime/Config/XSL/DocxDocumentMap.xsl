<?xml version="1.0" encoding="utf-8"?>
<!-- The paragraph map ("map" "1") of a .docx from its flat WordML (MSWordAdapter customProperties
     documentMapDocxTemplate and diffMapDocxTemplate, loaded by MapGenerator.GenerateDocumentMap).
     Read back by MapGenerator (paragraph/text, heading/text with paragraphId, headingLevel,
     headingNumber), HtmlUtils.GetParagraphInRange and WordDocumentMap (document/@evenHFDifferent,
     section/@sectionId and @firstHFDifferent closing each section, paragraph/@containsObjects).
     Paragraph ids are numbered as in DocxToHtml.xsl. Headings are the paragraphs with an outline
     level (their own, their style's or its base style's) up to tocLevel and with text. -->
<xsl:stylesheet version="1.0"
  xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
  xmlns:pkg="http://schemas.microsoft.com/office/2006/xmlPackage"
  xmlns:w="http://schemas.openxmlformats.org/wordprocessingml/2006/main"
  exclude-result-prefixes="pkg w">

  <xsl:output method="xml" encoding="utf-8" indent="no"/>

  <xsl:param name="tocLevel" select="9"/>
  <xsl:param name="feedbackFilename" select="''"/>
  <xsl:param name="wordControl" select="true()"/>
  <xsl:param name="wordControlVersion" select="'1.00'"/>

  <xsl:variable name="document" select="/pkg:package/pkg:part[@pkg:name='/word/document.xml']/pkg:xmlData/w:document | /w:document"/>
  <xsl:variable name="settings" select="/pkg:package/pkg:part[@pkg:name='/word/settings.xml']/pkg:xmlData/w:settings"/>
  <xsl:key name="style" match="w:style" use="@w:styleId"/>

  <xsl:template match="/">
    <document evenHFDifferent="{boolean($settings/w:evenAndOddHeaders[not(@w:val='0' or @w:val='false')])}">
      <xsl:for-each select="$document/w:body//w:p[not(ancestor::w:txbxContent)]">
        <xsl:variable name="paragraphId">
          <xsl:call-template name="paragraphId"/>
        </xsl:variable>
        <xsl:variable name="self" select="generate-id()"/>
        <xsl:variable name="runs" select=".//w:r[generate-id(ancestor::w:p[1]) = $self][not(ancestor::w:del or ancestor::w:moveFrom)]"/>
        <xsl:variable name="text">
          <xsl:for-each select="$runs/w:t | $runs/w:tab">
            <xsl:choose>
              <xsl:when test="self::w:tab"><xsl:text> </xsl:text></xsl:when>
              <xsl:otherwise><xsl:value-of select="."/></xsl:otherwise>
            </xsl:choose>
          </xsl:for-each>
        </xsl:variable>
        <paragraph paragraphId="{$paragraphId}"
                   containsObjects="{boolean($runs/w:drawing | $runs/w:pict | $runs/w:object)}"
                   containsDrawingObjects="{boolean($runs/w:drawing)}"
                   containsPictObjects="{boolean($runs/w:pict)}">
          <text><xsl:value-of select="$text"/></text>
        </paragraph>
        <xsl:variable name="level">
          <xsl:call-template name="outlineLevel"/>
        </xsl:variable>
        <xsl:if test="string($level) != '' and ($tocLevel &lt; 1 or $level &lt; $tocLevel) and normalize-space($text) != ''">
          <heading paragraphId="{$paragraphId}" headingLevel="{$level + 1}" headingNumber=""><text><xsl:value-of select="normalize-space($text)"/></text></heading>
        </xsl:if>
        <xsl:for-each select="w:pPr/w:sectPr">
          <xsl:call-template name="section"/>
        </xsl:for-each>
      </xsl:for-each>
      <xsl:for-each select="$document/w:body/w:sectPr">
        <xsl:call-template name="section"/>
      </xsl:for-each>
    </document>
  </xsl:template>

  <xsl:template name="section">
    <section sectionId="{count(preceding::w:sectPr) + 1}" firstHFDifferent="{boolean(w:titlePg[not(@w:val='0' or @w:val='false')])}"/>
  </xsl:template>

  <xsl:template name="paragraphId">
    <xsl:variable name="marker" select="w:customXml[1]/w:customXmlPr/w:attr[@w:name='paragraphId']/@w:val"/>
    <xsl:choose>
      <xsl:when test="string($marker) != ''"><xsl:value-of select="$marker"/></xsl:when>
      <xsl:otherwise><xsl:number level="any" count="w:p[not(ancestor::w:txbxContent)]" from="w:body" format="000001"/></xsl:otherwise>
    </xsl:choose>
  </xsl:template>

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

</xsl:stylesheet>
