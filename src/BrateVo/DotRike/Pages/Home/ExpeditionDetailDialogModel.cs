/*
 * Looks up an expedition master by id once and exposes its fields for the expedition detail
 * dialog.
 */
using System;
using WelneLio.ComponentModel;

namespace BrateVo.DotRike.Pages.Home
{
    public class ExpeditionDetailDialogModel : DisposeOnDetachingBindableBase
    {
        private ExpeditionMaster _master;
        
        public ExpeditionDetailDialogModel(MasterRepository masters, Game.Children.ExpeditionModel expeditionModel, int expeditionMasterId)
        {
            _master = masters.GetExpedition(expeditionMasterId);
        }

        public string Name => _master.Name;

        public string Description => _master.Description;

        /// <summary>
        /// The master's minutes fill the minutes slot of the TimeSpan, which carries over into
        /// hours, so 90 minutes becomes 1 hour 30 minutes.
        /// </summary>
        public TimeSpan NecessaryTime => new TimeSpan(0, _master.Minutes,0);

        public int RequiredTicketCount => _master.RequiredTicketCount;
        
    }
}
