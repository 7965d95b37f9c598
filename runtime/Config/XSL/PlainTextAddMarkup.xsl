<?xml version="1.0" encoding="utf-8"?>
<!-- The text of a PlainText document with its review comments written in as source comments (PlainTextAdapter
     customProperties addMarkupTemplate, run by ApplyCommentsToPlainText). Input: text/lines/line, one per line
     (paragraph id = line number), text/comments/paragraph[@paragraphId]/thread/comment and text/subjects/subject.
     Each comment goes on a line of its own before the line it is on, between commentStart and commentEnd;
     comments not on a line (paragraph id -1) come first. Line breaks are written as LF and the writer
     turns them into the document's own. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">

  <xsl:output method="text" encoding="utf-8"/>

  <xsl:param name="commentStart" select="''"/>
  <xsl:param name="commentEnd" select="''"/>

  <xsl:template match="/text">
    <xsl:apply-templates select="comments/paragraph[@paragraphId = '-1']/thread/comment"/>
    <xsl:for-each select="lines/line">
      <xsl:variable name="lineNumber" select="position()"/>
      <xsl:apply-templates select="/text/comments/paragraph[@paragraphId = $lineNumber]/thread/comment"/>
      <xsl:value-of select="."/>
      <xsl:text>&#10;</xsl:text>
    </xsl:for-each>
  </xsl:template>

  <!-- A reply is marked by the name of the one it answers to: "Name (re Name): text". -->
  <xsl:template match="comment">
    <xsl:value-of select="$commentStart"/>
    <xsl:text> </xsl:text>
    <xsl:value-of select="/text/subjects/subject[@ObjectId = current()/@SubjectId]/@FullName"/>
    <xsl:if test="position() &gt; 1 and @Depth &gt; 0">
      <xsl:text> (re </xsl:text>
      <xsl:value-of select="/text/subjects/subject[@ObjectId = current()/../comment[1]/@SubjectId]/@FullName"/>
      <xsl:text>)</xsl:text>
    </xsl:if>
    <xsl:text>: </xsl:text>
    <xsl:value-of select="translate(@CommentText, '&#13;&#10;', '  ')"/>
    <xsl:if test="$commentEnd != ''">
      <xsl:text> </xsl:text>
      <xsl:value-of select="$commentEnd"/>
    </xsl:if>
    <xsl:text>&#10;</xsl:text>
  </xsl:template>

</xsl:stylesheet>
