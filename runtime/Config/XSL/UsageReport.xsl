<?xml version="1.0" encoding="utf-8"?>
<!-- Usage report as an HTML fragment for Reports/GenerateReport.aspx (ReportManager.GenerateReport, type
     UsageReport). Input: workgroups/workgroup[@name] with users/user[@name,@role,@owner,@reviewer] and
     reviews/review[@title,@owner,@status,@open,@accept,@merge,@close]. reportoption: 1 users, 2 reviews,
     3 both; istaskgroup 1 names the groups task groups. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8" indent="no" />
  <xsl:param name="reportoption" select="'3'" />
  <xsl:param name="istaskgroup" select="'0'" />

  <xsl:template match="/">
    <div class="report">
      <h2>Usage report</h2>
      <xsl:for-each select="workgroups/workgroup">
        <h3>
          <xsl:choose>
            <xsl:when test="$istaskgroup = '1'">Task group: </xsl:when>
            <xsl:otherwise>Workgroup: </xsl:otherwise>
          </xsl:choose>
          <xsl:value-of select="@name" />
        </h3>
        <xsl:if test="$reportoption = '1' or $reportoption = '3'">
          <table class="reportTable" border="1" cellspacing="0" cellpadding="2">
            <tr><th>Name</th><th>Role</th><th>Reviews owned</th><th>Reviews taken part in</th></tr>
            <xsl:for-each select="users/user">
              <tr>
                <td><xsl:value-of select="@name" /></td>
                <td><xsl:value-of select="@role" /></td>
                <td><xsl:value-of select="@owner" /></td>
                <td><xsl:value-of select="@reviewer" /></td>
              </tr>
            </xsl:for-each>
          </table>
        </xsl:if>
        <xsl:if test="$reportoption = '2' or $reportoption = '3'">
          <table class="reportTable" border="1" cellspacing="0" cellpadding="2">
            <tr><th>Review</th><th>Owner</th><th>Status</th><th>Open</th><th>Accepted</th><th>Merged</th><th>Closed</th></tr>
            <xsl:for-each select="reviews/review">
              <tr>
                <td><xsl:value-of select="@title" /></td>
                <td><xsl:value-of select="@owner" /></td>
                <td><xsl:value-of select="@status" /></td>
                <td><xsl:value-of select="@open" /></td>
                <td><xsl:value-of select="@accept" /></td>
                <td><xsl:value-of select="@merge" /></td>
                <td><xsl:value-of select="@close" /></td>
              </tr>
            </xsl:for-each>
          </table>
        </xsl:if>
      </xsl:for-each>
    </div>
  </xsl:template>
</xsl:stylesheet>
