/*
 * Idle state. The agent stops and plays Idle for IdleDuration seconds, then moves on to Wander.
 * Each tick runs the switch checks before the countdown. While idle it watches its view cone. It
 * tints the cone and notifies the player controller when the player enters or leaves, and it goes
 * to Chase or Flee once the seen player gives input. Capture leads to Dead.
 */
using UnityEngine;

namespace UnityTemplateProjects.Behaviour
{
    public class AIIdleState : AIBaseState
    {
        float m_timer;
        /// <summary>
        /// Holds whether the player was in the cone on the previous tick. Because of this, the
        /// default tint and ExitedAiViewCone happen once per exit, not on every empty tick.
        /// </summary>
        bool m_playerIsInCone;
        
        bool IdleTimeRunOut => m_timer <= 0;

        public AIIdleState(AIStateMachine currentContext, AIStateFactory aiStateFactory) : base(currentContext, aiStateFactory){}

        public override void EnterState()
        {
            Ctx.FieldOfViewRenderer.SetColor(Ctx.DefaultViewConeColor);
            m_timer = Ctx.IdleDuration;
            Ctx.Animator.Play("Idle");
            Ctx.Agent.isStopped = true;
        }

        public override void TickState()
        {
            CheckSwitchState();
            WaitForIdleEnd();
        }

        public override void LateUpdateState()
        {

        }

        public override void ExitState()
        {
            // Releases the stop set in EnterState so the next state's SetDestination actually
            // moves the agent.
            Ctx.Agent.isStopped = false;
        }

        public override void CheckSwitchState()
        {
            if (Ctx.HasBeenCaughtByPlayer)
            {
                SwitchState(Factory.Dead());
                return;
            }

            if (Ctx.PlayerInConeOfView())
            {
                m_playerIsInCone = true;
                Ctx.FieldOfViewRenderer.SetColor(Ctx.PlayerInViewConeColor);
                // This is called on every tick the player stays in view, not only on the first
                // one.
                PlayerController.Instance.EnteredAiViewCone();

                // Being seen alone does not trigger a chase or flight; only player input above zero does.
                if (PlayerController.Instance.rootTip.InputMagnitude > 0)
                {
                    // ChaseInsteadOfFlee chooses the reaction. The return skips the idle-timeout
                    // check, so a second switch to Wander is not requested in the same tick.
                    SwitchState(Ctx.ChaseInsteadOfFlee ? Factory.Chase() : Factory.Flee());
                    return;
                }
            }
            else
            {
                if (m_playerIsInCone)
                {
                    Ctx.FieldOfViewRenderer.SetColor(Ctx.DefaultViewConeColor);
                    PlayerController.Instance.ExitedAiViewCone();
                }

                m_playerIsInCone = false;
            }

            if (IdleTimeRunOut)
            {
                SwitchState(Factory.Wander());
            }
        }

        void WaitForIdleEnd() => m_timer -= Time.deltaTime;
    }
}
