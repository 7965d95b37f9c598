<?xml version="1.0" encoding="utf-8"?>
<!-- The edit map ("map" "2") of a .docx: the ranges a smart edit can take (MSWordAdapter
     customProperty documentEditMapDocxTemplate, loaded by MapGenerator.GenerateDocumentEditMap
     with the document() function on; map1File names the paragraph map that
     DocxDocumentMap.xsl wrote just before). MapGenerator.GetSmartEditRange reads the Start and
     End paragraph ids of each subsection (a heading up to the paragraph before the next heading
     of the same or a higher level) and each table. Paragraph ids are numbered as in
     DocxToHtml.xsl. -->
<xsl:stylesheet version="1.0"
  xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
  xmlns:pkg="http://schemas.microsoft.com/office/2006/xmlPackage"
  xmlns:w="http://schemas.openxmlformats.org/wordprocessingml/2006/main"
  exclude-result-prefixes="pkg w">

  <xsl:output method="xml" encoding="utf-8" indent="no"/>

  <xsl:param name="tocLevel" select="9"/>
  <xsl:param name="map1File" select="''"/>

  <xsl:variable name="document" select="/pkg:package/pkg:part[@pkg:name='/word/document.xml']/pkg:xmlData/w:document | /w:document"/>
  <xsl:variable name="map1" select="document($map1File)/document"/>

  <xsl:template match="/">
    <document>
      <xsl:for-each select="$map1/heading">
        <xsl:variable name="level" select="number(@headingLevel)"/>
        <xsl:variable name="next" select="following-sibling::heading[number(@headingLevel) &lt;= $level][1]"/>
        <subsection Start="{@paragraphId}">
          <xsl:attribute name="End">
            <xsl:choose>
              <xsl:when test="$next">
                <xsl:value-of select="$next/preceding-sibling::paragraph[2]/@paragraphId"/>
              </xsl:when>
              <xsl:otherwise>
                <xsl:value-of select="$map1/paragraph[last()]/@paragraphId"/>
              </xsl:otherwise>
            </xsl:choose>
          </xsl:attribute>
        </subsection>
      </xsl:for-each>
      <xsl:for-each select="$document/w:body//w:tbl[not(ancestor::w:txbxContent)]">
        <xsl:variable name="paragraphs" select=".//w:p[not(ancestor::w:txbxContent)]"/>
        <xsl:if test="$paragraphs">
          <table>
            <xsl:attribute name="Start">
              <xsl:for-each select="$paragraphs[1]"><xsl:call-template name="paragraphId"/></xsl:for-each>
            </xsl:attribute>
            <xsl:attribute name="End">
              <xsl:for-each select="$paragraphs[last()]"><xsl:call-template name="paragraphId"/></xsl:for-each>
            </xsl:attribute>
          </table>
        </xsl:if>
      </xsl:for-each>
    </document>
  </xsl:template>

  <xsl:template name="paragraphId">
    <xsl:variable name="marker" select="w:customXml[1]/w:customXmlPr/w:attr[@w:name='paragraphId']/@w:val"/>
    <xsl:choose>
      <xsl:when test="string($marker) != ''"><xsl:value-of select="$marker"/></xsl:when>
      <xsl:otherwise><xsl:number level="any" count="w:p[not(ancestor::w:txbxContent)]" from="w:body" format="000001"/></xsl:otherwise>
    </xsl:choose>
  </xsl:template>

</xsl:stylesheet>
