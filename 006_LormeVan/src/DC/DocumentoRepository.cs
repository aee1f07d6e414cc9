/*
 * Reads and updates receipts in the SQL Server tables Tab_Testa and Tab_Dettagli, driving a status
 * cycle in StatoSdi. A receipt is pending when TipoDoc is 'R', InsertDaPalm is 1, ProgDC, idtrx
 * and nomeFileDC are null, and StatoSdi is DA_INVIARE or null. Callers find one, claim it by
 * moving it to IN_ELABORAZIONE, and load its header and rows. They finish with MarcaComeInviato,
 * which clears InsertDaPalm and sets INVIATO, or with MarcaPerNuovoTentativo, which puts it back
 * to DA_INVIARE. Each public method opens its own connection from the stored connection string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace LormeVan.DC
{
    public class DocumentoRepository
    {
        private readonly string _connectionString;

        public DocumentoRepository(string connectionString)
        {
            _connectionString = connectionString;
        }

        /// <summary>
        /// Returns the lowest pending IdFattura, or null when none matches. The filter is the same
        /// as the claim in ProvaABloccareDocumento, so a row picked here can be claimed unless
        /// another caller moved it first.
        /// </summary>
        public int? TrovaProssimoDocumentoDaInviare()
        {
            using (SqlConnection conn = new SqlConnection(_connectionString))
            {
                conn.Open();

                string sql = @"
SELECT TOP 1 IdFattura
FROM Tab_Testa
WHERE TipoDoc = 'R'
  AND ISNULL(InsertDaPalm, 0) = 1
  AND ProgDC IS NULL
  AND idtrx IS NULL
  AND nomeFileDC IS NULL
  AND ISNULL(StatoSdi, 'DA_INVIARE') = 'DA_INVIARE'
ORDER BY IdFattura ASC;";

                using (SqlCommand cmd = new SqlCommand(sql, conn))
                {
                    object obj = cmd.ExecuteScalar();

                    if (obj == null || obj == DBNull.Value)
                    {
                        return null;
                    }

                    return Convert.ToInt32(obj);
                }
            }
        }

        /// <summary>
        /// Claims the receipt with a conditional update: only a row that is still pending changes.
        /// A second call for the same id, after the first moved it to IN_ELABORAZIONE, updates zero
        /// rows and returns false. A claimed row no longer matches TrovaProssimoDocumentoDaInviare
        /// until it is put back to DA_INVIARE.
        /// </summary>
        public bool ProvaABloccareDocumento(int idFattura)
        {
            using (SqlConnection conn = new SqlConnection(_connectionString))
            {
                conn.Open();

                string sql = @"
UPDATE Tab_Testa
SET StatoSdi = 'IN_ELABORAZIONE'
WHERE IdFattura = @IdFattura
  AND TipoDoc = 'R'
  AND ISNULL(InsertDaPalm, 0) = 1
  AND ProgDC IS NULL
  AND idtrx IS NULL
  AND nomeFileDC IS NULL
  AND ISNULL(StatoSdi, 'DA_INVIARE') = 'DA_INVIARE';";

                using (SqlCommand cmd = new SqlCommand(sql, conn))
                {
                    cmd.Parameters.Add("@IdFattura", SqlDbType.Int).Value = idFattura;

                    int rows = cmd.ExecuteNonQuery();
                    return rows == 1;
                }
            }
        }

        /// <summary>
        /// Header and rows are read over one connection. A missing header returns null without
        /// reading rows, while a header with no rows gives an empty list.
        /// </summary>
        public DocumentoDaInviare CaricaDocumento(int idFattura)
        {
            using (SqlConnection conn = new SqlConnection(_connectionString))
            {
                conn.Open();

                DocumentoTestata testata = CaricaTestata(conn, idFattura);
                if (testata == null)
                    return null;

                List<DocumentoDettaglio> dettagli = CaricaDettagli(conn, idFattura);

                return new DocumentoDaInviare
                {
                    Testata = testata,
                    Dettagli = dettagli
                };
            }
        }

        /// <summary>
        /// Reads the single header row, or returns null. StatoSdi gets 'DA_INVIARE' as the fallback
        /// argument, the same default the ISNULL filters use.
        /// </summary>
        private DocumentoTestata CaricaTestata(SqlConnection conn, int idFattura)
        {
            string sql = @"
SELECT
    IdFattura,
    NFattura,
    IdTab_TipoPagamento,
    DataFattura,
    TipoDoc,
    ImpRata,
    TotImponibile,
    TotIva,
    InsertDaPalm,
    ProgDC,
    idtrx,
    nomeFileDC,
    StatoSdi,
    DataUltimoAggiornamento,
    DescrEsitoSdi
FROM Tab_Testa
WHERE IdFattura = @IdFattura;";

            using (SqlCommand cmd = new SqlCommand(sql, conn))
            {
                cmd.Parameters.Add("@IdFattura", SqlDbType.Int).Value = idFattura;

                using (SqlDataReader rd = cmd.ExecuteReader())
                {
                    if (!rd.Read())
                        return null;

                    return new DocumentoTestata
                    {
                        IdFattura = DataReaderHelper.GetInt32(rd, "IdFattura"),
                        NFattura = DataReaderHelper.GetInt32(rd, "NFattura"),
                        IdTab_TipoPagamento = DataReaderHelper.GetInt32(rd, "IdTab_TipoPagamento"),
                        DataFattura = DataReaderHelper.GetDateTime(rd, "DataFattura"),
                        TipoDoc = DataReaderHelper.GetString(rd, "TipoDoc"),
                        ImpRata = DataReaderHelper.GetDecimal(rd, "ImpRata"),
                        TotImponibile = DataReaderHelper.GetDecimal(rd, "TotImponibile"),
                        TotIva = DataReaderHelper.GetDecimal(rd, "TotIva"),
                        InsertDaPalm = DataReaderHelper.GetBoolean(rd, "InsertDaPalm"),
                        ProgDC = DataReaderHelper.GetString(rd, "ProgDC"),
                        IdTrx = DataReaderHelper.GetString(rd, "idtrx"),
                        NomeFileDC = DataReaderHelper.GetString(rd, "nomeFileDC"),
                        StatoSdi = DataReaderHelper.GetString(rd, "StatoSdi", "DA_INVIARE"),
                        DataUltimoAggiornamento = DataReaderHelper.GetNullableDateTime(rd, "DataUltimoAggiornamento"),
                        DescrEsitoSdi = DataReaderHelper.GetString(rd, "DescrEsitoSdi")
                    };
                }
            }
        }

        /// <summary>
        /// Rows come in IdDettaglioFattura order. The LEFT JOINs keep a row whose VAT code has no
        /// Tab_Iva entry, leaving AliquotaAnagrafica null, which RisolviAliquotaONatura rejects; a
        /// missing Tab_ClasseIva entry leaves NaturaDC without a value. A null Sconto is read as 0.
        /// </summary>
        private List<DocumentoDettaglio> CaricaDettagli(SqlConnection conn, int idFattura)
        {
            string sql = @"
SELECT
    d.IdDettaglioFattura,
    d.IdTab_Fattura,
    d.Descrizione,
    d.Quantita,
    d.Unitario,
    d.UnitarioIva,
    ISNULL(d.Sconto, 0) AS Sconto,
    d.ImportoIVA,
    d.Iva,
    d.Importo,
    i.Aliquota AS AliquotaAnagrafica,
    c.NaturaDC
FROM Tab_Dettagli d
LEFT JOIN dbo.Tab_Iva i ON i.CodiceIva = d.Iva
LEFT JOIN dbo.Tab_ClasseIva c ON c.idClasse = i.Natura
WHERE d.IdTab_Fattura = @IdFattura
ORDER BY d.IdDettaglioFattura;";

            List<DocumentoDettaglio> dettagli = new List<DocumentoDettaglio>();

            using (SqlCommand cmd = new SqlCommand(sql, conn))
            {
                cmd.Parameters.Add("@IdFattura", SqlDbType.Int).Value = idFattura;

                using (SqlDataReader rd = cmd.ExecuteReader())
                {
                    while (rd.Read())
                    {
                        // AliquotaAnagrafica is tested with IsDBNull so a missing rate stays null
                        // and distinct from a zero rate, which selects the nature path.
                        dettagli.Add(new DocumentoDettaglio
                        {
                            IdDettaglioFattura = DataReaderHelper.GetInt32(rd, "IdDettaglioFattura"),
                            IdTab_Fattura = DataReaderHelper.GetInt32(rd, "IdTab_Fattura"),
                            Descrizione = DataReaderHelper.GetString(rd, "Descrizione"),
                            Quantita = DataReaderHelper.GetDecimal(rd, "Quantita"),
                            Unitario = DataReaderHelper.GetDecimal(rd, "Unitario"),
                            UnitarioIva = DataReaderHelper.GetDecimal(rd, "UnitarioIva"),
                            Sconto = DataReaderHelper.GetDecimal(rd, "Sconto"),
                            ImportoIVA = DataReaderHelper.GetDecimal(rd, "ImportoIVA"),
                            Iva = DataReaderHelper.GetString(rd, "Iva").Trim(),
                            AliquotaAnagrafica = rd.IsDBNull(rd.GetOrdinal("AliquotaAnagrafica"))
                                ? (decimal?)null
                                : DataReaderHelper.GetDecimal(rd, "AliquotaAnagrafica"),
                            NaturaDC = DataReaderHelper.GetString(rd, "NaturaDC"),
                            Importo = DataReaderHelper.GetDecimal(rd, "Importo")
                        });
                    }
                }
            }

            return dettagli;
        }

        /// <summary>
        /// Records a confirmed send. It sets INVIATO, stores the progressive, idtrx, PDF file name
        /// and result message, and stamps the server time. It also sets InsertDaPalm to 0 so the
        /// row leaves the pending set. Null values are written as NULL, and the update does not
        /// check the current status.
        /// </summary>
        public void MarcaComeInviato(int idFattura, AdeInvioResult result)
        {
            using (SqlConnection conn = new SqlConnection(_connectionString))
            {
                conn.Open();

                string sql = @"
UPDATE Tab_Testa
SET InsertDaPalm = 0,
    ProgDC = @ProgDC,
    idtrx = @idtrx,
    nomeFileDC = @nomeFileDC,
    StatoSdi = 'INVIATO',
    DataUltimoAggiornamento = GETDATE(),
    DescrEsitoSdi = @DescrEsitoSdi
WHERE IdFattura = @IdFattura;";

                using (SqlCommand cmd = new SqlCommand(sql, conn))
                {
                    cmd.Parameters.Add("@IdFattura", SqlDbType.Int).Value = idFattura;
                    cmd.Parameters.Add("@ProgDC", SqlDbType.VarChar, 100).Value = (object)result?.ProgDC ?? DBNull.Value;
                    cmd.Parameters.Add("@idtrx", SqlDbType.VarChar, 100).Value = (object)result?.IdTrx ?? DBNull.Value;
                    cmd.Parameters.Add("@nomeFileDC", SqlDbType.VarChar, 255).Value = (object)result?.NomeFileDC ?? DBNull.Value;
                    cmd.Parameters.Add("@DescrEsitoSdi", SqlDbType.VarChar).Value = (object)result?.Messaggio ?? DBNull.Value;

                    cmd.ExecuteNonQuery();
                    Utility.Log("DC:" + idFattura.ToString() + " INVIATO  " + result.NomeFileDC);
                }
            }
        }

        /// <summary>
        /// Used when sending is disabled: marks the row INVIATO with DescrEsitoSdi 'SENZA idtrx'
        /// and clears InsertDaPalm. ProgDC, idtrx and nomeFileDC are left untouched, and the row is
        /// no longer pending.
        /// </summary>
        public void MarcaComeInviato(int idFattura)
        {
            using (SqlConnection conn = new SqlConnection(_connectionString))
            {
                conn.Open();

                string sql = @"
UPDATE Tab_Testa
SET InsertDaPalm = 0,
   
    StatoSdi = 'INVIATO',
    DataUltimoAggiornamento = GETDATE(),
    DescrEsitoSdi = 'SENZA idtrx'
WHERE IdFattura = @IdFattura;";

                using (SqlCommand cmd = new SqlCommand(sql, conn))
                {
                    cmd.Parameters.Add("@IdFattura", SqlDbType.Int).Value = idFattura;

                    cmd.ExecuteNonQuery();
                    Utility.Log("DC:" + idFattura.ToString() + " INVIATO  SENZA idtrx");
                }
            }
        }

        /// <summary>
        /// Returns the receipt to DA_INVIARE with the given message, but only while InsertDaPalm is
        /// still 1; otherwise no row changes and StatoSdi stays as it was. Because the row becomes
        /// pending again, ElaboraTuttiIDocumenti relies on its own set of handled ids to stop
        /// reselecting it in the same call.
        /// </summary>
        public void MarcaPerNuovoTentativo(int idFattura, string messaggio)
        {
            using (SqlConnection conn = new SqlConnection(_connectionString))
            {
                conn.Open();

                string sql = @"
UPDATE Tab_Testa
SET StatoSdi = 'DA_INVIARE',
    DescrEsitoSdi = @DescrEsitoSdi
WHERE IdFattura = @IdFattura
  AND ISNULL(InsertDaPalm, 0) = 1;";

                using (SqlCommand cmd = new SqlCommand(sql, conn))
                {
                    cmd.Parameters.Add("@IdFattura", SqlDbType.Int).Value = idFattura;
                    cmd.Parameters.Add("@DescrEsitoSdi", SqlDbType.VarChar).Value = (object)messaggio ?? DBNull.Value;

                    cmd.ExecuteNonQuery();
                }
            }
        }
    }
}
