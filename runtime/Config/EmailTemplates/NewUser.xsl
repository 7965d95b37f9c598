<?xml version="1.0" encoding="utf-8"?>
<!-- New user mail (EmailManager.SendEmail, type NewUser, queued by QueueManager.QueueSendNewUserEmail when a
     user is added). Input: TaraEmailParams with Config[@RootUrl], Recipient[@FullName, @MailAddress]
     and Parameters[@PasswordResetToken, @PasswordResetHour, @NoToken]. Output: email/header (to, from: the system address, subject) and
     email/body (plain text). -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="xml" indent="no" />
  <xsl:param name="fromsystem" />
  <xsl:variable name="p" select="/TaraEmailParams/Parameters" />

  <xsl:template match="/TaraEmailParams">
    <email>
      <header>
        <to><xsl:value-of select="Recipient/@MailAddress" /></to>
        <from><xsl:value-of select="Config/@SystemMailAddress" /></from>
        <subject>Your new account</subject>
      </header>
      <body>
        <xsl:value-of select="concat('Dear ', Recipient/@FullName, ',&#10;&#10;')" />
        <xsl:choose>
          <xsl:when test="$p/@NoToken = 'false'">
            <xsl:value-of select="concat('An account has been made for you. To choose your password, open this link within ', $p/@PasswordResetHour, ' hours:&#10;',
              Config/@RootUrl, 'Public/ResetPassword.aspx?token=', $p/@PasswordResetToken, '&#10;')" />
          </xsl:when>
          <xsl:otherwise>An account has been made for you. Sign in with your organisation's account at <xsl:value-of select="Config/@RootUrl" />&#10;</xsl:otherwise>
        </xsl:choose>
      </body>
    </email>
  </xsl:template>
</xsl:stylesheet>
