<?xml version="1.0" encoding="utf-8"?>
<!-- Review invitation (EmailManager.SendEmail, type Invitation, review category, sent by QueueProcessor.TryToSendEmail).
     Input: TaraEmailParams with Config[@RootUrl], Review[@ObjectId, @Title, @EndDate], Recipient[@FullName,
     @MailAddress], Sender[@FullName], Participant[@ObjectId] and EmailQueueEntry[@StringParam3 (subject line),
     @TextParam1 (the sender's message)]. Output: email/header (to, from: the system address, subject) and email/body (plain text). -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="xml" indent="no" />
  <xsl:param name="fromsystem" />

  <xsl:template match="/TaraEmailParams">
    <email>
      <header>
        <to><xsl:value-of select="Recipient/@MailAddress" /></to>
        <from><xsl:value-of select="Config/@SystemMailAddress" /></from>
        <subject>
          <xsl:choose>
            <xsl:when test="normalize-space(EmailQueueEntry/@StringParam3)"><xsl:value-of select="EmailQueueEntry/@StringParam3" /></xsl:when>
            <xsl:otherwise><xsl:value-of select="concat('Invitation to review: ', Review/@Title)" /></xsl:otherwise>
          </xsl:choose>
        </subject>
      </header>
      <body>
        <xsl:value-of select="concat('Dear ', Recipient/@FullName, ',&#10;&#10;')" />
        <xsl:value-of select="concat(Sender/@FullName, ' invites you to take part in the review &quot;', Review/@Title, '&quot;, due ', Review/@EndDate, '.', '&#10;&#10;')" />
        <xsl:if test="normalize-space(EmailQueueEntry/@TextParam1)">
          <xsl:value-of select="concat(EmailQueueEntry/@TextParam1, '&#10;&#10;')" />
        </xsl:if>
        <xsl:value-of select="concat(Config/@RootUrl, 'Review/LoadDocument.aspx?reviewid=', Review/@ObjectId, '&amp;participantid=', Participant/@ObjectId, '&#10;')" />
      </body>
    </email>
  </xsl:template>
</xsl:stylesheet>
