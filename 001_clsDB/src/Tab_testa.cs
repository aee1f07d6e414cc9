/*
 * Entity for a document header holding numbering, customer, payment, transport, totals and
 * electronic-document fields, with two child collections, Rates and Tab_Dettagli. The constructor
 * sets a few defaults and creates both collections as ObservableListSource. A new header can
 * therefore take child rows and be bound to grids before it is saved. All other properties keep
 * null or their type default.
 */
namespace clsDB
{
    using System;
    
    public partial class Tab_testa
    {
        /// <summary>
        /// The literal suffixes match the property types: 0F for the float RitenutaAcconto and 0M
        /// for the decimal ImpPagato and ScontoDoc; ConvertInFatt gets false instead of null.
        /// </summary>
        public Tab_testa()
        {
            this.RitenutaAcconto = 0F;
            this.ImpPagato = 0M;
            this.ScontoDoc = 0M;
            this.ConvertInFatt = false;
            // Creating the collections here means adding rates or lines to a new header never
            // meets a null collection.
            this.Rates = new ObservableListSource<Rate>();
            this.Tab_Dettagli = new ObservableListSource<Tab_Dettagli>();
        }
    
        public int IdFattura { get; set; }
        public int Nfattura { get; set; }
        public Nullable<int> IdTab_Cliente { get; set; }
        public Nullable<int> IdTab_TipoPagamento { get; set; }
        /// <summary>
        /// Non-nullable, so a header whose date is never assigned keeps DateTime.MinValue.
        /// </summary>
        public System.DateTime DataFattura { get; set; }
        public Nullable<System.DateTime> Data_Modifica { get; set; }
        public Nullable<System.DateTime> DataFornitore { get; set; }
        public Nullable<System.DateTime> DataInizioPag { get; set; }
        public Nullable<System.DateTime> DataPagato { get; set; }
        public Nullable<float> RitenutaAcconto { get; set; }
        public string Note { get; set; }
        public Nullable<bool> Evasa { get; set; }
        public Nullable<decimal> Anticipi { get; set; }
        public string FIndirizzo { get; set; }
        public string FCap { get; set; }
        public string FLocalita { get; set; }
        public string FProvincia { get; set; }
        public Nullable<int> IdCausale { get; set; }
        public Nullable<System.DateTime> DataOraInizio { get; set; }
        public Nullable<int> IdPorto { get; set; }
        public Nullable<int> IdIncaricato { get; set; }
        public Nullable<int> NColli { get; set; }
        public Nullable<int> IdAspetto { get; set; }
        public string TipoDoc { get; set; }
        public string NDocumento { get; set; }
        public Nullable<int> Stato { get; set; }
        public Nullable<int> ModPag { get; set; }
        public Nullable<System.DateTime> PrimaRata { get; set; }
        public Nullable<System.DateTime> UltimaRata { get; set; }
        public Nullable<bool> UnicaSol { get; set; }
        public Nullable<int> RatePagate { get; set; }
        public Nullable<int> IdBanca { get; set; }
        public Nullable<decimal> ImpRata { get; set; }
        public string NFornitore { get; set; }
        public Nullable<int> Trasporto { get; set; }
        public Nullable<bool> ConvertInFatt { get; set; }
        public Nullable<bool> Aperta { get; set; }
        public Nullable<bool> NonImportabile { get; set; }
        public Nullable<decimal> ImpPagato { get; set; }
        public Nullable<int> Agente { get; set; }
        public Nullable<float> Peso { get; set; }
        public string Destinazione { get; set; }
        /// <summary>
        /// Anno, like IdStatoLav, is a non-nullable int and starts at 0 unless set.
        /// </summary>
        public int Anno { get; set; }
        public Nullable<int> IdInseritoIn { get; set; }
        public string Descr1 { get; set; }
        public string Descr2 { get; set; }
        public Nullable<bool> Saldato { get; set; }
        public Nullable<decimal> ScontoDoc { get; set; }
        public Nullable<float> ScontoPerc { get; set; }
        public Nullable<decimal> ImpPagatoSenziva { get; set; }
        public Nullable<bool> InsertDaPalm { get; set; }
        public Nullable<bool> Stampato { get; set; }
        public Nullable<decimal> SpeseTrasp { get; set; }
        public Nullable<bool> PrtCF { get; set; }
        public Nullable<float> Volume { get; set; }
        public Nullable<float> PesoNetto { get; set; }
        public string Nddt { get; set; }
        public Nullable<int> NumPresidio { get; set; }
        public Nullable<System.DateTime> DataPresidio { get; set; }
        public Nullable<int> IdDestPresidio { get; set; }
        public string RifDocPresidio { get; set; }
        public Nullable<int> IdPatentino { get; set; }
        public Nullable<int> IdMagOrigine { get; set; }
        public Nullable<int> IdMagDest { get; set; }
        public string LetteraNumerazione { get; set; }
        public Nullable<bool> XMLInviato { get; set; }
        public Nullable<decimal> TotImponibile { get; set; }
        public Nullable<decimal> TotIVA { get; set; }
        public Nullable<System.DateTime> DataDDTForn { get; set; }
        public Nullable<decimal> ImpRitenuta { get; set; }
        public string TipoRitenuta { get; set; }
        public string CausaleRitenuta { get; set; }
        public string Causale { get; set; }
        public Nullable<bool> Bollo { get; set; }
        public Nullable<float> ImportoBollo { get; set; }
        /// <summary>
        /// Three parallel groups of reference fields start here: unsuffixed, suffix 1 and suffix 2.
        /// Each group holds the same five values: info, number, date, CIG and CUP.
        /// </summary>
        public string InfoDocFE { get; set; }
        public string NumDocFE { get; set; }
        public Nullable<System.DateTime> DataDocFE { get; set; }
        public string CIG { get; set; }
        public string CUP { get; set; }
        public string InfoDocFE1 { get; set; }
        public string NumDocFE1 { get; set; }
        public Nullable<System.DateTime> DataDocFE1 { get; set; }
        public string CIG1 { get; set; }
        public string CUP1 { get; set; }
        public string InfoDocFE2 { get; set; }
        public string NumDocFE2 { get; set; }
        public Nullable<System.DateTime> DataDocFE2 { get; set; }
        public string CIG2 { get; set; }
        public string CUP2 { get; set; }
        public string EsigibilitaIVA { get; set; }
        public Nullable<int> idUtente { get; set; }
        public Nullable<int> nPeriodo { get; set; }
        public Nullable<float> PercAcconto { get; set; }
        public Nullable<System.DateTime> DataConsegna { get; set; }
        public Nullable<int> IdPrenota { get; set; }
        public Nullable<float> PesoTotale { get; set; }
        public int IdStatoLav { get; set; }
        public string ProgDC { get; set; }
        public string idtrx { get; set; }
        public string CodLotteria { get; set; }
        public string NomeFileDC { get; set; }
        public string DescrEsitoSdi { get; set; }
        public string StatoSdi { get; set; }
        public string UnivocoXML { get; set; }
    
        /// <summary>
        /// The setter allows replacing the collection. Controls already bound to the old instance
        /// keep its cached binding list and do not see the new collection.
        /// </summary>
        public virtual ObservableListSource<Rate> Rates { get; set; }
        public virtual ObservableListSource<Tab_Dettagli> Tab_Dettagli { get; set; }
    }
}
