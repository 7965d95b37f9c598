<?xml version="1.0" encoding="utf-8"?>
<!-- The review view of an image document (ImageAdapter and ImageListAdapter customProperties addCommentsTemplate,
     run by GetImageAsHtml / GetAsHtml). Input: image/comments/paragraph[@paragraphId]/statsByType/stats (the
     comment counts), image/bookmarks/bookmark and, for an ImageList, image/document/image[@imageId] (the
     document map: title, width and height of each stored image). A paragraph id names a point on the image,
     "Y<row>;X<column>" in pixels, led by "S<imageId>;" in an ImageList. Each image is a div holding the image as
     ViewDocImage.aspx serves it and a mark at each point that has comments or a bookmark; an ImageList shows the
     image imageId names, or all of them when it is empty. The header markers delimit the place the web site's
     tag block goes. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">

  <xsl:output method="html" encoding="utf-8" indent="no"/>

  <xsl:param name="reviewId"/>
  <xsl:param name="documentId"/>
  <xsl:param name="imageId" select="''"/>
  <xsl:param name="GUID_START_OF_HEADER"/>
  <xsl:param name="GUID_END_OF_HEADER"/>
  <xsl:param name="ToolTipsDelay" select="0"/>
  <xsl:param name="CallerSubjectId" select="0"/>
  <xsl:param name="refreshInterval" select="0"/>

  <xsl:template match="/image">
    <html>
      <head>
        <xsl:comment><xsl:value-of select="$GUID_START_OF_HEADER"/></xsl:comment>
        <xsl:text>&#10;</xsl:text>
        <xsl:comment><xsl:value-of select="$GUID_END_OF_HEADER"/></xsl:comment>
        <xsl:text>&#10;</xsl:text>
      </head>
      <body reviewId="{$reviewId}" documentId="{$documentId}" refreshInterval="{$refreshInterval}" toolTipsDelay="{$ToolTipsDelay}">
        <xsl:choose>
          <xsl:when test="document">
            <xsl:for-each select="document/image[$imageId = '' or @imageId = $imageId]">
              <xsl:call-template name="image">
                <xsl:with-param name="id" select="@imageId"/>
                <xsl:with-param name="prefix" select="concat('S', @imageId, ';')"/>
              </xsl:call-template>
            </xsl:for-each>
          </xsl:when>
          <xsl:otherwise>
            <xsl:call-template name="image">
              <xsl:with-param name="id" select="'1'"/>
              <xsl:with-param name="prefix" select="''"/>
            </xsl:call-template>
          </xsl:otherwise>
        </xsl:choose>
      </body>
    </html>
  </xsl:template>

  <!-- One image with the marks of the paragraph ids that begin with prefix. -->
  <xsl:template name="image">
    <xsl:param name="id"/>
    <xsl:param name="prefix"/>
    <div class="image" id="i{$id}" imageId="{$id}" style="position:relative;">
      <img src="ViewDocImage.aspx?documentid={$documentId}&amp;image={$id}">
        <xsl:copy-of select="@title | @width | @height"/>
      </img>
      <xsl:for-each select="/image/comments/paragraph[starts-with(@paragraphId, $prefix)]">
        <xsl:call-template name="mark">
          <xsl:with-param name="point" select="substring-after(@paragraphId, $prefix)"/>
        </xsl:call-template>
      </xsl:for-each>
      <xsl:for-each select="/image/bookmarks/bookmark[starts-with(@paragraphId, $prefix)]">
        <xsl:call-template name="mark">
          <xsl:with-param name="point" select="substring-after(@paragraphId, $prefix)"/>
        </xsl:call-template>
      </xsl:for-each>
    </div>
  </xsl:template>

  <!-- A paragraph's comment counts by type, or a bookmark, at the point its id names. -->
  <xsl:template name="mark">
    <xsl:param name="point"/>
    <span class="mark" paragraphId="{@paragraphId}"
      style="position:absolute;left:{substring-after($point, ';X')}px;top:{substring-before(substring-after($point, 'Y'), ';')}px;">
      <xsl:for-each select="statsByType">
        <span class="comments" commentType="{@commentType}"><xsl:value-of select="sum(stats/@count)"/></span>
      </xsl:for-each>
      <xsl:if test="self::bookmark">
        <span class="bookmark" title="{@Title}"><xsl:value-of select="@Text"/></span>
      </xsl:if>
    </span>
  </xsl:template>

</xsl:stylesheet>
