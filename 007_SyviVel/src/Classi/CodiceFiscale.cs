using System.Text.RegularExpressions;

namespace SyviVel.Classi
{
    /// <summary>
    /// Check of an Italian fiscal code: 16 characters (person, with the check letter computed from
    /// the first 15) or 11 digits (company, the same number as a VAT number). An empty code is
    /// accepted: the field is optional.
    /// </summary>
    class CodiceFiscale
    {
        // Values of the characters in odd positions (1st, 3rd, ...) for 0-9 and A-Z.
        private static readonly int[] Dispari = { 1, 0, 5, 7, 9, 13, 15, 17, 19, 21, 2, 4, 18, 20, 11, 3, 6, 8, 12, 14, 16, 10, 22, 25, 24, 23 };

        public static bool VerificaCodiceFiscale(string codice)
        {
            codice = (codice ?? "").Trim().ToUpper();
            if (codice.Length == 0) return true;
            if (Regex.IsMatch(codice, "^[0-9]{11}$")) return PartitaIva(codice);
            if (!Regex.IsMatch(codice, "^[A-Z0-9]{15}[A-Z]$")) return false;
            int somma = 0;
            for (int i = 0; i < 15; i++)
            {
                char c = codice[i];
                int indice = char.IsDigit(c) ? c - '0' : c - 'A';
                somma += i % 2 == 0 ? Dispari[indice] : indice;
            }
            return codice[15] == (char)('A' + somma % 26);
        }

        private static bool PartitaIva(string numero)
        {
            int somma = 0;
            for (int i = 0; i < 11; i++)
            {
                int cifra = numero[i] - '0';
                if (i % 2 == 1) cifra = cifra * 2 > 9 ? cifra * 2 - 9 : cifra * 2;
                somma += cifra;
            }
            return somma % 10 == 0;
        }
    }
}
