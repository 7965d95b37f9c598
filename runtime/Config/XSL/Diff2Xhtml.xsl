<?xml version="1.0" encoding="utf-8"?>
<!-- Renders a merged paragraph diff as an XHTML fragment (RenderManager.TransformMarkUpText; its result goes into
     review pages, merge results and reconcile reports). Input: an xdf:envelope holding xmldiff, or a bare xmldiff,
     whose content is the paragraph's text and rich-text markup with xdf:change[@id, @subjectId] elements, each
     holding xdf:ins and/or xdf:del. Parameters, all strings except colorMap:
       colorMap       colors/color[@subjectId, @colorCode]: the colour of each participant's changes
       paragraphColor background of changed text (empty for none)
       showMerged     "true": the merged text only (insertions kept, deletions dropped, no change markup)
       isTrackChange  "false": as showMerged; left out or "true": insertions underlined, deletions struck through
       displayImage   "false": images are left out -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
  xmlns:xdf="http://xml_diff.example.com" exclude-result-prefixes="xdf">
  <xsl:output method="xml" omit-xml-declaration="yes" indent="no" />
  <xsl:param name="colorMap" select="/.." />
  <xsl:param name="paragraphColor" select="''" />
  <xsl:param name="showMerged" select="'false'" />
  <xsl:param name="isTrackChange" select="'true'" />
  <xsl:param name="displayImage" select="'true'" />

  <xsl:variable name="marked" select="$showMerged != 'true' and $isTrackChange != 'false'" />

  <!-- The wrappers are dropped: only their content is written. -->
  <xsl:template match="/ | xdf:envelope | xmldiff | xdf:change">
    <xsl:apply-templates />
  </xsl:template>

  <xsl:template match="xdf:ins">
    <xsl:choose>
      <xsl:when test="$marked">
        <span>
          <xsl:call-template name="style"><xsl:with-param name="decoration" select="'underline'" /></xsl:call-template>
          <xsl:apply-templates />
        </span>
      </xsl:when>
      <xsl:otherwise><xsl:apply-templates /></xsl:otherwise>
    </xsl:choose>
  </xsl:template>

  <xsl:template match="xdf:del">
    <xsl:if test="$marked">
      <span>
        <xsl:call-template name="style"><xsl:with-param name="decoration" select="'line-through'" /></xsl:call-template>
        <xsl:apply-templates />
      </span>
    </xsl:if>
  </xsl:template>

  <!-- Comment threads that a download hangs on change elements are not part of the text. -->
  <xsl:template match="thread" />

  <xsl:template match="img">
    <xsl:if test="$displayImage != 'false'">
      <img><xsl:copy-of select="@*" /></img>
    </xsl:if>
  </xsl:template>

  <!-- Rich-text markup is copied as it is. -->
  <xsl:template match="*">
    <xsl:element name="{local-name()}">
      <xsl:copy-of select="@*" />
      <xsl:apply-templates />
    </xsl:element>
  </xsl:template>

  <!-- The change's author colour (red where the map has none), the decoration and the paragraph colour. -->
  <xsl:template name="style">
    <xsl:param name="decoration" />
    <xsl:variable name="subjectId" select="../@subjectId" />
    <xsl:variable name="mapped" select="$colorMap/colors/color[@subjectId = $subjectId]/@colorCode" />
    <xsl:attribute name="class">
      <xsl:value-of select="concat('xdf-', local-name())" />
    </xsl:attribute>
    <xsl:attribute name="style">
      <xsl:text>color:</xsl:text>
      <xsl:choose>
        <xsl:when test="$mapped"><xsl:value-of select="$mapped" /></xsl:when>
        <xsl:otherwise>red</xsl:otherwise>
      </xsl:choose>
      <xsl:value-of select="concat(';text-decoration:', $decoration)" />
      <xsl:if test="$paragraphColor != ''">
        <xsl:value-of select="concat(';background-color:', $paragraphColor)" />
      </xsl:if>
    </xsl:attribute>
  </xsl:template>
</xsl:stylesheet>
