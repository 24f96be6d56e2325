/*
 * Final state. On entry it marks the context dead, plays the ground-pull death animation and hides
 * the field-of-view renderer. Its tick and switch checks are empty, so it never leaves this state
 * by itself.
 */
using UnityEngine;

namespace UnityTemplateProjects.Behaviour
{
    public class AIDeadState : AIBaseState
    {
        public AIDeadState(AIStateMachine currentContext, AIStateFactory aiStateFactory) : base(currentContext, aiStateFactory){}

        public override void EnterState()
        {
            Ctx.IsDead = true;
            Ctx.Animator.Play("Death_GroundPull");
            Ctx.FieldOfViewRenderer.gameObject.SetActive(false);
        }

        public override void TickState()
        {

        }

        public override void LateUpdateState()
        {

        }

        public override void ExitState()
        {

        }

        public override void CheckSwitchState()
        {

        }
    }
}
