<?xml version="1.0" encoding="utf-8"?>
<!-- Password reset mail (EmailManager.SendEmail, type PasswordReset, queued by NativeUserManager and the
     forgotten-password page). Input: TaraEmailParams with Config[@RootUrl], Recipient[@FullName, @MailAddress]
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
        <subject>Your password</subject>
      </header>
      <body>
        <xsl:value-of select="concat('Dear ', Recipient/@FullName, ',&#10;&#10;')" />
        <xsl:choose>
          <xsl:when test="$p/@NoToken = 'false'">
            <xsl:value-of select="concat('To set a new password, open this link within ', $p/@PasswordResetHour, ' hours:&#10;',
              Config/@RootUrl, 'Public/ResetPassword.aspx?token=', $p/@PasswordResetToken, '&#10;')" />
          </xsl:when>
          <xsl:otherwise>Your password is kept by your organisation's sign-in service; please ask your administrator to reset it.&#10;</xsl:otherwise>
        </xsl:choose>
      </body>
    </email>
  </xsl:template>
</xsl:stylesheet>
