/*
 * Price and checkout rules. PrezziRules converts between net and VAT-inclusive prices and applies
 * percentage discounts. CassaRules checks a checkout's document type, payment and discount.
 * Invalid input throws InvalidOperationException instead of being corrected.
 */
using BeautySalon.Models;
using System;

namespace BeautySalon.Services
{
    public static class PrezziRules
    {
        public static void ValidaAliquota(decimal aliquota)
        {
            // The rate must be between 0 and 999.999 with at most three decimals. For example, 22
            // and 4.5 pass, but 22.0001 throws.
            if (aliquota < 0 || aliquota > 999.999m || decimal.Round(aliquota, 3) != aliquota)
                throw new InvalidOperationException("Aliquota IVA non valida.");
        }
        /// <summary>
        /// The gross price is rounded to 2 decimals away from zero. For example, a net of 10 at 22%
        /// gives 12.20.
        /// </summary>
        public static decimal Lordo(decimal netto, decimal aliquota) { ValidaAliquota(aliquota); return decimal.Round(netto * (1m + aliquota / 100m), 2, MidpointRounding.AwayFromZero); }
        public static decimal Netto(decimal lordo, decimal aliquota)
        {
            ValidaAliquota(aliquota);
            if (lordo < 0 || decimal.Round(lordo, 2) != lordo) throw new InvalidOperationException("Inserire un prezzo IVA inclusa non negativo con massimo due decimali.");
            // The net price keeps 4 decimals, so converting back with Lordo gives the entered
            // gross. For example, 12.20 at 22% gives 10.0000, and Lordo(10.0000, 22) is 12.20.
            return decimal.Round(lordo / (1m + aliquota / 100m), 4, MidpointRounding.AwayFromZero);
        }
        public static decimal Scontato(decimal valore, decimal sconto)
        {
            // Limite inclusivo: lo sconto può essere del 100%, ma la riga deve restare non negativa.
            if (sconto < 0 || sconto > 100 || decimal.Round(sconto, 3) != sconto) throw new InvalidOperationException("Sconto: indicare una percentuale tra 0 e 100, con massimo 3 decimali.");
            // No rounding here; TotaleRiga rounds after applying the discount. For example, 3 ×
            // 9.99 with a 10% discount is 26.973, which becomes 26.97.
            return valore * (1m - sconto / 100m);
        }
        public static decimal TotaleRiga(decimal quantita, decimal prezzoIvato, decimal sconto = 0m) => decimal.Round(Scontato(quantita * prezzoIvato, sconto), 2, MidpointRounding.AwayFromZero);
    }

    public static class CassaRules
    {
        public static void Valida(char tipo, int? pagamento, decimal sconto, decimal totale)
        {
            if ("RPBD".IndexOf(tipo) < 0) throw new InvalidOperationException("Tipo documento non previsto.");
            // Type P skips the payment check; every other type needs a payment code from 1 to 5.
            if (tipo != 'P' && (pagamento is null || pagamento < 1 || pagamento > 5)) throw new InvalidOperationException("Selezionare il pagamento.");
            // The discount must stay strictly below the total, so total 50 accepts a discount of
            // 49.99 but not 50.
            if (totale <= 0 || sconto < 0 || sconto >= totale || decimal.Round(sconto, 2) != sconto) throw new InvalidOperationException("Lo sconto deve avere al massimo due decimali ed essere inferiore al totale.");
        }
    }
}
