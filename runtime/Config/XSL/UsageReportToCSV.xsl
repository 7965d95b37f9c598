<?xml version="1.0" encoding="utf-8"?>
<!-- Usage report as CSV text, sent by Reports/GenerateReport.aspx as csvDownload.csv (ReportManager.GenerateReport,
     type UsageReport with Param3 "1"). Same input and parameters as UsageReport.xsl; each line starts with the
     workgroup name. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="text" encoding="utf-8" />
  <xsl:param name="reportoption" select="'3'" />
  <xsl:param name="istaskgroup" select="'0'" />
  <xsl:variable name="nl" select="'&#13;&#10;'" />
  <xsl:variable name="group">
    <xsl:choose>
      <xsl:when test="$istaskgroup = '1'">Task group</xsl:when>
      <xsl:otherwise>Workgroup</xsl:otherwise>
    </xsl:choose>
  </xsl:variable>

  <xsl:template match="/">
    <xsl:if test="$reportoption = '1' or $reportoption = '3'">
      <xsl:value-of select="concat($group, ',Name,Role,Reviews owned,Reviews taken part in', $nl)" />
      <xsl:for-each select="workgroups/workgroup/users/user">
        <xsl:call-template name="field"><xsl:with-param name="v" select="../../@name" /></xsl:call-template>,<xsl:call-template name="field"><xsl:with-param name="v" select="@name" /></xsl:call-template>,<xsl:call-template name="field"><xsl:with-param name="v" select="@role" /></xsl:call-template>,<xsl:call-template name="field"><xsl:with-param name="v" select="@owner" /></xsl:call-template>,<xsl:call-template name="field"><xsl:with-param name="v" select="@reviewer" /></xsl:call-template>
        <xsl:value-of select="$nl" />
      </xsl:for-each>
    </xsl:if>
    <xsl:if test="$reportoption = '3'">
      <xsl:value-of select="$nl" />
    </xsl:if>
    <xsl:if test="$reportoption = '2' or $reportoption = '3'">
      <xsl:value-of select="concat($group, ',Review,Owner,Status,Open,Accepted,Merged,Closed', $nl)" />
      <xsl:for-each select="workgroups/workgroup/reviews/review">
        <xsl:call-template name="field"><xsl:with-param name="v" select="../../@name" /></xsl:call-template>,<xsl:call-template name="field"><xsl:with-param name="v" select="@title" /></xsl:call-template>,<xsl:call-template name="field"><xsl:with-param name="v" select="@owner" /></xsl:call-template>,<xsl:call-template name="field"><xsl:with-param name="v" select="@status" /></xsl:call-template>,<xsl:call-template name="field"><xsl:with-param name="v" select="@open" /></xsl:call-template>,<xsl:call-template name="field"><xsl:with-param name="v" select="@accept" /></xsl:call-template>,<xsl:call-template name="field"><xsl:with-param name="v" select="@merge" /></xsl:call-template>,<xsl:call-template name="field"><xsl:with-param name="v" select="@close" /></xsl:call-template>
        <xsl:value-of select="$nl" />
      </xsl:for-each>
    </xsl:if>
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
