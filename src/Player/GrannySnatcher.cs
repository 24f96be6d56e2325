/*
 * Each frame, finds living AI agents in a short sphere cast ahead of the player. Each one found
 * plays a snatch sound, is marked caught, and restores some player health.
 */
using UnityEngine;
using UnityTemplateProjects.Behaviour;

namespace UnityTemplateProjects.Player
{
    public class GrannySnatcher : MonoBehaviour
    {
        [SerializeField] private float m_snatchRadius;
        [SerializeField] private LayerMask m_agentMask;
        [SerializeField] private float m_healthRegenAmountWhenSnatch;

        [Header("Audio")] 
        [SerializeField] private AudioClip m_snatchClip;
        
        // Update is called once per frame
        void Update()
        {
            // The radius and the travel distance are both m_snatchRadius, so the sphere's front
            // edge reaches about twice that radius ahead; only colliders on m_agentMask are hit.
            RaycastHit[] sphereCastHit = Physics.SphereCastAll(transform.position, m_snatchRadius, transform.forward, m_snatchRadius, m_agentMask);
            if (sphereCastHit.Length != 0)
            {
                for (int i = 0; i < sphereCastHit.Length; i++)
                {
                    AIStateMachine aiStateMachine;
                    if (sphereCastHit[i].transform.TryGetComponent(out aiStateMachine))
                    {
                        // An agent is rewarded again on every frame it is hit while IsDead is
                        // still false.
                        if (!aiStateMachine.IsDead)
                        {
                            aiStateMachine.PlayAudioClip(m_snatchClip);
                            aiStateMachine.SetCaught();
                            Singleton<PlayerController>.Instance.AddToPlayerHealth(m_healthRegenAmountWhenSnatch);
                        }
                    }
                }
            }
        }
    }
}
