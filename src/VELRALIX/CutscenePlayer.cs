/*
 * Behaviour that only holds one CutScene reference and runs nothing itself.
 */
using UnityEngine;
using Vexe.Runtime.Types;

namespace VELRALIX {
public class CutscenePlayer : BetterBehaviour {

		public CutScene cutscene;

    }
}
