/*
 * String names for game events, kept as constants so that senders and listeners share one
 * spelling. Each value is identical to its constant's name, so a logged value shows which constant
 * produced it. Listeners match events by the string value alone. Renaming only a constant
 * therefore leaves the event unchanged, while changing a value breaks any code that still uses the
 * old text.
 */
namespace GuiltyGate.Events
{
    public class IDs
    {
        /// <summary>
        /// Several of these names share wording with DialogData's trigger fields, but nothing here
        /// connects them. Any link is made by the code that raises the events.
        /// </summary>
        public const string EVENT_TRIGGER_TITLE = "EVENT_TRIGGER_TITLE";
        
        public const string EVENT_TITLE_START_CLICKED = "EVENT_TITLE_START_CLICKED";

        public const string EVENT_DIALOG_FINISHED = "EVENT_DIALOG_FINISHED";

        public const string EVENT_TRIGGER_BEFORE_MAP = "EVENT_TRIGGER_BEFORE_MAP";

        public const string EVENT_TRIGGER_AFTER_MAP = "EVENT_TRIGGER_AFTER_MAP";

        public const string EVENT_TRIGGER_OPTION = "EVENT_TRIGGER_OPTION";

        public const string EVENT_TRIGGER_FLASH = "EVENT_TRIGGER_FLASH";

        public const string EVENT_SET_CHAPTER = "EVENT_SET_CHAPTER";

        public const string EVENT_TRIGGER_BLACK = "EVENT_TRIGGER_BLACK";

        public const string EVENT_TRIGGER_WHITE = "EVENT_TRIGGER_WHITE";

        public const string EVENT_CLOSE_FLASH_IMAGE = "EVENT_CLOSE_FLASH_IMAGE";

        public const string EVENT_CHAPTER_BACK = "EVENT_CHAPTER_BACK";

        public const string EVENT_GAME_END = "EVENT_GAME_END";

        public const string EVENT_TRIGGER_ITEM = "EVENT_TRIGGER_ITEM";

        public const string EVENT_TRIGGER_DIALOG = "EVENT_TRIGGER_DIALOG";

        public const string EVENT_SET_DIRECTION = "EVENT_SET_DIRECTION";

        /// <summary>
        /// Code-entry events. CodeData is the table that holds the answers for code entries.
        /// </summary>
        public const string EVENT_CODE_OPEN = "EVENT_CODE_OPEN";

        public const string EVENT_CODE_CLOSE = "EVENT_CODE_CLOSE";

        public const string EVENT_CODE_CLEAR = "EVENT_CODE_CLEAR";

        public const string EVENT_OPEN_ITEM_UI = "EVENT_OPEN_ITEM_UI";

        public const string EVENT_OPEN_INFO_UI = "EVENT_OPEN_INFO_UI";

        /// <summary>
        /// There are two loading-complete events, one for the first load and one for later loads.
        /// </summary>
        public const string EVENT_FIRST_LOADING_DONE = "EVENT_FIRST_LOADING_DONE";

        public const string EVENT_LOADING_DONE = "EVENT_LOADING_DONE";

        public const string EVENT_SET_SWITCH = "EVENT_SET_SWITCH";

        /// <summary>
        /// Events for single puzzle objects. The 6N event shares its level name with LevelData_06N.
        /// </summary>
        public const string EVENT_TRIGGER_VENDING_MACHINE = "EVENT_TRIGGER_VENDING_MACHINE";

        public const string EVENT_TRIGGER_TRANSPARENT_BOX = "EVENT_TRIGGER_TRANSPARENT_BOX";

        public const string EVENT_TRIGGER_LOCK_PAINTING = "EVENT_TRIGGER_LOCK_PAINTING";

        public const string EVENT_TRIGGER_LEVEL_ITEM_6N = "EVENT_TRIGGER_LEVEL_ITEM_6N";

        public const string EVENT_TRIGGER_PIANO = "EVENT_TRIGGER_PIANO";

        public const string EVENT_TRIGGER_NOTATION = "EVENT_TRIGGER_NOTATION";

        /// <summary>
        /// The OS events share their name with the OSDataType description table.
        /// </summary>
        public const string EVENT_SET_OS = "EVENT_SET_OS";

        public const string EVENT_OS_DONE = "EVENT_OS_DONE";
    }
}
