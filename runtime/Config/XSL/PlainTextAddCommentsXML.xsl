<?xml version="1.0" encoding="utf-8"?>
<!-- The refresh of single paragraphs of the PlainText review view (PlainTextAdapter customProperties
     addCommentsXMLTemplate, run by GetAsHtml in XML mode): a comments element, after the XML declaration,
     with a paragraph[@id] per line holding the line's div as PlainTextAddComments.xsl renders it.
     GetAsHtml keeps the paragraphs it resends. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">

  <xsl:import href="PlainTextAddComments.xsl"/>

  <xsl:output method="xml" encoding="utf-8" omit-xml-declaration="no" indent="no"/>

  <xsl:template match="/text">
    <comments reviewId="{$reviewId}" documentId="{$documentId}">
      <xsl:for-each select="lines/line">
        <paragraph id="{position()}">
          <xsl:call-template name="line"/>
        </paragraph>
      </xsl:for-each>
    </comments>
  </xsl:template>

</xsl:stylesheet>
