/*
 * Holds two public Animator references, named for body and head.
 */
using UnityEngine;
using Vexe.Runtime.Extensions;
using Vexe.Runtime.Types;

namespace VELRALIX
{
    public class ActorMirror : BaseBehaviour
    {
        public Animator bodyAnimator, headAnimator;
    }
}
