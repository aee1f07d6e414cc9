using System;
using System.Collections.Generic;
using LormeVan.Classi;

namespace LormeVan.DC
{
    public class DocumentoCommercialeService
    {
        private readonly DocumentoRepository _repository;
        private readonly IAdeSender _adeSender;

        public DocumentoCommercialeService(DocumentoRepository repository,
                                           IAdeSender adeSender)
        {
            _repository = repository;
            _adeSender = adeSender;
        }

        /// <summary>
        /// Processes at most one receipt. It does nothing when none is pending.
        /// </summary>
        public void ElaboraProssimoDocumento()
        {
            int? idFattura = _repository.TrovaProssimoDocumentoDaInviare();
            if (idFattura == null)
                return;

            ElaboraDocumento(idFattura.Value);
        }

        /// <summary>
        /// Every exit after a successful lock either marks the receipt as sent or puts it back for
        /// retry, so it never stays in 'IN_ELABORAZIONE'. If the lock fails, the method returns
        /// without touching the row.
        /// </summary>
        public void ElaboraDocumento(int idFattura)
        {
            RegSettings mr = new RegSettings(); 
            bool presoInCarico = _repository.ProvaABloccareDocumento(idFattura);
            if (!presoInCarico)
                return;

            try
            {
                DocumentoDaInviare documentoDb = _repository.CaricaDocumento(idFattura);
                if (documentoDb == null)
                {
                    _repository.MarcaPerNuovoTentativo(idFattura, "Documento non trovato.");
                    return;
                }

                // The receipt was locked using InsertDaPalm = 1. This rechecks the flag on the
                // header row that was actually loaded.
                if (!documentoDb.Testata.InsertDaPalm)
                {
                    _repository.MarcaPerNuovoTentativo(idFattura, "Documento non più marcato come InsertDaPalm.");
                    return;
                }

                DocumentoCommercialeAde documentoAde = DocumentoMapper.ToAdeModel(documentoDb);
                if (documentoAde == null)
                {
                    _repository.MarcaPerNuovoTentativo(idFattura, "Errore nella creazione del modello ADE.");
                    return;
                }

                if (documentoAde.Righe == null || documentoAde.Righe.Count == 0)
                {
                    _repository.MarcaPerNuovoTentativo(idFattura, "Documento senza righe valide.");
                    return;
                }

                // When EnableDC is on, only a result carrying ProgDC and IdTrx counts as sent.
                // Anything less is queued for retry, using the sender's message when it has one.
                if (mr.EnableDC)
                {
                    AdeInvioResult result = _adeSender.InviaDocumento(documentoDb, documentoAde);

                    if (ConfermaAdeValida(result))
                    {
                        _repository.MarcaComeInviato(idFattura, result);
                    }
                    else
                    {
                        string msg = (result != null && !string.IsNullOrWhiteSpace(result.Messaggio))
                            ? result.Messaggio
                            : "Invio ADE non confermato.";

                        _repository.MarcaPerNuovoTentativo(idFattura, msg);
                    }
                }
                else
                {
                    // When EnableDC is off, the receipt is marked as sent whatever the sender
                    // returns, so it is not retried.
                    AdeInvioResult result = _adeSender.InviaDocumento(documentoDb, documentoAde, mr.EnableDC);

                    if (ConfermaAdeValida(result))
                    {
                        _repository.MarcaComeInviato(idFattura);
                    }
                    else
                    {
                        _repository.MarcaComeInviato(idFattura);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from a rejected VAT line, sends the receipt back to
                // 'DA_INVIARE'. The full stack trace is stored as the outcome description.
                _repository.MarcaPerNuovoTentativo(idFattura, ex.ToString());
            }
        }

        /// <summary>
        /// Loops until no receipt is pending, or until a receipt already handled in this call is
        /// selected again. A receipt that keeps failing goes back to 'DA_INVIARE' and is left for
        /// a later call.
        /// </summary>
        public void ElaboraTuttiIDocumenti()
        {
            HashSet<int> giaElaborati = new HashSet<int>();
            while (true)
            {
                int? idFattura = _repository.TrovaProssimoDocumentoDaInviare();
                if (idFattura == null || !giaElaborati.Add(idFattura.Value))
                    break;

                ElaboraDocumento(idFattura.Value);
            }
        }

        /// <summary>
        /// Checks for a null result, the Successo flag, and that ProgDC and IdTrx are both
        /// non-blank. MarcaComeInviato(int, AdeInvioResult) relies on both values being present.
        /// </summary>
        private bool ConfermaAdeValida(AdeInvioResult result)
        {
            if (result == null)
                return false;

            if (!result.Successo)
                return false;

            if (string.IsNullOrWhiteSpace(result.ProgDC))
                return false;

            if (string.IsNullOrWhiteSpace(result.IdTrx))
                return false;

            return true;
        }
    }
}
