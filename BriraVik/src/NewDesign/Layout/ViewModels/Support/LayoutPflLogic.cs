/*
 * Keeps the player's PFL flag opposite to the layout's player mode, retrying on a 100 ms timer.
 * StartTimer sets a budget and starts ticking. Each tick calls UpdatePlayerPflMode, and only ticks
 * where it reports success count down the budget, so the timer stops after that many settled
 * ticks.
 */
using System.Timers;

namespace BriraVik.NewDesign.Layout.ViewModels.Support
{
    internal class LayoutPflLogic
    {
        private readonly LayoutViewModel _layoutViewModel;
        private Timer _playerPflUpdateTimer;
        private int _pflAttemptCount;

        public LayoutPflLogic(LayoutViewModel layout_view_model)
        {
            _layoutViewModel = layout_view_model;
            Initialize();
        }

        private void Initialize()
        {
            _playerPflUpdateTimer = new Timer(100);
            _playerPflUpdateTimer.Elapsed += StopTimer_Elapsed;
        }

        private void StopTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (!UpdatePlayerPflMode())
                return;

            // With the default of 30, the timer stops after 30 successful ticks, at least about 3
            // seconds.
            if (--_pflAttemptCount > 0)
                return;

            _playerPflUpdateTimer.Stop();
        }

        internal void StartTimer(int attempt_count = 30)
        {
            _pflAttemptCount = attempt_count;
            _playerPflUpdateTimer.Start();
        }

        internal bool UpdatePlayerPflMode()
        {
            // True means there is nothing to do: no player, or IsPFL already differs from
            // PlayerMode.
            if (_layoutViewModel.OriginalPlayer == null || _layoutViewModel.OriginalPlayer.IsPFL != _layoutViewModel.PlayerMode)
                return true;

            _layoutViewModel.OriginalPlayer.IsPFL = !_layoutViewModel.PlayerMode;
            // Reports whether the write took effect by reading IsPFL back.
            var status = !(_layoutViewModel.OriginalPlayer.IsPFL == _layoutViewModel.PlayerMode);

            return status;
        }
    }
}
