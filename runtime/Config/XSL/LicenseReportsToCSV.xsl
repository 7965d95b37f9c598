<?xml version="1.0" encoding="utf-8"?>
<!-- Licence report as CSV text, sent by Reports/GenerateReport.aspx as csvDownload.csv (ReportManager.GenerateReport,
     type LicenseReport with format "1"). Same input as LicenseReports.xsl. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="text" encoding="utf-8" />
  <xsl:variable name="nl" select="'&#13;&#10;'" />

  <xsl:template match="/">
    <xsl:apply-templates select="users" />
  </xsl:template>

  <xsl:template match="users[@type = 'configured']">
    <xsl:value-of select="concat('Name,Power,Enhanced,Standard,Compose,No licence,Level', $nl)" />
    <xsl:for-each select="user">
      <xsl:call-template name="row">
        <xsl:with-param name="a" select="@Power" /><xsl:with-param name="b" select="@Enhanced" />
        <xsl:with-param name="c" select="@Standard" /><xsl:with-param name="d" select="@Compose" />
        <xsl:with-param name="e" select="@Nolicense" /><xsl:with-param name="f" select="@Level" />
      </xsl:call-template>
    </xsl:for-each>
  </xsl:template>

  <xsl:template match="users[@type = 'active']">
    <xsl:value-of select="concat('Name,Active power,Other power,Active enhanced,Other enhanced,Active standard,Other standard,Level', $nl)" />
    <xsl:for-each select="user">
      <xsl:call-template name="row">
        <xsl:with-param name="a" select="@activePower" /><xsl:with-param name="b" select="@othersPower" />
        <xsl:with-param name="c" select="@activeEnhanced" /><xsl:with-param name="d" select="@othersEnhanced" />
        <xsl:with-param name="e" select="@activeStandard" /><xsl:with-param name="f" select="@othersStandard" />
        <xsl:with-param name="g" select="@Level" />
      </xsl:call-template>
    </xsl:for-each>
  </xsl:template>

  <!-- One line: the user's name, then columns a to f, then g where it is passed. -->
  <xsl:template name="row">
    <xsl:param name="a" /><xsl:param name="b" /><xsl:param name="c" />
    <xsl:param name="d" /><xsl:param name="e" /><xsl:param name="f" /><xsl:param name="g" select="/.." />
    <xsl:call-template name="field"><xsl:with-param name="v" select="@name" /></xsl:call-template>,<xsl:call-template name="field"><xsl:with-param name="v" select="$a" /></xsl:call-template>,<xsl:call-template name="field"><xsl:with-param name="v" select="$b" /></xsl:call-template>,<xsl:call-template name="field"><xsl:with-param name="v" select="$c" /></xsl:call-template>,<xsl:call-template name="field"><xsl:with-param name="v" select="$d" /></xsl:call-template>,<xsl:call-template name="field"><xsl:with-param name="v" select="$e" /></xsl:call-template>,<xsl:call-template name="field"><xsl:with-param name="v" select="$f" /></xsl:call-template>
    <xsl:if test="$g">,<xsl:call-template name="field"><xsl:with-param name="v" select="$g" /></xsl:call-template></xsl:if>
    <xsl:value-of select="$nl" />
  </xsl:template>

  <!-- One CSV field in double quotes, inner quotes doubled. -->
  <xsl:template name="field">
    <xsl:param name="v" />
    <xsl:text>"</xsl:text>
    <xsl:call-template name="quotes"><xsl:with-param name="s" select="string($v)" /></xsl:call-template>
    <xsl:text>"</xsl:text>
  </xsl:template>

  <xsl:template name="quotes">
    <xsl:param name="s" />
    <xsl:choose>
      <xsl:when test="contains($s, '&quot;')">
        <xsl:value-of select="substring-before($s, '&quot;')" />
        <xsl:text>""</xsl:text>
        <xsl:call-template name="quotes"><xsl:with-param name="s" select="substring-after($s, '&quot;')" /></xsl:call-template>
      </xsl:when>
      <xsl:otherwise><xsl:value-of select="$s" /></xsl:otherwise>
    </xsl:choose>
  </xsl:template>
</xsl:stylesheet>
