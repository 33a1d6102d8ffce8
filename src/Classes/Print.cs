/*
 * Builds the printable PDF reports of the pool tournament program: group standings,
 * closed-tournament standings, serie/season standings and per-match score sheets. Each public Pdf*
 * method loads its data through its own PoolTournamentDataContext and asks for a target path with
 * a SaveFileDialog. It then lays the report out as a MigraDoc table through one Generate* method,
 * renders it with PdfDocumentRenderer, and saves and opens the file. The three standings reports
 * also draw rotated column captions onto the first rendered page, so the caption x positions are
 * tied by hand to the column widths set in the matching Generate* method. The public methods
 * return an empty string on success, on cancel and in some no-data cases, and otherwise a
 * localized message or the text of a save/open exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PoolTournament2.Data;
using PoolTournament2.Classes.Objects;

using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.Rendering;
using PdfSharpCore.Pdf;

using Microsoft.Win32;

namespace PoolTournament2.Classes
{
    using MigraDoc = MigraDocCore;
    using PdfSharp = PdfSharpCore;
    using Table = MigraDocCore.DocumentObjectModel.Tables.Table;
    /// <summary>
    /// Holds no fields; every public method opens and disposes its own data context, so calls need
    /// no particular order.
    /// </summary>
    public class Print
    {
        /// <summary>
        /// Exports the standings of one tournament group. An unknown group ID shows no dialog and
        /// returns an empty string, the same result as a cancel.
        /// </summary>
        public string PdfGroupResult(long GroupID)
        {
            using (var db = new PoolTournamentDataContext())
            {
                // SingleOrDefault gives null when nothing matches and throws when several rows
                // share the ID; that exception is not caught here and reaches the caller.
                var Group = db.TournamentGroups.Where(a => a.ID == GroupID).SingleOrDefault();
                // The tournament is only used inside the Group != null branch below, where its
                // name starts the report title.
                Tournament Tournament = Group != null ? Group.Tournament : null;
                if (Group != null)
                {
                    // The dialog only proposes the .pdf extension; the chosen FileName is used as
                    // is for saving and opening.
                    SaveFileDialog SavePdfFile = new SaveFileDialog();
                    SavePdfFile.DefaultExt = ".pdf";
                    SavePdfFile.Filter = "PDF documents (.pdf)|*.pdf";

                    // ShowDialog returns a nullable bool, so comparing with true makes both cancel
                    // and null fall through to the empty-string return.
                    if (SavePdfFile.ShowDialog() == true)
                    {
                        // Pairs each stored group result with its player. Rows are selected by
                        // tournament ID and the group's Number, not by the group's ID. A result
                        // whose player ID matches no player drops out of the inner join.
                        var x = (from a in db.GroupResults
                                join b in db.Players on a.PlayerID equals b.ID 
                                where a.TournamentID == Group.TournamentID 
                                && a.GroupNumber == Group.Number 
                        select Tuple.Create(b,a)).ToList();

                        // Sorting by Place is the only ordering the group report gets, because
                        // GenerateGroupResultDocument prints rows in list order. The title is the
                        // tournament name followed by the group name in brackets, e.g. "Cup (A)".
                        MigraDoc.DocumentObjectModel.Document Doc = GenerateGroupResultDocument(Tournament.Name + " (" + Group.Name + ")", x.OrderBy(a => a.Item2.Place).ToList());
                        // The true argument makes the renderer write Unicode text, so accented
                        // player names survive in the PDF.
                        PdfDocumentRenderer PdfRenderer = new PdfDocumentRenderer(true);
                        PdfRenderer.Document = Doc;

                        // Rendering must come first: PdfRenderer.PdfDocument only has pages after
                        // RenderDocument, and the caption step draws on Pages[0] of that document
                        // before it is saved.
                        PdfRenderer.RenderDocument();
                        AddVerticalDesciptionsGroup(PdfRenderer.PdfDocument);
                        try
                        {
                            // Save and open share one try block. If the file is locked or cannot
                            // be opened, the exception message is returned instead of thrown, and
                            // a file saved before an opening failure stays on disk.
                            PdfRenderer.Save(SavePdfFile.FileName);
                            System.Diagnostics.Process.Start(SavePdfFile.FileName);
                        }
                        catch (Exception ex)
                        {
                            return ex.Message;
                        }
                    }
                }
            }
            // Reached on success, on cancel and when the group is not found; the caller cannot
            // tell these cases apart.
            return string.Empty;
        }

        /// <summary>
        /// Exports the final standings of one tournament, but only of a tournament marked Closed.
        /// An open or unknown tournament yields null, and an empty string is returned without a
        /// dialog.
        /// </summary>
        public string PdfTournamentResult(long TournamentID)
        {
            using (var db = new PoolTournamentDataContext())
            {
                Tournament Tournament = null;
                // Unlike the group export, the lookup is guarded here. Any exception from the
                // query, including SingleOrDefault finding more than one row, becomes a localized
                // message.
                try
                {
                    Tournament =
                        db.Tournaments.Where(a => a.ID == TournamentID && a.Closed == true).SingleOrDefault();
                }
                catch
                {
                    return Session.GetString("ST0000009");
                }

                if (Tournament != null)
                {
                    SaveFileDialog SavePdfFile = new SaveFileDialog();
                    SavePdfFile.DefaultExt = ".pdf";
                    SavePdfFile.Filter = "PDF documents (.pdf)|*.pdf";

                    // Once a path is chosen, results are sorted by Place, then by more Points,
                    // higher Ratio and Surname. Rows sharing a place therefore keep a fixed order.
                    // The title is built as "Name (Serie / Season)".
                    if (SavePdfFile.ShowDialog() == true)
                    {
                        // Creates doucment and renders it.
                        Document Doc = GenerateTournamentResultDocument(Tournament.Name + " (" + Tournament.Serie.Name + " / " + Tournament.Season.Name + ")", Tournament.Results.OrderBy(a=> a.Place).ThenByDescending(a=> a.Points).ThenByDescending(a=> a.Ratio).ThenBy(a=> a.Player.Surname).ToList());
                        PdfDocumentRenderer PdfRenderer = new PdfDocumentRenderer(true);
                        PdfRenderer.Document = Doc;

                        PdfRenderer.RenderDocument();
                        // The captions go on after rendering and before saving, so they end up in
                        // the written file.
                        AddVerticalDesciptionsTournament(PdfRenderer.PdfDocument);


                        try
                        {
                            PdfRenderer.Save(SavePdfFile.FileName);
                            System.Diagnostics.Process.Start(SavePdfFile.FileName);
                        }
                        catch (Exception ex)
                        {
                            return ex.Message;
                        }
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Exports the season standings of one serie. Session.EvaluateSerieSeason supplies the
        /// aggregated rows before any database access here; an empty list returns a localized
        /// message and no dialog opens.
        /// </summary>
        public string PdfSerieResult(long SerieID, long SeasonID)
        {
            var seriesResult = Session.EvaluateSerieSeason(SerieID, SeasonID);
            if (seriesResult.Count == 0)
            {
                return Session.GetString("ST0000010");
            }
            // Create SaveFileDialog
            using (var db = new PoolTournamentDataContext())
            {
                // Single throws when the serie or season ID does not exist, and nothing here
                // catches it. Both lookups run before the dialog, so a bad ID fails even if the
                // user would have cancelled.
                var serie = db.Series.Where(a => a.ID == SerieID).Single();
                var season = db.Seasons.Where(a => a.ID == SeasonID).Single();

                // Creates doucment and renders it.
                SaveFileDialog SavePdfFile = new SaveFileDialog();
                SavePdfFile.DefaultExt = ".pdf";
                SavePdfFile.Filter = "PDF documents (.pdf)|*.pdf";

                // The title is the serie name, the season name in brackets, a localized word and
                // today's short date in the current culture's format.
                if (SavePdfFile.ShowDialog() == true)
                {
                    // GenerateSeasonResultDocument assigns Place on the SerieResult objects it
                    // gets, so after this call the items in seriesResult carry the printed
                    // ranking.
                    Document Doc = GenerateSeasonResultDocument(serie.Name + " (" + season.Name + ") " + Session.GetString("ST0000365") + " " + DateTime.Now.ToShortDateString(), seriesResult);
                    PdfDocumentRenderer PdfRenderer = new PdfDocumentRenderer(true);
                    PdfRenderer.Document = Doc;

                    PdfRenderer.RenderDocument();
                    // This caption step is the only one with eleven captions, matching the eleven
                    // season columns.
                    AddVerticalDesciptionsSerie(PdfRenderer.PdfDocument);


                    try
                    {
                        PdfRenderer.Save(SavePdfFile.FileName);
                        System.Diagnostics.Process.Start(SavePdfFile.FileName);
                    }
                    catch (Exception ex)
                    {
                        return ex.Message;
                    }
                }
            }
            return string.Empty;
        }
        /// <summary>
        /// Exports the score sheets of the tournament's open matches, one page per match, in the
        /// groups whose FinalGroup flag equals FinalGroup (false = the group stage). With no such
        /// match a message is returned before any dialog opens.
        /// </summary>
        public string PdfTournamentRecord(long TournamentID, bool FinalGroup)
        {
            using (var db = new PoolTournamentDataContext())
            {
                // Matches without a group and matches whose status code is "D" are left out.
                // Ordering by Group, then MatchNumber, sets the page order: group 1 match 3 prints
                // before group 2 match 1.
                List<Match> Matches = db.Matches.Where(a => a.TournamentID == TournamentID
                    && a.TournamentGroup != null && a.TournamentGroup.FinalGroup == FinalGroup
                    && a.Status.Code != "D").OrderBy(a => a.Group).ThenBy(a => a.MatchNumber).ToList();

                // This check guarantees at least one sheet, so Doc is never null when it reaches
                // the renderer below.
                if (Matches.Count == 0)
                {
                    return Session.GetString("ST0000441");
                }

                SaveFileDialog SavePdfFile = new SaveFileDialog();
                SavePdfFile.DefaultExt = ".pdf";
                SavePdfFile.Filter = "PDF documents (.pdf)|*.pdf";

                if (SavePdfFile.ShowDialog() == true)
                {
                    // Every sheet is a one-section document; the sections after the first are
                    // copied into the first document, so each match starts on its own page.
                    Document Doc = null;
                    // Each match gets a full document from GenerateMatchRecord; only the first
                    // document is kept whole.
                    foreach (Match Match in Matches)
                    {
                        Document MatchDoc = GenerateMatchRecord(Match);
                        if (Doc == null)
                        {
                            Doc = MatchDoc;
                        }
                        else
                        {
                            // The section is cloned rather than taken over, so the temporary
                            // MatchDoc keeps its own section while Doc receives a copy.
                            Doc.Add(MatchDoc.Sections[0].Clone());
                        }
                    }

                    // Score sheets get no caption step; all their labels are ordinary table cells.
                    PdfDocumentRenderer PdfRenderer = new PdfDocumentRenderer(true);
                    PdfRenderer.Document = Doc;

                    PdfRenderer.RenderDocument();

                    try
                    {
                        PdfRenderer.Save(SavePdfFile.FileName);
                        System.Diagnostics.Process.Start(SavePdfFile.FileName);
                    }
                    catch (Exception ex)
                    {
                        return ex.Message;
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Exports the score sheet of one match. If the match ID does not exist, no dialog is shown
        /// and an empty string is returned, the same result as a cancel.
        /// </summary>
        public string PdfMatchRecord(long MatchID)
        {
            using (var db = new PoolTournamentDataContext())
            {
                // SingleOrDefault throws when more than one match has the ID; that exception is
                // not caught here.
                Match Match = db.Matches.Where(a => a.ID == MatchID).SingleOrDefault();
                if (Match != null)
                {
                    SaveFileDialog SavePdfFile = new SaveFileDialog();
                    SavePdfFile.DefaultExt = ".pdf";
                    SavePdfFile.Filter = "PDF documents (.pdf)|*.pdf";

                    if (SavePdfFile.ShowDialog() == true)
                    {
                        // The same builder as the batch export, so a single sheet looks like one
                        // page of PdfTournamentRecord output.
                        Document Doc = GenerateMatchRecord(Match);
                        PdfDocumentRenderer PdfRenderer = new PdfDocumentRenderer(true);
                        PdfRenderer.Document = Doc;

                        PdfRenderer.RenderDocument();

                        try
                        {
                            PdfRenderer.Save(SavePdfFile.FileName);
                            System.Diagnostics.Process.Start(SavePdfFile.FileName);
                        }
                        catch (Exception ex)
                        {
                            return ex.Message;
                        }
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Score sheet of one match. A match without a table prints table 0, and an empty player
        /// slot prints empty name and club boxes.
        /// </summary>
        private Document GenerateMatchRecord(Match Match)
        {
            // Null navigation values are mapped to printable defaults: no table gives 0, and a
            // missing player or club gives an empty string. Target is passed through unchanged,
            // and GenerateMatchRecordDocument turns a zero target into a blank box with nine score
            // rows.
            return GenerateMatchRecordDocument(Match.Tournament.Name,
                Match.Table != null ? Match.Table.Number : 0,
                Match.MatchNumber,
                Match.Group,
                Match.Target,
                Match.PlayerOne != null ? Match.PlayerOne.ShortName : "",
                Match.PlayerOne != null && Match.PlayerOne.Club != null ? Match.PlayerOne.Club.Name : "",
                Match.PlayerTwo != null ? Match.PlayerTwo.ShortName : "",
                Match.PlayerTwo != null && Match.PlayerTwo.Club != null ? Match.PlayerTwo.Club.Name : "");
        }

        /// <summary>
        /// Writes PDF metadata and eleven vertical captions into the blank 4 cm second row that
        /// GenerateSeasonResultDocument leaves on the first page. Only Pages[0] receives captions;
        /// later pages of a long table get none.
        /// </summary>
        private void AddVerticalDesciptionsSerie(PdfDocument Doc)
        {
            // Now proccess pdf.
            Doc.Info.Author = "Tomas Kral";
            // The creation date is taken at export time in local time; the other metadata fields
            // are fixed strings.
            Doc.Info.CreationDate = DateTime.Now;
            Doc.Info.Creator = "PoolTournament v2.0";
            Doc.Info.Subject = "Výsledky série";
            Doc.Info.Title = "Výsledky série";

            // The x values are millimetres from the page's left edge, each near the middle of one
            // column. With the 0.7 cm margin, the third column spans 111 to 120 mm and its caption
            // sits at 114, and the last spans 196 to 205 mm with its caption at 199. Changing a
            // width in GenerateSeasonResultDocument means recomputing these values. y = 39 mm lies
            // inside the caption row, which starts about 19 mm down (7 mm margin plus the 12 mm
            // title row) and ends about 59 mm down.
            AddCorrectHeader(Doc.Pages[0], Session.GetString("ST0000212"), 10, 39);
            AddCorrectHeader(Doc.Pages[0], Session.GetString("ST0000074"), 62, 39);
            AddCorrectHeader(Doc.Pages[0], Session.GetString("ST0000039"), 114, 39);
            AddCorrectHeader(Doc.Pages[0], Session.GetString("ST0000356"), 123,39);
            AddCorrectHeader(Doc.Pages[0], Session.GetString("ST0000357"), 132, 39);
            AddCorrectHeader(Doc.Pages[0], Session.GetString("ST0000358"), 141,39);
            AddCorrectHeader(Doc.Pages[0], Session.GetString("ST0000362"), 152, 39);
            AddCorrectHeader(Doc.Pages[0], Session.GetString("ST0000363"), 165, 39);
            AddCorrectHeader(Doc.Pages[0], Session.GetString("ST0000359"), 178, 39);
            AddCorrectHeader(Doc.Pages[0], Session.GetString("ST0000360"), 189.5, 39);
            AddCorrectHeader(Doc.Pages[0], Session.GetString("ST0000361"), 199, 39);

        }

        /// <summary>
        /// Writes metadata and seven vertical captions for the seven columns of
        /// GenerateTournamentResultDocument, again on the first page only.
        /// </summary>
        private void AddVerticalDesciptionsTournament(PdfDocument Doc)
        {
            // Now proccess pdf.
            Doc.Info.Author = "Tomas Kral";
            Doc.Info.CreationDate = DateTime.Now;
            Doc.Info.Creator = "Pool Tournament v2.0";
            Doc.Info.Subject = "Výsledky turnaje";
            Doc.Info.Title = "Výsledky turnaje";

            // Positions follow that document's widths: the name column spans 16 to 156 mm with its
            // caption at 87, and the third column spans 156 to 165 mm with its caption at 159.
            AddCorrectHeader(Doc.Pages[0], Session.GetString("ST0000212"), 10, 39);
            AddCorrectHeader(Doc.Pages[0], Session.GetString("ST0000074"), 87, 39);
            AddCorrectHeader(Doc.Pages[0], Session.GetString("ST0000356"), 159, 39); // Match
            AddCorrectHeader(Doc.Pages[0], Session.GetString("ST0000357"), 168, 39); // Win
            AddCorrectHeader(Doc.Pages[0], Session.GetString("ST0000358"), 177, 39); // Loses.
            AddCorrectHeader(Doc.Pages[0], Session.GetString("ST0000359"), 188, 39); // Ratio
            AddCorrectHeader(Doc.Pages[0], Session.GetString("ST0000360"), 199, 39); // Points.

        }

        /// <summary>
        /// Uses the same keys, positions and metadata as the tournament version, because
        /// GenerateGroupResultDocument uses the same seven column widths.
        /// </summary>
        private void AddVerticalDesciptionsGroup(PdfDocument Doc)
        {
            // Now proccess pdf.
            Doc.Info.Author = "Tomas Kral";
            Doc.Info.CreationDate = DateTime.Now;
            Doc.Info.Creator = "Pool Tournament v2.0";
            Doc.Info.Subject = "Výsledky turnaje";
            Doc.Info.Title = "Výsledky turnaje";

            AddCorrectHeader(Doc.Pages[0], Session.GetString("ST0000212"), 10, 39);
            AddCorrectHeader(Doc.Pages[0], Session.GetString("ST0000074"), 87, 39);
            AddCorrectHeader(Doc.Pages[0], Session.GetString("ST0000356"), 159, 39); // Match
            AddCorrectHeader(Doc.Pages[0], Session.GetString("ST0000357"), 168, 39); // Win
            AddCorrectHeader(Doc.Pages[0], Session.GetString("ST0000358"), 177, 39); // Loses.
            AddCorrectHeader(Doc.Pages[0], Session.GetString("ST0000359"), 188, 39); // Ratio
            AddCorrectHeader(Doc.Pages[0], Session.GetString("ST0000360"), 199, 39); // Points.


        }
        /// <summary>
        /// Draws one caption turned 270 degrees so it runs vertically inside a narrow column. Since
        /// the graphics unit is millimetres, x and y are page positions in millimetres.
        /// </summary>
        private void AddCorrectHeader(PdfSharp.Pdf.PdfPage page, string Caption, double x, double y)
        {

            // A 4-point font keeps the rotated text's height, about 1.4 mm, well inside the 9 mm
            // columns. It also lets longer captions fit in the 40 mm row.
            var fnt = new PdfSharp.Drawing.XFont("Verdana", 4);
            // Append mode draws on top of the content MigraDoc already rendered instead of
            // replacing it. A new XGraphics is opened per caption, which is why it is disposed at
            // the end before the next call opens another on the same page.
            var gfx = PdfSharp.Drawing.XGraphics.FromPdfPage(page, PdfSharp.Drawing.XGraphicsPdfPageOptions.Append, PdfSharp.Drawing.XGraphicsUnit.Millimeter);
            gfx.MUH = PdfSharp.Pdf.PdfFontEncoding.Unicode; 
            // The measured size is used to centre the string on its rotation point, by shifting it
            // half its width and height.
            var measure = gfx.MeasureString(Caption, fnt);
            gfx.TranslateTransform(-measure.Width/2, -measure.Height/2);
            gfx.RotateAtTransform(270, new PdfSharp.Drawing.XPoint(measure.Width / 2, measure.Height / 2));
            // XGraphics composes transforms so that later ones act in the already rotated frame.
            // Under the 270-degree turn an offset of (-y, x) becomes a page offset of (x, y),
            // which is why the arguments appear swapped and negated.
            gfx.TranslateTransform(-y, x);
            gfx.DrawString(Caption, fnt, PdfSharp.Drawing.XBrushes.Black, 0, 0, new PdfSharp.Drawing.XStringFormat());
            // Must be disposed here, because a page accepts only one active XGraphics at a time
            // and the next caption opens a new one.
            gfx.Dispose();

        }

        /// <summary>
        /// Generates result of tournament in document.
        /// </summary>
        /// <param name="TournamentName">Name of tournament.</param>
        /// <param name="results">Results of competition.</param>
        /// <returns>Document ready for export. </returns>
        private Document GenerateTournamentResultDocument(string TournamentName, List<Result> results)
        {
            // Builds the tournament standings table: a title row, an empty 4 cm row for the
            // captions drawn later, then one row per result in list order.
            Document Document = new Document();
            // Good practise to change color mode to more expensive and more accurate one. - i try different color mode for output and result is the same.
            Document.UseCmykColor = true;
            // All margins are 0.7 cm, and the seven column widths below add up to 19.8 cm.
            Document.FootnoteLocation = FootnoteLocation.BottomOfPage;
            Document.DefaultPageSetup.BottomMargin = "0.7cm";
            Document.DefaultPageSetup.RightMargin = "0.7cm";
            Document.DefaultPageSetup.LeftMargin = "0.7cm";
            Document.DefaultPageSetup.TopMargin = "0.7cm";

            Section Section = Document.AddSection();
            Table Table = Section.AddTable();

            Column Col1 = Table.AddColumn();
            Column Col2 = Table.AddColumn();
            Column Col3 = Table.AddColumn();
            Column Col4 = Table.AddColumn();
            Column Col5 = Table.AddColumn();
            Column Col6 = Table.AddColumn();
            Column Col7 = Table.AddColumn();

            // The 14 cm name column takes most of the width; the x positions in
            // AddVerticalDesciptionsTournament and AddVerticalDesciptionsGroup are computed from
            // these widths.
            Col1.Width = "0.9cm";
            Col2.Width = "14cm";
            Col3.Width = "0.9cm";
            Col4.Width = "0.9cm";
            Col5.Width = "0.9cm";
            Col6.Width = "1.3cm";
            Col7.Width = "0.9cm";

            // Title row: MergeRight = 6 joins the first cell with the six to its right, so the
            // title spans all seven columns.
            Row row = Table.AddRow();
            // Create table header.
            row.Borders.Left.Width = "0.75mm";
            row.Borders.Right.Width = "0.75mm";
            row.Borders.Top.Width = "0.75mm";
            row.Borders.Bottom.Width = "0.25mm";
            row.Height = "12mm";

            Paragraph paragraph = new Paragraph();
            row.Cells[0].MergeRight = 6;
            row.Cells[0].AddParagraph(TournamentName);
            row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Center;
            row.Cells[0].Format.Alignment = ParagraphAlignment.Center;
            row.Cells[0].Shading.Color = MigraDoc.DocumentObjectModel.Colors.Orange;

            // Second header.
            Row row1 = Table.AddRow();
            // This row holds no text. Its 4 cm height is the space where the rotated captions are
            // drawn after rendering, and its cell borders give the column separators in that area.
            row1.Borders.Top.Width = "0.25mm";
            row1.Borders.Bottom.Width = "0.75mm";
            row1.Cells[0].Borders.Left.Width = "0.75mm";
            row1.Cells[0].Borders.Right.Width = "0.25mm";
            row1.Cells[1].Borders.Right.Width = "0.25mm";
            row1.Cells[2].Borders.Right.Width = "0.25mm";
            row1.Cells[3].Borders.Right.Width = "0.25mm";
            row1.Cells[4].Borders.Right.Width = "0.25mm";
            row1.Cells[5].Borders.Right.Width = "0.25mm";
            row1.Cells[6].Borders.Right.Width = "0.75mm";
            // The last column is shaded yellow here and in every data row, marking the points
            // column from top to bottom.
            row1.Cells[6].Shading.Color = MigraDoc.DocumentObjectModel.Colors.Yellow;

            row1.Height = "4cm";
            // Pos counts the printed rows so the last one can get the thick bottom border. With 3
            // results, rows 1 and 2 get 0.25 mm and row 3 gets 0.75 mm. An empty list prints only
            // the two header rows.
            int Pos = 1;
            // Add data.
            foreach (var item in results)
            {
                Row row2 = Table.AddRow();
                row2.Height = "5mm";
                row2.Cells[0].Borders.Left.Width = "0.75mm";
                row2.Cells[0].Borders.Right.Width = "0.25mm";
                // Place is printed as stored, so tied players show the same number.
                row2.Cells[0].AddParagraph(item.Place.ToString());
                row2.Cells[0].Format.Alignment = ParagraphAlignment.Center;
                row2.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Center;


                row2.Cells[1].Borders.Right.Width = "0.25mm";
                row2.Cells[1].AddParagraph(item.Player.FullName);
                row2.Cells[1].Format.Alignment = ParagraphAlignment.Left;
                row2.Cells[1].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Center;


                row2.Cells[2].Borders.Right.Width = "0.25mm";
                row2.Cells[2].AddParagraph(item.Matches.ToString());
                row2.Cells[2].Format.Alignment = ParagraphAlignment.Center;
                row2.Cells[2].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Center;


                row2.Cells[3].Borders.Right.Width = "0.25mm";
                row2.Cells[3].AddParagraph(item.Wins.ToString());
                row2.Cells[3].Format.Alignment = ParagraphAlignment.Center;
                row2.Cells[3].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Center;


                row2.Cells[4].Borders.Right.Width = "0.25mm";
                row2.Cells[4].AddParagraph(item.Loses.ToString());
                row2.Cells[4].Format.Alignment = ParagraphAlignment.Center;
                row2.Cells[4].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Center;


                row2.Cells[5].Borders.Right.Width = "0.25mm";
                // The formatted ratio is printed here, while the export's sort uses the numeric
                // Ratio.
                row2.Cells[5].AddParagraph(item.RatioFormatted.ToString());
                row2.Cells[5].Format.Alignment = ParagraphAlignment.Center;
                row2.Cells[5].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Center;


                row2.Cells[6].Borders.Right.Width = "0.75mm";
                row2.Cells[6].AddParagraph(item.Points.ToString());
                row2.Cells[6].Format.Alignment = ParagraphAlignment.Center;
                row2.Cells[6].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Center;
                row2.Cells[6].Shading.Color = MigraDoc.DocumentObjectModel.Colors.Yellow;


                // results.Count is read on each pass; the list is not changed inside the loop, so
                // the comparison stays stable.
                if (Pos == results.Count)
                {
                    row2.Borders.Bottom.Width = "0.75mm";                    
                }
                else
                {
                    row2.Borders.Bottom.Width = "0.25mm";
                }

                Pos++;
            }
            return Document;
        }

        /// <summary>
        /// Geneate Match Record Document.
        /// </summary>
        /// <param name="TournamentName">Name of tournament.</param>
        /// <param name="TableNumber">Number of tournament table.</param>
        /// <param name="MatchNumber">Number of match.</param>
        /// <param name="MatchGroup">Group where is match.</param>
        /// <param name="MatchTarget">Target score.</param>
        /// <param name="PlayerOne">First player</param>
        /// <param name="ClubOne">First player club</param>
        /// <param name="PlayerTwo">Second player.</param>
        /// <param name="ClubTwo">Second player club.</param>
        /// <returns>Document ready for export</returns>
        private Document GenerateMatchRecordDocument(string TournamentName, int TableNumber, int MatchNumber, int MatchGroup, short MatchTarget, string PlayerOne, string ClubOne, string PlayerTwo, string ClubTwo)
        {

            // Builds one score sheet as a single section with one 11-column table. The thick outer
            // frame is drawn piece by piece: every row sets the left border of cell 0 and the
            // right border of cell 10.
            Document Document = new Document();
            // Good practise to change color mode to more 
            // expensive and more accurate one. - i try different color mode for output and result is the same.
            Document.UseCmykColor = true;
            Document.FootnoteLocation = FootnoteLocation.BottomOfPage;
            // Wider margins than the standings reports: 2 cm top and bottom, 1.5 cm left and
            // right.
            Document.DefaultPageSetup.BottomMargin = "2cm";
            Document.DefaultPageSetup.RightMargin = "1.5cm";
            Document.DefaultPageSetup.LeftMargin = "1.5cm";
            Document.DefaultPageSetup.TopMargin = "2cm";


            Section Section = Document.AddSection();
            Table Table = Section.AddTable();

            Column Col0 = Table.AddColumn();
            Column Col1 = Table.AddColumn();
            Column Col2 = Table.AddColumn();
            Column Col3 = Table.AddColumn();
            Column Col4 = Table.AddColumn();
            Column Col5 = Table.AddColumn();
            Column Col6 = Table.AddColumn();
            Column Col7 = Table.AddColumn();
            Column Col8 = Table.AddColumn();
            Column Col9 = Table.AddColumn();
            Column Col10 = Table.AddColumn();

            // Columns 1 to 3 hold labels, and the narrow columns 4 and 9 hold the orange value
            // boxes. The 3.7 cm column 5 is the gap between the left and right halves, and columns
            // 6 to 8 hold the right-hand labels.
            Col0.Width = "1.6cm";
            Col1.Width = "1.6cm";
            Col2.Width = "1.6cm";
            Col3.Width = "1.6cm";
            Col4.Width = "0.7cm";
            Col5.Width = "3.7cm";
            Col6.Width = "1.6cm";
            Col7.Width = "1.6cm";
            Col8.Width = "1.6cm";
            Col9.Width = "0.7cm";
            Col10.Width = "1.6cm";

            Row TournamentNameRow = Table.AddRow();
            TournamentNameRow.Borders.Left.Width = "0.75mm";
            TournamentNameRow.Borders.Right.Width = "0.75mm";
            TournamentNameRow.Borders.Top.Width = "0.75mm";
            TournamentNameRow.Borders.Bottom.Width = "0.75mm";
            TournamentNameRow.Height = "1.5cm";

            // MergeRight = 10 spans the title across all eleven columns, the only row with a full
            // thick border.
            TournamentNameRow.Cells[0].MergeRight = 10;
            TournamentNameRow.Cells[0].AddParagraph(TournamentName);
            TournamentNameRow.Cells[0].Format.Font.Size = new Unit(16, MigraDoc.DocumentObjectModel.UnitType.Point);
            TournamentNameRow.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Center;
            TournamentNameRow.Cells[0].Format.Alignment = ParagraphAlignment.Center;
            TournamentNameRow.Cells[0].Shading.Color = MigraDoc.DocumentObjectModel.Colors.Orange;

            // Spacer rows like this carry only side borders, so the outer frame continues between
            // content rows; the same pattern repeats below in 0.7 cm and 1.4 cm sizes.
            Row TableRow = Table.AddRow();
            TableRow.Borders.Top.Width = "0.75mm";
            TableRow.Cells[0].Borders.Left.Width = "0.75mm";
            TableRow.Cells[10].Borders.Right.Width = "0.75mm";
            TableRow.Height = "0.7cm";

            TableRow = Table.AddRow();
            TableRow.Height = "7mm";

            TableRow.Cells[0].Borders.Left.Width = "0.75mm";
            // MergeRight = 2 joins cells 1 to 3 into one 4.8 cm label; the matching box is cell 4.
            TableRow.Cells[1].MergeRight = 2;
            TableRow.Cells[1].AddParagraph(Session.GetString("ST0000025"));
            TableRow.Cells[1].Format.Font.Size = new Unit(10, MigraDoc.DocumentObjectModel.UnitType.Point);
            TableRow.Cells[1].Format.Alignment = ParagraphAlignment.Left;
            TableRow.Cells[1].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Center;

            TableRow.Cells[4].AddParagraph(TableNumber.ToString());
            TableRow.Cells[4].Borders.Top.Width = "0.5mm";
            TableRow.Cells[4].Borders.Left.Width = "0.5mm";
            TableRow.Cells[4].Borders.Right.Width = "0.5mm";
            TableRow.Cells[4].Borders.Bottom.Width = "0.5mm";
            TableRow.Cells[4].Shading.Color = MigraDoc.DocumentObjectModel.Colors.Orange;
            TableRow.Cells[4].Format.Alignment = ParagraphAlignment.Center;
            TableRow.Cells[4].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Center;

            TableRow.Cells[6].MergeRight = 2;
            TableRow.Cells[6].AddParagraph(Session.GetString("ST0000116"));
            TableRow.Cells[6].Format.Font.Size = new Unit(10, MigraDoc.DocumentObjectModel.UnitType.Point);
            TableRow.Cells[6].Format.Alignment = ParagraphAlignment.Left;
            TableRow.Cells[6].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Center;


            // A target of 0 leaves the box blank instead of printing 0.
            TableRow.Cells[9].AddParagraph(MatchTarget == 0 ? "" : MatchTarget.ToString());
            TableRow.Cells[9].Borders.Top.Width = "0.5mm";
            TableRow.Cells[9].Borders.Left.Width = "0.5mm";
            TableRow.Cells[9].Borders.Right.Width = "0.5mm";
            TableRow.Cells[9].Borders.Bottom.Width = "0.5mm";
            TableRow.Cells[9].Shading.Color = MigraDoc.DocumentObjectModel.Colors.Orange;
            TableRow.Cells[9].Format.Alignment = ParagraphAlignment.Center;
            TableRow.Cells[9].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Center;

            TableRow.Cells[10].Borders.Right.Width = "0.75mm";

            TableRow = Table.AddRow();
            TableRow.Cells[0].Borders.Left.Width = "0.75mm";
            TableRow.Cells[10].Borders.Right.Width = "0.75mm";
            TableRow.Height = "0.7cm";

            TableRow = Table.AddRow();
            TableRow.Height = "7mm";

            TableRow.Cells[0].Borders.Left.Width = "0.75mm";
            TableRow.Cells[1].MergeRight = 2;
            TableRow.Cells[1].AddParagraph(Session.GetString("ST0000353"));
            TableRow.Cells[1].Format.Font.Size = new Unit(10, MigraDoc.DocumentObjectModel.UnitType.Point);
            TableRow.Cells[1].Format.Alignment = ParagraphAlignment.Left;
            TableRow.Cells[1].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Center;

            // Second info row: match number in the left box, group number in the right box, each
            // with its own localized label.
            TableRow.Cells[4].AddParagraph(MatchNumber.ToString());
            TableRow.Cells[4].Borders.Top.Width = "0.5mm";
            TableRow.Cells[4].Borders.Left.Width = "0.5mm";
            TableRow.Cells[4].Borders.Right.Width = "0.5mm";
            TableRow.Cells[4].Borders.Bottom.Width = "0.5mm";
            TableRow.Cells[4].Shading.Color = MigraDoc.DocumentObjectModel.Colors.Orange;
            TableRow.Cells[4].Format.Alignment = ParagraphAlignment.Center;
            TableRow.Cells[4].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Center;


            TableRow.Cells[6].MergeRight = 2;
            TableRow.Cells[6].AddParagraph(Session.GetString("ST0000240"));
            TableRow.Cells[6].Format.Font.Size = new Unit(10, MigraDoc.DocumentObjectModel.UnitType.Point);
            TableRow.Cells[6].Format.Alignment = ParagraphAlignment.Left;
            TableRow.Cells[6].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Center;

            TableRow.Cells[9].AddParagraph(MatchGroup.ToString());
            TableRow.Cells[9].Borders.Top.Width = "0.5mm";
            TableRow.Cells[9].Borders.Left.Width = "0.5mm";
            TableRow.Cells[9].Borders.Right.Width = "0.5mm";
            TableRow.Cells[9].Borders.Bottom.Width = "0.5mm";
            TableRow.Cells[9].Shading.Color = MigraDoc.DocumentObjectModel.Colors.Orange;
            TableRow.Cells[9].Format.Alignment = ParagraphAlignment.Center;
            TableRow.Cells[9].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Center;

            TableRow.Cells[10].Borders.Right.Width = "0.75mm";


            TableRow = Table.AddRow();
            TableRow.Cells[0].Borders.Left.Width = "0.75mm";
            TableRow.Cells[10].Borders.Right.Width = "0.75mm";
            TableRow.Height = "1.4cm";

            // Finaly first Player row.
            TableRow = Table.AddRow();
            // MergeRight = 3 joins cells 1 to 4 and 6 to 9, giving two 5.5 cm name boxes with
            // column 5 between them. Each box gets top and side borders here; its bottom border
            // comes from the club row below.
            TableRow.Height = "8mm";

            TableRow.Cells[0].Borders.Left.Width = "0.75mm";
            TableRow.Cells[1].MergeRight = 3;
            TableRow.Cells[1].AddParagraph(PlayerOne);
            TableRow.Cells[1].Format.Font.Size = new Unit(14, MigraDoc.DocumentObjectModel.UnitType.Point);
            TableRow.Cells[1].Format.Alignment = ParagraphAlignment.Left;
            TableRow.Cells[1].Borders.Top.Width = "0.5mm";
            TableRow.Cells[1].Borders.Left.Width = "0.5mm";
            TableRow.Cells[1].Borders.Right.Width = "0.5mm";
            TableRow.Cells[1].Shading.Color = MigraDoc.DocumentObjectModel.Colors.Yellow;

            TableRow.Cells[6].MergeRight = 3;
            TableRow.Cells[6].AddParagraph(PlayerTwo);
            TableRow.Cells[6].Format.Font.Size = new Unit(14, MigraDoc.DocumentObjectModel.UnitType.Point);
            TableRow.Cells[6].Format.Alignment = ParagraphAlignment.Left;
            TableRow.Cells[6].Borders.Top.Width = "0.5mm";
            TableRow.Cells[6].Borders.Left.Width = "0.5mm";
            TableRow.Cells[6].Borders.Right.Width = "0.5mm";
            TableRow.Cells[6].Shading.Color = MigraDoc.DocumentObjectModel.Colors.Yellow;


            TableRow.Cells[10].Borders.Right.Width = "0.75mm";


            // The club row closes the yellow name boxes: it carries their bottom borders, and the
            // club text sits small and right-aligned at the bottom.
            TableRow = Table.AddRow();
            TableRow.Height = "6mm";

            TableRow.Cells[0].Borders.Left.Width = "0.75mm";
            TableRow.Cells[1].MergeRight = 3;
            TableRow.Cells[1].AddParagraph(ClubOne);
            TableRow.Cells[1].Format.Font.Size = new Unit(8, MigraDoc.DocumentObjectModel.UnitType.Point);
            TableRow.Cells[1].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Bottom;
            TableRow.Cells[1].Format.Alignment = ParagraphAlignment.Right;
            TableRow.Cells[1].Borders.Bottom.Width = "0.5mm";
            TableRow.Cells[1].Borders.Left.Width = "0.5mm";
            TableRow.Cells[1].Borders.Right.Width = "0.5mm";
            TableRow.Cells[1].Shading.Color = MigraDoc.DocumentObjectModel.Colors.Yellow;

            TableRow.Cells[6].MergeRight = 3;
            TableRow.Cells[6].AddParagraph(ClubTwo);
            TableRow.Cells[6].Format.Font.Size = new Unit(8, MigraDoc.DocumentObjectModel.UnitType.Point);
            TableRow.Cells[6].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Bottom;
            TableRow.Cells[6].Format.Alignment = ParagraphAlignment.Right;
            TableRow.Cells[6].Borders.Bottom.Width = "0.5mm";
            TableRow.Cells[6].Borders.Left.Width = "0.5mm";
            TableRow.Cells[6].Borders.Right.Width = "0.5mm";
            TableRow.Cells[6].Shading.Color = MigraDoc.DocumentObjectModel.Colors.Yellow;


            TableRow.Cells[10].Borders.Right.Width = "0.75mm";


            // Localized labels printed directly under the two name boxes, outside their borders.
            TableRow = Table.AddRow();
            TableRow.Height = "6mm";

            TableRow.Cells[0].Borders.Left.Width = "0.75mm";
            TableRow.Cells[1].MergeRight = 3;
            TableRow.Cells[1].AddParagraph(Session.GetString("ST0000316"));
            TableRow.Cells[1].Format.Font.Size = new Unit(10, MigraDoc.DocumentObjectModel.UnitType.Point);
            TableRow.Cells[1].Format.Alignment = ParagraphAlignment.Left;


            TableRow.Cells[6].MergeRight = 3;
            TableRow.Cells[6].AddParagraph(Session.GetString("ST0000317"));
            TableRow.Cells[6].Format.Font.Size = new Unit(10, MigraDoc.DocumentObjectModel.UnitType.Point);
            TableRow.Cells[6].Format.Alignment = ParagraphAlignment.Left;


            TableRow.Cells[10].Borders.Right.Width = "0.75mm";


            TableRow = Table.AddRow();
            TableRow.Cells[0].Borders.Left.Width = "0.75mm";
            TableRow.Cells[10].Borders.Right.Width = "0.75mm";
            TableRow.Height = "1.4cm";

            // One numbered row per point of the target: a target of 7 prints rows 1 to 7, while a
            // target of 0 or less prints 9 rows. Each row shows the number i in both boxes.
            for (int i = 1; i <= (MatchTarget <= 0 ? 9 : MatchTarget); i++)
            {
                TableRow = Table.AddRow();
                TableRow.Height = "7mm";

                TableRow.Cells[0].Borders.Left.Width = "0.75mm";

                // The label is written only on the first numbered row; the following rows leave
                // cells 1 to 3 empty.
                if (i == 1)
                {
                    TableRow.Cells[1].MergeRight = 2;
                    TableRow.Cells[1].AddParagraph(Session.GetString("ST0000354"));
                    TableRow.Cells[1].Format.Font.Size = new Unit(10, MigraDoc.DocumentObjectModel.UnitType.Point);
                    TableRow.Cells[1].Format.Alignment = ParagraphAlignment.Left;
                    TableRow.Cells[1].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Center;
                }

                TableRow.Cells[4].AddParagraph(i.ToString());
                TableRow.Cells[4].Borders.Top.Width = "0.5mm";
                TableRow.Cells[4].Borders.Left.Width = "0.5mm";
                TableRow.Cells[4].Borders.Right.Width = "0.5mm";
                TableRow.Cells[4].Borders.Bottom.Width = "0.5mm";
                TableRow.Cells[4].Shading.Color = MigraDoc.DocumentObjectModel.Colors.Orange;
                TableRow.Cells[4].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Center;
                TableRow.Cells[4].Format.Alignment = ParagraphAlignment.Center;

                TableRow.Cells[9].AddParagraph(i.ToString());
                TableRow.Cells[9].Borders.Top.Width = "0.5mm";
                TableRow.Cells[9].Borders.Left.Width = "0.5mm";
                TableRow.Cells[9].Borders.Right.Width = "0.5mm";
                TableRow.Cells[9].Borders.Bottom.Width = "0.5mm";
                TableRow.Cells[9].Shading.Color = MigraDoc.DocumentObjectModel.Colors.Orange;
                TableRow.Cells[9].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Center;
                TableRow.Cells[9].Format.Alignment = ParagraphAlignment.Center;
                TableRow.Cells[10].Borders.Right.Width = "0.75mm";

            }

            TableRow = Table.AddRow();
            TableRow.Cells[0].Borders.Left.Width = "0.75mm";
            TableRow.Cells[10].Borders.Right.Width = "0.75mm";
            TableRow.Height = "1.4cm";

            // A labelled row whose two orange boxes are left empty, with no number printed.
            TableRow = Table.AddRow();
            TableRow.Height = "7mm";

            TableRow.Cells[0].Borders.Left.Width = "0.75mm";
            TableRow.Cells[1].MergeRight = 2;
            TableRow.Cells[1].AddParagraph(Session.GetString("ST0000119"));
            TableRow.Cells[1].Format.Font.Size = new Unit(10, MigraDoc.DocumentObjectModel.UnitType.Point);
            TableRow.Cells[1].Format.Alignment = ParagraphAlignment.Left;
            TableRow.Cells[1].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Center;

            TableRow.Cells[4].Borders.Top.Width = "0.5mm";
            TableRow.Cells[4].Borders.Left.Width = "0.5mm";
            TableRow.Cells[4].Borders.Right.Width = "0.5mm";
            TableRow.Cells[4].Borders.Bottom.Width = "0.5mm";
            TableRow.Cells[4].Shading.Color = MigraDoc.DocumentObjectModel.Colors.Orange;


            TableRow.Cells[9].Borders.Top.Width = "0.5mm";
            TableRow.Cells[9].Borders.Left.Width = "0.5mm";
            TableRow.Cells[9].Borders.Right.Width = "0.5mm";
            TableRow.Cells[9].Borders.Bottom.Width = "0.5mm";
            TableRow.Cells[9].Shading.Color = MigraDoc.DocumentObjectModel.Colors.Orange;

            TableRow.Cells[10].Borders.Right.Width = "0.75mm";

            TableRow = Table.AddRow();
            TableRow.Cells[0].Borders.Left.Width = "0.75mm";
            TableRow.Cells[10].Borders.Right.Width = "0.75mm";
            TableRow.Height = "1.4cm";


            // Three last rows are same.
            TableRow = Table.AddRow();
            // A 1.4 cm row with two empty bordered boxes, each 5.5 cm wide because of MergeRight =
            // 3.
            TableRow.Height = "1.4cm";

            TableRow.Cells[0].Borders.Left.Width = "0.75mm";
            TableRow.Cells[1].MergeRight = 3;
            TableRow.Cells[1].Borders.Top.Width = "0.5mm";
            TableRow.Cells[1].Borders.Left.Width = "0.5mm";
            TableRow.Cells[1].Borders.Right.Width = "0.5mm";
            TableRow.Cells[1].Borders.Bottom.Width = "0.5mm";

            TableRow.Cells[6].MergeRight = 3;
            TableRow.Cells[6].Borders.Top.Width = "0.5mm";
            TableRow.Cells[6].Borders.Left.Width = "0.5mm";
            TableRow.Cells[6].Borders.Right.Width = "0.5mm";
            TableRow.Cells[6].Borders.Bottom.Width = "0.5mm";

            TableRow.Cells[10].Borders.Right.Width = "0.75mm";


            // Both boxes get the same localized caption underneath.
            TableRow = Table.AddRow();
            TableRow.Height = "6mm";

            TableRow.Cells[0].Borders.Left.Width = "0.75mm";
            TableRow.Cells[1].MergeRight = 3;
            TableRow.Cells[1].AddParagraph(Session.GetString("ST0000355"));
            TableRow.Cells[1].Format.Font.Size = new Unit(10, MigraDoc.DocumentObjectModel.UnitType.Point);
            TableRow.Cells[1].Format.Alignment = ParagraphAlignment.Left;

            TableRow.Cells[6].MergeRight = 3;
            TableRow.Cells[6].AddParagraph(Session.GetString("ST0000355"));
            TableRow.Cells[6].Format.Font.Size = new Unit(10, MigraDoc.DocumentObjectModel.UnitType.Point);
            TableRow.Cells[6].Format.Alignment = ParagraphAlignment.Left;

            TableRow.Cells[10].Borders.Right.Width = "0.75mm";


            // The last spacer row also sets the bottom border, closing the outer frame.
            TableRow = Table.AddRow();
            TableRow.Cells[0].Borders.Left.Width = "0.75mm";
            TableRow.Cells[10].Borders.Right.Width = "0.75mm";
            TableRow.Height = "1.4cm";
            TableRow.Borders.Bottom.Width = 0.75;

            return Document;
        }

        /// <summary>
        /// Builds the season standings table. Unlike the other standings builders, it ranks the
        /// rows itself before printing them.
        /// </summary>
        private Document GenerateSeasonResultDocument(string SeasonName, List<SerieResult> results)
        {
            Document Document = new Document();
            // Good practise to change color mode to more expensive and more accurate one. - i try different color mode for output and result is the same.
            Document.UseCmykColor = true;
            Document.FootnoteLocation = FootnoteLocation.BottomOfPage;
            Document.DefaultPageSetup.BottomMargin = "0.7cm";
            Document.DefaultPageSetup.RightMargin = "0.7cm";
            Document.DefaultPageSetup.LeftMargin = "0.7cm";
            Document.DefaultPageSetup.TopMargin = "0.7cm";

            Section Section = Document.AddSection();
            Table Table = Section.AddTable();

            Column Col1 = Table.AddColumn();
            Column Col2 = Table.AddColumn();
            Column Col3 = Table.AddColumn();
            Column Col4 = Table.AddColumn();
            Column Col5 = Table.AddColumn();
            Column Col6 = Table.AddColumn();
            Column Col7 = Table.AddColumn();
            Column Col8 = Table.AddColumn();
            Column Col9 = Table.AddColumn();
            Column Col10 = Table.AddColumn();
            Column Col11 = Table.AddColumn();

            // The eleven widths also add up to 19.8 cm. The x positions in
            // AddVerticalDesciptionsSerie are computed from them, e.g. 0.7 + 0.9 + 9.5 = 11.1 cm
            // for the start of the third column.
            Col1.Width = "0.9cm";
            Col2.Width = "9.5cm";
            Col3.Width = "0.9cm";
            Col4.Width = "0.9cm";
            Col5.Width = "0.9cm";
            Col6.Width = "0.9cm";
            Col7.Width = "1.3cm";
            Col8.Width = "1.3cm";
            Col9.Width = "1.3cm";
            Col10.Width = "1cm";
            Col11.Width = "0.9cm";

            Row row = Table.AddRow();
            // Create table header.
            row.Borders.Left.Width = "0.75mm";
            row.Borders.Right.Width = "0.75mm";
            row.Borders.Top.Width = "0.75mm";
            row.Borders.Bottom.Width = "0.25mm";
            row.Height = "12mm";

            Paragraph paragraph = new Paragraph();
            // MergeRight = 10 spans the title over all eleven columns; light green shading
            // distinguishes this report from the orange tournament and group titles.
            row.Cells[0].MergeRight = 10;
            row.Cells[0].AddParagraph(SeasonName);
             row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Center;
            row.Cells[0].Format.Alignment = ParagraphAlignment.Center;
            row.Cells[0].Shading.Color = MigraDoc.DocumentObjectModel.Colors.LightGreen;

            // Second header.
            Row row1 = Table.AddRow();
            // Empty 4 cm caption row, as in the tournament table, with separators for eleven
            // columns.
            row1.Borders.Top.Width = "0.25mm";
            row1.Borders.Bottom.Width = "0.75mm";
            row1.Cells[0].Borders.Left.Width = "0.75mm";
            row1.Cells[0].Borders.Right.Width = "0.25mm";
            row1.Cells[1].Borders.Right.Width = "0.25mm";
            row1.Cells[2].Borders.Right.Width = "0.25mm";
            row1.Cells[3].Borders.Right.Width = "0.25mm";
            row1.Cells[4].Borders.Right.Width = "0.25mm";
            row1.Cells[5].Borders.Right.Width = "0.25mm";
            row1.Cells[6].Borders.Right.Width = "0.25mm";
            row1.Cells[7].Borders.Right.Width = "0.25mm";
            row1.Cells[8].Borders.Right.Width = "0.25mm";
            row1.Cells[9].Borders.Right.Width = "0.25mm";
            // Cell 9 is shaded because the points are printed in that column of every data row.
            row1.Cells[9].Shading.Color = MigraDoc.DocumentObjectModel.Colors.Yellow;
            row1.Cells[10].Borders.Right.Width = "0.75mm";

            row1.Height = "4cm";

            // Places are assigned by sorting on Points, then PointsPerTournament, then
            // PointsPerMatch, then Ratio, all descending, and numbering 1, 2, 3 in that order.
            // Every player gets a distinct place even on a full tie. Two players with 30 points
            // and 10 against 8 points per tournament get places 1 and 2.
            int Pos = 1;
            // Create Position.
            foreach (var item in results.ToList().OrderByDescending(a => a.Points).ThenByDescending(a => a.PointsPerTournament).ThenByDescending(a => a.PointsPerMatch).ThenByDescending(a=> a.Ratio))
            {
                // This writes into the SerieResult objects themselves; the ToList copy only
                // affects the list, so the caller's items change too.
                item.Place = Pos;
                Pos++;
            }
            // Pos is reused as a row counter for the border of the last printed row.
            Pos = 1;
            // Printing follows the places just assigned, not the order in which the list arrived.
            foreach (var item in results.OrderBy(a => a.Place))
            {
                Row row2 = Table.AddRow();
                row2.Height = "5mm";
                row2.Cells[0].Borders.Left.Width = "0.75mm";
                row2.Cells[0].Borders.Right.Width = "0.25mm";
                row2.Cells[0].AddParagraph(item.Place.ToString());
                row2.Cells[0].Format.Alignment = ParagraphAlignment.Center;
                row2.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Center;


                row2.Cells[1].Borders.Right.Width = "0.25mm";
                row2.Cells[1].AddParagraph(item.Name);
                row2.Cells[1].Format.Alignment = ParagraphAlignment.Left;
                 row2.Cells[1].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Center;


                row2.Cells[2].Borders.Right.Width = "0.25mm";
                row2.Cells[2].AddParagraph(item.Tournaments.ToString());
                row2.Cells[2].Format.Alignment = ParagraphAlignment.Center;
                row2.Cells[2].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Center;


                row2.Cells[3].Borders.Right.Width = "0.25mm";
                row2.Cells[3].AddParagraph(item.Matches.ToString());
                row2.Cells[3].Format.Alignment = ParagraphAlignment.Center;
                row2.Cells[3].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Center;


                row2.Cells[4].Borders.Right.Width = "0.25mm";
                row2.Cells[4].AddParagraph(item.Wins.ToString());
                row2.Cells[4].Format.Alignment = ParagraphAlignment.Center;
                 row2.Cells[4].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Center;


                row2.Cells[5].Borders.Right.Width = "0.25mm";
                row2.Cells[5].AddParagraph(item.Loses.ToString());
                row2.Cells[5].Format.Alignment = ParagraphAlignment.Center;
                 row2.Cells[5].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Center;


                 row2.Cells[6].Borders.Right.Width = "0.25mm";
                // Per-match and per-tournament values are printed through their formatted
                // properties; only Points and Lowest use plain ToString.
                row2.Cells[6].AddParagraph(item.PointsPerMatchFormatted.ToString());
                row2.Cells[6].Format.Alignment = ParagraphAlignment.Center;
                 row2.Cells[6].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Center;


                row2.Cells[7].Borders.Right.Width = "0.25mm";
                row2.Cells[7].AddParagraph(item.PointsPerTournamentFormatted.ToString());               
                row2.Cells[7].Format.Alignment = ParagraphAlignment.Center;
                 row2.Cells[7].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Center;
                
                row2.Cells[8].Borders.Right.Width = "0.25mm";
                row2.Cells[8].AddParagraph(item.RatioFormatted.ToString());
                row2.Cells[8].Format.Alignment = ParagraphAlignment.Center;
                 row2.Cells[8].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Center;


                row2.Cells[9].Borders.Right.Width = "0.25mm";
                row2.Cells[9].AddParagraph(item.Points.ToString());
                row2.Cells[9].Format.Alignment = ParagraphAlignment.Center;
                row2.Cells[9].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Center;
                row2.Cells[9].Shading.Color = MigraDoc.DocumentObjectModel.Colors.Yellow;

                row2.Cells[10].Borders.Right.Width = "0.75mm";
                // The last column prints Lowest, with the thick right frame border.
                row2.Cells[10].AddParagraph(item.Lowest.ToString());
                row2.Cells[10].Format.Alignment = ParagraphAlignment.Center;
                row2.Cells[10].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Center;
                if (Pos == results.Count)
                {
                    row2.Borders.Bottom.Width = "0.75mm";
                }
                else
                {
                    row2.Borders.Bottom.Width = "0.25mm";
                }
                Pos++;
            }
            return Document;

        }

        /// <summary>
        /// Builds the group standings table with the same layout and widths as the tournament
        /// table. Each row reads the player from Item1 and the group result from Item2.
        /// </summary>
        private Document GenerateGroupResultDocument(string TournamentName, List<Tuple<Player,GroupResult>> results)
        {
            Document Document = new Document();
            // Good practise to change color mode to more expensive and more accurate one. - i try different color mode for output and result is the same.
            Document.UseCmykColor = true;
            Document.FootnoteLocation = FootnoteLocation.BottomOfPage;
            Document.DefaultPageSetup.BottomMargin = "0.7cm";
            Document.DefaultPageSetup.RightMargin = "0.7cm";
            Document.DefaultPageSetup.LeftMargin = "0.7cm";
            Document.DefaultPageSetup.TopMargin = "0.7cm";

            Section Section = Document.AddSection();
            Table Table = Section.AddTable();

            Column Col1 = Table.AddColumn();
            Column Col2 = Table.AddColumn();
            Column Col3 = Table.AddColumn();
            Column Col4 = Table.AddColumn();
            Column Col5 = Table.AddColumn();
            Column Col6 = Table.AddColumn();
            Column Col7 = Table.AddColumn();

            Col1.Width = "0.9cm";
            Col2.Width = "14cm";
            Col3.Width = "0.9cm";
            Col4.Width = "0.9cm";
            Col5.Width = "0.9cm";
            Col6.Width = "1.3cm";
            Col7.Width = "0.9cm";

            Row row = Table.AddRow();
            // Create table header.
            row.Borders.Left.Width = "0.75mm";
            row.Borders.Right.Width = "0.75mm";
            row.Borders.Top.Width = "0.75mm";
            row.Borders.Bottom.Width = "0.25mm";
            row.Height = "12mm";

            Paragraph paragraph = new Paragraph();
            row.Cells[0].MergeRight = 6;
            row.Cells[0].AddParagraph(TournamentName);
            row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Center;
            row.Cells[0].Format.Alignment = ParagraphAlignment.Center;
            row.Cells[0].Shading.Color = MigraDoc.DocumentObjectModel.Colors.Orange;

            // Second header.
            Row row1 = Table.AddRow();
            row1.Borders.Top.Width = "0.25mm";
            row1.Borders.Bottom.Width = "0.75mm";
            row1.Cells[0].Borders.Left.Width = "0.75mm";
            row1.Cells[0].Borders.Right.Width = "0.25mm";
            row1.Cells[1].Borders.Right.Width = "0.25mm";
            row1.Cells[2].Borders.Right.Width = "0.25mm";
            row1.Cells[3].Borders.Right.Width = "0.25mm";
            row1.Cells[4].Borders.Right.Width = "0.25mm";
            row1.Cells[5].Borders.Right.Width = "0.25mm";
            row1.Cells[6].Borders.Right.Width = "0.75mm";
            // In this table the header's first cell is shaded, and each data row shades cell 0 as
            // well.
            row1.Cells[0].Shading.Color = MigraDoc.DocumentObjectModel.Colors.Yellow;

            row1.Height = "4cm";
            int Pos = 1;
            // Add data.
            foreach (var item in results)
            {
                Row row2 = Table.AddRow();
                row2.Height = "5mm";
                row2.Cells[0].Borders.Left.Width = "0.75mm";
                row2.Cells[0].Borders.Right.Width = "0.25mm";
                // Rows are printed in list order; PdfGroupResult has already sorted them by Place.
                row2.Cells[0].AddParagraph(item.Item2.Place.ToString());
                row2.Cells[0].Format.Alignment = ParagraphAlignment.Center;
                row2.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Center;


                row2.Cells[1].Borders.Right.Width = "0.25mm";
                row2.Cells[1].AddParagraph(item.Item1.FullName);
                row2.Cells[1].Format.Alignment = ParagraphAlignment.Left;
                row2.Cells[1].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Center;


                row2.Cells[2].Borders.Right.Width = "0.25mm";
                // The matches column is derived as Loses + Wins, e.g. 3 wins and 1 loss print 4.
                row2.Cells[2].AddParagraph((item.Item2.Loses + item.Item2.Wins).ToString());
                row2.Cells[2].Format.Alignment = ParagraphAlignment.Center;
                row2.Cells[2].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Center;


                row2.Cells[3].Borders.Right.Width = "0.25mm";
                // Columns four and five take frame counts, WinsFrames and LosesFrames, rather than
                // match counts.
                row2.Cells[3].AddParagraph(item.Item2.WinsFrames.ToString());
                row2.Cells[3].Format.Alignment = ParagraphAlignment.Center;
                row2.Cells[3].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Center;


                row2.Cells[4].Borders.Right.Width = "0.25mm";
                row2.Cells[4].AddParagraph(item.Item2.LosesFrames.ToString());
                row2.Cells[4].Format.Alignment = ParagraphAlignment.Center;
                row2.Cells[4].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Center;


                row2.Cells[5].Borders.Right.Width = "0.25mm";
                row2.Cells[5].AddParagraph(item.Item2.RatioFormatted.ToString());
                row2.Cells[5].Format.Alignment = ParagraphAlignment.Center;
                row2.Cells[5].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Center;


                row2.Cells[6].Borders.Right.Width = "0.75mm";
                // The last column prints Wins, with the thick right frame border.
                row2.Cells[6].AddParagraph(item.Item2.Wins.ToString());
                row2.Cells[6].Format.Alignment = ParagraphAlignment.Center;
                 row2.Cells[6].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Center;
                row2.Cells[0].Shading.Color = MigraDoc.DocumentObjectModel.Colors.Yellow;

                // Same last-row border rule as the other tables: only the row where Pos equals
                // results.Count gets 0.75 mm.
                if (Pos == results.Count)
                {
                    row2.Borders.Bottom.Width = "0.75mm";
                }
                else
                {
                    row2.Borders.Bottom.Width = "0.25mm";
                }
                Pos++;
            }
            return Document;
        }
    }
}
