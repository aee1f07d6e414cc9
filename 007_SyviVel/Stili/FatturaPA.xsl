<?xml version="1.0" encoding="utf-8"?>
<!-- Plain HTML view of a FatturaPA invoice (any version of the root namespace; the inner elements are unqualified). -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8" indent="yes" />
  <xsl:template match="/">
    <html>
      <head>
        <meta charset="utf-8" />
        <title>Fattura elettronica</title>
        <style>body{font-family:sans-serif;font-size:12px} table{border-collapse:collapse;width:100%} th,td{border:1px solid #999;padding:3px} th{background:#eee} td.n{text-align:right}</style>
      </head>
      <body>
        <xsl:apply-templates select="/*[local-name()='FatturaElettronica']" />
      </body>
    </html>
  </xsl:template>
  <xsl:template match="*[local-name()='FatturaElettronica']">
    <xsl:variable name="h" select="FatturaElettronicaHeader" />
    <table>
      <tr><th>Cedente / prestatore</th><th>Cessionario / committente</th></tr>
      <tr>
        <td><xsl:apply-templates select="$h/CedentePrestatore" /></td>
        <td><xsl:apply-templates select="$h/CessionarioCommittente" /></td>
      </tr>
    </table>
    <p>Trasmissione: <xsl:value-of select="$h/DatiTrasmissione/FormatoTrasmissione" /> n. <xsl:value-of select="$h/DatiTrasmissione/ProgressivoInvio" />,
      destinatario <xsl:value-of select="$h/DatiTrasmissione/CodiceDestinatario" /></p>
    <xsl:for-each select="FatturaElettronicaBody">
      <xsl:variable name="d" select="DatiGenerali/DatiGeneraliDocumento" />
      <h2><xsl:value-of select="$d/TipoDocumento" /> n. <xsl:value-of select="$d/Numero" /> del <xsl:value-of select="$d/Data" /></h2>
      <xsl:for-each select="$d/Causale"><p><xsl:value-of select="." /></p></xsl:for-each>
      <xsl:for-each select="DatiGenerali/DatiDDT"><p>DDT <xsl:value-of select="NumeroDDT" /> del <xsl:value-of select="DataDDT" /></p></xsl:for-each>
      <table>
        <tr><th>N.</th><th>Codice</th><th>Descrizione</th><th>Quantità</th><th>U.M.</th><th>Prezzo</th><th>Totale</th><th>IVA %</th></tr>
        <xsl:for-each select="DatiBeniServizi/DettaglioLinee">
          <tr>
            <td><xsl:value-of select="NumeroLinea" /></td>
            <td><xsl:value-of select="CodiceArticolo/CodiceValore" /></td>
            <td><xsl:value-of select="Descrizione" /></td>
            <td class="n"><xsl:value-of select="Quantita" /></td>
            <td><xsl:value-of select="UnitaMisura" /></td>
            <td class="n"><xsl:value-of select="PrezzoUnitario" /></td>
            <td class="n"><xsl:value-of select="PrezzoTotale" /></td>
            <td class="n"><xsl:value-of select="AliquotaIVA" /><xsl:text> </xsl:text><xsl:value-of select="Natura" /></td>
          </tr>
        </xsl:for-each>
      </table>
      <h3>Riepilogo IVA</h3>
      <table>
        <tr><th>Aliquota</th><th>Natura</th><th>Imponibile</th><th>Imposta</th><th>Esigibilità</th></tr>
        <xsl:for-each select="DatiBeniServizi/DatiRiepilogo">
          <tr><td class="n"><xsl:value-of select="AliquotaIVA" /></td><td><xsl:value-of select="Natura" /></td><td class="n"><xsl:value-of select="ImponibileImporto" /></td><td class="n"><xsl:value-of select="Imposta" /></td><td><xsl:value-of select="EsigibilitaIVA" /></td></tr>
        </xsl:for-each>
      </table>
      <p><b>Totale documento: <xsl:value-of select="$d/ImportoTotaleDocumento" /></b></p>
      <xsl:for-each select="DatiPagamento/DettaglioPagamento">
        <p>Pagamento <xsl:value-of select="ModalitaPagamento" />: <xsl:value-of select="ImportoPagamento" />
          <xsl:if test="DataScadenzaPagamento"> entro il <xsl:value-of select="DataScadenzaPagamento" /></xsl:if>
          <xsl:if test="IBAN"> IBAN <xsl:value-of select="IBAN" /></xsl:if></p>
      </xsl:for-each>
    </xsl:for-each>
  </xsl:template>
  <xsl:template match="CedentePrestatore|CessionarioCommittente">
    <xsl:variable name="a" select="DatiAnagrafici" />
    <b><xsl:value-of select="$a/Anagrafica/Denominazione" /><xsl:value-of select="$a/Anagrafica/Nome" /><xsl:text> </xsl:text><xsl:value-of select="$a/Anagrafica/Cognome" /></b><br />
    <xsl:value-of select="Sede/Indirizzo" /><xsl:text> </xsl:text><xsl:value-of select="Sede/NumeroCivico" /><br />
    <xsl:value-of select="Sede/CAP" /><xsl:text> </xsl:text><xsl:value-of select="Sede/Comune" /> (<xsl:value-of select="Sede/Provincia" />) <xsl:value-of select="Sede/Nazione" /><br />
    <xsl:if test="$a/IdFiscaleIVA">P.IVA <xsl:value-of select="$a/IdFiscaleIVA/IdPaese" /><xsl:value-of select="$a/IdFiscaleIVA/IdCodice" /><br /></xsl:if>
    <xsl:if test="$a/CodiceFiscale">C.F. <xsl:value-of select="$a/CodiceFiscale" /></xsl:if>
  </xsl:template>
</xsl:stylesheet>
