using Vexe.Runtime.Types;

namespace VELRALIX.Cutscenes {

    /// <summary>
    /// The module of an object that starts its Cutscene.
    /// </summary>
    public enum TriggerModulesList {
        Talk, Open, Combine
    }

    /// <summary>
    /// The CutsceneAction types an Add button can create; None means nothing is selected.
    /// </summary>
    public enum CutsceneActionsList {
        None, MoveTo, DebugLog, CombinedCutscene
    }

    /// <summary>
    /// One step of a Cutscene. Begin starts it, and it sets ended when it is over.
    /// </summary>
    public abstract class CutsceneAction : BaseBehaviour {
        [Hide] public bool started;
        [Hide] public bool ended;

        public abstract void Begin();
        public abstract void End();
    }
}
