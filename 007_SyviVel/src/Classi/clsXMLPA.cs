/*
 * Builds the XML electronic invoice for one invoice id from the rows of the V_XML view, writes it
 * to disk, and can mail a file as an attachment over SMTP. The constructor stores the id and runs
 * genera_xml straight away. genera_xml reads every row for that id through the shared
 * Utility.command, takes header, party, document and payment data from the first row, and builds
 * one detail line per row and one VAT summary per CodiceIva group. It then serializes the
 * FatturaEL.v13 object graph and renames the placeholder root element in the written text.
 * ConvertDatePA and ConvertiImportoPA produce every date and amount placed in the XML. The mail
 * methods take sender, recipient, password, host and port from RegSettings; the public one reports
 * its result as a return value, the private ones through the static EsitoPec.
 */
using System;
using System.Net.Mail;
using System.Text;
using System.IO;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;
using FatturaEL.v13;
using MailKit.Net.Smtp;
using MimeKit;
using MailKit.Security;

namespace SyviVel.Classi
{
    /// <summary>
    /// All the work runs from the constructor, so creating an instance is the same as generating
    /// the file; no other public instance method exists.
    /// </summary>
    class clsXMLPA
    {
        /// <summary>
        /// Key used in the V_XML query; it must be set before genera_xml runs, which the
        /// constructor guarantees by assigning it first.
        /// </summary>
        public int IdFattura { get; set; }

        /// <summary>
        /// Static, so it is shared by every caller and keeps the last outcome written by
        /// CreateTestMessageAsync_NEWOLD or CreateTestMessageOK_OLD; CreateTestMessageAsync never
        /// sets it.
        /// </summary>
        public static bool EsitoPec { get; set; }


        /// <summary>
        /// A false result only shows the generic payment-settings message. Exceptions inside
        /// genera_xml are shown there and rethrown, so they still reach whoever constructs the
        /// object.
        /// </summary>
        public clsXMLPA(int indiceFatt, string percorso, string nome_file, bool InvioPec = false)
        {
            IdFattura = indiceFatt;
            // genera_xml returns false when the view has no rows or when a self-invoice lacks its
            // linked-document data; the second case has already shown its own warning.
            if(!genera_xml(percorso, nome_file, InvioPec))
            {
                MessageBox.Show("ATTENZIONE: si è verificato un errore! Controllare le impostazioni dei pagamenti.");
            }
            else
            {
               
            }
            
        }

        /// <summary>
        /// Writes the file as percorso + "IT" + CodFiscaleAziendale + "_" + UnivocoXML + ".xml",
        /// concatenated with no separator, so percorso must already end with one. Returns true only
        /// after the file has been written and rewritten.
        /// </summary>
        private bool genera_xml(string percorso, string nome_file, bool InvioPec = false)
        {
            try
            {
                // The shared command is reused as it is, so it must already have an open
                // connection. The code reads header fields from the first row only and line fields
                // from every row.
                Utility.command.CommandText = "Select * From V_XML where Idfattura = " + IdFattura;
                SqlDataReader sqlD = Utility.command.ExecuteReader();

                int n_riga = 0;
                string valoreTotaleDoc = "";
                bool autoFattura = false;

                DataTable ds = new DataTable();
                // Loading into a DataTable consumes the whole reader, so the rows can be walked
                // several times afterwards: for DDTs, for lines and for VAT groups.
                ds.Load(sqlD);
                // No rows means no invoice for this id; nothing is written.
                if (ds.Rows.Count == 0) return false;
                 DataRow r = ds.Rows[0];
                #region Controlli data
                // controlli di sistema
                autoFattura = (bool)r["AutoFattura"];
                // The direct (bool) cast on AutoFattura throws when the column is NULL, and the
                // exception goes to the catch below.
                if(autoFattura)
                {
                    // The check fails when InfoDocFE or NumDocFE is empty, or when DataDocFE is
                    // empty. For example, InfoDocFE "Contratto" with NumDocFE "12" and no date is
                    // rejected. It also guarantees that the linked-document switch below finds a
                    // date it can parse.
                    if (!(!string.IsNullOrEmpty(r["InfoDocFE"].ToString()) && !string.IsNullOrEmpty(r["NumDocFE"].ToString())) || string.IsNullOrEmpty(r["DataDocFE"].ToString()))
                    {
                        MessageBox.Show("ATTENZIONE: Per la corretta compilazione dell'AutoFattura inserire in Fattura Elettronica - Informazioni documento - Fattura Collegata, numero documento e data.", "Errore", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }
                    
                }
                #endregion

                // Root object. It receives the header and body only at the end, after both have
                // been fully built.
                FatturaElettronica fh = new FatturaElettronica();

                #region Header
                FatturaElettronicaHeader header = new FatturaElettronicaHeader();

                #region Trasmissione

                DatiTrasmissione dtr = new DatiTrasmissione();
                IdTrasmittente idTrasm = new IdTrasmittente();

                idTrasm.IdPaese = "IT";
                // An empty CodTrasmittente falls back to the company tax code in Utility.CF.
                idTrasm.IdCodice = r["CodTrasmittente"].ToString() != "" ? r["CodTrasmittente"].ToString() : Utility.CF;
                dtr.IdTrasmittente = idTrasm;

                // The same UnivocoXML value also forms the second part of the output file name.
                dtr.ProgressivoInvio = r["UnivocoXML"].ToString();

                // A NULL PA column becomes "" through ToString and gives FPR12, as false does;
                // only true gives FPA12. The identical expression sets fh.versione further down,
                // so the two must change together.
                dtr.FormatoTrasmissione = r["PA"].ToString() != "" ? ((bool)r["PA"] == true ? "FPA12" : "FPR12") : "FPR12";
                // A self-invoice takes the code from Univoco, any other invoice from CodiceCliFE.
                // In both cases a blank value after trimming is replaced by "0000000".
                dtr.CodiceDestinatario = autoFattura?(r["Univoco"].ToString().Trim()!=""? r["Univoco"].ToString().Trim():"0000000"): (r["CodiceCliFE"].ToString().Trim() != "" ? r["CodiceCliFE"].ToString().Trim() : "0000000");


                // MailPec is set first. For a self-invoice, the next block lets a non-empty Pec
                // overwrite it.
                if (!string.IsNullOrEmpty(r["MailPec"].ToString()))
                    dtr.PECDestinatario = r["MailPec"].ToString().Trim();


                // This if has no braces; its only body is the nested if that follows.
                if (autoFattura)

                    if (!string.IsNullOrEmpty(r["Pec"].ToString()))
                        dtr.PECDestinatario = r["Pec"].ToString().Trim();

                header.DatiTrasmissione = dtr;
                #endregion

                #region Cedente

                // For a self-invoice the roles swap. The counterpart's row fields (Ragione, PIva,
                // F* address, Nazione) describe the seller here, and the company's own data goes
                // to the buyer section below.
                CedentePrestatore cp = new CedentePrestatore();

                DatiAnagrafici dac = new DatiAnagrafici();
                IdFiscaleIVA aidIVA = new IdFiscaleIVA(); //mittente 
                // Country is the row's Nazione only for a self-invoice, with "IT" when it is
                // empty; otherwise it is always "IT".
                aidIVA.IdPaese = autoFattura ? r["Nazione"].ToString() == "" ? "IT" : r["Nazione"].ToString() : "IT";
                // A self-invoice uses the counterpart's PIva from the row; otherwise the company
                // VAT number comes from Utility.Piva.
                aidIVA.IdCodice = autoFattura ? r["PIva"].ToString() ?? r["PIva"].ToString() : Utility.Piva ?? Utility.Piva;
                dac.IdFiscaleIVA = aidIVA;

                // For a self-invoice the tax code is set only when present. An ordinary invoice
                // always gets Utility.CF, even when that is empty.
                if (autoFattura) {
                    if (r["CodFiscale"].ToString() != "") {
                        dac.CodiceFiscale = r["CodFiscale"].ToString();
                    }

                }
                else {
                    dac.CodiceFiscale = Utility.CF;
                }

                Anagrafica am = new Anagrafica();  
                am.Denominazione = autoFattura ? r["Ragione"].ToString().Trim() : r["RagioneAziendale"].ToString().Trim();
                dac.Anagrafica = am;

                // An empty RegimeFiscale falls back to "RF01".
                dac.RegimeFiscale = r["RegimeFiscale"].ToString() != "" ? r["RegimeFiscale"].ToString() : "RF01";
                cp.DatiAnagrafici = dac;

                Sede se = new Sede();
                // Each address field follows the same switch: F* columns for a self-invoice,
                // *Aziendale columns otherwise.
                se.Indirizzo = autoFattura ? r["FIndirizzo"].ToString().Trim() : r["IndirizzoAziendale"].ToString().Trim();
                se.CAP = autoFattura ? r["FCap"].ToString().Trim() : r["CapAziendale"].ToString().Trim();
                se.Comune = autoFattura ? r["FLocalita"].ToString().Trim() : r["LocalitaAziendale"].ToString().Trim();
                se.Provincia = autoFattura ? r["FProvincia"].ToString().Trim() : r["PRAziendale"].ToString().Trim();
                se.Nazione = autoFattura ? r["Nazione"].ToString() == "" ? "IT" : r["Nazione"].ToString() : "IT";
                cp.Sede = se;

                // Contact details and RiferimentoAmministrazione belong only to the company as
                // seller. A Contatti object is attached even when both phone and email are empty.
                if (!autoFattura)
                {
                    Contatti con = new Contatti();

                    // The DataRow indexer returns DBNull rather than null for a NULL column, so
                    // ToString yields "" and the IsNullOrEmpty checks below skip it.
                    string telefono = r["TelAziendale"]?.ToString().Trim();
                    string email = r["MailAziendale"]?.ToString().Trim();

                    if (!string.IsNullOrEmpty(telefono))
                    {
                        con.Telefono = telefono;
                    }
                    if (!string.IsNullOrEmpty(email))
                    {
                        con.Email = email;
                    }
                    cp.Contatti = con;

                    if (!string.IsNullOrEmpty(r["RifAmministrazione"].ToString()))
                        cp.RiferimentoAmministrazione = r["RifAmministrazione"].ToString().Trim();
                    
                }
                header.CedentePrestatore = cp;

                #endregion Cedente


                // Buyer section. It is filled from the opposite source to the seller, so the two
                // sections never describe the same party.
                CessionarioCommittente cn = new CessionarioCommittente();

                #region Cessionario

                DatiAnagrafici dani = new DatiAnagrafici();
                IdFiscaleIVA aidIVAEnte = new IdFiscaleIVA();
                Anagrafica anam = new Anagrafica();
                Sede sen = new Sede();

                // INFORMAZIONI ENTE - cessionario solo se autoFattura == true altrimenti prenderesti i dati relativi allo stesso cedente della fatt base

                if (autoFattura)
                {

                    // The buyer VAT block is added only when Utility.Piva is non-empty, and its
                    // country is fixed to "IT".
                    if (!string.IsNullOrEmpty(Utility.Piva))
                    {
                        aidIVAEnte.IdPaese = "IT";
                        aidIVAEnte.IdCodice = Utility.Piva.Trim();
                        dani.IdFiscaleIVA = aidIVAEnte;
                    }
                    if (!string.IsNullOrEmpty(Utility.CF))
                        dani.CodiceFiscale = Utility.CF.Trim();

                    anam.Denominazione = r["RagioneAziendale"].ToString().Trim();

                    dani.Anagrafica = anam;

                    cn.DatiAnagrafici = dani;

                    sen.Indirizzo = r["IndirizzoAziendale"].ToString().Trim();
                    sen.CAP = r["CapAziendale"].ToString().Trim();
                    sen.Comune = r["LocalitaAziendale"].ToString().Trim();
                    sen.Provincia = r["PRAziendale"].ToString().Trim();
                    sen.Nazione = "IT";


                    cn.Sede = sen;


                    header.CessionarioCommittente = cn;
                }
                else
                {

                    // The customer VAT block is added only when Piva is present. Its country comes
                    // from Nazione and defaults to "IT", the same default used for the address
                    // just below.
                    if (!string.IsNullOrEmpty(r["Piva"].ToString()))
                    {
                        aidIVAEnte.IdPaese = r["Nazione"].ToString() != "" ? r["Nazione"].ToString().Trim() : "IT";
                        aidIVAEnte.IdCodice = r["Piva"].ToString().Trim();
                        dani.IdFiscaleIVA = aidIVAEnte;
                    }
                    if (!string.IsNullOrEmpty(r["CodFiscale"].ToString()))
                        dani.CodiceFiscale = r["CodFiscale"].ToString().Trim();

                    anam.Denominazione = r["Ragione"].ToString().Trim();

                    dani.Anagrafica = anam;

                    cn.DatiAnagrafici = dani;

                    sen.Indirizzo = r["FIndirizzo"].ToString().Trim();
                    sen.CAP = r["FCap"].ToString().Trim();
                    sen.Comune = r["FLocalita"].ToString().Trim();
                    sen.Provincia = r["FProvincia"].ToString().Trim();
                    sen.Nazione = r["Nazione"].ToString() != "" ? r["Nazione"].ToString().Trim() : "IT";


                    cn.Sede = sen;


                    header.CessionarioCommittente = cn;
                }

                #endregion

                #endregion

                #region Body
                FatturaElettronicaBody fbody = new FatturaElettronicaBody();

                #region DatiGenerali

                DatiGenerali generali = new DatiGenerali();
                // Optional suffix placed between the invoice number and the year.
                string lettera = "";

                if (!string.IsNullOrEmpty(r["LetteraNumerazione"].ToString()))
                    lettera = r["LetteraNumerazione"].ToString();

                DatiGeneraliDocumento DGDoc = new DatiGeneraliDocumento();
                DGDoc.TipoDocumento = r["TipoDocXML"].ToString().Trim();
                DGDoc.Divisa = "EUR";
                // DateTime.Parse uses the current culture, and a NULL DataFattura becomes "",
                // which throws FormatException.
                DGDoc.Data = ConvertDatePA(DateTime.Parse(r["DataFattura"].ToString()));
                // Number format is NFattura + letter + "-" + Anno. For example, NFattura 15,
                // letter "A" and Anno 24 give "15A-24".
                DGDoc.Numero = r["NFattura"].ToString() + lettera.Trim() + "-" + r["Anno"].ToString();

                // The block is entered when TipoRitenuta is set or RitenutaAcconto is numeric.
                // decimal.Parse then runs on RitenutaAcconto in either case, so a set TipoRitenuta
                // with a non-numeric rate throws. Withholding data is added only for a rate above
                // zero, and it reads its type and reason from TipoR and CausaleR.
                if (!string.IsNullOrEmpty(r["TipoRitenuta"].ToString()) || r["RitenutaAcconto"].ToString().IsNumeric())
                {
                    if (decimal.Parse(r["RitenutaAcconto"].ToString()) > 0)
                    {

                        DatiRitenuta ritenute = new DatiRitenuta();
                        ritenute.TipoRitenuta = r["TipoR"].ToString().Trim();
                        ritenute.ImportoRitenuta = ConvertiImportoPA(r["ImpRitenuta"].ToString());
                        ritenute.AliquotaRitenuta = ConvertiImportoPA(r["RitenutaAcconto"].ToString());
                        ritenute.CausalePagamento = r["CausaleR"].ToString().Trim();
                        DGDoc.DatiRitenuta = ritenute;
                    }
                }

                // bool.Parse accepts only "True" or "False" text, which is what ToString gives for
                // a bit column. The stamp is always marked BolloVirtuale "SI".
                if (!string.IsNullOrEmpty(r["Bollo"].ToString()))
                {
                    if (bool.Parse(r["Bollo"].ToString()))
                    {
                        DatiBollo bollo = new DatiBollo();
                        bollo.BolloVirtuale = "SI";
                        bollo.ImportoBollo = ConvertiImportoPA(r["ImportoBollo"].ToString()); ;
                        DGDoc.DatiBollo = bollo;
                    }
                }
                // The document total is impRata formatted to 2 decimals.
                DGDoc.ImportoTotaleDocumento = ConvertiImportoPA(r["impRata"].ToString());
                if (!string.IsNullOrEmpty(r["Causale"].ToString()))
                    DGDoc.Causale = r["Causale"].ToString().Trim();

                generali.DatiGeneraliDocumento = DGDoc;
                // Only these five exact labels add linked-document data; any other InfoDocFE value
                // adds nothing. Each case builds a one-element list from NumDocFE, DataDocFE and
                // the optional CUP and CIG. On an ordinary invoice an empty DataDocFE throws in
                // DateTime.Parse.
                if (!string.IsNullOrEmpty(r["InfoDocFE"].ToString()))
                {
                    switch (r["InfoDocFE"].ToString())
                    {


                        case "Ordine acquisto":
                            {
                                DatiOrdineAcquisto lOA = new DatiOrdineAcquisto();
                                List<DatiOrdineAcquisto> lOA2 = new List<DatiOrdineAcquisto>();
                                lOA.IdDocumento = r["NumDocFE"].ToString().Trim();
                                lOA.Data = ConvertDatePA(DateTime.Parse(r["DataDocFE"].ToString()));
                                if (!string.IsNullOrEmpty(r["CUP"].ToString()))
                                    lOA.CodiceCUP = r["CUP"].ToString().Trim();
                                if (!string.IsNullOrEmpty(r["CIG"].ToString()))
                                    lOA.CodiceCIG = r["CIG"].ToString().Trim();
                                lOA2.Add(lOA);
                                generali.DatiOrdineAcquisto = lOA2;
                            }
                            break;
                        case "Contratto":
                            {
                                DatiContratto lOA = new DatiContratto();
                                List<DatiContratto> lOA2 = new List<DatiContratto>();
                                lOA.IdDocumento = r["NumDocFE"].ToString().Trim();
                                lOA.Data = ConvertDatePA(DateTime.Parse(r["DataDocFE"].ToString()));
                                if (!string.IsNullOrEmpty(r["CUP"].ToString()))
                                    lOA.CodiceCUP = r["CUP"].ToString().Trim();
                                if (!string.IsNullOrEmpty(r["CIG"].ToString()))
                                    lOA.CodiceCIG = r["CIG"].ToString().Trim();
                                lOA2.Add(lOA);
                                generali.DatiContratto = lOA2;
                            }

                            break;
                        case "Convenzione":
                            {
                                DatiConvenzione lOA = new DatiConvenzione();
                                List<DatiConvenzione> lOA2 = new List<DatiConvenzione>();
                                lOA.IdDocumento = r["NumDocFE"].ToString().Trim();
                                lOA.Data = ConvertDatePA(DateTime.Parse(r["DataDocFE"].ToString()));
                                if (!string.IsNullOrEmpty(r["CUP"].ToString()))
                                    lOA.CodiceCUP = r["CUP"].ToString().Trim();
                                if (!string.IsNullOrEmpty(r["CIG"].ToString()))
                                    lOA.CodiceCIG = r["CIG"].ToString().Trim();
                                lOA2.Add(lOA);
                                generali.DatiConvenzione = lOA2;
                            }
                            break;
                        case "Ricezione":
                            {
                                DatiRicezione lOA = new DatiRicezione();
                                List<DatiRicezione> lOA2 = new List<DatiRicezione>();
                                lOA.IdDocumento = r["NumDocFE"].ToString().Trim();
                                lOA.Data = ConvertDatePA(DateTime.Parse(r["DataDocFE"].ToString()));
                                if (!string.IsNullOrEmpty(r["CUP"].ToString()))
                                    lOA.CodiceCUP = r["CUP"].ToString().Trim();
                                if (!string.IsNullOrEmpty(r["CIG"].ToString()))
                                    lOA.CodiceCIG = r["CIG"].ToString().Trim();
                                lOA2.Add(lOA);
                                generali.DatiRicezione = lOA2;
                            }
                            break;
                        case "Fattura collegata":
                            {
                                DatiFattureCollegate lOA = new DatiFattureCollegate();
                                List<DatiFattureCollegate> lOA2 = new List<DatiFattureCollegate>();
                                lOA.IdDocumento = r["NumDocFE"].ToString().Trim();
                                lOA.Data = ConvertDatePA(DateTime.Parse(r["DataDocFE"].ToString()));
                                if (!string.IsNullOrEmpty(r["CUP"].ToString()))
                                    lOA.CodiceCUP = r["CUP"].ToString().Trim();
                                if (!string.IsNullOrEmpty(r["CIG"].ToString()))
                                    lOA.CodiceCIG = r["CIG"].ToString().Trim();
                                lOA2.Add(lOA);
                                generali.DatiFattureCollegate = lOA2;
                            }
                            break;
                    }
                }
                // One DDT entry is added for every row with a NumeroDDT, so a DDT repeated on
                // several rows appears that many times. Its DataDDT must parse as a date.
                List<DatiDDT> ddt = new List<DatiDDT>();

                foreach (DataRow ro in ds.Rows)
                    if (!string.IsNullOrEmpty(ro["NumeroDDT"].ToString()))
                        ddt.Add(new DatiDDT()
                        {
                            NumeroDDT = ro["NumeroDDT"].ToString(),
                            DataDDT = ConvertDatePA(DateTime.Parse(ro["DataDDT"].ToString()))
                        });

                // Assigned even when empty, so the property is never left null.
                generali.DatiDDT = ddt;





                fbody.DatiGenerali = generali;

                #endregion
                #region Beni Servizi
                DatiBeniServizi serv = new DatiBeniServizi();
                List<DettaglioLinee> lins = new List<DettaglioLinee>();

                // Line numbers restart at 1 and follow the row order returned by the view.
                n_riga = 0;

                foreach (DataRow rData in ds.Rows)
                {
                    n_riga++;
                    DettaglioLinee linee = new DettaglioLinee();
                    linee.NumeroLinea = n_riga.ToString();

                    // The article code is added only when FECT is present; FECV is copied
                    // untrimmed.
                    if (!string.IsNullOrEmpty(rData["FECT"].ToString()))
                    {
                        CodiceArticolo cart = new CodiceArticolo();
                        cart.CodiceTipo = rData["FECT"].ToString();
                        cart.CodiceValore = rData["FECV"].ToString();
                        linee.CodiceArticolo = cart;
                    }

                    linee.Descrizione = rData["Descrizione"].ToString().Trim();
                    // Quantity is rounded and formatted to 2 decimals.
                    linee.Quantita = ConvertiImportoPA(rData["Quantita"].ToString());
                    
                    if (!string.IsNullOrEmpty(rData["Unitam"].ToString()))
                        linee.UnitaMisura = rData["Unitam"].ToString().Trim();

                    // Unit price is Importo / Quantita rounded to 4 decimals. For example, 100 / 3
                    // = 33.3333…, which gives "33.3333". A zero Importo gives "0.0000" without
                    // dividing, while a nonzero Importo with zero Quantita throws
                    // DivideByZeroException.
                    linee.PrezzoUnitario = decimal.Parse(rData["Importo"].ToString())!= 0 ?  ConvertiImportoPA((decimal.Parse(rData["Importo"].ToString()) / decimal.Parse(rData["Quantita"].ToString())).ToString(),4) : ConvertiImportoPA("0", 4);
                    



                    // Line total keeps 4 decimals, while the VAT summaries below use 2.
                    linee.PrezzoTotale = ConvertiImportoPA(rData["Importo"].ToString(), 4);
                    linee.AliquotaIVA = ConvertiImportoPA(rData["Aliquota"].ToString());

                    // bool.Parse throws when SoggettoRitAcc is NULL, because ToString gives "".
                    if (bool.Parse(rData["SoggettoRitAcc"].ToString()))
                        linee.Ritenuta = "SI";

                    // int.Parse needs Aliquota to be whole-number text. Natura is written only for
                    // zero-rate lines.
                    if (int.Parse(rData["Aliquota"].ToString()) == 0)
                        linee.Natura = rData["Natura"].ToString().Trim();

                    lins.Add(linee);
                }

                serv.DettaglioLinee = lins;

                List<DatiRiepilogo> dReps = new List<DatiRiepilogo>();
                string cod = "";
                string tmp = "";

                // Groups all rows by CodiceIva, so rows with the same code share one summary even
                // when they are not adjacent.
                var control = (from row in ds.AsEnumerable() group row by row.Field<string>("CodiceIva"));

                // tmp holds the previous row's code. The first row of a group differs from it and
                // builds the summary; every later row in the same group matches it and is skipped.
                // Trace for codes A,A,B: A is built, the second A is skipped, B is built.
                foreach (var group in control) {
                    foreach (DataRow Ro3 in group) {
                        cod = Ro3.Field<string>("CodiceIva");

                        if (cod == tmp) {
                            tmp = "";
                        }
                        else
                        {
                            DatiRiepilogo DReps = new DatiRiepilogo();
                            // Rate, Natura, EsigibilitaIVA and RifNorma come from the group's
                            // first row, so they are assumed equal across the group. Field<int>
                            // requires an int column.
                            DReps.AliquotaIVA = ConvertiImportoPA(Ro3.Field<int>("Aliquota").ToString());

                            if(Ro3.Field<int>("Aliquota") == 0)
                                DReps.Natura = Ro3.Field<string>("Natura").ToString().Trim();

                            // Taxable amount and tax are sums over the whole group. For example,
                            // rows with Importo 100 and 50 and IvaImporto 22 and 11 give "150.00"
                            // and "33.00".
                            DReps.ImponibileImporto = ConvertiImportoPA(group.Sum(x => x.Field<decimal>("Importo")).ToString());
                            DReps.Imposta = ConvertiImportoPA(group.Sum(x => x.Field<decimal>("IvaImporto")).ToString());

                            if (!string.IsNullOrEmpty(Ro3.Field<string>("EsigibilitaIVA")))
                            {
                                // Only the first character of EsigibilitaIVA is kept. "S" makes
                                // the payment amount TotImponibile; any other value, or an empty
                                // one, makes it impRata.
                                DReps.EsigibilitaIVA = Ro3.Field<string>("EsigibilitaIVA").Substring(0, 1);
                                if (DReps.EsigibilitaIVA == "S")
                                {
                                    // valoreTotaleDoc is overwritten by each summary, so the last
                                    // group decides the payment amount. If no summary was built it
                                    // stays "", and parsing it for the payment throws.
                                    valoreTotaleDoc = r["TotImponibile"].ToString();
                                }
                                else
                                {
                                    valoreTotaleDoc = r["impRata"].ToString();
                                }
                            }
                            else
                            {
                                valoreTotaleDoc = r["impRata"].ToString();
                            }

                            // The normative reference is added only when RifNorma is non-empty.
                            if (!string.IsNullOrEmpty(Ro3.Field<string>("RifNorma")))
                                DReps.RiferimentoNormativo = Ro3.Field<string>("RifNorma").Trim();
                            dReps.Add(DReps);
                        }
                        tmp = Ro3.Field<string>("CodiceIva");
                    }
                }
                serv.DatiRiepilogo = dReps;


                fbody.DatiBeniServizi = serv;
                #endregion
                #region Dati pagamento

                // A single payment detail is built; no instalment split is made.
                DatiPagamento dPag = new DatiPagamento();
                dPag.CondizioniPagamento = r["CondizionePag"].ToString().Trim();
                DettaglioPagamento dtPag = new DettaglioPagamento();

                // The beneficiary is always the company itself, including on a self-invoice.
                dtPag.Beneficiario = r["RagioneAziendale"].ToString().Trim();

                dtPag.ModalitaPagamento = r["ModPag"].ToString().Trim();
                dtPag.ImportoPagamento = ConvertiImportoPA(valoreTotaleDoc);
                // IBAN and the bank name from Nome are written only together, when IBAN is
                // present.
                if (!string.IsNullOrEmpty(r["IBAN"].ToString()))
                {
                    dtPag.IBAN = r["IBAN"].ToString().Trim();
                    dtPag.IstitutoFinanziario = r["Nome"].ToString().Trim();
                }
                dPag.DettaglioPagamento = dtPag;
                fbody.DatiPagamento = dPag;

                #endregion

                #endregion

                #region Creazione file XML - Manipolazione

                fh.FatturaElettronicaHeader = header;
                fh.FatturaElettronicaBody = fbody;

                XmlRootAttribute xRoot = new XmlRootAttribute();
                xRoot.Namespace = "http://www.fatturapa.gov.it/sdi/fatturapa/v1.2";

                XmlAttributes xAtts = new XmlAttributes();
                xAtts.XmlRoot = xRoot;

                XmlAttributeOverrides xOver = new XmlAttributeOverrides();
                xOver.Add(typeof(FatturaElettronica), xAtts);

                XmlAttributes xAttb = new XmlAttributes();
                XmlElementAttribute xAtte = new XmlElementAttribute();
                xAtte.Namespace = "";
                xAttb.XmlElements.Add(xAtte);
                xOver.Add(typeof(FatturaElettronica), "FatturaElettronicaHeader", xAttb);
                xOver.Add(typeof(FatturaElettronica), "FatturaElettronicaBody", xAttb);

                // Same rule as FormatoTrasmissione, so the root version attribute and the
                // transmission format always match.
                fh.versione = r["PA"].ToString() != "" ? ((bool)r["PA"] == true ? "FPA12" : "FPR12") : "FPR12";
                XmlSerializer xser = new XmlSerializer(fh.GetType(), xOver);

                // Serializes with the root element named "pX", a plain name that the text
                // replacement below turns into the prefixed root.
                xser = new XmlSerializer(fh.GetType(), new XmlRootAttribute("pX"));

                // These prefixes are declared on the root. The replacement below relies on "p"
                // being the prefix bound here.
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();

                ns.Add("ds", "http://www.w3.org/2000/09/xmldsig#");
                ns.Add("p", "http://ivaservizi.agenziaentrate.gov.it/docs/xsd/fatture/v1.2");
                ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                
                //UTF-16 non compatibile con ADE
                
                string nome_file1 = percorso + "IT" + r["CodFiscaleAziendale"].ToString() + "_" + r["UnivocoXML"].ToString() + ".xml";
                // File.Create overwrites any existing file with the same name. A UTF8Encoding
                // built with its default constructor writes no byte-order mark.
                FileStream fs = File.Create(nome_file1);
                xser.Serialize(new System.IO.StreamWriter(fs, new UTF8Encoding()), fh, ns);
                fs.Close();
                string oldValue = "pX";
                string newValue = "p:FatturaElettronica";
                string txt = File.ReadAllText(nome_file1);
                // Replaces every "pX" in the text, in both the opening and closing tags and also
                // inside any value that contains it. File.WriteAllText writes UTF-8 again.
                txt = txt.Replace(oldValue, newValue);
                File.WriteAllText(nome_file1, txt);

                return true;
                #endregion
            }
            catch (Exception ex)
            {
                // Shows the message, type and stack trace, then rethrows, so the caller still sees
                // the failure.
                MessageBox.Show("Errore: " + ex.Message + "\n\nTipo: " + ex.GetType().ToString() + "\n\n" + ex.StackTrace);
                throw;
            }
            
        }

        /// <summary>
        /// Mails the given file to the configured recipient as a Base64 attachment and returns true
        /// on success. int.Parse of the port and File.OpenRead both run outside the try, so a
        /// non-numeric port or a missing file throws to the caller instead of returning false.
        /// </summary>
        public static async Task<bool> CreateTestMessageAsync(string file)
        {
            // Recupero i dati direttamente da RegSettings invece che da App.config
            var message = new MimeMessage();
            string fromEmail = RegSettings.RicavaCampoAzienda("PEC");
            string toEmail = RegSettings.RicavaCampoAzienda("destinatarioXMLADE");
            string password = RegSettings.RicavaCampoAzienda("PwdPEC");
            string host = RegSettings.RicavaCampoAzienda("SMTPPEC");
            // The port also chooses the TLS mode below, so it must be a whole number.
            int port = int.Parse(RegSettings.RicavaCampoAzienda("PortaSMTPPEC"));

            message.From.Add(new MailboxAddress("Mittente PEC", fromEmail));
            message.To.Add(new MailboxAddress("Destinatario ADE", toEmail));
            message.Subject = "Fattura XML";

            var body = new TextPart("plain")
            {
                Text = "Invio Fattura XML"
            };

            // Sent as a generic binary attachment named after the file, so its content is carried
            // unchanged.
            var attachment = new MimePart("application", "octet-stream")
            {
                Content = new MimeContent(File.OpenRead(file), ContentEncoding.Default),
                ContentDisposition = new MimeKit.ContentDisposition(MimeKit.ContentDisposition.Attachment),
                ContentTransferEncoding = ContentEncoding.Base64,
                FileName = Path.GetFileName(file)
            };

            var multipart = new Multipart("mixed");
            multipart.Add(body);
            multipart.Add(attachment);
            message.Body = multipart;

            // The using block disposes the client whether sending succeeds or fails.
            using (var client = new MailKit.Net.Smtp.SmtpClient())
            {
                try
                {
                    // Port 465 connects with TLS from the start; any other port, for example 587,
                    // upgrades with STARTTLS after connecting.
                    var secureSocketOptions = port == 465 ? SecureSocketOptions.SslOnConnect : SecureSocketOptions.StartTls;

                    // Utilizzo il metodo corretto
                    await client.ConnectAsync(host, port, secureSocketOptions);  // Specifica SSL/TLS in base alla porta

                    // With XOAUTH2 removed, AuthenticateAsync uses a password-based mechanism with
                    // the stored password.
                    client.AuthenticationMechanisms.Remove("XOAUTH2");  // Rimuovo XOAUTH2 (disabilitarlo)

                    await client.AuthenticateAsync(fromEmail, password);  // Usa il metodo asincrono corretto per l'autenticazione
                    await client.SendAsync(message);
                    await client.DisconnectAsync(true);  // Usa il metodo asincrono corretto per la disconnessione

                    // The confirmation dialog is shown before returning, so the caller regains
                    // control only after it is closed.
                    MessageBox.Show("Fattura inviata correttamente tramite PEC.");
                    return true;
                }
                catch (Exception ex)
                {
                    MessageBox.Show($"Errore Invio: {ex.Message}", "Errore PEC", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
        }


        /// <summary>
        /// Same message building and sending as CreateTestMessageAsync, but it returns no value and
        /// records the outcome in the static EsitoPec.
        /// </summary>
        private static async Task CreateTestMessageAsync_NEWOLD(string file)
        {
            // Recupero i dati direttamente da RegSettings invece che da App.config
            var message = new MimeMessage();
            string fromEmail = RegSettings.RicavaCampoAzienda("PEC");
            string toEmail = RegSettings.RicavaCampoAzienda("destinatarioXMLADE");
            string password = RegSettings.RicavaCampoAzienda("PwdPEC");
            string host = RegSettings.RicavaCampoAzienda("SMTPPEC");
            int port = int.Parse(RegSettings.RicavaCampoAzienda("PortaSMTPPEC"));

            message.From.Add(new MailboxAddress("Mittente PEC", fromEmail));
            message.To.Add(new MailboxAddress("Destinatario ADE", toEmail));
            message.Subject = "Fattura XML";

            var body = new TextPart("plain")
            {
                Text = "Invio Fattura XML"
            };

            var attachment = new MimePart("application", "octet-stream")
            {
                Content = new MimeContent(File.OpenRead(file), ContentEncoding.Default),
                ContentDisposition = new MimeKit.ContentDisposition(MimeKit.ContentDisposition.Attachment),
                ContentTransferEncoding = ContentEncoding.Base64,
                FileName = Path.GetFileName(file)
            };

            var multipart = new Multipart("mixed");
            multipart.Add(body);
            multipart.Add(attachment);
            message.Body = multipart;

            using (var client = new MailKit.Net.Smtp.SmtpClient())
            {
                try
                {
                    var secureSocketOptions = port == 465 ? SecureSocketOptions.SslOnConnect : SecureSocketOptions.StartTls;

                    // Utilizzo il metodo corretto
                    await client.ConnectAsync(host, port, secureSocketOptions);  // Specifica SSL/TLS in base alla porta

                    client.AuthenticationMechanisms.Remove("XOAUTH2");  // Rimuovo XOAUTH2 (disabilitarlo)

                    await client.AuthenticateAsync(fromEmail, password);  // Usa il metodo asincrono corretto per l'autenticazione
                    await client.SendAsync(message);
                    await client.DisconnectAsync(true);  // Usa il metodo asincrono corretto per la disconnessione

                    // Set only after the disconnect completes, so a failure at any earlier step
                    // leaves false through the catch.
                    EsitoPec = true;
                    MessageBox.Show("Fattura inviata correttamente tramite PEC.");
                }
                catch (Exception ex)
                {
                    MessageBox.Show($"Errore Invio: {ex.Message}", "Errore PEC", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    EsitoPec = false;
                }
            }
        }



        /// <summary>
        /// Synchronous send with System.Net.Mail. The SSL flag comes from its own setting rather
        /// than from the port, and the result goes to EsitoPec.
        /// </summary>
        private static void CreateTestMessageOK_OLD(string file)
        {
            string mittente = RegSettings.RicavaCampoAzienda("PEC");
            string oggetto = "Fattura XML" ;

            try
            {
                // The message and attachment are built inside the try, so a missing file or a bad
                // address also ends in the error dialog with EsitoPec false.
                MailMessage message = new MailMessage(mittente, RegSettings.RicavaCampoAzienda("destinatarioXMLADE"), oggetto, "Invio Fattura XML");

                Attachment data = new Attachment(file, "application/octet-stream");
                // Add time stamp information for the file.
                System.Net.Mime.ContentDisposition disposition = data.ContentDisposition;
                // Copies the file's creation, write and access times into the attachment headers.
                disposition.CreationDate = System.IO.File.GetCreationTime(file);
                disposition.ModificationDate = System.IO.File.GetLastWriteTime(file);
                disposition.ReadDate = System.IO.File.GetLastAccessTime(file);
                // Add the file attachment to this e-mail message.
                message.Attachments.Add(data);

                System.Net.Mail.SmtpClient smtpClient = new System.Net.Mail.SmtpClient();
                smtpClient.DeliveryMethod = SmtpDeliveryMethod.Network;
                smtpClient.UseDefaultCredentials = false;

                smtpClient.EnableSsl = RegSettings.RicavaCampoAziendaSSL("MailSSLPEC");
                smtpClient.Host = RegSettings.RicavaCampoAzienda("SMTPPEC");
                smtpClient.Port = int.Parse(RegSettings.RicavaCampoAzienda("PortaSMTPPEC"));
                smtpClient.Credentials = new System.Net.NetworkCredential(mittente, RegSettings.RicavaCampoAzienda("PwdPEC"));
                // Timeout is in milliseconds, so Send fails after 60 seconds without completing.
                smtpClient.Timeout = 60000; //60 secondi determina il tempo di attesa di SendEmail

                smtpClient.Send(message);

                System.Windows.Forms.MessageBox.Show("Fattura inviata (Controllare nella PEC la conferma della ricezione.)");
                EsitoPec = true;
            }
            catch (Exception ec)
            {
                // The dialog shows the whole exception text, followed by a hint to check the mail
                // settings.
                System.Windows.Forms.MessageBox.Show(ec.ToString() + "Errore durante invio FatturaE. Controllare la PEC, password ed SMTP nelle impostazioni.", "Errore di rete", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                EsitoPec = false;
            }
        }




        /// <summary>
        /// Formats as year-month-day with the month and day padded to two digits. For example, day
        /// 5 of month 3 gives "-03-05" after the year. The year is not padded.
        /// </summary>
        private string ConvertDatePA(DateTime dataPA)
        {
            string mm;
            string gg;
            mm = (dataPA.Month < 10) ? "0" + dataPA.Month.ToString() : dataPA.Month.ToString();
            gg = (dataPA.Day < 10) ? "0" + dataPA.Day.ToString() : dataPA.Day.ToString();

            return dataPA.Year.ToString() + '-' + mm + '-' + gg;
        }

        /// <summary>
        /// Rounds to ndec places and formats with the current culture's group and decimal
        /// separators. It then removes "." and turns "," into ".", which yields plain dot-decimal
        /// text when the culture groups with dots and uses a comma for decimals. For example,
        /// 1234.5 becomes "1.234,50", then "1234,50", then "1234.50". decimal.Parse also uses the
        /// current culture, and an empty string throws.
        /// </summary>
        private string ConvertiImportoPA(string ImpPA, int ndec = 2)
        {

            string ImpPA2 = Math.Round(decimal.Parse(ImpPA), ndec).ToString("N" + ndec.ToString());
            ImpPA2 = ImpPA2.Replace(".", "").Trim();
            return ImpPA2.Replace(',', '.');
        }

        /// <summary>
        /// Creates one T per reader row and sets each public property from the column of the same
        /// name. DBNull values are skipped, leaving the property at its default. The indexer is
        /// read for every property, so each property needs a matching column.
        /// </summary>
        private static List<T> DataReaderMapToList<T>(IDataReader dr)
        {
            List<T> list = new List<T>();
            T obj = default(T);
            while (dr.Read())
            {
                obj = Activator.CreateInstance<T>();
                foreach (PropertyInfo prop in obj.GetType().GetProperties())
                {
                    if (!object.Equals(dr[prop.Name], DBNull.Value))
                    {
                        prop.SetValue(obj, dr[prop.Name], null);
                    }
                }
                list.Add(obj);
            }
            return list;
        }
    }

}
