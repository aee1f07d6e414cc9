/*
 * Agenda scheduling. OrariRules validates each operator's weekly time bands and expands them,
 * together with dated exceptions, into concrete shifts. TimelineRules uses working shifts and
 * sessions to find the visible range of one day. PropostaOrario uses the same lists to test
 * whether a single minute is free and to find the first free minute of a day for an operator.
 */
using BeautySalon.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BeautySalon.Services
{
    // Motore puro: stesso input -> stesso risultato (nessuna dipendenza da UI/DB).
    public static class OrariRules
    {
        /// <summary>
        /// First each band is checked on its own, then every pair of bands belonging to the same
        /// operator is checked for overlap. A band whose Fine is earlier than Inizio crosses
        /// midnight.
        /// </summary>
        public static void Valida(IEnumerable<OrarioSettimanale> fasce)
        {
            var righe = fasce.ToList();
            foreach (var f in righe)
            {
                // Times must be whole minutes within one day. A band whose start equals its end is
                // refused, not read as 24 hours.
                if (f.IdUtente <= 0 || f.Giorno < 1 || f.Giorno > 7
                    || f.Inizio < TimeSpan.Zero || f.Inizio >= TimeSpan.FromDays(1)
                    || f.Fine < TimeSpan.Zero || f.Fine >= TimeSpan.FromDays(1)
                    || f.Inizio == f.Fine || f.Inizio.Ticks % TimeSpan.TicksPerMinute != 0 || f.Fine.Ticks % TimeSpan.TicksPerMinute != 0)
                    throw new InvalidOperationException("Indicare giorno e orari HH:mm validi e diversi. Per il riposo non inserire fasce.");
            }
            for (int i = 0; i < righe.Count; i++)
            {
                for (int j = i + 1; j < righe.Count; j++)
                {
                    if (righe[i].IdUtente != righe[j].IdUtente) continue;
                    var a0 = (righe[i].Giorno - 1) * 1440 + righe[i].Inizio.TotalMinutes;
                    // Each band becomes minutes counted from Monday 00:00, and an overnight band
                    // adds 1440. For example, Sunday 22:00-02:00 gives 9960..10200.
                    var a1 = a0 + (righe[i].Fine - righe[i].Inizio).TotalMinutes + (righe[i].Fine < righe[i].Inizio ? 1440 : 0);
                    var b0 = (righe[j].Giorno - 1) * 1440 + righe[j].Inizio.TotalMinutes;
                    var b1 = b0 + (righe[j].Fine - righe[j].Inizio).TotalMinutes + (righe[j].Fine < righe[j].Inizio ? 1440 : 0);
                    // The other band is also compared shifted one week (10080 minutes) earlier and
                    // later, to catch overlaps across the week boundary. For example, Sunday
                    // 22:00-02:00 (9960..10200) overlaps Monday 01:00-03:00, which becomes
                    // 10140..10260. Bands that only touch are allowed.
                    foreach (var shift in new[] { -10080, 0, 10080 })
                        if (a0 < b1 + shift && a1 > b0 + shift) throw new InvalidOperationException("Le fasce settimanali dello stesso operatore si sovrappongono.");
                }
            }
        }

        /// <summary>
        /// The result keeps one "Turno" for each band on each day, followed by the exceptions that
        /// intersect [da, a). Nothing is merged, and exceptions keep their own Tipo.
        /// </summary>
        public static List<TurnoUtente> Espandi(IEnumerable<OrarioSettimanale> fasce, IEnumerable<TurnoUtente> eccezioni, DateTime da, DateTime a)
        {
            var settimana = fasce.ToList();
            var risultato = new List<TurnoUtente>();
            // Include il giorno precedente per turni notturni che terminano dentro l'intervallo.
            for (var d = da.Date.AddDays(-1); d < a; d = d.AddDays(1))
            {
                // DayOfWeek parte da domenica; il database usa lunedì=1 ... domenica=7.
                var iso = ((int)d.DayOfWeek + 6) % 7 + 1;
                foreach (var f in settimana.Where(x => x.Giorno == iso))
                {
                    var s = d.Add(f.Inizio);
                    var e = d.Add(f.Fine);
                    // An overnight band ends on the next day. For example, Friday 22:00-02:00
                    // gives Friday 22:00 to Saturday 02:00.
                    if (f.Fine < f.Inizio) e = e.AddDays(1);
                    // A band from the extra previous day is kept only if it runs past da.
                    if (s < a && e > da) risultato.Add(new TurnoUtente { IdUtente = f.IdUtente, Inizio = s, Fine = e, Tipo = "Turno" });
                }
            }
            risultato.AddRange(eccezioni.Where(x => x.Inizio < a && x.Fine > da));
            return risultato;
        }
    }

    /// <summary>
    /// Minutes from midnight of the displayed day.
    /// </summary>
    public sealed class FasciaTimeline { public int DaMinuto { get; set; } public int AMinuto { get; set; } }

    public static class TimelineRules
    {
        /// <summary>
        /// A session without a positive duration is drawn as 15 minutes, so it still takes space
        /// and blocks PropostaOrario.
        /// </summary>
        public static DateTime FineVisiva(AgendaSeduta s) => s.Fine > s.Inizio ? s.Fine : s.Inizio.AddMinutes(15);

        /// <summary>
        /// Returns null when no working shift and no session with a positive span touches the day.
        /// Otherwise the range is rounded outward to 30 minutes; for example, shifts from 09:10 to
        /// 18:40 give 540..1140.
        /// </summary>
        public static FasciaTimeline Calcola(DateTime data, IEnumerable<TurnoUtente> turni, IEnumerable<AgendaSeduta> sedute)
        {
            DateTime giorno = data.Date;
            var intervalli = turni.Where(t => t.Lavorativo).Select(t => new[] { t.Inizio, t.Fine })
                .Concat(sedute.Select(s => new[] { s.Inizio, FineVisiva(s) }))
                .Where(t => t[0] < giorno.AddDays(1) && t[1] > giorno && t[1] > t[0]).ToList();
            if (intervalli.Count == 0) return null;
            // Clamping keeps items that cross midnight from stretching the range outside 0..1440.
            double da = Math.Max(0, intervalli.Min(t => (t[0] - giorno).TotalMinutes));
            double a = Math.Min(24 * 60, intervalli.Max(t => (t[1] - giorno).TotalMinutes));
            return new FasciaTimeline { DaMinuto = (int)Math.Floor(da / 30) * 30, AMinuto = (int)Math.Ceiling(a / 30) * 30 };
        }
    }

    public static class PropostaOrario
    {
        /// <summary>
        /// Tests the single minute [inizio, inizio+1). Any non-working entry of the operator that
        /// overlaps it refuses the minute. The minute must also be covered by working shifts, and
        /// no occupying session of that operator may overlap it.
        /// </summary>
        public static bool Libero(DateTime inizio, int operatore, IEnumerable<TurnoUtente> turni, IEnumerable<AgendaSeduta> sedute)
        {
            DateTime fine = inizio.AddMinutes(1);
            var propri = turni.Where(t => t.IdUtente == operatore).ToList();
            if (propri.Any(t => !t.Lavorativo && SedutaRules.Sovrappone(inizio, fine, t.Inizio, t.Fine))) return false;
            DateTime copertoFino = inizio;
            // Shifts sorted by start are chained while each one starts no later than the current
            // coverage. Contiguous shifts therefore join up, and a gap stops the walk.
            foreach (var t in propri.Where(t => t.Lavorativo).OrderBy(t => t.Inizio))
            {
                if (t.Inizio > copertoFino) break;
                if (t.Fine > copertoFino) copertoFino = t.Fine;
            }
            return copertoFino >= fine && !sedute.Any(s => s.IdUtente == operatore && SedutaRules.Occupa(s.Stato)
                && SedutaRules.Sovrappone(inizio, fine, s.Inizio, TimelineRules.FineVisiva(s)));
        }

        public static DateTime? PrimoLibero(DateTime giorno, int operatore, IEnumerable<TurnoUtente> turni,
            IEnumerable<AgendaSeduta> sedute, DateTime adesso)
        {
            var tm = turni.ToList(); var se = sedute.ToList();
            // On the current day the search starts at now rounded up to the next whole minute, so
            // 10:15:20 becomes 10:16. On any other day it starts at midnight.
            DateTime inizio = giorno.Date == adesso.Date ? adesso.AddTicks(-(adesso.Ticks % TimeSpan.TicksPerMinute))
                .AddMinutes(adesso.Ticks % TimeSpan.TicksPerMinute == 0 ? 0 : 1) : giorno.Date;
            // The search checks each minute up to the end of the day and returns null if none is
            // free.
            for (; inizio < giorno.Date.AddDays(1); inizio = inizio.AddMinutes(1))
                if (Libero(inizio, operatore, tm, se)) return inizio;
            return null;
        }

        /// <summary>
        /// Converts a vertical offset at scala units per minute and floors the result to 15
        /// minutes. For example, daMinuto 540, scala 2 and offset 75 give 577.5, which becomes 570.
        /// The result is null for a negative offset, a non-positive scale, or a minute at or after
        /// aMinuto.
        /// </summary>
        public static int? MinutoClic(double offsetY, double scala, int daMinuto, int aMinuto)
        {
            if (offsetY < 0 || scala <= 0) return null;
            double m = daMinuto + offsetY / scala;
            return m >= aMinuto ? null : (int?)(Math.Floor(m / 15) * 15);
        }
    }
}
