/*
 * Checks that settings survive a round trip through the settings file, tests the thirty-day
 * licence window and checks the XON/XOFF register file, all without a database. Licence tests
 * write a fresh management config, point the connection at it and read StatoLicenza.Valida after
 * Verifica. Because these are statics, parallel runs stay disabled so tests cannot overwrite each
 * other.
 */
using System;
using System.IO;
using System.Text;
using GestioneRistorante;
using GestioneRistorante.Data;
using GestioneRistorante.Models;
using Xunit;

// Settings, licence and register file: the parts of the start and of the bill that need no database.
public class ImpostazioniTests
{
    /// <summary>
    /// xUnit builds the class again for each test, so every test starts under it-IT.
    /// </summary>
    public ImpostazioniTests()
    {
        Ambiente.Prepara();
    }

    [Fact]
    public void SalvaConservaIValoriCucinaEPizzeriaCheCaricaLegge()
    {
        ImpostazioniProgramma.Carica();
        ImpostazioniProgramma.MinutiCucinaAsporto = 40;
        ImpostazioniProgramma.CapacitaCucina = 7;
        ImpostazioniProgramma.MinutiPizzeriaAsporto = 20;
        ImpostazioniProgramma.CapacitaPizzeria = 5;
        ImpostazioniProgramma.OraCambioGiornata = 4;
        ImpostazioniProgramma.Salva();

        // The second Carica reads the file back, so the asserts prove that Salva persisted each
        // value.
        ImpostazioniProgramma.Carica();

        Assert.Equal(40, ImpostazioniProgramma.MinutiCucinaAsporto);
        Assert.Equal(7, ImpostazioniProgramma.CapacitaCucina);
        Assert.Equal(20, ImpostazioniProgramma.MinutiPizzeriaAsporto);
        Assert.Equal(5, ImpostazioniProgramma.CapacitaPizzeria);
        Assert.Equal(4, ImpostazioniProgramma.OraCambioGiornata);
    }

    [Fact]
    public void LicenzaValidaFinoATrentaGiorniDallaData()
    {
        // 29 and 31 days ago bracket the thirty-day limit from both sides.
        Assert.True(Verifica(DateTime.Now.AddDays(-29)));
        Assert.False(Verifica(DateTime.Now.AddDays(-31)));
    }

    [Fact]
    public void LicenzaSenzaDataNonValida()
    {
        // Starting at true means only Verifica can turn it false when SQLData is missing.
        StatoLicenza.Valida = true;
        Database.ImpostaConnessioneDaConfigurazione(Ambiente.ConfigurazioneSyviVel(null));
        StatoLicenza.Verifica();
        Assert.False(StatoLicenza.Valida);
    }

    [Theory]
    [InlineData(2, 0, "0H3T")]
    // Cash: 26,90 received on a 13,50 total leave a change of 13,40, written in cents.
    [InlineData(1, 13.4, "1340H1T")]
    public void ScontrinoXonXoffConScontoEResto(int pagamento, decimal resto, string ultimaRiga)
    {
        // A fresh folder, so FileXONXOFF.log holds only this receipt.
        string cartella = Path.Combine(Path.GetTempPath(), "xonxoff-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(cartella);
        ImpostazioniProgramma.ProduttoreRegistratore = "XON/XOFF";
        ImpostazioniProgramma.PercorsoXonXoff = cartella;
        var richiesta = new RichiestaRegistratoreCassa { Pagamento = pagamento, Resto = resto, ScontoLordo = 1.5m, PluSconto = 3 };
        richiesta.Righe.Add(new RigaRegistratoreCassa { Descrizione = "Pizza \"Margherita\"", Quantita = 2, PrezzoUnitarioIvato = 7.5m, Plu = 1 });

        RegistratoreCassaFactory.Crea().EmettiDocumentoCommerciale(richiesta);

        // Amounts are written in cents: 7,50 gives 750 and the 1,50 discount gives 150. The
        // description's double quotes become single quotes inside the quoted field.
        string atteso = "\"Pizza 'Margherita'\"2.00*750H1R" + Environment.NewLine + "\"Sconto\"150H3M" + Environment.NewLine + ultimaRiga;
        Assert.Equal(atteso, File.ReadAllText(Path.Combine(cartella, "FileXONXOFF.log"), Encoding.Default));
    }

    // The licence date is the test's own arrange step: written into the management program's
    // config, encrypted for this machine as the program reads it.
    static bool Verifica(DateTime data)
    {
        // Starting at false means a true result can only come from Verifica accepting the date.
        StatoLicenza.Valida = false;
        Database.ImpostaConnessioneDaConfigurazione(Ambiente.ConfigurazioneSyviVel(Sicurezza.Encrypt(data.ToString("dd/MM/yyyy HH:mm:ss"))));
        StatoLicenza.Verifica();
        return StatoLicenza.Valida;
    }
}
