/*
 * Drives a WPF agenda window that loads a day, or a week starting on Monday, of sessions and
 * shifts from the repository and draws them as positioned elements on a Canvas timeline. In day
 * view there is one column per visible operator; in week view there is one column per day for a
 * single operator. Carica fetches the data, and Disegna/DisegnaDimensioni rebuild every visual;
 * agenda, fasciaVisibile, operatoriVisibili and Col keep the last layout so click and drag
 * handlers can turn pixel positions back into a column and a minute. Clicks open SedutaWindow
 * through Apri, while dragging a session button previews the target slot and calls SpostaAsync on
 * drop. The busy flag, together with disabling Toolbar and Timeline, keeps one load, edit or move
 * running at a time.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using BeautySalon.Data;
using BeautySalon.Models;
using BeautySalon.Payment;
using BeautySalon.Services;
using Line = System.Windows.Shapes.Line;

namespace BeautySalon.Views {
    /// <summary>
    /// Logica di interazione per AgendaWindow.xaml
    /// </summary>
    public partial class AgendaWindow : Window {
        /// <summary>
        /// Per-user preferences file holding the last view mode; it is read in the constructor and
        /// rewritten by VistaCambiata.
        /// </summary>
        static readonly string preferenzeAgenda = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BeautySalon", "agenda.cfg");
        readonly BeautyRepository repository;
        /// <summary>
        /// agenda is the last loaded period and is set to null after a failed load, which makes
        /// most handlers return early. ready stays false until the window has loaded, so earlier
        /// selection events cannot start a load. busy blocks overlapping loads, editors and moves.
        /// </summary>
        AgendaGiorno agenda; bool ready; bool busy;
        /// <summary>
        /// Minute range drawn by the last layout, kept so click and drop positions can be mapped
        /// back to minutes; null when nothing was drawn.
        /// </summary>
        FasciaTimeline fasciaVisibile;
        /// <summary>
        /// Pixels per minute on the vertical axis, so a 30-minute slot is 36 pixels tall.
        /// </summary>
        const double Scale = 1.2;
        /// <summary>
        /// HeaderHeight is a vertical offset included in every y computation; TimeColumnWidth
        /// reserves the left strip for the hour labels.
        /// </summary>
        const double HeaderHeight = 0; const double TimeColumnWidth = 65;
        List<Cliente> clienti = new List<Cliente>(); List<Articolo> articoli = new List<Articolo>();
        /// <summary>
        /// operatoriVisibili and Col describe the columns actually drawn and are reused for
        /// hit-testing; ridisegnoDimensioni collapses repeated viewport resizes into one queued
        /// redraw.
        /// </summary>
        List<Operatore> operatoriVisibili = new List<Operatore>(); double Col = 240; bool ridisegnoDimensioni;
        /// <summary>
        /// Drag state: the preview Border, the session being dragged, a flag that is set while a
        /// drag runs and also suppresses Click, and the vertical distance between the press point
        /// and the dragged button's top.
        /// </summary>
        Border anteprimaSpostamento; AgendaSeduta sedutaTrascinata; bool trascinamento; double offsetTrascinamento;
        /// <summary>
        /// Starts on today and restores the view mode from the preferences file; any value other
        /// than Settimana, or an I/O or access error, selects the day view.
        /// </summary>
        public AgendaWindow(BeautyRepository repository) { InitializeComponent(); this.repository = repository;
            Giorno.SelectedDate = DateTime.Today; try { var preferenze = ImpostazioniProgramma.LeggiFile(preferenzeAgenda); Vista.SelectedIndex = preferenze.TryGetValue("Modalita", out var modalita) && modalita == "Settimana" ? 1 : 0; }
            catch (IOException) { Vista.SelectedIndex = 0; } catch (UnauthorizedAccessException) { Vista.SelectedIndex = 0; } }
        /// <summary>
        /// Shows the button's context menu as a drop-down below the button on a normal click.
        /// </summary>
        private void ApriMenu(object sender, RoutedEventArgs e) {
            var bottone = (Button)sender; bottone.ContextMenu.PlacementTarget = bottone;
            bottone.ContextMenu.Placement = PlacementMode.Bottom; bottone.ContextMenu.IsOpen = true; }
        /// <summary>
        /// Opens client management as a modal dialog and reloads only when the dialog reports
        /// changes; does nothing while another operation runs.
        /// </summary>
        private async void ApriClienti(object sender, RoutedEventArgs e) {
            if (busy) return; try { var finestra = new ClientiWindow(repository, 0); finestra.Owner = this; finestra.ShowDialog(); if (finestra.Modificati) await Carica(); }
            catch (Exception ex) { Esito.Text = "Impossibile aprire la gestione clienti: " + ex.Message; } }
        private void ApriStatistiche(object sender, RoutedEventArgs e) { var finestra = new StatisticheWindow(repository); finestra.Owner = this; finestra.ShowDialog(); }
        private void ApriImpostazioni(object sender, RoutedEventArgs e) { try { var finestra = new ImpostazioniWindow(); finestra.Owner = this; finestra.ShowDialog(); } catch (Exception ex) { Esito.Text = ex.Message; } }
        /// <summary>
        /// In day view InizioPeriodo is the selected date; in week view it is the Monday of that
        /// week, because (DayOfWeek + 6) % 7 counts days since Monday. For example, a Sunday (0)
        /// gives 6 and a Wednesday (3) gives 2.
        /// </summary>
        bool Settimanale => Vista?.SelectedIndex == 1; DateTime InizioPeriodo { get { var inizio = (Giorno.SelectedDate ?? DateTime.Today).Date; return Settimanale ? inizio.AddDays(-(((int)inizio.DayOfWeek + 6) % 7)) : inizio; } }
        /// <summary>
        /// In week view column i is day i of the week; in day view every column is the same day.
        /// </summary>
        DateTime GiornoColonna(int indice) { var inizio = InizioPeriodo; return inizio.AddDays(Settimanale ? indice : 0); }
        /// <summary>
        /// Marks the window ready before the first load, since Carica returns at once until then.
        /// </summary>
        async void LoadedAgenda(object sender, RoutedEventArgs e) { ready = true; await Carica(); }
        /// <summary>
        /// Keeps the header strip aligned horizontally with the timeline. When the viewport width
        /// changes, one redraw is queued at Background priority so column widths follow the new
        /// size without resetting the vertical scroll.
        /// </summary>
        void Scorrimento(object sender, ScrollChangedEventArgs e) { HeaderScroll.ScrollToHorizontalOffset(e.HorizontalOffset);
            if (e.ViewportWidthChange != 0 && agenda != null && !ridisegnoDimensioni) { ridisegnoDimensioni = true;
                Dispatcher.BeginInvoke(new Action(() => { ridisegnoDimensioni = false; DisegnaDimensioni(false); }), System.Windows.Threading.DispatcherPriority.Background); } }
        /// <summary>
        /// Loads the period, clients and articles, rebuilds the operator filter and redraws. It
        /// returns at once before the window is ready or while busy, so a request made during
        /// another operation is dropped, not queued. tuttiOperatori discards the current filter
        /// choice.
        /// </summary>
        async Task Carica(bool tuttiOperatori = false) {
            // Setting busy and disabling the toolbar and timeline prevents any other action during
            // the awaits below.
            if (!ready || busy) return; busy = true; Toolbar.IsEnabled = false; Timeline.IsEnabled = false; Esito.Text = "Caricamento…";
            // The requested range spans seven days from Monday in week view and one day otherwise.
            try { var data = await repository.PeriodoAsync(InizioPeriodo, InizioPeriodo.AddDays(Settimanale ? 7 : 1)); var cs = await repository.ClientiAsync(); var ars = await repository.ArticoliAsync();
                // The fields are assigned only after all three reads complete.
                agenda = data; clienti = cs; articoli = ars;
                // Captures the previous filter choice before ItemsSource is replaced; 0 means all
                // operators.
                int filtro = tuttiOperatori || Filtro.SelectedValue is not int ? 0 : (int)Filtro.SelectedValue;
                // Day view prepends a pseudo-operator with Id 0 meaning all operators. Week view
                // has no such entry because it always shows a single operator across seven
                // columns.
                Filtro.ItemsSource = (Settimanale ? agenda.Operatori : new[] { new Operatore { Id = 0, Nome = "Tutti gli operatori" } }.Concat(agenda.Operatori)).ToList();
                // Restores the previous choice if that operator still exists; otherwise week view
                // falls back to the first operator and day view to 0. Setting SelectedValue can
                // raise FiltroCambiato, which does nothing while busy, so the explicit Disegna
                // call does the drawing.
                Filtro.SelectedValue = agenda.Operatori.Any(x => x.Id == filtro) ? filtro : (Settimanale && agenda.Operatori.Count > 0 ? agenda.Operatori[0].Id : 0); Disegna(); Esito.Text = ""; }
            catch (Exception ex) { Timeline.Children.Clear(); OperatorHeaders.Children.Clear(); Title = "Agenda Appuntamenti"; agenda = null; Esito.Text = "Impossibile caricare l'agenda: " + ex.Message; }
            finally { busy = false; Toolbar.IsEnabled = true; Timeline.IsEnabled = true; }
        }
        /// <summary>
        /// Adds a trimmed text label at an absolute Canvas position on the timeline.
        /// </summary>
        void Testo(string text, double x, double y, double width, Brush color) {
            var text_block = new TextBlock { Text = text, Width = width, Foreground = color, TextTrimming = TextTrimming.CharacterEllipsis };
            Canvas.SetLeft(text_block, x); Canvas.SetTop(text_block, y); Timeline.Children.Add(text_block);
        }
        /// <summary>
        /// Full redraw that also scrolls back to the top; resize redraws call
        /// DisegnaDimensioni(false) instead.
        /// </summary>
        void Disegna() { DisegnaDimensioni(true); }
        /// <summary>
        /// Rebuilds every visual from agenda in this order: headers, shift blocks, the half-hour
        /// grid and session buttons, so later children are drawn over earlier ones.
        /// </summary>
        void DisegnaDimensioni(bool ripristinaScorrimento) {
            Timeline.Children.Clear(); OperatorHeaders.Children.Clear(); if (agenda is null) return;
            int filtro = Filtro.SelectedValue is int value ? value : 0;
            // A filter of 0 keeps every operator; otherwise only the selected one is kept.
            var ops = agenda.Operatori.Where(x => filtro == 0 || x.Id == filtro).ToList();
            // Week view repeats the first filtered operator seven times, so every day column uses
            // the same operator Id.
            if (Settimanale) ops = ops.Take(1).SelectMany(op => Enumerable.Repeat(op, 7)).ToList();
            operatoriVisibili = ops;
            // The title count includes every loaded session of the filtered operator, whatever its
            // state.
            int sedutePeriodo = agenda.Sedute.Count(s => filtro == 0 || s.IdUtente == filtro);
            Title = "Agenda Appuntamenti · " + (Settimanale ? InizioPeriodo.ToString("dd/MM") + " – " + InizioPeriodo.AddDays(6).ToString("dd/MM/yyyy") + " · " : "") + sedutePeriodo + (Settimanale ? " nella settimana" : " nella giornata");
            // Before the first layout, ViewportWidth can be 0 or infinite, so the window width
            // minus a margin is used instead.
            double viewport = AgendaScroll.ViewportWidth; if (viewport <= 0 || double.IsInfinity(viewport)) viewport = Math.Max(0, ActualWidth - 36);
            // Column width is the viewport shared among columns, with a 120-pixel minimum. For
            // example, a 1000-pixel viewport with 3 operators gives (1000 - 65) / 3 ≈ 311.7, while
            // 10 operators would give 93.5, which is raised to 120 and makes the canvas scroll
            // horizontally.
            Col = ops.Count == 0 ? 240 : Math.Max(120, (viewport - TimeColumnWidth) / ops.Count);
            Timeline.Width = Math.Max(viewport, TimeColumnWidth + ops.Count * Col); OperatorHeaders.Width = Timeline.Width;
            var ids = new HashSet<int>(ops.Select(x => x.Id));
            // Each day's range comes from TimelineRules.Calcola over the shifts and sessions of
            // the visible operators; days for which it returns null are dropped.
            var fasceSettimana = Enumerable.Range(0, Settimanale ? 7 : 1).Select(n => TimelineRules.Calcola(InizioPeriodo.AddDays(n), agenda.Turni.Where(t => ids.Contains(t.IdUtente)), agenda.Sedute.Where(s => ids.Contains(s.IdUtente)))).Where(f => f != null).ToList();
            // The drawn range runs from the earliest daily start to the latest daily end, so all
            // columns share one vertical scale.
            var fascia = fasceSettimana.Count == 0 ? null : new FasciaTimeline { DaMinuto = fasceSettimana.Min(f => f.DaMinuto), AMinuto = fasceSettimana.Max(f => f.AMinuto) };
            for (int i = 0; i < ops.Count; i++) {
                // Week headers show each column's weekday and date in Italian; day headers show
                // the operator's name.
                var intestazione = new TextBlock { Text = Settimanale ? GiornoColonna(i).ToString("ddd dd/MM", CultureInfo.GetCultureInfo("it-IT")) : ops[i].Nome,
                    Width = Col - 12, Foreground = Brushes.DarkSlateGray, FontWeight = FontWeights.SemiBold, TextTrimming = TextTrimming.CharacterEllipsis };
                Canvas.SetLeft(intestazione, TimeColumnWidth + i * Col + 8); Canvas.SetTop(intestazione, 10); OperatorHeaders.Children.Add(intestazione); }
            fasciaVisibile = fascia; if (ripristinaScorrimento) AgendaScroll.ScrollToVerticalOffset(0);
            // When there is no range at all, only a hint is drawn and fasciaVisibile stays null,
            // which makes clicks and drops return early.
            if (fascia is null) { Timeline.Height = 120; Testo("Configura la settimana da Orari e assenze, oppure scegli un giorno lavorativo.", 12, 25, 760, Brushes.SlateGray); return; }
            // For example, a range from 540 to 1140 minutes gives a canvas 600 * 1.2 + 20 = 740
            // pixels tall.
            int start = fascia.DaMinuto, end = fascia.AMinuto; Timeline.Height = HeaderHeight + (end - start) * Scale + 20;
            for (int i = 0; i < ops.Count; i++) {
                var op = ops[i]; double left = TimeColumnWidth + i * Col;
                var giorno = GiornoColonna(i);
                // Working shifts are added first, so non-working periods added afterwards are
                // drawn over them where they overlap.
                foreach (var t in agenda.Turni.Where(t => t.IdUtente == op.Id).OrderBy(t => t.Lavorativo ? 0 : 1)) {
                    // Shift times become minutes from the column's midnight and are clipped to the
                    // drawn range; shifts entirely outside it are skipped.
                    double s = Math.Max(start, (t.Inizio - giorno).TotalMinutes), e = Math.Min(end, (t.Fine - giorno).TotalMinutes);
                    if (e <= s) continue;
                    var bloccoTurno = new Border { Width = Col - 3, Height = Math.Max(1, (e - s) * Scale),
                        Background = t.Lavorativo ? new SolidColorBrush(Color.FromRgb(230, 245, 233)) : new SolidColorBrush(Color.FromRgb(255, 218, 218)),
                        ToolTip = (t.Tipo ?? "Turno") + " " + t.Inizio.ToString("HH:mm") + "–" + t.Fine.ToString("HH:mm") };
                    Canvas.SetLeft(bloccoTurno, left); Canvas.SetTop(bloccoTurno, HeaderHeight + (s - start) * Scale);
                    Timeline.Children.Add(bloccoTurno);
                }
            }
            // One label and grid line every 30 minutes from the range start; Ora turns 570 into
            // 09:30.
            for (int m = start; m <= end; m += 30) {
                double y = HeaderHeight + (m - start) * Scale; Testo(Ora(m), 0, Math.Max(0, y - 6), 60, Brushes.SlateGray);
                var linea = new Line { X1 = TimeColumnWidth, X2 = Timeline.Width, Y1 = y, Y2 = y, Stroke = Brushes.LightGray, StrokeThickness = .6, IsHitTestVisible = false };
                Timeline.Children.Add(linea);
            }
            for (int i = 0; i < ops.Count; i++) {
                var giorno = GiornoColonna(i);
                // Sessions of this column's operator that overlap this day, sorted by start;
                // overlap is judged on the visual end from Vis, not on Fine.
                var rows = agenda.Sedute.Where(s => s.IdUtente == ops[i].Id && s.Inizio < giorno.AddDays(1) && Vis(s) > giorno).OrderBy(s => s.Inizio).ToList();
                // Sweeps the sorted sessions into groups linked by overlap, then splits each group
                // into side-by-side lanes that share the column width.
                for (int k = 0; k < rows.Count;) {
                    int gruppo = k + 1; DateTime gruppoFine = Vis(rows[k]);
                    // The group keeps growing while the next session starts before the latest
                    // visual end seen so far.
                    while (gruppo < rows.Count && rows[gruppo].Inizio < gruppoFine) { if (Vis(rows[gruppo]) > gruppoFine) gruppoFine = Vis(rows[gruppo]); gruppo++; }
                    var siblings = new List<DateTime>(); var cols = new List<int>();
                    // Greedy lane assignment: a session takes the first lane whose last visual end
                    // is not after its start, otherwise it opens a new lane. For example,
                    // 9:00–10:00, 9:30–10:30 and 10:00–11:00 form one group with lanes 0, 1 and 0,
                    // so each button is (Col - 10) / 2 wide.
                    for (int x = k; x < gruppo; x++) { int col = siblings.FindIndex(t => t <= rows[x].Inizio); if (col < 0) { col = siblings.Count; siblings.Add(DateTime.MinValue); }
                        siblings[col] = Vis(rows[x]); cols.Add(col); }
                    // Every session in a group gets the same width, based on the group's lane
                    // count.
                    for (int x = k; x < gruppo; x++) { var s = rows[x]; double width = (Col - 10) / siblings.Count;
                        // The vertical extent is clipped to the drawn range; sessions entirely
                        // outside it get no button.
                        double startY = Math.Max(start, (s.Inizio - giorno).TotalMinutes), endY = Math.Min(end, (Vis(s) - giorno).TotalMinutes); if (endY <= startY) continue;
                        // A session whose client is not in the loaded list is labelled with its
                        // client id.
                        var cliente = clienti.FirstOrDefault(c => c.Id == s.IdCliente); string txt = (cliente == null ? "Cliente #" + s.IdCliente : cliente.Nome) +
                            "\n" + s.Inizio.ToString("HH:mm") + "–" + s.Fine.ToString("HH:mm") + " · " + s.Stato + "\n" + s.Trattamenti; if (s.Fine <= s.Inizio) txt += "\nATTENZIONE: durata mancante";
                        var contenuto = new TextBlock { TextWrapping = TextWrapping.Wrap, TextTrimming = TextTrimming.CharacterEllipsis };
                        contenuto.Inlines.Add(new Run(txt));
                        string note = s.Note;
                        // Notes appear in smaller text on the button and are also appended to the
                        // tooltip text.
                        if (!string.IsNullOrWhiteSpace(note)) {
                            contenuto.Inlines.Add(new LineBreak());
                            contenuto.Inlines.Add(new Run(note) { FontSize = 11, Foreground = Brushes.DarkSlateGray });
                            txt += "\n\nNote:\n" + note;
                        }
                        // The tooltip scrolls beyond 400 pixels so long notes stay readable.
                        var ttip = new ToolTip { Content = new ScrollViewer { MaxHeight = 400, VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                            Content = new TextBlock { Text = txt, TextWrapping = TextWrapping.Wrap, MaxWidth = 420 } } };
                        // The 3-pixel minimum height keeps very short sessions clickable, and
                        // sessions that SedutaRules.Occupa says do not occupy time get a different
                        // background. Click is ignored while trascinamento is set.
                        var b = new Button { Content = contenuto, ToolTip = ttip, Width = width - 2, Height = Math.Max(3, (endY - startY) * Scale), Padding = new Thickness(3), Margin = new Thickness(0),
                            HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left, VerticalContentAlignment = VerticalAlignment.Top,
                            Background = SedutaRules.Occupa(s.Stato) ? new SolidColorBrush(Color.FromRgb(203, 225, 249)) : Brushes.LightGray }; int id = s.IdSeduta; b.Click += async (o, e) => { if (trascinamento) return; await Apri(id); };
                        // Per-button state shared by the handlers below: the press position and
                        // whether a drag may start from that press.
                        Point premuto = default; bool pronto = false;
                        b.PreviewMouseLeftButtonDown += (o, e) => { premuto = e.GetPosition(Timeline); pronto = true; };
                        b.PreviewMouseLeftButtonUp += (o, e) => pronto = false;
                        // A drag begins only after the pointer moves past the system drag
                        // threshold with the left button still held.
                        b.PreviewMouseMove += (o, e) => { if (!pronto || busy || trascinamento || e.LeftButton != MouseButtonState.Pressed) return;
                            Point corrente = e.GetPosition(Timeline);
                            if (Math.Abs(corrente.X - premuto.X) < SystemParameters.MinimumHorizontalDragDistance && Math.Abs(corrente.Y - premuto.Y) < SystemParameters.MinimumVerticalDragDistance) return;
                            pronto = false;
                            // Sessions without a positive duration, or whose state does not occupy
                            // time, cannot be moved.
                            if (s.Fine <= s.Inizio || !SedutaRules.Occupa(s.Stato)) { Esito.Text = "Questa seduta non può essere trascinata."; return; }
                            trascinamento = true;
                            sedutaTrascinata = s;
                            // Offset between the press point and the button's top, used so the
                            // drop position refers to the session start rather than to the
                            // pointer.
                            offsetTrascinamento = premuto.Y - Canvas.GetTop(b);
                            // Releases the button's mouse capture before DoDragDrop, which blocks
                            // until the drop or cancel.
                            b.ReleaseMouseCapture();
                            // DoDragDrop runs its own loop, during which TrascinaSopra and
                            // RilasciaSeduta are raised. Afterwards the preview is removed, and
                            // trascinamento is cleared through the dispatcher instead of
                            // immediately, so it is still set for handlers that run before that
                            // queued action.
                            try { System.Windows.DragDrop.DoDragDrop(b, new DataObject(typeof(AgendaSeduta), s), System.Windows.DragDropEffects.Move); }
                            finally { NascondiAnteprima(); sedutaTrascinata = null; Dispatcher.BeginInvoke(new Action(() => trascinamento = false)); }
                            e.Handled = true; };
                        // x adds the lane offset inside the column; y is minutes since the range
                        // start times Scale.
                        Canvas.SetLeft(b, TimeColumnWidth + i * Col + 5 + cols[x - k] * width); Canvas.SetTop(b, HeaderHeight + (startY - start) * Scale); Timeline.Children.Add(b); }
                    // Continues with the first session after the group.
                    k = gruppo; }
            }
        }
        /// <summary>
        /// Minutes since midnight to HH:mm; 1140 gives 19:00.
        /// </summary>
        static string Ora(int minuti) => (minuti / 60).ToString("00") + ":" + (minuti % 60).ToString("00");
        /// <summary>
        /// Visual end from TimelineRules.FineVisiva, used for overlap, grouping and height instead
        /// of Fine.
        /// </summary>
        static DateTime Vis(AgendaSeduta s) => TimelineRules.FineVisiva(s);
        /// <summary>
        /// Opens SedutaWindow for an existing session, or for a new one when id is 0; in that case
        /// orario and operatore must both be supplied. It reloads if the dialog returned true or
        /// reported saved sessions or changed clients, and read or display errors go to a message
        /// box.
        /// </summary>
        async Task Apri(int id, DateTime? orario = null, int? operatore = null) {
            if (busy || agenda is null) return; busy = true; Toolbar.IsEnabled = false; Timeline.IsEnabled = false;
            bool salvato = false;
            // A new session gets only its start and operator; everything else is left to the
            // editor.
            try { BeautySeduta seduta = id == 0 ? new BeautySeduta { DataOraInizio = orario!.Value, IdUtente = operatore!.Value } : await repository.LeggiAsync(id);
                var editor = new SedutaWindow(repository, seduta, agenda.Operatori, clienti, articoli, agenda, seduta.DataOraInizio.Date); editor.Owner = this; salvato = editor.ShowDialog() == true || editor.ClientiModificati || editor.SedutaSalvata; } catch (Exception ex) { MessageBox.Show(this, ex.Message, "Seduta"); }
            finally { busy = false; Toolbar.IsEnabled = true; Timeline.IsEnabled = true; }
            // The reload runs after busy is cleared, because Carica returns at once while busy.
            if (salvato) await Carica(); }
        /// <summary>
        /// Needs a real operator in the filter, then asks PropostaOrario.PrimoLibero for the first
        /// free start on the selected date, passing the current time.
        /// </summary>
        private async void Nuova(object s, RoutedEventArgs e) {
            if (busy || agenda is null) return;
            var op = Filtro.SelectedItem as Operatore;
            if (op is null || op.Id == 0) { Esito.Text = "Seleziona un operatore dal filtro, oppure clicca nella sua colonna all'orario desiderato."; return; }
            var giorno = (Giorno.SelectedDate ?? DateTime.Today).Date;
            DateTime? proposta = PropostaOrario.PrimoLibero(giorno, op.Id, agenda.Turni, agenda.Sedute, DateTime.Now);
            if (proposta is null) { Esito.Text = "Nessun orario disponibile per questo operatore nella giornata (per oggi si cercano orari da adesso). Verifica anche eventuali sedute senza durata."; return; }
            await Apri(0, proposta, op.Id); }
        /// <summary>
        /// Maps a drag position to a target start and operator, or returns false. It accepts only
        /// the session this window is dragging and uses the last layout: the column is the x offset
        /// divided by Col, so with Col 240, x = 600 gives (600 - 65) / 240 = column 2.
        /// </summary>
        bool Destinazione(System.Windows.DragEventArgs e, out DateTime inizio, out int idOperatore) {
            inizio = default; idOperatore = 0;
            if (busy || agenda is null || fasciaVisibile is null || sedutaTrascinata is null || !e.Data.GetDataPresent(typeof(AgendaSeduta)) ||
                e.Data.GetData(typeof(AgendaSeduta)) is not AgendaSeduta trascinata || trascinata != sedutaTrascinata) return false;
            Point punto = e.GetPosition(Timeline);
            if (punto.X < TimeColumnWidth) return false;
            int colonna = (int)((punto.X - TimeColumnWidth) / Col);
            if (colonna < 0 || colonna >= operatoriVisibili.Count) return false;
            // MinutoClic returns null outside the drawn range; subtracting offsetTrascinamento
            // makes the minute refer to the dragged button's top edge.
            int? minuto = PropostaOrario.MinutoClic(punto.Y - HeaderHeight - offsetTrascinamento, Scale, fasciaVisibile.DaMinuto, fasciaVisibile.AMinuto);
            if (minuto is null) return false;
            // In week view the column selects the day and the operator is the same for every
            // column; in day view it selects the operator.
            inizio = GiornoColonna(colonna).AddMinutes(minuto.Value); idOperatore = operatoriVisibili[colonna].Id;
            return true; }
        /// <summary>
        /// Does nothing when no preview is shown.
        /// </summary>
        void NascondiAnteprima() {
            if (anteprimaSpostamento is not null) Timeline.Children.Remove(anteprimaSpostamento);
            anteprimaSpostamento = null; }
        /// <summary>
        /// Works out which lane the moved session would take among that operator's sessions on the
        /// day, and how many lanes its overlap group needs. The dragged session's stored copy is
        /// excluded by IdSeduta so it does not overlap itself.
        /// </summary>
        int CorsiaAnteprima(AgendaSeduta proposta, DateTime giorno, out int numeroCorsie) {
            var gruppo = new List<AgendaSeduta> { proposta };
            var candidati = agenda.Sedute.Where(s => s.IdSeduta != proposta.IdSeduta && s.IdUtente == proposta.IdUtente && s.Inizio < giorno.AddDays(1) && Vis(s) > giorno).ToList();
            // Repeats until no candidate overlaps any member, so chains of overlaps are included
            // even when they do not touch the proposal directly.
            bool aggiunto; do { aggiunto = false;
                foreach (var altra in candidati.Where(s => !gruppo.Contains(s)).ToList())
                    if (gruppo.Any(s => s.Inizio < Vis(altra) && Vis(s) > altra.Inizio)) { gruppo.Add(altra); aggiunto = true; }
            } while (aggiunto);

            var fineCorsie = new List<DateTime>();
            int corsiaProposta = 0;
            // Ties in start time are ordered by IdSeduta, then the same greedy first-free-lane
            // rule as the drawing code applies.
            foreach (var s in gruppo.OrderBy(s => s.Inizio).ThenBy(s => s.IdSeduta)) {
                int col = fineCorsie.FindIndex(f => f <= s.Inizio);
                if (col < 0) { col = fineCorsie.Count; fineCorsie.Add(DateTime.MinValue); }
                fineCorsie[col] = Vis(s);
                if (s == proposta) corsiaProposta = col;
            }
            // The group always contains the proposal, so there is at least one lane and the
            // caller's division is well defined.
            numeroCorsie = Math.Max(1, fineCorsie.Count);
            return corsiaProposta;
        }
        /// <summary>
        /// Redraws the floating preview at the candidate slot, coloured by whether
        /// SedutaRules.VerificaDisponibilita accepts the move.
        /// </summary>
        void MostraAnteprima(DateTime inizio, int idOperatore) {
            NascondiAnteprima();
            // Week view picks the column from the days since Monday, and day view from the
            // operator's position; a column outside the drawn ones shows no preview.
            int colonna = Settimanale ? (inizio.Date - InizioPeriodo).Days : operatoriVisibili.FindIndex(o => o.Id == idOperatore);
            if (colonna < 0 || colonna >= operatoriVisibili.Count || sedutaTrascinata is null) return;
            // The preview keeps the session's original duration.
            var fine = inizio.Add(sedutaTrascinata.Fine - sedutaTrascinata.Inizio);
            bool valida = true;
            // Availability is checked on a BeautySeduta copy that keeps the original IdSeduta; an
            // InvalidOperationException marks the slot as not available.
            try { var proposta = new BeautySeduta { IdSeduta = sedutaTrascinata.IdSeduta, IdUtente = idOperatore, DataOraInizio = inizio, DataOraFine = fine, Stato = sedutaTrascinata.Stato };
                SedutaRules.VerificaDisponibilita(proposta, agenda.Turni, agenda.Sedute); }
            catch (InvalidOperationException) { valida = false; }
            Color colore = valida ? Color.FromRgb(35, 112, 195) : Color.FromRgb(190, 48, 48);
            var proposta2 = new AgendaSeduta { IdSeduta = sedutaTrascinata.IdSeduta, IdUtente = idOperatore, Inizio = inizio, Fine = fine, Stato = sedutaTrascinata.Stato };
            int corsiaProposta = CorsiaAnteprima(proposta2, inizio.Date, out int numeroCorsie);
            double larghezzaCorsia = (Col - 10) / numeroCorsie;
            double lunghezza = (fine - inizio).TotalMinutes;
            // Height is clipped at the end of the drawn range. For example, a 90-minute session
            // starting 30 minutes before the range end shows 30 minutes, then the 24-pixel minimum
            // applies.
            double visibili = Math.Min(lunghezza, fasciaVisibile.AMinuto - inizio.TimeOfDay.TotalMinutes);
            string testo = inizio.ToString("HH:mm") + " – " + fine.ToString("HH:mm") + "\n" + operatoriVisibili[colonna].Nome; if (!valida) testo += "\nFascia non disponibile";
            anteprimaSpostamento = new Border {
                Width = Math.Max(20, larghezzaCorsia - 2), Height = Math.Max(24, visibili * Scale),
                Background = new SolidColorBrush(Color.FromArgb(195, colore.R, colore.G, colore.B)),
                BorderBrush = new SolidColorBrush(colore), BorderThickness = new Thickness(2),
                CornerRadius = new CornerRadius(3), IsHitTestVisible = false, Padding = new Thickness(4), ClipToBounds = true,
                Child = new TextBlock { Text = testo, Foreground = Brushes.White, FontWeight = FontWeights.Bold, TextWrapping = TextWrapping.Wrap } };
            Canvas.SetLeft(anteprimaSpostamento, TimeColumnWidth + colonna * Col + 5 + corsiaProposta * larghezzaCorsia); Canvas.SetTop(anteprimaSpostamento, HeaderHeight + (inizio.TimeOfDay.TotalMinutes - fasciaVisibile.DaMinuto) * Scale);
            // The high ZIndex and disabled hit-testing keep the preview above the session buttons
            // without intercepting drag events.
            Panel.SetZIndex(anteprimaSpostamento, 1000); Timeline.Children.Add(anteprimaSpostamento); }
        /// <summary>
        /// DragLeave can fire while moving between child elements, so the preview is removed only
        /// when the pointer is outside the timeline's bounds.
        /// </summary>
        void UscitaTrascinamento(object sender, System.Windows.DragEventArgs e) {
            Point p = e.GetPosition(Timeline);
            if (p.X < 0 || p.Y < 0 || p.X >= Timeline.ActualWidth || p.Y >= Timeline.ActualHeight) NascondiAnteprima(); }
        /// <summary>
        /// DragOver sets the allowed effect and refreshes the preview and status text. It also
        /// scrolls by 12 pixels when the pointer is within 30 pixels of the viewport's top or
        /// bottom edge.
        /// </summary>
        void TrascinaSopra(object sender, System.Windows.DragEventArgs e) {
            bool valida = Destinazione(e, out var inizio, out int idOperatore);
            e.Effects = valida ? System.Windows.DragDropEffects.Move : System.Windows.DragDropEffects.None;
            e.Handled = true;
            if (!valida) NascondiAnteprima();
            if (valida) {
                MostraAnteprima(inizio, idOperatore);
                // First matches by Id, which in week view is the single operator shown in every
                // column.
                Esito.Text = "Sposta a " + inizio.ToString("dd/MM/yyyy HH:mm") + " · " + operatoriVisibili.First(o => o.Id == idOperatore).Nome;
                Point p = e.GetPosition(AgendaScroll);
                if (p.Y < 30) AgendaScroll.ScrollToVerticalOffset(AgendaScroll.VerticalOffset - 12);
                else if (p.Y > AgendaScroll.ActualHeight - 30) AgendaScroll.ScrollToVerticalOffset(AgendaScroll.VerticalOffset + 12);
            } }
        /// <summary>
        /// Drop handler: recomputes the target and ignores a drop on the same start and operator.
        /// Otherwise it calls SpostaAsync, then reloads even when the move failed, so the timeline
        /// shows the stored state.
        /// </summary>
        async void RilasciaSeduta(object sender, System.Windows.DragEventArgs e) {
            e.Handled = true;
            if (!Destinazione(e, out var inizio, out int idOperatore)) { e.Effects = System.Windows.DragDropEffects.None; return; }
            NascondiAnteprima();
            // When Destinazione returns true, sedutaTrascinata is set.
            var originale = sedutaTrascinata!;
            if (inizio == originale.Inizio && idOperatore == originale.IdUtente) { Esito.Text = ""; return; }
            busy = true; Toolbar.IsEnabled = false; Timeline.IsEnabled = false;
            string esito;
            try { await repository.SpostaAsync(originale, inizio, idOperatore); esito = "Seduta spostata a " + inizio.ToString("dd/MM/yyyy HH:mm") + "."; }
            catch (Exception ex) { esito = "Spostamento non completato: " + ex.Message; }
            finally { busy = false; Toolbar.IsEnabled = true; Timeline.IsEnabled = true; }
            // busy is already cleared, so this reload runs; the move outcome replaces the status
            // text only if the load succeeded.
            await Carica();
            if (agenda is not null) Esito.Text = esito;
        }
        /// <summary>
        /// Handles a click on empty timeline space by opening a new session at the clicked column
        /// and minute, provided PropostaOrario.Libero reports that slot as free.
        /// </summary>
        async void ClicTimeline(object sender, MouseButtonEventArgs e) {
            if (busy || trascinamento || agenda is null || fasciaVisibile is null) return;
            var origine = e.OriginalSource as DependencyObject;
            // Walks up through content and visual parents and leaves clicks inside a session
            // button to that button's own Click.
            while (origine is not null) {
                if (origine is Button) return;
                origine = origine is FrameworkContentElement fce ? fce.Parent : VisualTreeHelper.GetParent(origine);
            }
            Point punto = e.GetPosition(Timeline);
            if (punto.X < TimeColumnWidth) return;
            int colonna = (int)((punto.X - TimeColumnWidth) / Col);
            // Ignores a click to the right of the last column, which can happen when the canvas is
            // wider than its columns.
            if (colonna >= operatoriVisibili.Count) return;
            // Unlike a drop, no drag offset is applied, so the start is the clicked minute.
            int? minuto = PropostaOrario.MinutoClic(punto.Y - HeaderHeight, Scale, fasciaVisibile.DaMinuto, fasciaVisibile.AMinuto);
            if (minuto is null) return;
            var inizio = GiornoColonna(colonna).AddMinutes(minuto.Value);
            int id = operatoriVisibili[colonna].Id;
            if (!PropostaOrario.Libero(inizio, id, agenda.Turni, agenda.Sedute)) { Esito.Text = "La fascia selezionata è fuori orario, assente oppure già occupata. Scegli uno spazio libero."; return; }
            e.Handled = true; await Apri(0, inizio, id);
        }
        /// <summary>
        /// Opens shift and absence editing for the filtered operator and reloads afterwards
        /// whatever the dialog did.
        /// </summary>
        async void ApriOrari(object s, RoutedEventArgs e) {
            if (busy || agenda is null) return;
            var op = Filtro.SelectedItem as Operatore;
            if (op is null || op.Id == 0) { MessageBox.Show(this, "Selezionare un operatore dal filtro dell'agenda.", "Orari e assenze"); return; }
            var finestra = new OrariWindow(repository, op); finestra.Owner = this; finestra.ShowDialog(); await Carica(); }
        /// <summary>
        /// Sends the loaded period for the filtered operator through the repository, using the same
        /// seven-day or one-day span as the load.
        /// </summary>
        async void InviaAgendaOperatore(object sender, RoutedEventArgs e) {
            if (busy || agenda is null) return;
            var op = Filtro.SelectedItem as Operatore;
            if (op is null || op.Id == 0) { Esito.Text = "Seleziona l'operatore a cui inviare l'agenda."; return; }
            busy = true; Toolbar.IsEnabled = false; Timeline.IsEnabled = false; Esito.Text = "Invio email in corso…";
            try {
                await repository.InviaAgendaOperatoreAsync(agenda, clienti, InizioPeriodo, Settimanale ? 7 : 1, op.Id);
                Esito.Text = "Agenda inviata al server di posta per " + op.Nome + ".";
            }
            catch (Exception ex) { Esito.Text = "Invio agenda non completato: " + ex.Message; }
            finally { busy = false; Toolbar.IsEnabled = true; Timeline.IsEnabled = true; }
        }
        /// <summary>
        /// Prints the loaded period, passing the current filter value, or 0 when none is selected.
        /// </summary>
        void StampaAgenda(object sender, RoutedEventArgs e) {
            if (busy || agenda is null) return;
            try {
                int filtro = Filtro.SelectedValue is int valore ? valore : 0;
                BeautySalon.Payment.StampaAgenda.Stampa(agenda, clienti, InizioPeriodo, Settimanale ? 7 : 1, filtro);
            } catch (Exception ex) { MessageBox.Show(this, "Impossibile stampare l'agenda: " + ex.Message, "Stampa agenda"); }
        }
        /// <summary>
        /// Calls ChiusuraSerale on the register returned by RegistratoreCassaFactory.Crea; any
        /// error goes to the status line.
        /// </summary>
        void ChiusuraSerale(object s, RoutedEventArgs e) { try { RegistratoreCassaFactory.Crea().ChiusuraSerale(); Esito.Text = "Chiusura serale inviata al registratore."; } catch (Exception ex) { Esito.Text = ex.Message; } }
        async void Aggiorna(object s, RoutedEventArgs e) => await Carica();
        /// <summary>
        /// Moves by a week in week view and by a day otherwise; the date change raises
        /// DataCambiata, which reloads.
        /// </summary>
        void Precedente(object s, RoutedEventArgs e) => Giorno.SelectedDate = (Giorno.SelectedDate ?? DateTime.Today).AddDays(Settimanale ? -7 : -1);
        void Successivo(object s, RoutedEventArgs e) => Giorno.SelectedDate = (Giorno.SelectedDate ?? DateTime.Today).AddDays(Settimanale ? 7 : 1);
        void Oggi(object s, RoutedEventArgs e) => Giorno.SelectedDate = DateTime.Today; 
        /// <summary>
        /// Saves the new mode, then reloads. Switching to day view passes tuttiOperatori so the
        /// filter starts at all operators, while week view keeps the current operator if it still
        /// exists. A save error is written after the load, because the load clears the status text.
        /// </summary>
        async void VistaCambiata(object s, SelectionChangedEventArgs e) { if (!ready) return; string errore = null; try { ImpostazioniProgramma.SalvaFile(preferenzeAgenda, new Dictionary<string, string> { ["Modalita"] = Settimanale ? "Settimana" : "Giorno" }); } catch (System.IO.IOException) { errore = "Impossibile memorizzare la modalità dell'agenda."; } catch (UnauthorizedAccessException) { errore = "Impossibile memorizzare la modalità dell'agenda: accesso negato."; } await Carica(tuttiOperatori: !Settimanale); if (errore != null) Esito.Text = errore; }
        async void DataCambiata(object s, SelectionChangedEventArgs e) { await Carica(); }
        /// <summary>
        /// Filter changes only redraw from the loaded data; they are ignored while busy, because
        /// Carica sets the filter itself and then draws.
        /// </summary>
        void FiltroCambiato(object s, SelectionChangedEventArgs e) { if (!busy) Disegna(); } }
}
