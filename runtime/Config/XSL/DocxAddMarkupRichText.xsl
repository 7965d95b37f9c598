<?xml version="1.0" encoding="utf-8"?>
<!-- The review comments burned into the flat WordML of a .docx download (MSWordAdapter customProperties
     addMarkupRichTextDocxTemplate, run by DocxAddMarkupRichText for ToWord.AddMarkup). The markup file
     (markUpFilename) holds markup/comments/paragraph[@paragraphId]/thread/comment and markup/subjects/subject.
     Each comment becomes a w:comment with the Tara comment id (EmbedAttachments looks comments up by it),
     anchored on its paragraph: a whole-paragraph comment by a range over the paragraph, a partial one by a
     range start and end put first in the paragraph with pr_selectionIndex, which
     ToWord.PostProcessForPartialSelection moves to that character. The w:comment elements are left in the
     paragraph for RearrangeOPCNodes to move into the comments part, which is added here when the package
     has none. Paragraph ids are read as in DocxDocumentMap.xsl. -->
<xsl:stylesheet version="1.0"
  xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
  xmlns:pkg="http://schemas.microsoft.com/office/2006/xmlPackage"
  xmlns:w="http://schemas.openxmlformats.org/wordprocessingml/2006/main"
  xmlns:rel="http://schemas.openxmlformats.org/package/2006/relationships"
  exclude-result-prefixes="rel">

  <xsl:output method="xml" encoding="utf-8" indent="no"/>

  <xsl:param name="markUpFilename"/>
  <xsl:param name="isFeedbackDocument" select="'false'"/>
  <xsl:param name="includeParagraphIds" select="false()"/>
  <xsl:param name="documentTitle" select="''"/>
  <xsl:param name="reviewTitle" select="''"/>
  <xsl:param name="downloadDateISO8601" select="''"/>
  <xsl:param name="showCommentNumber" select="false()"/>
  <xsl:param name="acceptedAsTracked" select="'false'"/>
  <xsl:param name="blankOrCommentsOnlyParagraphs" select="/.."/>

  <xsl:variable name="markup" select="document($markUpFilename)/markup"/>
  <xsl:variable name="commentsType" select="'application/vnd.openxmlformats-officedocument.wordprocessingml.comments+xml'"/>
  <xsl:variable name="hasCommentsPart" select="boolean(/pkg:package/pkg:part[@pkg:contentType = $commentsType])"/>

  <xsl:template match="@*|node()">
    <xsl:copy>
      <xsl:apply-templates select="@*|node()"/>
    </xsl:copy>
  </xsl:template>

  <!-- A package without a comments part gets an empty one, with its relationship from the document. -->
  <xsl:template match="pkg:package">
    <xsl:copy>
      <xsl:apply-templates select="@*|node()"/>
      <xsl:if test="not($hasCommentsPart)">
        <pkg:part pkg:name="/word/comments.xml" pkg:contentType="{$commentsType}">
          <pkg:xmlData>
            <w:comments/>
          </pkg:xmlData>
        </pkg:part>
      </xsl:if>
    </xsl:copy>
  </xsl:template>

  <xsl:template match="pkg:part[@pkg:name = '/word/_rels/document.xml.rels']/pkg:xmlData/rel:Relationships">
    <xsl:copy>
      <xsl:apply-templates select="@*|node()"/>
      <xsl:if test="not($hasCommentsPart)">
        <Relationship xmlns="http://schemas.openxmlformats.org/package/2006/relationships" Id="rIdTaraComments"
          Type="http://schemas.openxmlformats.org/officeDocument/2006/relationships/comments" Target="comments.xml"/>
      </xsl:if>
    </xsl:copy>
  </xsl:template>

  <xsl:template match="w:body//w:p[not(ancestor::w:txbxContent)]">
    <xsl:variable name="paragraphId">
      <xsl:call-template name="paragraphId"/>
    </xsl:variable>
    <xsl:variable name="paragraph" select="$markup/comments/paragraph[@paragraphId = $paragraphId]"/>
    <xsl:copy>
      <xsl:apply-templates select="@*|w:pPr"/>
      <xsl:for-each select="$paragraph/thread/comment">
        <xsl:variable name="start">
          <xsl:call-template name="selectionIndex"><xsl:with-param name="name" select="'Start'"/></xsl:call-template>
        </xsl:variable>
        <w:commentRangeStart w:id="{@ObjectId}">
          <xsl:if test="$start != ''"><xsl:attribute name="pr_selectionIndex"><xsl:value-of select="$start"/></xsl:attribute></xsl:if>
        </w:commentRangeStart>
        <xsl:variable name="end">
          <xsl:call-template name="selectionIndex"><xsl:with-param name="name" select="'End'"/></xsl:call-template>
        </xsl:variable>
        <xsl:if test="$end != ''">
          <w:commentRangeEnd w:id="{@ObjectId}" pr_selectionIndex="{$end}"/>
        </xsl:if>
      </xsl:for-each>
      <xsl:apply-templates select="node()[not(self::w:pPr)]"/>
      <xsl:for-each select="$paragraph/thread/comment">
        <xsl:variable name="end">
          <xsl:call-template name="selectionIndex"><xsl:with-param name="name" select="'End'"/></xsl:call-template>
        </xsl:variable>
        <xsl:if test="$end = ''">
          <w:commentRangeEnd w:id="{@ObjectId}"/>
        </xsl:if>
        <w:r>
          <w:commentReference w:id="{@ObjectId}"/>
        </w:r>
        <xsl:call-template name="comment"/>
      </xsl:for-each>
    </xsl:copy>
  </xsl:template>

  <!-- The thread head's partial selection (Start or End): the marker ToWord.RenderPartialSelections set in
       the merged text, else its effective location, else its location; empty for the whole paragraph. -->
  <xsl:template name="selectionIndex">
    <xsl:param name="name"/>
    <xsl:variable name="head" select="../comment[1]"/>
    <xsl:variable name="marker" select="../../contents/mergeText//*[local-name() = concat('selection', $name)][@commentId = $head/@ObjectId]/@selectionIndex"/>
    <xsl:choose>
      <xsl:when test="$marker"><xsl:value-of select="$marker"/></xsl:when>
      <xsl:when test="$head/@*[name() = concat('effectiveSelection', $name)]"><xsl:value-of select="$head/@*[name() = concat('effectiveSelection', $name)]"/></xsl:when>
      <xsl:otherwise><xsl:value-of select="$head/@*[name() = concat('selection', $name)]"/></xsl:otherwise>
    </xsl:choose>
  </xsl:template>

  <xsl:template name="comment">
    <xsl:variable name="subject" select="$markup/subjects/subject[@ObjectId = current()/@SubjectId]"/>
    <w:comment w:id="{@ObjectId}" w:author="{$subject/@FullName}" w:initials="{$subject/@Initials}">
      <xsl:if test="string(@CreateDateISO8601) != ''">
        <xsl:attribute name="w:date"><xsl:value-of select="@CreateDateISO8601"/></xsl:attribute>
      </xsl:if>
      <w:p>
        <w:r>
          <w:annotationRef/>
        </w:r>
        <w:r>
          <w:t xml:space="preserve"><xsl:value-of select="@CommentText"/></w:t>
        </w:r>
      </w:p>
    </w:comment>
  </xsl:template>

  <xsl:template name="paragraphId">
    <xsl:variable name="marker" select="w:customXml[1]/w:customXmlPr/w:attr[@w:name='paragraphId']/@w:val"/>
    <xsl:choose>
      <xsl:when test="string($marker) != ''"><xsl:value-of select="$marker"/></xsl:when>
      <xsl:otherwise><xsl:number level="any" count="w:p[not(ancestor::w:txbxContent)]" from="w:body" format="000001"/></xsl:otherwise>
    </xsl:choose>
  </xsl:template>

</xsl:stylesheet>
