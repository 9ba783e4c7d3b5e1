/*
 * Defines the integer message tags used by the Tai Xiu game. Server-to-client tags are 400–407 and
 * client-to-server tags are 444–448. GetTagName turns a tag back into its constant's name as
 * readable text.
 */
namespace Assets.Kp.GameTaiXiu
{
    class TaiXiuTag
    {
        //Client <--- Server
        public const int S_PLAYER_JOIN_SUCCESS = 400;
        public const int S_UPDATE_BOARD_TAIXIU = 401;
        public const int S_PLAYER_BET_SUCCESS = 402;
        public const int S_REFUND_BET = 403;
        public const int S_REWARD_BET = 404;
        public const int S_PLAYER_HISTORY = 405;
        public const int S_PHIEN_HISTORY = 406;
        public const int S_UPDATE_BOARD_SHORT_INFO = 407;

        //Server <--- Client
        public const int M_PLAYER_JOIN = 444;
        public const int M_PLAYER_BET = 445;
        public const int M_PLAYER_OUT = 446;
        public const int M_GET_PHIEN_HISTORY = 447;
        public const int M_GET_PLAYER_HISTORY = 448;

        /// <summary>
        /// Compares the tag with each constant in turn and returns that constant's name, so 445
        /// gives "M_PLAYER_BET". Any value that matches no constant gets a fixed fallback string.
        /// The order of the checks does not matter because all the values are distinct. A new tag
        /// must be added both as a constant and as a branch here, or it falls through to the
        /// fallback.
        /// </summary>
        public static string GetTagName(int tag)
        {
            var res = string.Empty;
            if (tag == S_PLAYER_JOIN_SUCCESS)
                res = "S_PLAYER_JOIN_SUCCESS";
            else if (tag == S_UPDATE_BOARD_TAIXIU)
                res = "S_UPDATE_BOARD_TAIXIU";
            else if (tag == S_PLAYER_BET_SUCCESS)
                res = "S_PLAYER_BET_SUCCESS";
            else if (tag == S_REFUND_BET)
                res = "S_REFUND_BET";
            else if (tag == S_REWARD_BET)
                res = "S_REWARD_BET";
            else if (tag == S_PLAYER_HISTORY)
                res = "S_PLAYER_HISTORY";
            else if (tag == S_PHIEN_HISTORY)
                res = "S_PHIEN_HISTORY";

            else if (tag == M_PLAYER_JOIN)
                res = "M_PLAYER_JOIN";
            else if (tag == M_PLAYER_BET)
                res = "M_PLAYER_BET";
            else if (tag == M_PLAYER_OUT)
                res = "M_PLAYER_OUT";
            else if (tag == M_GET_PHIEN_HISTORY)
                res = "M_GET_PHIEN_HISTORY";
            else if (tag == M_GET_PLAYER_HISTORY)
                res = "M_GET_PLAYER_HISTORY";
            else if (tag == S_UPDATE_BOARD_SHORT_INFO)
                res = "S_UPDATE_BOARD_SHORT_INFO";
            else
                res = "Deo co ten";

            return res;
        }

    }

}
