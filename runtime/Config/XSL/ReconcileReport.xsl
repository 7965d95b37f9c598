<?xml version="1.0" encoding="utf-8"?>
<!-- Reconciliation report of one document (ReconReportGenerator.GetReconcileReport, file format property
     reconcileReportTemplate). Input: reconcile with comments/paragraph[@FormattedTextPara, @originalText] holding
     thread/comment elements (comment record attributes, among them @CommentNumber, 0 on a reply, @ReconcileText
     and @ReconcileSubjectId; @Depth, @color, and an xmldiff child with the rendered change), the comment authors
     subjects/subject[@ObjectId, @FullName], the reconcilers reconcileSubjects/reconcileSubject[@ObjectId,
     @FullName] and editHistories/editHistory. Comment numbers are shown when the review's CommentNumber setting
     is on (parameter showCommentNumber).
     The result is one element; Reports/ReviewerReconcileReport.aspx writes its OuterXml with the escapes of
     &lt; &gt; &amp; undone, so the HTML carried as text in the input (paragraph text, comment text, changes)
     becomes markup there. With no comment the report holds the element with id NoCommentData. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:rmgr="urn:rmgr"
  exclude-result-prefixes="rmgr">
  <xsl:output method="xml" omit-xml-declaration="yes" indent="no" />
  <xsl:param name="documentId" />
  <xsl:param name="showCommentNumber" select="false()" />

  <xsl:template match="/reconcile">
    <div class="reconcileReport documentStyles{$documentId}">
      <xsl:choose>
        <xsl:when test="comments/paragraph">
          <table class="reconTable" border="1" cellspacing="0" cellpadding="3" width="100%">
            <xsl:apply-templates select="comments/paragraph" />
          </table>
        </xsl:when>
        <xsl:otherwise>
          <div id="NoCommentData">No comments</div>
        </xsl:otherwise>
      </xsl:choose>
      <xsl:if test="editHistories/editHistory">
        <h3><xsl:value-of select="rmgr:GetResource('EditzoneHistory')" /></h3>
        <table class="reconTable" border="1" cellspacing="0" cellpadding="3">
          <tr>
            <th><xsl:value-of select="rmgr:GetResource('Date')" /></th>
            <th><xsl:value-of select="rmgr:GetResource('Editzone')" /></th>
            <th><xsl:value-of select="rmgr:GetResource('Event')" /></th>
            <th><xsl:value-of select="rmgr:GetResource('Contributor')" /></th>
            <th><xsl:value-of select="rmgr:GetResource('UpdatedBy')" /></th>
          </tr>
          <xsl:for-each select="editHistories/editHistory">
            <tr>
              <td><xsl:value-of select="@Date" /></td>
              <td><xsl:value-of select="@Editzone" /></td>
              <td><xsl:value-of select="@Event" /></td>
              <td><xsl:value-of select="@Contributor" /></td>
              <td><xsl:value-of select="@UpdatedBy" /></td>
            </tr>
          </xsl:for-each>
        </table>
      </xsl:if>
    </div>
  </xsl:template>

  <xsl:template match="paragraph">
    <tr>
      <td valign="top" class="paragraphId">
        <xsl:if test="@paragraphId != '-1'"><xsl:value-of select="@FormattedTextPara" /></xsl:if>
      </td>
      <td valign="top" class="originalText"><xsl:value-of select="@originalText" /></td>
      <td valign="top" class="threads"><xsl:apply-templates select="thread" /></td>
    </tr>
  </xsl:template>

  <xsl:template match="thread">
    <div class="thread"><xsl:apply-templates select="comment" /></div>
  </xsl:template>

  <!-- Replies are indented by their depth; the bar shows the author's colour. A reply has no number of its own.
       The reconciliation (the reconcile text and who reconciled) follows the comment text; an open comment's
       reconciler is only its last editor, so it is named only once the comment has a reconcile text or is
       no longer open. -->
  <xsl:template match="comment">
    <xsl:variable name="subjectId" select="@SubjectId" />
    <xsl:variable name="reconcileSubjectId" select="@ReconcileSubjectId" />
    <xsl:variable name="reconciler" select="/reconcile/reconcileSubjects/reconcileSubject[@ObjectId = $reconcileSubjectId]/@FullName" />
    <div class="comment" style="margin-left:{number(concat('0', @Depth)) * 20}px;border-left:4px solid {@color};padding-left:4px">
      <div class="commentHeader">
        <xsl:if test="$showCommentNumber = true() and number(@CommentNumber) &gt; 0"><xsl:value-of select="concat('#', @CommentNumber, ' ')" /></xsl:if>
        <b><xsl:value-of select="/reconcile/subjects/subject[@ObjectId = $subjectId]/@FullName" /></b>
        <xsl:value-of select="concat(' ', @CreateDate, ' - ')" />
        <xsl:call-template name="status" />
      </div>
      <xsl:if test="@CommentType = 'P' and normalize-space(xmldiff)">
        <div class="change"><xsl:value-of select="xmldiff" /></div>
      </xsl:if>
      <div class="commentText"><xsl:value-of select="@CommentText" /></div>
      <xsl:if test="normalize-space(@ReconcileText) or ($reconciler and @Status != 'O')">
        <div class="reconcile">
          <xsl:if test="$reconciler">Reconciled by <b><xsl:value-of select="$reconciler" /></b><xsl:if test="normalize-space(@ReconcileText)">: </xsl:if></xsl:if>
          <xsl:value-of select="@ReconcileText" />
        </div>
      </xsl:if>
    </div>
  </xsl:template>

  <xsl:template name="status">
    <xsl:choose>
      <xsl:when test="@Status = 'O'">Open</xsl:when>
      <xsl:when test="@Status = 'A'">Accepted</xsl:when>
      <xsl:when test="@Status = 'R'">Rejected</xsl:when>
      <xsl:when test="@Status = 'C'">Closed</xsl:when>
      <xsl:when test="@Status = 'M'">Merged</xsl:when>
      <xsl:when test="@Status = 'W'">Withdrawn</xsl:when>
      <xsl:when test="@Status = 'I'">Ignored</xsl:when>
      <xsl:otherwise><xsl:value-of select="@Status" /></xsl:otherwise>
    </xsl:choose>
  </xsl:template>
</xsl:stylesheet>
