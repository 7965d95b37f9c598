<?xml version="1.0" encoding="utf-8"?>
<!-- Contact-support mail (EmailManager.SendGeneralEmail, type Support, from Public/ContactSupport.aspx). Input:
     TaraEmailParams/Parameters[@From, @sendername, @emailto, @textblock1 (the question), @textblock2 (system
     details), @textblock3 (subject suffix)]. Output: email/header and email/body. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="xml" indent="no" />
  <xsl:param name="fromsystem" />
  <xsl:variable name="p" select="/TaraEmailParams/Parameters" />

  <xsl:template match="/TaraEmailParams">
    <email>
      <header>
        <to><xsl:value-of select="$p/@emailto" /></to>
        <from><xsl:value-of select="$p/@From" /></from>
        <subject><xsl:value-of select="concat('Support request ', $p/@textblock3)" /></subject>
      </header>
      <body>
        <xsl:value-of select="concat('From: ', $p/@sendername, ' &lt;', $p/@From, '&gt;&#10;&#10;', $p/@textblock1,
          '&#10;&#10;', $p/@textblock2, '&#10;')" />
      </body>
    </email>
  </xsl:template>
</xsl:stylesheet>
