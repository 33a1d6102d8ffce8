/*
 * Base for tournament systems. It holds the settings of one tournament and loads that tournament's
 * attendances and matches by its ID. It finds players by draw number through a cached list and
 * builds scrollable canvases for the result and info tabs. Subclasses supply the tabs and the
 * start logic. SetTournament must run before GetPlayers or GetMatches, because both filter on
 * TournamentID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using PoolTournament2.Classes.Objects;
using PoolTournament2.Data;
using MahApps.Metro.Controls;
namespace PoolTournament2.Handlers
{
    public abstract partial class BaseTournamentSystem : ITournament
    {
        public long TournamentID { get; set; }
        public int MaxPlayers { get; set; }
        public int FinalGroup { get; set; }
        public bool TableSystem { get; set; }
        public bool AdvancePlayers { get; set; }
        public MetroWindow BoundWindow { get; set; }
 
        protected List<Canvas> DkoCanvas
        {
            get { return _dkoCanvas; }
        }
 
        protected List<Canvas> KoCanvas
        {
            get { return _koCanvas; }
        }
 
        protected Canvas ListCanvas { get; set;}
 
        protected List<Canvas> ResultCanvas
        {
            get { return _resultCanvas; }
        }
        protected Canvas InfoCanvas { get; set; }
 
        /// <summary>
        /// Copies the ID that GetPlayers and GetMatches filter on; until this runs, TournamentID is
        /// 0.
        /// </summary>
        public void SetTournament(Tournament Tournament)
        {
            TournamentID = Tournament.ID;
            UseCounters = Tournament.UseCounters;
        }
 
        public abstract List<TabItem> GetUI(PoolTournamentDataContext Context, Tournament Tournament);
 
        public abstract void StartTournament(PoolTournamentDataContext Context, Tournament Tournament);
 
        public List<Attendance> GetPlayers()
        {
            // Each call opens and disposes its own context, and ToList reads the rows before the
            // context is disposed. Single throws if no tournament or more than one has
            // TournamentID.
            using (PoolTournamentDataContext db = new PoolTournamentDataContext())
            {
                return db.Tournaments.Where(a=>a.ID==TournamentID)
                                    .Single().Attendances.ToList();
            }
        }
 
        public List<Match> GetMatches()
        {
            // Works like GetPlayers but reads the tournament's matches, with the same
            // one-tournament requirement.
            using (PoolTournamentDataContext db = new PoolTournamentDataContext())
            {
                return db.Tournaments.Where(a => a.ID == TournamentID)
                                    .Single().Matches.ToList();
            }
        }
 
        /// <summary>
        /// Finds the player whose attendance has the given draw number. The first lookup uses the
        /// cached Attendants. Any exception there (no list yet, no match, or a duplicate draw)
        /// reloads the cache from Context, joining attendances to players for this tournament, and
        /// then looks again. If the second lookup also fails, null is returned; for example, draw 7
        /// in a tournament with draws 1 to 6 gives null.
        /// </summary>
        protected Player GetPlayer(PoolTournamentDataContext Context, Tournament Tournament, int Draw)
        {
            try
            {
                return Attendants.Where(a => a.Item2 == Draw).Single().Item1;
            }
            catch
            {
                try
                {
                    Attendants = (from a in Context.Attendances
                                  join b in Context.Players on a.PlayerID equals b.ID
                                  where a.TournamentID == Tournament.ID
                                  select Tuple.Create(b, a.Draw)).ToList();
 
                    return Attendants.Where(a => a.Item2 == Draw).Single().Item1;
                }
                catch
                {
                    return null;
                }
            }
        }
 
        /// <summary>
        /// Points for the loser and the winner of a match. The default leaves both at zero, so
        /// nothing is booked (team systems book their results their own way).
        /// </summary>
        protected virtual void GetPoints(PoolTournamentDataContext Context, Match Match, ref int LooserPoints, ref int WinnerPoints) { }

        /// <summary>
        /// Moves the table qualifiers into the knockout. Only table systems have one.
        /// </summary>
        protected virtual void AdvanceToDko(PoolTournamentDataContext Context, Tournament Tournament, List<TableResult> Results, int FinalGroup, int AdvancePlayers) { throw new NotSupportedException(); }
 
        /// <summary>
        /// Each call adds a new canvas to ResultCanvas, so repeated calls build up canvases. The
        /// canvas is filled before it becomes the scroll content.
        /// </summary>
        protected ScrollViewer GenerateResultsContent()
        {
            ScrollViewer resource = new ScrollViewer();
            SetMainScroll(resource);
 
            Canvas canvas = new Canvas();
            ResultCanvas.Add(canvas);
            CreateResults(canvas);
 
 
            resource.Content=canvas;
 
            return resource;
        }
        
        protected ScrollViewer GenerateInfoContent()
        {
            ScrollViewer resource = new ScrollViewer();
            SetMainScroll(resource);
 
            Canvas canvas = new Canvas();
            // Unlike the result canvases, the info canvas is a single property that each call
            // replaces.
            InfoCanvas = canvas;
            CreateInfo(InfoCanvas);
 
            resource.Content = canvas;
 
            return resource;
        }
        
        /// <summary>
        /// Works like GenerateResultsContent, but fills the canvas with the results of one group.
        /// </summary>
        protected ScrollViewer GenerateGroupResultContent(PoolTournamentDataContext Context, Tournament Tournament, int Group)
        {
            ScrollViewer resource = new ScrollViewer();
            SetMainScroll(resource);
 
            Canvas canvas = new Canvas();
            ResultCanvas.Add(canvas);
            CreateGroupResults(canvas, Group);
 
 
            resource.Content = canvas;
 
            return resource;
        }

    }
}
