<?xml version="1.0" encoding="utf-8"?>
<!-- System error and licence warning mail (EmailManager.SendGeneralEmail, type SystemError: queue failures,
     licence limits). Input: TaraEmailParams/Parameters[@emailto, @textblock1 (subject), @textblock2,
     @textblock3 (details)]; the sender is the system address. Output: email/header and email/body. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="xml" indent="no" />
  <xsl:param name="fromsystem" />
  <xsl:variable name="p" select="/TaraEmailParams/Parameters" />

  <xsl:template match="/TaraEmailParams">
    <email>
      <header>
        <to><xsl:value-of select="$p/@emailto" /></to>
        <from><xsl:value-of select="Config/@SystemMailAddress" /></from>
        <subject><xsl:value-of select="$p/@textblock1" /></subject>
      </header>
      <body>
        <xsl:value-of select="concat($p/@textblock2, '&#10;&#10;', $p/@textblock3, '&#10;')" />
      </body>
    </email>
  </xsl:template>
</xsl:stylesheet>
