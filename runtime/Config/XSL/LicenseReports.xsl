<?xml version="1.0" encoding="utf-8"?>
<!-- Licence report as an HTML fragment for Reports/GenerateReport.aspx (ReportManager.GenerateReport, type
     LicenseReport). Input: users[@type] holding user elements. type "configured": @name, @workgroups, @Power,
     @Enhanced, @Standard, @Compose, @Nolicense, @Level, @isComposeEnabled; type "active": @name, @activePower,
     @othersPower, @activeEnhanced, @othersEnhanced, @activeStandard, @othersStandard, @Level. The page replaces
     the words "license report" in the heading with the mode and its own title. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8" indent="no" />

  <xsl:template match="/">
    <div class="report">
      <h2>license report</h2>
      <xsl:apply-templates select="users" />
    </div>
  </xsl:template>

  <xsl:template match="users[@type = 'configured']">
    <xsl:variable name="compose" select="user[1]/@isComposeEnabled = 'True'" />
    <table class="reportTable" border="1" cellspacing="0" cellpadding="2">
      <tr>
        <th>Name</th><th>Power</th><th>Enhanced</th><th>Standard</th>
        <xsl:if test="$compose"><th>Compose</th></xsl:if>
        <th>No licence</th><th>Level</th>
      </tr>
      <xsl:for-each select="user">
        <tr>
          <td><xsl:value-of select="@name" /></td>
          <td><xsl:value-of select="@Power" /></td>
          <td><xsl:value-of select="@Enhanced" /></td>
          <td><xsl:value-of select="@Standard" /></td>
          <xsl:if test="$compose"><td><xsl:value-of select="@Compose" /></td></xsl:if>
          <td><xsl:value-of select="@Nolicense" /></td>
          <td><xsl:value-of select="@Level" /></td>
        </tr>
      </xsl:for-each>
    </table>
  </xsl:template>

  <xsl:template match="users[@type = 'active']">
    <table class="reportTable" border="1" cellspacing="0" cellpadding="2">
      <tr>
        <th rowspan="2">Name</th><th colspan="2">Power</th><th colspan="2">Enhanced</th><th colspan="2">Standard</th>
        <th rowspan="2">Level</th>
      </tr>
      <tr><th>Active</th><th>Other</th><th>Active</th><th>Other</th><th>Active</th><th>Other</th></tr>
      <xsl:for-each select="user">
        <tr>
          <td><xsl:value-of select="@name" /></td>
          <td><xsl:value-of select="@activePower" /></td>
          <td><xsl:value-of select="@othersPower" /></td>
          <td><xsl:value-of select="@activeEnhanced" /></td>
          <td><xsl:value-of select="@othersEnhanced" /></td>
          <td><xsl:value-of select="@activeStandard" /></td>
          <td><xsl:value-of select="@othersStandard" /></td>
          <td><xsl:value-of select="@Level" /></td>
        </tr>
      </xsl:for-each>
    </table>
  </xsl:template>
</xsl:stylesheet>
