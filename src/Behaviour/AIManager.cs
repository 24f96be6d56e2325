using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityTemplateProjects.Behaviour
{
    public class AIManager : Singleton<AIManager>
    {
        [SerializeField] private List<AIStateMachine> m_allAgents = null;

        public int TotalAgents => m_allAgents.Count;
        /// <summary>
        /// Both counts walk the whole list on every call.
        /// </summary>
        public int NumberOfAgentsRemaining => m_allAgents.Count(x => !x.IsDead);
        public int NumberOfAgentsDead => m_allAgents.Count(x => x.IsDead);
        
        public Action AllAgentsDead;

        // Update is called once per frame
        void Update()
        {
            // With an empty agent list, this is true on the first Update and the event fires at
            // once.
            if (NumberOfAgentsRemaining == 0)
            {
               AllAgentsDead?.Invoke();
               
               AllAgentsDead = null;   // Stops repeated event broadcast.
            }
        }

        /// <summary>
        /// Counts agents whose CurrentState is not AIDeadState. It does not check IsDead.
        /// </summary>
        public int NumberOfAgentsStillAlive()
        {
            int remainingAgents = 0;
            foreach (var character in m_allAgents)
            {
                if(!(character.CurrentState is AIDeadState))
                    remainingAgents++;
            }
                
            return remainingAgents;
        }
    }
}
