/*
 * Chase state. Entering it plays a gasp, reports risk and capture to the player controller, sends
 * the nav agent to the player's last root and tints the view cone with the attack color. Each tick
 * then waits for arrival and hands over to Attack.
 */
using UnityEngine;

namespace UnityTemplateProjects.Behaviour
{
    public class AIChaseState : AIBaseState
    {
        public AIChaseState(AIStateMachine currentContext, AIStateFactory aiStateFactory) : base(currentContext, aiStateFactory){}

        public override void EnterState()
        {
            Ctx.PlayAudioClip(Ctx.GetGaspClip);
            PlayerController.Instance.TriggerPlayerRisk(this);
            PlayerController.Instance.TriggerPlayerCaught();
            Ctx.Agent.SetDestination(PlayerController.Instance.LastRoot.position);
            Ctx.Animator.Play("Running");
            Ctx.FieldOfViewRenderer.SetColor(Ctx.ViewConeAttackColor);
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
           if (ReachedCurrentDestination)
            {
                SwitchState(Factory.Attack());
            }
        } 
        
        bool ReachedCurrentDestination
        {
            // This checks distance to the destination set once in EnterState. The target does not
            // follow the player while the chase runs.
            get => Ctx.Agent.remainingDistance < 0.1f;
        }
    }
}
