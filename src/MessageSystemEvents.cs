/*
 * Holds string constants that name game events, grouped in nested classes by area: game
 * controller, UI controller, dialogs, characters and levels. Each value begins with its group's
 * name in lowercase, e.g. gamecontroller_win.
 */
using UnityEngine;

public class MessageSystemEvents
{
    public class InterestingLevel
    {
        public const string FINAL_REMIND_FINISH = "interestinglevel_final_remind_finish";
    }

    public class Character {
        /// <summary>
        /// Names for the character reaching the edges or reaching its target.
        /// </summary>
        public const string MEET_EDGES = "character_meet_edges";
        public const string MEET_TARGET = "character_meet_targer";
    }

    public class GameUIController {
        public const string PLAYER_LEAVE_GAME_SCENE = "gameuicontroller_player_leave_game_scene";
        public const string PLAYER_USE_HINT = "gameuicontroller_player_use_hint";

        public const string PLAYER_CLICK_BACK = "gameuicontroller_player_click_back";
        public const string PLAYER_CLICK_HOME = "gameuicontroller_player_click_home";
        public const string PLAYER_ENTER_NEXT_LEVEL = "gameuicontroller_player_enter_next_level";
        public const string FINISH_HANDLE_DIALOGS = "gameuicontroller_finish_handle_dialogs";

        /// <summary>
        /// Name for showing a toast message during play.
        /// </summary>
        public const string TOAST_IN_GAME = "gameuicontroller_toast_in_game";

        public const string POPUP_IN_WINDIALOG_CLOSE = "gameuicontroller_popup_in_windialog_close";
    }

    public class WinDialog {
        public const string FINISH_HANDLE_BOX = "windialog_finish_handle_box";
    }

    public class CommonDialog {
        /// <summary>
        /// Turntable dialog events: the dialog closing and its rotation ending.
        /// </summary>
        public const string TURNTABLE_CLOSE = "common_dialog_turntable_close";
        public const string TURNTABLE_ROATE_FINISH = "common_dialog_turntable_rotate_finish";
    }

    /// <summary>
    /// Game flow events; WIN and FAIL each have an AFTER_ counterpart under a separate name.
    /// </summary>
    public class GameController {
        public const string START = "gamecontroller_start";
        public const string INIT_GAME = "gamecontroller_init_game";
        public const string WIN = "gamecontroller_win";
        public const string AFTER_WIN = "gamecontroller_after_win";
        public const string FAIL = "gamecontroller_fail";
        public const string AFTER_FAIL = "gamecontroller_after_fail";
        public const string RESET = "gamecontroller_reset";

        public const string PLAYER_FIRST_LINE_FINISH = "gamecontroller_player_first_line_finish";
    }
}
