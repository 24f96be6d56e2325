/*
 * Flee state. The AI runs from the point where the player's root tip was last within FleeRadius.
 * It returns to Idle after LastSeenDuration seconds pass without the tip inside that radius. Each
 * tick checks for a switch first, then refreshes or counts down the timer and sets a new
 * destination. Capture by the player overrides everything and leads to Dead.
 */
using UnityEngine;
using UnityEngine.AI;

namespace UnityTemplateProjects.Behaviour
{
    public class AIFleeState : AIBaseState
    {
        Vector3 m_directionToPlayer;
        Vector3 m_fleeDirection;
        Vector3 m_playersLastSeenPosition;
        /// <summary>
        /// Seconds left before the AI gives up. The timer resets to LastSeenDuration on every tick
        /// the tip is within FleeRadius.
        /// </summary>
        float m_haventSeenPlayerTimer;

        public AIFleeState(AIStateMachine currentContext, AIStateFactory aiStateFactory) : base(currentContext, aiStateFactory){}

        public override void EnterState()
        {
            m_playersLastSeenPosition = PlayerController.Instance.rootTip.transform.position;
            m_haventSeenPlayerTimer = Ctx.LastSeenDuration;
            Ctx.Animator.Play("Running");
        }

        public override void TickState()
        {
            CheckSwitchState();
            RunAway();
        }

        public override void LateUpdateState()
        {

        }

        public override void ExitState()
        {
            
        }

        public override void CheckSwitchState()
        {
            if (Ctx.HasBeenCaughtByPlayer)
            {
                SwitchState(Factory.Dead());
                return;
            }

            if (m_haventSeenPlayerTimer <= 0f)
            {
                SwitchState(Factory.Idle());
            }
        }

        void RunAway()
        {
            // Points from the player's root tip to the AI. Only its length is used.
            m_directionToPlayer = Ctx.transform.position - PlayerController.Instance.rootTip.transform.position;

            if (m_directionToPlayer.magnitude < Ctx.FleeRadius)
            {
                m_playersLastSeenPosition = PlayerController.Instance.rootTip.transform.position;
                m_haventSeenPlayerTimer = Ctx.LastSeenDuration;
            }
            else
            {
                m_haventSeenPlayerTimer -= Time.deltaTime;
            }

            FleeFromPosition(m_playersLastSeenPosition);
        }

        void FleeFromPosition(Vector3 position)
        {
            // Example: AI at (0,0,0), threat at (3,0,4), MaxWalkDistance 10. The direction is
            // (-3,0,-4), normalized to (-0.6,0,-0.8), which gives a probe at (-6,0,-8).
            Vector3 dirToPoint = Ctx.transform.position - position;

            // The probe is snapped to the nearest NavMesh point within MaxWalkDistance, using area
            // mask 1. If the AI stands exactly on the threat point, the normalized direction is
            // zero and the probe is the AI's own position.
            NavMesh.SamplePosition(Ctx.transform.position + dirToPoint.normalized * Ctx.MaxWalkDistance, out NavMeshHit t_hit, Ctx.MaxWalkDistance, 1);
            Ctx.Agent.SetDestination(t_hit.position);
        }
    }
}
