/*
 * Entity with one property per stored value for a payment instalment; Nullable properties may be
 * absent, and Tab_testa navigates to a header record.
 */
namespace clsDB
{
    using System;
    
    public partial class Rate
    {
        public int IdRata { get; set; }
        public int IdTabTesta { get; set; }
        public decimal ImportoRata { get; set; }
        public decimal ImportoPagato { get; set; }
        public Nullable<System.DateTime> DataScadenza { get; set; }
        public Nullable<System.DateTime> DataPagato { get; set; }
        public Nullable<int> NRata { get; set; }
        public Nullable<decimal> Residuo { get; set; }
        public string Descr { get; set; }
        public Nullable<int> IdTabTestaPNota { get; set; }
        public Nullable<int> IdPagamento { get; set; }
        public Nullable<decimal> SaldoGiorno { get; set; }
        public string DescrPagamento { get; set; }
    
        /// <summary>
        /// Virtual so Entity Framework proxies can load the related header on first access when
        /// lazy loading is enabled.
        /// </summary>
        public virtual Tab_testa Tab_testa { get; set; }
    }
}
