<?xml version="1.0" encoding="utf-8"?>
<!-- Content administrator's report (ReportManager.GenerateReport, type ContentAdministratorReport): the
     templates that use one content fragment and the documents generated from them. Input:
     DocumentAuditList/AuditRecord[@templatedocumentid, @templatedocumenttitle, @fullname, @generatedate,
     @gendoctitle]; a record without @generatedate is a template nothing was generated from yet. SaveAsCSV "1"
     gives CSV text for the download, anything else an HTML fragment for Reports/GenerateReport.aspx. Labels
     come from the urn:rmgr resource manager. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:rmgr="urn:rmgr"
  exclude-result-prefixes="rmgr">
  <xsl:output method="html" encoding="utf-8" indent="no" />
  <xsl:param name="SaveAsCSV" select="'0'" />
  <xsl:variable name="nl" select="'&#13;&#10;'" />

  <xsl:template match="/">
    <xsl:choose>
      <xsl:when test="$SaveAsCSV = '1'">
        <xsl:value-of select="concat(rmgr:GetResource('ReportResource_TemplateDocumentId'), ',',
          rmgr:GetResource('ReportResource_TemplateDocumentTitle'), ',',
          rmgr:GetResource('ReportResource_Username'), ',',
          rmgr:GetResource('ReportResource_GenerateDate'), ',',
          rmgr:GetResource('ReportResource_GenerateDocumentTitle'), $nl)" disable-output-escaping="yes" />
        <xsl:for-each select="DocumentAuditList/AuditRecord">
          <xsl:call-template name="field"><xsl:with-param name="v" select="@templatedocumentid" /></xsl:call-template>,<xsl:call-template name="field"><xsl:with-param name="v" select="@templatedocumenttitle" /></xsl:call-template>,<xsl:call-template name="field"><xsl:with-param name="v" select="@fullname" /></xsl:call-template>,<xsl:call-template name="field"><xsl:with-param name="v" select="@generatedate" /></xsl:call-template>,<xsl:call-template name="field"><xsl:with-param name="v" select="@gendoctitle" /></xsl:call-template>
          <xsl:value-of select="$nl" />
        </xsl:for-each>
      </xsl:when>
      <xsl:otherwise>
        <div class="report">
          <h2><xsl:value-of select="rmgr:GetResource('ReportResource_ContentAdministratorReport')" /></h2>
          <xsl:choose>
            <xsl:when test="DocumentAuditList/AuditRecord">
              <table class="reportTable" border="1" cellspacing="0" cellpadding="2">
                <tr>
                  <th><xsl:value-of select="rmgr:GetResource('ReportResource_TemplateDocumentId')" /></th>
                  <th><xsl:value-of select="rmgr:GetResource('ReportResource_TemplateDocumentTitle')" /></th>
                  <th><xsl:value-of select="rmgr:GetResource('ReportResource_Username')" /></th>
                  <th><xsl:value-of select="rmgr:GetResource('ReportResource_GenerateDate')" /></th>
                  <th><xsl:value-of select="rmgr:GetResource('ReportResource_GenerateDocumentTitle')" /></th>
                </tr>
                <xsl:for-each select="DocumentAuditList/AuditRecord">
                  <tr>
                    <td><xsl:value-of select="@templatedocumentid" /></td>
                    <td><xsl:value-of select="@templatedocumenttitle" /></td>
                    <td><xsl:value-of select="@fullname" /></td>
                    <td>
                      <xsl:value-of select="@generatedate" />
                      <xsl:if test="not(string(@generatedate))">
                        <xsl:value-of select="rmgr:GetResource('ReportResource_NoDocumentGenerated')" />
                      </xsl:if>
                    </td>
                    <td><xsl:value-of select="@gendoctitle" /></td>
                  </tr>
                </xsl:for-each>
              </table>
            </xsl:when>
            <xsl:otherwise>
              <p><xsl:value-of select="rmgr:GetResource('ReportResource_NoRecordFound')" /></p>
            </xsl:otherwise>
          </xsl:choose>
        </div>
      </xsl:otherwise>
    </xsl:choose>
  </xsl:template>

  <!-- One CSV field in double quotes, inner quotes doubled, written unescaped. -->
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
        <xsl:value-of select="substring-before($s, '&quot;')" disable-output-escaping="yes" />
        <xsl:text>""</xsl:text>
        <xsl:call-template name="quotes"><xsl:with-param name="s" select="substring-after($s, '&quot;')" /></xsl:call-template>
      </xsl:when>
      <xsl:otherwise><xsl:value-of select="$s" disable-output-escaping="yes" /></xsl:otherwise>
    </xsl:choose>
  </xsl:template>
</xsl:stylesheet>
