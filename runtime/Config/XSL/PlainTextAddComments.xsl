<?xml version="1.0" encoding="utf-8"?>
<!-- The review view of a PlainText document (PlainTextAdapter customProperties addCommentsTemplate, run by
     GetAsHtml). Input: text/lines/line (paragraph id = line number), text/changes/paragraph[@paragraphId]
     with contents/mergeText (the line with its proposed changes, in open tracked-change mode) and its
     threads, text/comments/paragraph[@paragraphId]/statsByType/stats (the comment counts) and
     text/bookmarks/bookmark. Each line is a div with the paragraph id; PlainTextAddCommentsXML.xsl
     renders the same div for the refresh of single paragraphs. The header markers delimit the place
     the web site's tag block goes. -->
<xsl:stylesheet version="1.0"
  xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
  xmlns:xdf="http://xml_diff.example.com"
  exclude-result-prefixes="xdf">

  <xsl:output method="html" encoding="utf-8" indent="no"/>

  <xsl:param name="reviewId"/>
  <xsl:param name="documentId"/>
  <xsl:param name="GUID_START_OF_HEADER"/>
  <xsl:param name="GUID_END_OF_HEADER"/>
  <xsl:param name="TrackedChangeMode" select="false()"/>
  <xsl:param name="ToolTipsDelay" select="0"/>
  <xsl:param name="highlightParagraph" select="false()"/>
  <xsl:param name="CallerSubjectId" select="0"/>
  <xsl:param name="refreshInterval" select="0"/>

  <xsl:template match="/text">
    <html>
      <head>
        <xsl:comment><xsl:value-of select="$GUID_START_OF_HEADER"/></xsl:comment>
        <xsl:text>&#10;</xsl:text>
        <xsl:comment><xsl:value-of select="$GUID_END_OF_HEADER"/></xsl:comment>
        <xsl:text>&#10;</xsl:text>
      </head>
      <body reviewId="{$reviewId}" documentId="{$documentId}" refreshInterval="{$refreshInterval}" toolTipsDelay="{$ToolTipsDelay}">
        <xsl:for-each select="lines/line">
          <xsl:call-template name="line"/>
        </xsl:for-each>
      </body>
    </html>
  </xsl:template>

  <!-- One line: its comment counts by type, its bookmark, and its text (with the proposed changes when
       they are shown). -->
  <xsl:template name="line">
    <xsl:variable name="paragraphId" select="string(count(preceding-sibling::line) + 1)"/>
    <xsl:variable name="stats" select="/text/comments/paragraph[@paragraphId = $paragraphId]/statsByType"/>
    <xsl:variable name="merged" select="/text/changes/paragraph[@paragraphId = $paragraphId]/contents/mergeText"/>
    <div class="paragraph" id="p{$paragraphId}" paragraphId="{$paragraphId}">
      <xsl:for-each select="$stats">
        <span class="comments" commentType="{@commentType}"><xsl:value-of select="sum(stats/@count)"/></span>
      </xsl:for-each>
      <xsl:for-each select="/text/bookmarks/bookmark[@paragraphId = $paragraphId]">
        <span class="bookmark" title="{@Title}"><xsl:value-of select="@Text"/></span>
      </xsl:for-each>
      <pre>
        <xsl:choose>
          <xsl:when test="$TrackedChangeMode and $merged"><xsl:apply-templates select="$merged" mode="merged"/></xsl:when>
          <xsl:otherwise><xsl:value-of select="."/></xsl:otherwise>
        </xsl:choose>
      </pre>
    </div>
  </xsl:template>

  <xsl:template match="xdf:ins" mode="merged">
    <ins><xsl:apply-templates mode="merged"/></ins>
  </xsl:template>

  <xsl:template match="xdf:del" mode="merged">
    <del><xsl:apply-templates mode="merged"/></del>
  </xsl:template>

  <xsl:template match="thread" mode="merged"/>

</xsl:stylesheet>
