<?xml version="1.0" encoding="utf-8"?>
<!-- The default settings of the COFDM family (settings.sms, default.sms; the csproj builds them):
     settings.xml with the 1077's demodulator settings, every parameter Auto (HardwareDefault), so
     that the demodulator takes a channel's parameters from the channel on air. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance">
  <xsl:template match="@*|node()">
    <xsl:copy><xsl:apply-templates select="@*|node()"/></xsl:copy>
  </xsl:template>
  <xsl:template match="/MasterSettings">
    <xsl:copy>
      <xsl:apply-templates select="@*|node()"/>
      <DeviceSettings xsi:type="Board1077AdditionalDeviceSettings">
        <Hierarchy>HardwareDefault</Hierarchy>
        <CodeRate>HardwareDefault</CodeRate>
        <Constellation>HardwareDefault</Constellation>
        <GuardInterval>HardwareDefault</GuardInterval>
        <Fft>HardwareDefault</Fft>
        <Mirror>HardwareDefault</Mirror>
      </DeviceSettings>
    </xsl:copy>
  </xsl:template>
</xsl:stylesheet>
