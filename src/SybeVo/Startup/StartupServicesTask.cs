using GuiltyGate.Analytics;
using GuiltyGate.Data;
using GuiltyGate.TouchEffect;
using SybeVo.Audio;
using SybeVo.Event;
using SybeVo.Input;
using SybeVo.Preload;
using SybeVo.Resource;

namespace SybeVo.Startup
{
    /// <summary>
    /// Registers the services in the order they need one another: the data needs the resources and
    /// the save, the preload needs the data, and the touch effect needs the scene's Canvas.
    /// </summary>
    public class StartupServicesTask : StartupTask
    {
        private bool m_done = false;

        public override void Start()
        {
            Services.Register(new ResourceManager());
            Services.Register(new EventManager());
            Services.Register(new InputManager());
            Services.Register(new AudioManager());
            Services.Register(new ClientData());
            Services.Register(new DataManager());
            Services.Register(new PreloadManager());
            Services.Register(new GuiltyGateAnalytics());
            Services.Register(new AssetBundleManager());
            Services.Register(new TouchEffectManager());
            m_done = true;
        }

        public override bool IsDone()
        {
            return m_done;
        }
    }
}
