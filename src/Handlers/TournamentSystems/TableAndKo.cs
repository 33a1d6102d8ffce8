/*
 * Starts a tournament that combines group tables with a knockout stage: the user picks settings in
 * a modal dialog, then match generation is handed to a handler class created by name through
 * reflection. Once generation succeeds, the advance-players count is stored as a tournament info
 * and the tournament's system is switched to the chosen one. Cancelling the dialog, or any failure
 * in the handler, ends with an exception before the info or the system is set.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using PoolTournament2.Forms.TournamentForms;
using PoolTournament2.Classes;
using PoolTournament2.Classes.Objects;
using PoolTournament2.Data;

namespace PoolTournament2.Handlers.TournamentSystems
{
    class TableAndKo : BaseTournamentSystem
    {
        public TableAndKo()
        {

        }

        public override void StartTournament(PoolTournamentDataContext Context, Tournament Tournament)
        {
            // Create a new properties form
            TableProperties PropertiesForm = new TableProperties(Context, Tournament);

            // Show dialog
            PropertiesForm.ShowDialog();

            // Did the user click cancel?
            if (PropertiesForm._koSystem == null)
            {
                // The fixed "CANCEL" message lets the caller tell a user cancel apart from a real
                // failure.
                throw new Exception("CANCEL");
            }

            // Generate the matches
            try
            {
                // Generate using reflection
                var ObjHandle = Activator.CreateInstance(null, PropertiesForm._koSystem.ClassName);
                // With a null assembly name, the class name is resolved in the executing assembly.
                // The cast requires that class to implement ITableAndKo. Any failure here or
                // during generation is replaced by the localized message in the catch, so the
                // original error is lost.
                ITableAndKo TableHandler = (ITableAndKo)ObjHandle.Unwrap();

                // The form values are nullable and are cast to short here, so every setting must
                // have been filled in before the form closed with a system selected.
                TableHandler.GenerateMatches(Context, Tournament, (short)PropertiesForm._tableGroupsCount,
                    (short)PropertiesForm._tableGroupsTarget, (short)PropertiesForm._advancePlayers,
                    (short)PropertiesForm._koTarget, (short)PropertiesForm._koQfTarget,
                    (short)PropertiesForm._koSfTarget, (short)PropertiesForm._koFTarget);
            }
            catch
            {
                // The handler isnt here
                throw new Exception(Session.GetString("ST0000239"));
            }

            // Store the AdvancePlayers setting
            TournamentInfo AdvancePlayersInfo = new TournamentInfo();
            AdvancePlayersInfo.Name = "ADVANCEPLAYERS";
            // Value cannot be null at this point, because the cast to short above would already
            // have thrown.
            AdvancePlayersInfo.Value = PropertiesForm._advancePlayers.Value.ToString();
            AdvancePlayersInfo.Tournament = Tournament;

            Tournament.TournamentInfos.Add(AdvancePlayersInfo);
            // The info is attached to the tournament and queued for insert, but it is only written
            // when the context submits its changes.
            Context.TournamentInfos.InsertOnSubmit(AdvancePlayersInfo);

            // Set system
            Tournament.SystemID = PropertiesForm._koSystem.ID;
            // Replaces this table-and-knockout system on the tournament with the knockout system
            // selected in the dialog.
            Tournament.System = PropertiesForm._koSystem;
            Tournament.Started = true;
        }

        public override List<TabItem> GetUI(Data.PoolTournamentDataContext Context, Data.Tournament Tournament)
        {
            throw new NotImplementedException();
        }

        protected override void GetPoints(Data.PoolTournamentDataContext Context, Data.Match Match, ref int LooserPoints, ref int WinnerPoints)
        {
            throw new NotImplementedException();
        }

        protected override void AdvanceToDko(Data.PoolTournamentDataContext Context, Data.Tournament Tournament, List<TableResult> Results, int FinalGroup, int AdvancePlayers)
        {
            throw new NotImplementedException();
        }
    }
}
