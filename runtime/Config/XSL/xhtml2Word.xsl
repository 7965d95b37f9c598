<?xml version="1.0" encoding="utf-8"?>
<!-- Reconciliation report body as WordprocessingML (ReconReportAsWordGenerator.ConvertXhtmlToWordXml, for Word
     documents from server version 4.2.0 on; also loaded by TaraExcelReportManager). Input: the combined
     reconcile document: summary/summaryInfo[@title, @description, @startDate, @endDate, @status],
     comments/paragraph[@FormattedTextPara, @originalText] holding
     thread/comment elements (@SubjectId, @CreateDate, @Status, @CommentText, @ReconcileText, @ReconcileSubjectId,
     and an xmldiff child with the rendered change, whose span class xdf-ins / xdf-del marks inserted and deleted
     text), subjects/subject and the reconcilers reconcileSubjects/reconcileSubject[@ObjectId, @FullName].
     Output: markup/w:body with the report's paragraphs and table; the report template (ReconcileReportAsDocx.xsl)
     reads it through its markUpFilename parameter. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
  xmlns:w="http://schemas.openxmlformats.org/wordprocessingml/2006/main">
  <xsl:output method="xml" indent="no" />

  <xsl:template match="/reconcile">
    <markup>
      <w:body>
        <xsl:for-each select="summary/summaryInfo">
          <w:p><w:r><w:rPr><w:b /><w:sz w:val="32" /></w:rPr><w:t><xsl:value-of select="@title" /></w:t></w:r></w:p>
          <xsl:call-template name="line"><xsl:with-param name="text" select="@description" /></xsl:call-template>
          <xsl:call-template name="line"><xsl:with-param name="text" select="concat('Status: ', @status, '   Start: ', @startDate, '   End: ', @endDate)" /></xsl:call-template>
        </xsl:for-each>
        <xsl:choose>
          <xsl:when test="comments/paragraph">
            <w:tbl>
              <w:tblPr><w:tblBorders><w:top w:val="single" /><w:left w:val="single" /><w:bottom w:val="single" /><w:right w:val="single" /><w:insideH w:val="single" /><w:insideV w:val="single" /></w:tblBorders></w:tblPr>
              <w:tblGrid><w:gridCol w:w="1200" /><w:gridCol w:w="4000" /><w:gridCol w:w="4400" /></w:tblGrid>
              <w:tr>
                <xsl:call-template name="cell"><xsl:with-param name="text" select="'Paragraph'" /></xsl:call-template>
                <xsl:call-template name="cell"><xsl:with-param name="text" select="'Original text'" /></xsl:call-template>
                <xsl:call-template name="cell"><xsl:with-param name="text" select="'Comments'" /></xsl:call-template>
              </w:tr>
              <xsl:apply-templates select="comments/paragraph" />
            </w:tbl>
          </xsl:when>
          <xsl:otherwise>
            <xsl:call-template name="line"><xsl:with-param name="text" select="'No comments'" /></xsl:call-template>
          </xsl:otherwise>
        </xsl:choose>
      </w:body>
    </markup>
  </xsl:template>

  <xsl:template match="paragraph">
    <w:tr>
      <xsl:call-template name="cell"><xsl:with-param name="text" select="@FormattedTextPara" /></xsl:call-template>
      <w:tc>
        <xsl:call-template name="line">
          <xsl:with-param name="text"><xsl:call-template name="untag"><xsl:with-param name="s" select="@originalText" /></xsl:call-template></xsl:with-param>
        </xsl:call-template>
      </w:tc>
      <w:tc>
        <xsl:apply-templates select="thread/comment" />
        <w:p />
      </w:tc>
    </w:tr>
  </xsl:template>

  <xsl:template match="comment">
    <xsl:variable name="subjectId" select="@SubjectId" />
    <w:p>
      <w:r><w:rPr><w:b /></w:rPr><w:t><xsl:value-of select="/reconcile/subjects/subject[@ObjectId = $subjectId]/@FullName" /></w:t></w:r>
      <w:r><w:t xml:space="preserve"><xsl:value-of select="concat(' ', @CreateDate, ' (', @Status, ')')" /></w:t></w:r>
    </w:p>
    <xsl:if test="@CommentType = 'P' and normalize-space(xmldiff)">
      <w:p><xsl:apply-templates select="xmldiff" mode="runs" /></w:p>
    </xsl:if>
    <xsl:call-template name="line">
      <xsl:with-param name="text"><xsl:call-template name="untag"><xsl:with-param name="s" select="@CommentText" /></xsl:call-template></xsl:with-param>
    </xsl:call-template>
    <!-- The reconciliation follows the comment text: who reconciled and the reconcile text. An open comment's
         reconciler is only its last editor, so it is named only once the comment has a reconcile text or is
         no longer open. -->
    <xsl:variable name="reconcileSubjectId" select="@ReconcileSubjectId" />
    <xsl:variable name="reconciler" select="/reconcile/reconcileSubjects/reconcileSubject[@ObjectId = $reconcileSubjectId]/@FullName" />
    <xsl:if test="normalize-space(@ReconcileText) or ($reconciler and @Status != 'O')">
      <w:p>
        <xsl:if test="$reconciler">
          <w:r><w:t xml:space="preserve">Reconciled by </w:t></w:r>
          <w:r><w:rPr><w:b /></w:rPr><w:t><xsl:value-of select="$reconciler" /></w:t></w:r>
        </xsl:if>
        <xsl:if test="normalize-space(@ReconcileText)">
          <w:r>
            <w:t xml:space="preserve"><xsl:if test="$reconciler">: </xsl:if><xsl:call-template name="untag"><xsl:with-param name="s" select="@ReconcileText" /></xsl:call-template></w:t>
          </w:r>
        </xsl:if>
      </w:p>
    </xsl:if>
  </xsl:template>

  <!-- The rendered change as runs: inserted text underlined, deleted text struck through. -->
  <xsl:template match="text()" mode="runs">
    <w:r>
      <xsl:variable name="change" select="ancestor::*[@class = 'xdf-ins' or @class = 'xdf-del'][1]/@class" />
      <xsl:if test="$change">
        <w:rPr>
          <xsl:choose>
            <xsl:when test="$change = 'xdf-del'"><w:strike /></xsl:when>
            <xsl:otherwise><w:u w:val="single" /></xsl:otherwise>
          </xsl:choose>
          <w:color w:val="FF0000" />
        </w:rPr>
      </xsl:if>
      <w:t xml:space="preserve"><xsl:value-of select="." /></w:t>
    </w:r>
  </xsl:template>

  <xsl:template name="line">
    <xsl:param name="text" />
    <w:p><w:r><w:t xml:space="preserve"><xsl:value-of select="$text" /></w:t></w:r></w:p>
  </xsl:template>

  <xsl:template name="cell">
    <xsl:param name="text" />
    <w:tc><xsl:call-template name="line"><xsl:with-param name="text" select="$text" /></xsl:call-template></w:tc>
  </xsl:template>

  <!-- HTML carried as text loses its tags. -->
  <xsl:template name="untag">
    <xsl:param name="s" />
    <xsl:choose>
      <xsl:when test="contains($s, '&lt;') and contains(substring-after($s, '&lt;'), '&gt;')">
        <xsl:value-of select="substring-before($s, '&lt;')" />
        <xsl:call-template name="untag"><xsl:with-param name="s" select="substring-after(substring-after($s, '&lt;'), '&gt;')" /></xsl:call-template>
      </xsl:when>
      <xsl:otherwise><xsl:value-of select="$s" /></xsl:otherwise>
    </xsl:choose>
  </xsl:template>
</xsl:stylesheet>
