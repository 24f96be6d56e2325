/*
 * Wander state. It resets the cone color, sends the agent to a random NavMesh point and plays
 * Searching. On arrival it hands over to Idle, and Idle later switches back here, so the two
 * states form the patrol loop. Capture leads to Dead.
 */
using UnityEngine;
using UnityEngine.AI;

namespace UnityTemplateProjects.Behaviour
{
    public class AIWanderState : AIBaseState
    {
        /// <summary>
        /// Holds the previous tick's cone result, so the exit tint and ExitedAiViewCone happen once
        /// per exit.
        /// </summary>
        bool m_playerIsInCone;

        bool ReachedCurrentWanderDestination
        {
            // This is measured against the one destination picked in EnterState. No new point is
            // chosen until the state is entered again.
            get => Ctx.Agent.remainingDistance < 0.1f;
        }

        public AIWanderState(AIStateMachine currentContext, AIStateFactory aiStateFactory) : base(currentContext, aiStateFactory){}

        public override void EnterState()
        {
            Ctx.FieldOfViewRenderer.SetColor(Ctx.DefaultViewConeColor);
            SetNewWanderDestination();
            Ctx.Animator.Play("Searching");
        }

        public override void TickState()
        {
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
            if (Ctx.HasBeenCaughtByPlayer)
            {
                SwitchState(Factory.Dead());
                return;
            }

            // Same cone handling as Idle: only a moving player starts a chase or flight.
            if (Ctx.PlayerInConeOfView())
            {
                m_playerIsInCone = true;
                Ctx.FieldOfViewRenderer.SetColor(Ctx.PlayerInViewConeColor);
                PlayerController.Instance.EnteredAiViewCone();

                if (PlayerController.Instance.rootTip.InputMagnitude > 0)
                {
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

            if (ReachedCurrentWanderDestination)
            {
                SwitchState(Factory.Idle());
            }
        }

        void SetNewWanderDestination()
        {
            // Normalizing insideUnitSphere gives a random unit direction, vertical parts included,
            // so the probe lies exactly MaxWalkDistance away. Example: at (0,0,0) with
            // MaxWalkDistance 5 and direction (0,0.6,0.8), the probe is (0,3,4).
            Vector3 random = Ctx.transform.position + Random.insideUnitSphere.normalized * Ctx.MaxWalkDistance;
            // Snaps the probe to the nearest NavMesh point within MaxWalkDistance, using area mask
            // 1.
            NavMesh.SamplePosition(random, out NavMeshHit t_hit, Ctx.MaxWalkDistance, 1);

            Ctx.Agent.SetDestination(t_hit.position);
        }
    }
}
