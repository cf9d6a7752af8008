/*
 * Drives the main game as a set of task states: it creates one state id per screen or puzzle,
 * registers the loading task and enters STATE_LOADING. Game events caught through ListenForEvent
 * switch TaskManager between those states and pass data to the active task. The level tasks are
 * built only when EVENT_FIRST_LOADING_DONE arrives. The chapter's puzzle tasks are added and
 * removed from the saved LastChapter on each load, so GetTask calls for those tasks depend on that
 * order. Save progress lives in ClientData.Game, and several handlers update it before changing
 * state.
 */
using GuiltyGate.Analytics;
using GuiltyGate.Data;
using GuiltyGate.Tasks;
using SybeVo;
using SybeVo.Event;
using SybeVo.StateManagement;
using SybeVo.Utils;
using UnityEngine;

namespace GuiltyGate.States
{
    public class MainGameState : State
    {
        /// <summary>
        /// State ids returned by TaskManager.CreateTask in InitState; they stay zero until Init
        /// runs. InitLevelTask joins them with | so that one task can belong to several states.
        /// </summary>
        public long STATE_BACKGROUND;
        public long STATE_DIALOG;
        public long STATE_ITEM;
        public long STATE_OPTION;
        public long STATE_OS;
        public long STATE_CODE;
        public long STATE_VENDING_MACHINE;
        public long STATE_TRANSPARENT_BOX;
        public long STATE_LOCK_PAINTING;
        public long STATE_ITEM_UI;
        public long STATE_LOADING;
        public long STATE_PIANO;
        public long STATE_NOTATION;
        public long STATE_INFO;
        public long STATE_LEVEL_ITEM_6N;

        public MainGameState(StateManager stateManager)
            : base(stateManager)
        {
            // Removes the child named Image under the scene's Canvas as soon as the state is
            // constructed, before Init runs.
            GameObject logo = GameObjectUtils.FindChild(GameObject.Find("Canvas"), "Image");
            GameObject.Destroy(logo);
        }

        public override void Init()
        {
            // The order matters: the state ids must exist before listeners can switch to them and
            // before the loading task is registered under STATE_LOADING.
            InitState();
            InitListener();
            InitLoadingTask();

            TaskManager.ChangeState(STATE_LOADING);
        }

        private void InitState()
        {
            STATE_BACKGROUND = TaskManager.CreateTask();
            STATE_DIALOG = TaskManager.CreateTask();
            STATE_ITEM = TaskManager.CreateTask();
            STATE_OPTION = TaskManager.CreateTask();
            STATE_OS = TaskManager.CreateTask();
            STATE_CODE = TaskManager.CreateTask();
            STATE_VENDING_MACHINE = TaskManager.CreateTask();
            STATE_TRANSPARENT_BOX = TaskManager.CreateTask();
            STATE_LOCK_PAINTING = TaskManager.CreateTask();
            STATE_ITEM_UI = TaskManager.CreateTask();
            STATE_LOADING = TaskManager.CreateTask();
            STATE_PIANO = TaskManager.CreateTask();
            STATE_NOTATION = TaskManager.CreateTask();
            STATE_INFO = TaskManager.CreateTask();
            STATE_LEVEL_ITEM_6N = TaskManager.CreateTask();
        }

        private void InitListener()
        {
            ListenForEvent("EVENT_DIALOG_FINISHED", OnDialogFinished);
            ListenForEvent("EVENT_TRIGGER_BEFORE_MAP", OnTriggerBeforeMap);
            ListenForEvent("EVENT_TRIGGER_AFTER_MAP", OnTriggerAfterMap);
            ListenForEvent("EVENT_TRIGGER_ITEM", OnTriggerItem);
            ListenForEvent("EVENT_TRIGGER_DIALOG", OnTriggerDialog);
            ListenForEvent("EVENT_TRIGGER_OPTION", OnTriggerOption);
            ListenForEvent("EVENT_TRIGGER_FLASH", OnTriggerFlash);
            ListenForEvent("EVENT_SET_CHAPTER", OnSetChapter);
            ListenForEvent("EVENT_SET_OS", OnSetOS);
            ListenForEvent("EVENT_OS_DONE", OnOSDone);
            ListenForEvent("EVENT_CODE_OPEN", OnCodeOpen);
            ListenForEvent("EVENT_CODE_CLOSE", OnCodeClose);
            ListenForEvent("EVENT_TRIGGER_VENDING_MACHINE", OnTriggerVendingMachine);
            ListenForEvent("EVENT_TRIGGER_TRANSPARENT_BOX", OnTriggerTransparentBox);
            ListenForEvent("EVENT_TRIGGER_LOCK_PAINTING", OnTriggerLockPainting);
            ListenForEvent("EVENT_OPEN_ITEM_UI", OnOpenItemUI);
            ListenForEvent("EVENT_FIRST_LOADING_DONE", OnFirstLoadingDone);
            ListenForEvent("EVENT_LOADING_DONE", OnLoadingDone);
            ListenForEvent("EVENT_TRIGGER_PIANO", OnTriggerPiano);
            ListenForEvent("EVENT_TRIGGER_NOTATION", OnTriggerNotation);
            ListenForEvent("EVENT_OPEN_INFO_UI", OnOpenInfoUI);
            ListenForEvent("EVENT_TRIGGER_LEVEL_ITEM_6N", OnTriggerLevelItem6N);
            ListenForEvent("EVENT_CHAPTER_BACK", OnChapterBack);
            ListenForEvent("EVENT_GAME_END", OnGameEnd);
        }

        private void InitLoadingTask()
        {
            TaskManager.AddTask(new LoadingTask(), STATE_LOADING);
        }

        /// <summary>
        /// Builds the in-game tasks only once. If a BackgroundTask is already registered, only the
        /// saved chapter's puzzle tasks are set up, so a second first-load (after a chapter back)
        /// does not add duplicate tasks.
        /// </summary>
        private void InitLevelTask()
        {
            if (TaskManager.GetTask<BackgroundTask>() != null)
            {
                InitPuzzleTask();
                return;
            }

            // BackgroundTask takes STATE_BACKGROUND as its own state but is also registered in
            // STATE_OS and STATE_CODE. The room stays drawn under those views, while its Show
            // hides the arrows and minimap there.
            TaskManager.AddTask(new BackgroundTask(STATE_BACKGROUND), STATE_BACKGROUND | STATE_OS | STATE_CODE);
            TaskManager.AddTask(new MainUITask(), STATE_BACKGROUND | STATE_OS);
            // LevelTask spans six states, so it stays registered through the dialog, option and
            // item views as well as the background.
            TaskManager.AddTask(new LevelTask(), STATE_BACKGROUND | STATE_OS | STATE_CODE | STATE_DIALOG | STATE_OPTION | STATE_ITEM);
            TaskManager.AddTask(new DialogTask(), STATE_DIALOG);
            TaskManager.AddTask(new ItemTask(), STATE_ITEM);
            TaskManager.AddTask(new OptionTask(), STATE_OPTION);
            TaskManager.AddTask(new OSTask(), STATE_OS);
            TaskManager.AddTask(new CodeTask(), STATE_CODE);
            TaskManager.AddTask(new ItemUITask(), STATE_ITEM_UI);
            TaskManager.AddTask(new CharacterInfoTask(), STATE_INFO);

            InitPuzzleTask();
        }

        private void InitPuzzleTask()
        {
            GameData game = Services.Get<ClientData>().Game;
            string chapter = game.Data.LastChapter;
            // Adds only the current chapter's puzzle tasks. For example, LastChapter "5" registers
            // LockPaintingTask, while a chapter with no case, such as "1", adds nothing and relies
            // on RemovePuzzleTask to clear the rest.
            switch (chapter)
            {
                case "3":
                    TaskManager.AddTask(new VendingMachineTask(), STATE_VENDING_MACHINE);
                    TaskManager.AddTask(new TransparentBoxTask(), STATE_TRANSPARENT_BOX);
                    break;
                case "5":
                    TaskManager.AddTask(new LockPaintingTask(), STATE_LOCK_PAINTING);
                    break;
                case "6N":
                    TaskManager.AddTask(new LevelItemTask_6N(), STATE_LEVEL_ITEM_6N);
                    break;
                case "6W":
                    TaskManager.AddTask(new PianoTask(), STATE_PIANO);
                    TaskManager.AddTask(new NotationTask(), STATE_NOTATION);
                    break;
            }

            // Removing afterwards drops puzzle tasks left from an earlier chapter, so after moving
            // from "3" to "5" the vending machine and transparent box tasks are gone.
            RemovePuzzleTask(chapter);
        }

        /// <summary>
        /// Removes the puzzle tasks of every chapter other than level, which keeps its own. The two
        /// tasks for "3" go together, as do the two for "6W".
        /// </summary>
        private void RemovePuzzleTask(string level)
        {
            if (level != "3")
            {
                TaskManager.RemoveTask<VendingMachineTask>();
                TaskManager.RemoveTask<TransparentBoxTask>();
            }

            if (level != "5")
            {
                TaskManager.RemoveTask<LockPaintingTask>();
            }

            if (level != "6N")
            {
                TaskManager.RemoveTask<LevelItemTask_6N>();
            }

            if (level != "6W")
            {
                TaskManager.RemoveTask<NotationTask>();
                TaskManager.RemoveTask<PianoTask>();
            }
        }

        public override void Destroy()
        {
            base.Destroy();
        }

        public override void Update(float deltaTime)
        {
            // Tasks are ticked here by hand, and only for these four states when they are current.
            // Tasks of other states get no Update call from this method, and base.Update is not
            // called.
            if (TaskManager.CurrentState == STATE_BACKGROUND)
            {
                TaskManager.GetTask<BackgroundTask>().Update(deltaTime);
            }

            if (TaskManager.CurrentState == STATE_DIALOG)
            {
                TaskManager.GetTask<DialogTask>().Update(deltaTime);
            }

            if (TaskManager.CurrentState == STATE_ITEM)
            {
                TaskManager.GetTask<ItemTask>().Update(deltaTime);
            }

            if (TaskManager.CurrentState == STATE_LOADING)
            {
                TaskManager.GetTask<LoadingTask>().Update(deltaTime);
            }
        }

        private EventResult OnDialogFinished(string eventName, object eventData)
        {
            TaskManager.ChangeState(STATE_BACKGROUND);
            return null;
        }

        private EventResult OnTriggerBeforeMap(string eventName, object eventData)
        {
            TaskManager.ChangeState(STATE_DIALOG);
            // eventData must be a DialogData; the cast throws otherwise.
            TaskManager.GetTask<DialogTask>().SetDialog((DialogData)eventData);
                
            return null;
        }

        private EventResult OnTriggerAfterMap(string eventName, object eventData)
        {
            // Only the Key is sent on, not the passed DialogData, so OnTriggerDialog looks the
            // dialog up again in the DialogDataType table.
            Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", ((DialogData)eventData).Key);
            return null;
        }

        private EventResult OnTriggerItem(string eventName, object eventData)
        {
            TaskManager.ChangeState(STATE_ITEM);
            TaskManager.GetTask<ItemTask>().SetItem((string)eventData);
            
            return null;
        }

        private EventResult OnTriggerDialog(string eventName, object eventData)
        {
            DialogData dialog = Services.Get<DataManager>().GetDataType<DialogDataType>().GetData((string)eventData);
            Debugger.Log("Set Dialog = " + dialog.Key);

            // Skipping ChangeState when STATE_DIALOG is already current lets one dialog lead into
            // the next without leaving and re-entering the dialog state.
            if (TaskManager.CurrentState != STATE_DIALOG)
            {
                TaskManager.ChangeState(STATE_DIALOG);
            }

            TaskManager.GetTask<DialogTask>().SetDialog(dialog);

            return null;
        }

        private EventResult OnTriggerOption(string eventName, object eventData)
        {
            DialogData dialog = (DialogData)eventData;

            TaskManager.ChangeState(STATE_OPTION);
            // The option background and the option choices both come from the same DialogData,
            // through its OptionImage and TriggerOption.
            TaskManager.GetTask<OptionTask>().SetBackground(dialog.OptionImage);
            TaskManager.GetTask<OptionTask>().SetOption(dialog.TriggerOption);

            return null;
        }

        private EventResult OnTriggerFlash(string eventName, object eventData)
        {
            TaskManager.ChangeState(STATE_BACKGROUND);
            // TriggerFlash also hides BackgroundTask's arrows before the flash for the given
            // dialog key starts.
            TaskManager.GetTask<BackgroundTask>().TriggerFlash((string)eventData);

            return null;
        }

        private EventResult OnSetChapter(string eventName, object eventData)
        {
            string level = (string)eventData;

            GameData game = Services.Get<ClientData>().Game;
            // Starting a chapter clears its clear and option flags and stores it as LastChapter,
            // which InitPuzzleTask reads when the puzzles are set up.
            game.SetCurrentLevelClear(false);
            game.SetCurrentLevelOption(false);
            game.SetLastChapter(level);

            // Chapter "1" skips the loading screen: OnLoadingDone is called at once, with the
            // chapter string as its data just as the loading-done event carries it. Any other
            // chapter goes through STATE_LOADING.
            if (level != "1")
            {
                TaskManager.ChangeState(STATE_LOADING);
            }
            else
            {
                OnLoadingDone(null, level);
            }

            return null;
        }

        private EventResult OnSetOS(string eventName, object eventData)
        {
            TaskManager.ChangeState(STATE_OS);
            TaskManager.GetTask<OSTask>().SetOSKey((string)eventData);

            return null;
        }

        private EventResult OnOSDone(string eventName, object eventData)
        {
            TaskManager.ChangeState(STATE_BACKGROUND);
            return null;
        }

        private EventResult OnCodeOpen(string eventName, object eventData)
        {
            TaskManager.ChangeState(STATE_CODE);
            return null;
        }

        private EventResult OnCodeClose(string eventName, object eventData)
        {
            TaskManager.ChangeState(STATE_BACKGROUND);
            return null;
        }

        private EventResult OnTriggerVendingMachine(string eventName, object eventData)
        {
            TaskManager.ChangeState(STATE_VENDING_MACHINE);
            return null;
        }

        private EventResult OnTriggerTransparentBox(string eventName, object eventData)
        {
            TaskManager.ChangeState(STATE_TRANSPARENT_BOX);
            return null;
        }

        private EventResult OnTriggerLockPainting(string eventName, object eventData)
        {
            TaskManager.ChangeState(STATE_LOCK_PAINTING);
            return null;
        }

        private EventResult OnOpenItemUI(string eventName, object eventData)
        {
            TaskManager.ChangeState(STATE_ITEM_UI);
            return null;
        }

        private EventResult OnFirstLoadingDone(string eventName, object eventData)
        {
            // InitLevelTask must run before the GetTask calls below, which would otherwise find no
            // MainUITask, BackgroundTask or LevelTask. It also makes sure BackgroundTask's
            // EVENT_SET_DIRECTION listener exists before that event is sent.
            InitLevelTask();
            GameData game = Services.Get<ClientData>().Game;

            TaskManager.ChangeState(STATE_BACKGROUND);
            TaskManager.GetTask<MainUITask>().SetChapter(game.Data.LastChapter);
            TaskManager.GetTask<BackgroundTask>().SetChapter(game.Data.LastChapter);
            TaskManager.GetTask<LevelTask>().SetChapter(game.Data.LastChapter);
            Services.Get<EventManager>().SendEvent("EVENT_SET_DIRECTION", game.Data.LastDirection);

            // The saved dialog is resumed only when one is stored and it is not "1"; an empty or
            // "1" LastDialog leaves the player on the background.
            if (!string.IsNullOrEmpty(game.Data.LastDialog) && game.Data.LastDialog != "1")
            {
                Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", game.Data.LastDialog);
            }

            return null;
        }

        private EventResult OnLoadingDone(string eventName, object eventData)
        {
            string chapter = (string)eventData;

            // Here the level tasks already exist, so only the puzzle tasks are swapped.
            // BackgroundTask.SetNewChapter then sets the direction from the chapter's map data
            // rather than from a saved direction.
            InitPuzzleTask();

            TaskManager.ChangeState(STATE_BACKGROUND);
            TaskManager.GetTask<BackgroundTask>().SetNewChapter(chapter);
            TaskManager.GetTask<MainUITask>().SetChapter(chapter);
            TaskManager.GetTask<LevelTask>().SetChapter(chapter);
            // The level-start analytics event is sent on this path only, not from
            // OnFirstLoadingDone.
            Services.Get<GuiltyGateAnalytics>().SendLevelStartEvent(chapter);

            return null;
        }

        private EventResult OnTriggerPiano(string eventName, object eventData)
        {
            TaskManager.ChangeState(STATE_PIANO);
            return null;
        }

        private EventResult OnTriggerNotation(string eventName, object eventData)
        {
            TaskManager.ChangeState(STATE_NOTATION);
            return null;
        }

        private EventResult OnOpenInfoUI(string eventName, object eventData)
        {
            TaskManager.ChangeState(STATE_INFO);
            return null;
        }

        private EventResult OnTriggerLevelItem6N(string eventName, object eventData)
        {
            TaskManager.ChangeState(STATE_LEVEL_ITEM_6N);
            // LevelItemTask_6N is registered only while LastChapter is "6N", since InitPuzzleTask
            // adds it for that chapter alone. eventData is the selected GameObject.
            TaskManager.GetTask<LevelItemTask_6N>().SelectItem((GameObject)eventData);
            return null;
        }

        private EventResult OnChapterBack(string eventName, object eventData)
        {
            string chapter = (string)eventData;

            GameData game = Services.Get<ClientData>().Game;
            // Going back to a chapter marks it cleared with its option taken, the reverse of what
            // OnSetChapter does.
            game.SetCurrentLevelClear(true);
            game.SetCurrentLevelOption(true);
            game.SetLastChapter(chapter);

            // Marks dialog keys "1" to "316" as shown, except "218": the loop runs 316 times and
            // sets 315 keys, and "218" becomes LastDialog below.
            for (int i = 1; i <= 316; ++i)
            {
                if (i != 218)
                {
                    game.SetShowDialog(i.ToString());
                }
            }

            game.SetLastDialog("218");
            // Flags the loading task for a first load before entering STATE_LOADING. On the
            // first-load path, OnFirstLoadingDone triggers the stored LastDialog, here "218",
            // because it is neither empty nor "1".
            TaskManager.GetTask<LoadingTask>().SetFirstLoad(true);
            TaskManager.ChangeState(STATE_LOADING);
            return null;
        }

        
        private EventResult OnGameEnd(string eventName, object eventData)
        {
            // Deletes the stored "ted" preference and the save held in memory, reloads the
            // tables of the new game's chapter, then swaps the whole state for a new TitleState.
            PlayerPrefs.DeleteKey("ted");
            Services.Get<ClientData>().Reset();
            Services.Get<DataManager>().Load();
            StateManager.ChangeState(new TitleState(StateManager));
            return null;
        }
    }
}
