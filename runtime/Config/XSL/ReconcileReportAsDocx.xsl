<?xml version="1.0" encoding="utf-8"?>
<!-- Reconciliation report as a .docx for Word documents from server version 4.2.0 on
     (ReconReportAsWordGenerator.BuildWordXmlDocument, XslName ReconcileReportAsDocx). Input: the document's stored
     flat WordML ("wordml" "1", a pkg:package); the report body comes from the file named by markUpFilename
     (xhtml2Word.xsl output: markup/w:body). The result is docoutput.xml: the document's package with the body of
     /word/document.xml replaced by the report, ahead of the body's own closing section properties, and its other
     parts (styles, numbering, headers) kept; ConvertOutputToWordFormat packs it into docoutput.docx. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
  xmlns:pkg="http://schemas.microsoft.com/office/2006/xmlPackage"
  xmlns:w="http://schemas.openxmlformats.org/wordprocessingml/2006/main">
  <xsl:output method="xml" encoding="utf-8" indent="no" />
  <xsl:param name="markUpFilename" />
  <xsl:param name="docTitle" />
  <xsl:param name="reviewTitle" />

  <xsl:template match="@* | node()">
    <xsl:copy><xsl:apply-templates select="@* | node()" /></xsl:copy>
  </xsl:template>

  <xsl:template match="pkg:part[@pkg:name = '/word/document.xml']/pkg:xmlData/w:document/w:body">
    <xsl:copy>
      <xsl:apply-templates select="@*" />
      <w:p><w:r><w:rPr><w:b /><w:sz w:val="36" /></w:rPr><w:t><xsl:value-of select="$reviewTitle" /></w:t></w:r></w:p>
      <w:p><w:r><w:t><xsl:value-of select="$docTitle" /></w:t></w:r></w:p>
      <xsl:copy-of select="document($markUpFilename)/markup/w:body/*" />
      <xsl:copy-of select="w:sectPr" />
    </xsl:copy>
  </xsl:template>
</xsl:stylesheet>
