/*
 * Drives one AI agent by holding its current state and passing Unity's Update and LateUpdate calls
 * to it. Awake builds a state factory around this component, starts in the Idle state and enters
 * it. After that, states replace CurrentState through its setter. Inspector tuning values, colours
 * and audio clips are exposed read-only for the states. A view-cone test against the player and a
 * caught flag that only turns on are exposed too.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using Random = UnityEngine.Random;

namespace UnityTemplateProjects.Behaviour
{
    public class AIStateMachine : MonoBehaviour
    {
        [Header("Agent")]
        [SerializeField] private NavMeshAgent m_agent;
        [SerializeField] private FieldOfViewRenderer m_fieldOfViewRenderer;
        [SerializeField] private Animator m_animator;
        [SerializeField] private bool m_chaseInsteadOfFlee;
    
        [Header("Detection")]
        [SerializeField] private float m_detectionAngle;
        [SerializeField] private float m_detectionDistance;
    
        [Header("Idle")] 
        [SerializeField] private float m_idleDuration;
        
        [Header("Wander")] 
        [SerializeField] private float m_maxWalkDistance;
        
        [Header("Flee")] 
        [SerializeField] private float m_fleeFromPlayerAngle;
        [SerializeField] private float m_fleeRadius;
        [SerializeField] private float m_lastSeenDuration;
        
        [Header("Attack")] 
        [SerializeField] private float m_attackDuration;
        
        [Header("View Cone")]
        [SerializeField] private Color m_viewConeAttackColor;
        [SerializeField] private Color m_defaultViewConeColor;
        [SerializeField] private Color m_playerInViewConeColor;
        
        [Header("Audio")]
        [SerializeField] private AudioSource m_source;
        [SerializeField] private AudioClip m_chopClip;
        [SerializeField] private AudioClip m_gaspClip;
        
        public bool IsDead;
    
        private AIBaseState m_currentState;
        private AIStateFactory m_states;
        private bool m_caught;
        public NavMeshAgent Agent => m_agent;
        public FieldOfViewRenderer FieldOfViewRenderer => m_fieldOfViewRenderer;
        public Animator Animator => m_animator;
        public AIBaseState CurrentState { get => m_currentState; set => m_currentState = value; }
        public Color ViewConeAttackColor => m_viewConeAttackColor;
        public Color DefaultViewConeColor => m_defaultViewConeColor;
        public Color PlayerInViewConeColor => m_playerInViewConeColor;
        public float IdleDuration => m_idleDuration;
        public float MaxWalkDistance => m_maxWalkDistance;
        public float FleeFromPlayerAngle => m_fleeFromPlayerAngle;
        public float FleeRadius => m_fleeRadius;
        public float LastSeenDuration => m_lastSeenDuration;
        public bool HasBeenCaughtByPlayer => m_caught;
        public bool ChaseInsteadOfFlee => m_chaseInsteadOfFlee;
        
        public float AttackDuration => m_attackDuration;
        public float DetectionAngle => m_detectionAngle;
        public float DetectionDistance => m_detectionDistance;

        public AudioClip GetChopClip => m_chopClip;
        public AudioClip GetGaspClip => m_gaspClip;
        
        /// <summary>
        /// A request is dropped while a clip is already playing, so a new clip never cuts off the
        /// current one and is not queued.
        /// </summary>
        public void PlayAudioClip(AudioClip clip)
        {
            if(m_source.isPlaying)
                return;
            
            m_source.clip = clip;
            m_source.Play();
        }

        /// <summary>
        /// Tests whether the player's root tip lies inside a cone facing the agent's forward
        /// direction, limited by both angle and distance.
        /// </summary>
        public bool PlayerInConeOfView()
        {
            var playerDirection = (Singleton<PlayerController>.Instance.rootTip.transform.position - transform.position);
            
            float dist = playerDirection.magnitude;
            // Acos of the dot product gives the angle off forward in degrees, and doubling it
            // compares the full cone width with m_detectionAngle. For example, a player 30° off
            // forward gives 60, which passes a 90 detection angle. A player at the agent's own
            // position normalizes to zero, so the dot is 0 and the angle is 180.
            float angle = Mathf.Acos(Vector3.Dot(transform.TransformDirection(Vector3.forward), playerDirection.normalized)) * Mathf.Rad2Deg * 2f;

            return angle <= m_detectionAngle && dist <= m_detectionDistance;
        }

        /// <summary>
        /// Once set, the flag stays true because nothing in this class clears it.
        /// </summary>
        public void SetCaught()
        {
            if(!m_caught)
                m_caught = true;
        }

        private void Awake()
        {
            // The factory must exist before a state is requested from it, so it is created first.
            m_states = new AIStateFactory(this);
            m_currentState = m_states.Idle();
            m_currentState.EnterState();
        }

        private void LateUpdate()
        {
            // The null-conditional skips the call if no state has been assigned.
            m_currentState?.LateUpdateStates();
        }

        private void Update()
        {
            m_currentState?.UpdateStates();
        }
    }
}
