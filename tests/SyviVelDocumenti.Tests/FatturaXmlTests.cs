/*
 * Exports a stored invoice through the program's exporter, inside the program domain that Archivio
 * runs, then reads the file back with XmlSerializer over the FatturaElettronica model and checks
 * its values and that every node was mapped. The test seeds the company row, one header and two
 * detail rows straight into the database with Sql, hands the id and the target folder to the job
 * through Esegui and Dato, and gets back the messages the export showed. Last, the same file is
 * rendered to HTML by AnteprimaFatturaXml, which the test calls directly in its own domain.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using FatturaEL.v13;
using SyviVel.Classi;
using Xunit;
using static Archivio;

public class FatturaXmlTests : IClassFixture<Archivio>
{
    readonly Archivio archivio;

    public FatturaXmlTests(Archivio archivio) { this.archivio = archivio; }

    // In the program: the toolbar's "Esporta XML" of a document (Dato: id, folder); gives back the messages shown.
    static void EsportaXml()
    {
        // Dato is the object[] passed to Esegui: index 0 is the invoice id and index 1 the folder,
        // which is given a trailing slash. Only the constructor is called, and the test then finds
        // the file, so the export runs there. Schermo returns null when no message box appeared.
        var dati = (object[])Dato();
        Esito(Schermo(() => new clsXMLPA((int)dati[0], (string)dati[1] + "/", "DemoFatturaElettronica.xml", false)));
    }

    [Fact]
    public void Exported_invoice_reads_back_through_its_model_with_nothing_unknown()
    {
        Sql("UPDATE Azienda SET Ragione = 'Idraulica Sud', CodFiscale = '01234567897', RegimeFiscale = 'RF01', Indirizzo = 'Via Napoli 5', Cap = '80100', Localita = 'Napoli', PR = 'NA' WHERE ID = 1");
        // The totals agree: 1000 taxable plus 220 VAT gives 1220. SCOPE_IDENTITY is numeric, so it
        // is cast to int so that the (int) unboxing works.
        int id = (int)Sql("INSERT INTO Tab_testa (Nfattura, IdTab_Cliente, IdTab_TipoPagamento, DataFattura, TipoDoc, Anno, ImpRata, TotImponibile, TotIVA, FIndirizzo, FCap, FLocalita, FProvincia) " +
            "VALUES (7, 1, 1, '20260310', 'F', 2026, 1220, 1000, 220, 'Via Roma 1', '00100', 'Roma', 'RM'); SELECT CAST(SCOPE_IDENTITY() AS int)");
        // The two rows give 2 × 450 = 900 and 1 × 100 = 100, which add up to the header's 1000.
        // Both rows are at rate 22, so the export has a single summary block. The second row has
        // no article code.
        Sql("INSERT INTO Tab_Dettagli (IdTab_Fattura, CodArticolo, Descrizione, Quantita, Unitario, Importo, Iva) VALUES (@p0, 1, 'Caldaia murale', 2, 450, 900, '22'), (@p0, NULL, 'Installazione', 1, 100, 100, '22')", id);
        string cartella = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(cartella);

        Assert.Null(archivio.Esegui(EsportaXml, new object[] { id, cartella }));

        // Single fails if the folder holds no file or more than one.
        string file = Assert.Single(Directory.GetFiles(cartella));
        // The file name is the fiscal code with its prefix, an underscore and the document id; it
        // is not the invoice number 7.
        Assert.Equal("IT01234567897_" + id + ".xml", Path.GetFileName(file));
        // The format's root: p:FatturaElettronica in the format's namespace, its blocks unqualified.
        var formato = new XmlAttributeOverrides();
        formato.Add(typeof(FatturaElettronica), new XmlAttributes { XmlRoot = new XmlRootAttribute("FatturaElettronica") { Namespace = "http://ivaservizi.agenziaentrate.gov.it/docs/xsd/fatture/v1.2" } });
        foreach (string blocco in new[] { "FatturaElettronicaHeader", "FatturaElettronicaBody" })
            formato.Add(typeof(FatturaElettronica), blocco, new XmlAttributes { XmlElements = { new XmlElementAttribute { Namespace = "" } } });
        var serializer = new XmlSerializer(typeof(FatturaElettronica), formato);
        string sconosciuti = "";
        // The serializer raises UnknownNode for each node the model does not map. An empty string
        // at the check below means every node was read.
        serializer.UnknownNode += (s, e) => sconosciuti += e.Name + " ";
        FatturaElettronica fattura;
        using (var lettore = File.OpenRead(file)) fattura = (FatturaElettronica)serializer.Deserialize(lettore);

        Assert.Equal("", sconosciuti);
        Assert.Equal("FPR12", fattura.versione);
        var corpo = fattura.FatturaElettronicaBody;
        // The number is Nfattura and Anno joined by a hyphen. The values come back as strings,
        // with the total to two decimals.
        Assert.Equal(new[] { "TD01", "2026-03-10", "7-2026", "1220.00" }, new[] { corpo.DatiGenerali.DatiGeneraliDocumento.TipoDocumento, corpo.DatiGenerali.DatiGeneraliDocumento.Data, corpo.DatiGenerali.DatiGeneraliDocumento.Numero, corpo.DatiGenerali.DatiGeneraliDocumento.ImportoTotaleDocumento });
        // Unit prices are written with four decimals, while amounts use two.
        Assert.Equal(new[] { "450.0000", "100.0000" }, corpo.DatiBeniServizi.DettaglioLinee.Select(l => l.PrezzoUnitario));
        var riepilogo = Assert.Single(corpo.DatiBeniServizi.DatiRiepilogo);
        // 22% of the 1000 taxable is 220, and the payment amount equals the document total.
        Assert.Equal(new[] { "22.00", "1000.00", "220.00", "1220.00" }, new[] { riepilogo.AliquotaIVA, riepilogo.ImponibileImporto, riepilogo.Imposta, corpo.DatiPagamento.DettaglioPagamento.ImportoPagamento });
        Assert.Equal("Rossi Impianti", fattura.FatturaElettronicaHeader.CessionarioCommittente.DatiAnagrafici.Anagrafica.Denominazione);
        // The seller's seat is the company's, the buyer's the document's address.
        Assert.Equal(new[] { "Via Napoli 5", "80100", "Napoli", "NA", "Via Roma 1", "00100", "Roma", "RM" }, new[] { fattura.FatturaElettronicaHeader.CedentePrestatore.Sede, fattura.FatturaElettronicaHeader.CessionarioCommittente.Sede }
            .SelectMany(s => new[] { s.Indirizzo, s.CAP, s.Comune, s.Provincia }));

        // The same file through the XML preview of a received invoice (stylesheet of the Stili folder beside the program).
        string html = Path.Combine(cartella, "anteprima.html");
        // The Stili folder beside the test binaries supplies the stylesheet; the result is written
        // to anteprima.html.
        SyviVel.AnteprimaFatturaXml.Genera(file, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Stili"), html);
        Assert.Contains("<td>Caldaia murale</td>", File.ReadAllText(html));
        Assert.Contains("Totale documento: 1220.00", File.ReadAllText(html));
    }
}
