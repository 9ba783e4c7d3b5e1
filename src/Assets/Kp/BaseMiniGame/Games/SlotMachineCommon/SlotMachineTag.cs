/*
 * Integer operation codes exchanged with the game server. M_ codes are request tags that
 * SlotMachineController.SendMsg puts under key 103. S_ codes are response sub-operation codes that
 * SlotMachineController.OnOperationResponse switches on.
 */
namespace Assets.Kp.BaseMiniGame.Games.SlotMachineCommon {
    public class SlotMachineTag {
        public const int DEBUG = 999;
        public const int ERROR = 0;
        public const int M_OPEN_GAME = 500;
        public const int M_SPIN = 501;
        public const int M_HISTORY = 502; // Lịch sử đặt cược của người chơi
        public const int M_RANKING = 503;
        public const int M_SPIN_MINIGAME = 504;
        public const int M_CHANGE_REWARD_MINIGAME = 505;
        public const int M_FREE_SPIN = 506;
        public const int M_CLOSE_GAME = 507;
        public const int M_GAME_ROLE = 508;
        /// <summary>
        /// S_RANKING has no case in OnOperationResponse; the other S_ codes below are each routed
        /// there.
        /// </summary>
        public const int S_OPEN_GAME_SUCCESS = 510;
        public const int S_ROLL_SUCCESS = 511;
        public const int S_HISTORY = 512;
        public const int S_RANKING = 513;
        public const int S_SPIN_MINIGAME_SUCCESS = 514;
        public const int S_CHANGE_REWARD_MINIGAME = 515;
        public const int S_GAME_ROLE = 516;
    }
}
