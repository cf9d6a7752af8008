/*
 * Owns the level screen for the current chapter: SetChapter picks a LevelScreenBase subclass by
 * chapter string and builds it, replacing any earlier one. Direction and character-enable state
 * arrive through events and are kept in fields, so a freshly built level is brought up to date
 * right after creation. Showing and hiding flip the level's Visible flag instead of rebuilding it.
 * A code-clear event marks the level cleared in game data, tells the level and sends level-end and
 * level-time analytics for the chapter.
 */
using SybeVo;
using SybeVo.StateManagement;
using SybeVo.Utils;
using SybeVo.Event;
using GuiltyGate.UI;
using GuiltyGate.Analytics;
using GuiltyGate.Data;

namespace GuiltyGate.Tasks
{
    public class LevelTask : Task
    {
        private LevelScreenBase m_level;
        private string m_chapter;
        /// <summary>
        /// Last direction received through EVENT_SET_DIRECTION; it holds the enum's default value
        /// until the first such event.
        /// </summary>
        private Direction m_direction;
        /// <summary>
        /// False from EVENT_TRIGGER_DIALOG until EVENT_DIALOG_FINISHED, and reapplied to every new
        /// level.
        /// </summary>
        private bool m_characterEnable = true;
    
        public LevelTask()
        {
            ListenForEvent("EVENT_SET_DIRECTION", OnSetDirection);
            ListenForEvent("EVENT_CODE_CLEAR", OnCodeClear);
            ListenForEvent("EVENT_TRIGGER_DIALOG", OnTriggerDialog);
            ListenForEvent("EVENT_DIALOG_FINISHED", OnDialogFinished);
        }
    
        public override void Destroy()
        {
            base.Destroy();
            DestroyLevel();
        }
    
        public override void Pause()
        {
            Show(false);
        }
    
        public override void Resume()
        {
            Show(true);
        }
    
        public override void Show(bool show)
        {
            if(m_level != null)
            {
                // Visible is set before UpdateScreen so that the refresh sees the new value.
                m_level.Visible = show;
                m_level.UpdateScreen();
            }
        }
    
        public override void Update(float deltaTime)
        {
        
        }
    
        /// <summary>
        /// The level is rebuilt even when the chapter is unchanged, because CreateLevel always
        /// destroys the current one first.
        /// </summary>
        public void SetChapter(string chapter)
        {
            m_chapter = chapter;
            CreateLevel();
        }
    
        private void UpdateDirection()
        {
            if(m_level == null)
                return;
            m_level.SetDirection(m_direction);
        }
    
        private void CreateLevel()
        {
            DestroyLevel();
            // Chapters other than "1" to "5", "6N" and "6W" match no case and leave m_level null.
            switch(m_chapter)
            {
                case "1":
                    m_level = new LevelScreen_01();
                    break;
                case "2":
                    m_level = new LevelScreen_02();
                    break;
                case "3":
                    m_level = new LevelScreen_03();
                    break;
                case "4":
                    m_level = new LevelScreen_04();
                    break;
                case "5":
                    m_level = new LevelScreen_05();
                    break;
                case "6N":
                    m_level = new LevelScreen_06N();
                    break;
                case "6W":
                    m_level = new LevelScreen_06W();
                    break;
            }

            if(m_level != null)
            {
                // Moves the level root to index 2 among its siblings, which sets its place in the
                // hierarchy's draw order.
                m_level.Root.transform.SetSiblingIndex(2);
            }
            // Pushes the stored direction and character state into the new level; without this, a
            // rebuilt level would miss events received before it existed.
            UpdateDirection();
            UpdateCharacterEnable();
        }

        private void DestroyLevel()
        {
            Destroyable.Destroy(m_level);
            m_level = null;
        }

        public void UpdateCharacterEnable()
        {
            if(m_level != null)
                m_level.SetCharacterEnable(m_characterEnable);
        }
    
        private EventResult OnSetDirection(string eventName, object eventData)
        {
            // The payload must be a boxed Direction; any other payload makes this cast throw.
            m_direction = (Direction)eventData;
            UpdateDirection();
            return null;
        }
    
        private EventResult OnCodeClear(string eventName, object eventData)
        {
            GameData gameData = Services.Get<ClientData>().Game;
            // The clear flag is saved before the level and the analytics are told.
            gameData.SetCurrentLevelClear(true);
            
            m_level.OnCodeClear();

            var analytics = Services.Get<GuiltyGateAnalytics>();
            analytics.SendLevelEndEvent(m_chapter);
            // LevelTime is read from game data as it stands at the moment of clearing.
            analytics.SendLevelTimeEvent(m_chapter, gameData.Data.LevelTime);
						
            return null;
        }

        /// <summary>
        /// Characters are disabled while a dialog runs and re-enabled when OnDialogFinished sees
        /// the dialog end.
        /// </summary>
        private EventResult OnTriggerDialog(string eventName, object eventData)
        {
            m_characterEnable = false;
            UpdateCharacterEnable();
            return null;
        }

        private EventResult OnDialogFinished(string eventName, object eventData)
        {
            m_characterEnable = true;
            UpdateCharacterEnable();
            return null;
        }
    }
}
