/*
 * Builds one instance of each of the six AI states for a single AIStateMachine and hands back
 * those same instances on request. Every state gets the same context and this factory, so a state
 * can fetch its successor through it.
 */
using System.Collections.Generic;

namespace UnityTemplateProjects.Behaviour
{
    public class AIStateFactory
    {
        #region Properties
        
        private AIStateMachine            m_context;
        /// <summary>
        /// Keyed by AIState, filled once in the constructor and never changed afterwards, so each
        /// accessor returns the same cached object every time.
        /// </summary>
        private Dictionary<AIState, AIBaseState>    m_states = new Dictionary<AIState, AIBaseState>();
        
        #endregion

        // Constructor passing in the context, and the generic factory. 
        public AIStateFactory(AIStateMachine currentContext)
        {
            m_context = currentContext;
            m_states[AIState.Idle] = new AIIdleState(m_context, this);
            m_states[AIState.Wander] = new AIWanderState(m_context, this);
            m_states[AIState.Flee] = new AIFleeState(m_context, this);
            m_states[AIState.Dead] = new AIDeadState(m_context, this);
            m_states[AIState.Chase] = new AIChaseState(m_context, this);
            m_states[AIState.Attack] = new AIAttackState(m_context, this);
        }

        /// <summary>
        /// The accessors index the dictionary directly, and all six keys are set in the
        /// constructor, so none of them can miss.
        /// </summary>
        public AIBaseState Idle()
        {
            return m_states[AIState.Idle];
        }
        
        public AIBaseState Wander()
        {
            return m_states[AIState.Wander];
        }
        
        public AIBaseState Flee()
        {
            return m_states[AIState.Flee];
        }
        
        public AIBaseState Dead()
        {
            return m_states[AIState.Dead];
        }
        
        public AIBaseState Chase()
        {
            return m_states[AIState.Chase];
        }
        
        public AIBaseState Attack()
        {
            return m_states[AIState.Attack];
        }
    }
}
