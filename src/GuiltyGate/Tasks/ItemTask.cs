/*
 * Shows one inspected item at a time: SetItem maps an item key to a screen and keeps that screen's
 * root, plus, for card and DollCut keys, an ArrowScreen placed beside the slider handle. The arrow
 * is the only part that Update drives each frame. Pause and Destroy both tear the item down
 * through DestroyItem. Resume and Show do nothing, so after a pause nothing is shown until SetItem
 * is called again. Keys missing from the switch leave no item displayed.
 */
using UnityEngine;
using SybeVo.StateManagement;
using SybeVo.Utils;
using GuiltyGate.UI;

namespace GuiltyGate.Tasks
{
    public class ItemTask : Task
    {
        /// <summary>
        /// Root of the screen built by SetItem; DestroyItem destroys it.
        /// </summary>
        private GameObject m_root;
        /// <summary>
        /// Set only for card and DollCut keys and cleared to null by DestroyItem, which is what the
        /// check in Update relies on.
        /// </summary>
        private ArrowScreen m_arrowScreen;
    
        public ItemTask()
        {
        
        }
    
        public override void Destroy()
        {
            base.Destroy();
            DestroyItem();
        }
    
        /// <summary>
        /// Pause discards the item outright instead of hiding it, and Resume does not rebuild it.
        /// </summary>
        public override void Pause()
        {
            DestroyItem();
        }
    
        public override void Resume()
        {
        
        }
    
        public override void Show(bool show)
        {
        
        }
    
        public override void Update(float deltaTime)
        {
            if(m_arrowScreen != null)
                m_arrowScreen.Update(deltaTime);
        }
    
        /// <summary>
        /// For card keys the arrow's root sits inside m_root's hierarchy, so destroying m_root also
        /// destroys it in Unity; the arrow is still passed to Destroyable.Destroy so its own
        /// teardown runs.
        /// </summary>
        private void DestroyItem()
        {
            if(m_root != null)
                GameObject.Destroy(m_root);
            Destroyable.Destroy(m_arrowScreen);
            m_arrowScreen = null;
        }
    
        public void SetItem(string itemKey)
        {
            Debugger.Log("Set Item Key = " + itemKey);
            // Clearing the previous item first means that switching keys never leaves two screens
            // or a stale arrow behind.
            DestroyItem();
            switch(itemKey)
            {
                case "Gold Card":
                case "Blue Card":
                case "Silver Card":
                case "Gold Card Login":
                case "Silver Card Login":
                case "Blue Card Login":
                    m_root = new CardScreen(itemKey).Root;

                    m_arrowScreen = new ArrowScreen(9);
                    // The arrow goes into the Handle Slide Area child, 140 units right of the
                    // Handle's local position; for example, a handle at (-200, 0, 0) puts the
                    // arrow at (-60, 0, 0).
                    m_arrowScreen.Root.transform.SetParent(GameObjectUtils.FindChild(m_root, "Handle Slide Area").transform);
                    m_arrowScreen.Root.transform.localPosition = GameObjectUtils.FindChild(m_root, "Handle").transform.localPosition + new Vector3(140, 0, 0);
                    m_arrowScreen.Root.transform.localScale = Vector3.one;
                    // First sibling means Unity UI draws the arrow beneath the slide area's other
                    // children.
                    m_arrowScreen.Root.transform.SetAsFirstSibling();
                    break;
                case "DollCut":
                    m_root = new CardScreen(itemKey).Root;

                    m_arrowScreen = new ArrowScreen(9);
                    m_arrowScreen.Root.transform.SetParent(GameObjectUtils.FindChild(m_root, "Handle Slide Area").transform);
                    // DollCut instead places the arrow 100 units below the Handle and turns it -90
                    // degrees about z, a quarter turn clockwise.
                    m_arrowScreen.Root.transform.localPosition = GameObjectUtils.FindChild(m_root, "Handle").transform.localPosition + new Vector3(0, -100, 0);
                    m_arrowScreen.Root.transform.localScale = Vector3.one;
                    m_arrowScreen.Root.transform.localEulerAngles = new Vector3(0, 0, -90);
                    m_arrowScreen.Root.transform.SetAsFirstSibling();
                    break;
                case "Email":
                case "6W ID Card":
                case "6W Letter":
                case "DollFront":
                case "DollBack":
                case "Camera":
                    // These keys get a NormalItemScreen built from the key, with no arrow.
                    m_root = new NormalItemScreen(itemKey).Root;
                    break;
                case "ComputerLogin":
                    m_root = new ComputerLoginScreen().Root;
                    break;
                case "ComputerError_1":
                case "ComputerError_2":
                case "ComputerCorrect":
                case "ComputerP1":
                    // All four computer states share ComputerScreen, which receives the key;
                    // ComputerLogin's screen above takes none.
                    m_root = new ComputerScreen(itemKey).Root;
                    break;
            }
        }
    }
}
