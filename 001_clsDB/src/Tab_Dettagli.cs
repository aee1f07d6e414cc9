/*
 * Entity for one document line, covering item, quantity, prices, discounts, VAT, lot and
 * delivery-note data, plus a reference to its Tab_testa header.
 */
namespace clsDB
{
    using System;
    
    public partial class Tab_Dettagli
    {
        /// <summary>
        /// Only UnitarioIva and ImportoIva start at zero instead of null, so totals over new lines
        /// get a number for them; every other Nullable property starts null.
        /// </summary>
        public Tab_Dettagli()
        {
            this.UnitarioIva = 0;
            this.ImportoIva = 0;
        }
    
        /// <summary>
        /// Non-nullable int keys such as this one and IdTab_Fattura default to 0 on a new instance
        /// until they are assigned.
        /// </summary>
        public int IdDettaglioFattura { get; set; }
        public int IdTab_Fattura { get; set; }
        public string CodArt { get; set; }
        public Nullable<int> CodArticolo { get; set; }
        public string Descrizione { get; set; }
        /// <summary>
        /// Quantita, the three Sconto fields, Unita and the size fields are float while prices and
        /// amounts are decimal, so arithmetic mixing them needs an explicit cast and takes on float
        /// rounding.
        /// </summary>
        public float Quantita { get; set; }
        public decimal Acquisto { get; set; }
        public decimal Unitario { get; set; }
        public decimal Importo { get; set; }
        public bool SoggettoRitAcc { get; set; }
        public string Iva { get; set; }
        public bool Mag { get; set; }
        public bool Caricato { get; set; }
        public Nullable<int> Id_TabConto { get; set; }
        public string Note { get; set; }
        public float Sconto { get; set; }
        public float Sconto1 { get; set; }
        public float Sconto2 { get; set; }
        public string Unitam { get; set; }
        public string Dimensioni { get; set; }
        public string idTabTaglia { get; set; }
        public string idTabColore { get; set; }
        public string Descr1 { get; set; }
        public string Descr2 { get; set; }
        public float Unita { get; set; }
        public float Larghezza { get; set; }
        public float Altezza { get; set; }
        public Nullable<decimal> ListinoA { get; set; }
        public Nullable<decimal> ListinoB { get; set; }
        public Nullable<decimal> ListinoC { get; set; }
        public Nullable<decimal> Spese { get; set; }
        public Nullable<int> IdConto { get; set; }
        public string CLASSE { get; set; }
        public string PRESIDIO { get; set; }
        public string Nlotto { get; set; }
        public Nullable<System.DateTime> ScadeLotto { get; set; }
        /// <summary>
        /// Non-nullable, so a line that never gets a store assigned keeps idMag at 0.
        /// </summary>
        public int idMag { get; set; }
        public Nullable<int> idCaricoLotto { get; set; }
        public Nullable<float> RicaricoA { get; set; }
        public Nullable<float> RicaricoB { get; set; }
        public Nullable<float> RicaricoC { get; set; }
        public Nullable<decimal> Parcheggio { get; set; }
        /// <summary>
        /// A byte array property, so it is null on a new instance until assigned.
        /// </summary>
        public byte[] DataI { get; set; }
        public string FECT { get; set; }
        public string FECV { get; set; }
        public string NumeroDDT { get; set; }
        public Nullable<System.DateTime> DataDDT { get; set; }
        public string RiferimentoAmministrazione { get; set; }
        public string AltriDatiGestionali { get; set; }
        public Nullable<float> QuantitaRientro { get; set; }
        public Nullable<decimal> UnitarioIvato { get; set; }
        public float PesoArt { get; set; }
        public Nullable<bool> UpdateListini { get; set; }
        public string AltriDatiGestionaliTipo { get; set; }
        public Nullable<float> PercAgente { get; set; }
        public Nullable<decimal> ImportoAgente { get; set; }
        public Nullable<decimal> UnitarioIva { get; set; }
        public Nullable<decimal> ImportoIva { get; set; }
    
        /// <summary>
        /// Virtual so Entity Framework proxies can load the header on first access when lazy
        /// loading is enabled.
        /// </summary>
        public virtual Tab_testa Tab_testa { get; set; }
    }
}
