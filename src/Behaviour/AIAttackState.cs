/*
 * Attack state. On entry it plays the chop sound and the Stomp animation, and it sets a countdown
 * to AttackDuration. Each tick subtracts the frame time from that countdown before the switch
 * check runs.
 */
using UnityEngine;

namespace UnityTemplateProjects.Behaviour
{
    public class AIAttackState : AIBaseState
    {
        float m_attackTimer;

        public AIAttackState(AIStateMachine currentContext, AIStateFactory aiStateFactory) : base(currentContext, aiStateFactory){}

        public override void EnterState()
        {
            Ctx.PlayAudioClip(Ctx.GetChopClip);
            m_attackTimer = Ctx.AttackDuration;
            Ctx.Animator.Play("Stomp");
        }

        public override void TickState()
        {
            m_attackTimer -= Time.deltaTime;
            CheckSwitchState();
        }

        public override void LateUpdateState()
        {

        }

        public override void ExitState()
        {
            
        }

        public override void CheckSwitchState()
        {
            // The attack ends once the countdown reaches zero or goes below it, so an
            // AttackDuration of zero ends it on the first tick. The AI then returns to Idle and
            // the player controller creates a new root.
            if (m_attackTimer <= 0)
            {
                SwitchState(Factory.Idle());
                PlayerController.Instance.CreateNewRoot();
            }
        }
    }
}
