<?xml version="1.0" encoding="utf-8"?>
<!-- Reconciliation report as a Word 2003 XML document for formats other than Word 2007
     (ReconReportAsWordGenerator.BuildWordXmlDocument, resource name ReconcileReportAsWord). Input: an empty
     reconDocument element; the report body comes from the file named by markUpFilename (html2Word.xsl output:
     markup/w:body). The result is docoutput.xml, which the MSWord.Reconcile conversion saves as a Word file. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
  xmlns:w="http://schemas.microsoft.com/office/word/2003/wordml">
  <xsl:output method="xml" encoding="utf-8" indent="no" />
  <xsl:param name="markUpFilename" />
  <xsl:param name="docTitle" />
  <xsl:param name="reviewTitle" />

  <xsl:template match="/">
    <w:wordDocument>
      <w:body>
        <w:p><w:r><w:rPr><w:b /><w:sz w:val="36" /></w:rPr><w:t><xsl:value-of select="$reviewTitle" /></w:t></w:r></w:p>
        <w:p><w:r><w:t><xsl:value-of select="$docTitle" /></w:t></w:r></w:p>
        <xsl:copy-of select="document($markUpFilename)/markup/w:body/*" />
      </w:body>
    </w:wordDocument>
  </xsl:template>
</xsl:stylesheet>
