/*
 * Provides the shared base for AI states. Each state keeps the state machine it drives and the
 * factory that builds the other states. The machine calls the public wrappers, which forward to
 * the abstract hooks. SwitchState exits this state, enters the new one, then stores it as the
 * machine's current state.
 */
namespace UnityTemplateProjects.Behaviour
{
    public abstract class AIBaseState
    {
        private AIStateMachine m_ctx;
        private AIStateFactory m_factory;
        
        protected AIStateMachine Ctx => m_ctx;
        protected AIStateFactory Factory => m_factory;

        public AIBaseState(AIStateMachine currentContext, AIStateFactory aiStateFactory)
        {
            m_ctx = currentContext;
            m_factory = aiStateFactory;
        }
        
        public void UpdateStates()
        {
            TickState();
        }

        public void LateUpdateStates()
        {
            LateUpdateState();
        }

        public void ExitStates()
        {
            ExitState();
        }

        public abstract void EnterState();
        public abstract void TickState();
        public abstract void LateUpdateState();
        public abstract void ExitState();
        public abstract void CheckSwitchState();

        protected void SwitchState(AIBaseState newState)
        {
            ExitState();
            
            // The new state is entered before it is assigned, so inside its EnterState
            // Ctx.CurrentState still returns the state being left.
            newState.EnterState();
            
            m_ctx.CurrentState = newState;
        }
    }
}
