/*
 * Numbers the tables a combo box can be filled from.
 */
namespace SyviVel
{
    /// <summary>
    /// Each member has an explicit value from 0 to 27, so its number stays fixed even if members
    /// are reordered or inserted among them.
    /// </summary>
    public enum TabellePerCombo
    {
        Tab_Articoli = 0,
        Tab_CategoriaArt = 1,
        Tab_Sotto = 2,
        Tab_Agenti = 3,
        Tab_Aspetti = 4,
        Tab_Banche = 5,
        Tab_Causali = 6,
        Tab_Colori = 7,
        Tab_FRicorsive = 8,
        Tab_Iva = 9,
        Tab_Marche = 10,
        Tab_Magazzino = 11,
        Tab_Porto = 12,
        Tab_Postazione = 13,
        Tab_Stati = 14,
        Tab_taglie = 15,
        Tab_TipoPag = 16,
        Tab_Turni = 17,
        Tab_UbiMag = 18,
        Tab_Unita = 19,
        Tab_Visite = 20,
        Utenti = 21,
        Tab_Clienti = 22,
        Documenti = 23,
        Tab_ClasseIva = 24,
        Nazioni = 25,
        Tab_IncTrasporto = 26,
        Tab_Mansione = 27
    }
}
