/*
 * Holds the player's health, from 0 to 100, and the events the rest of the game listens to,
 * raising each for the callers that report risks, view cones, capture and chops. A catch disables
 * the root tip, so it stops moving and reads no input. CreateNewRoot puts the tip back at the last
 * root, enables it, raises PlayerChopped and only then takes the chop damage.
 */
using System;
using UnityEngine;
using UnityTemplateProjects.Behaviour;
using UnityTemplateProjects.Player;

namespace UnityTemplateProjects
{
    public class PlayerController : Singleton<PlayerController>
    {
        public RootTip rootTip;
        [SerializeField] private Transform m_lastRoot;
        [SerializeField] private float m_chopDamage;

        private float m_health = 100f;

        public Action<float> playerHealthChanged;
        public Action playerDies;
        public Action<AIBaseState> NewPlayerRiskOccurred;
        public Action EnteredAICone;
        public Action ExitedAICone;
        public Action PlayerChopped;

        public Transform LastRoot => m_lastRoot;

        public void AddToPlayerHealth(float amount)
        {
            float previousHealth = m_health;
            // Health is clamped: from 30, +50 gives 80 and −50 gives 0, and listeners always get
            // the clamped value.
            m_health = Mathf.Clamp(m_health + amount, 0f, 100f);
            playerHealthChanged?.Invoke(m_health);

            // playerDies fires only on the call that crosses to 0, so further damage at 0 does not
            // raise it again.
            if (previousHealth > 0f && m_health <= 0f)
                playerDies?.Invoke();
        }

        public void TriggerPlayerRisk(AIBaseState state)
        {
            NewPlayerRiskOccurred?.Invoke(state);
        }

        public void EnteredAiViewCone()
        {
            EnteredAICone?.Invoke();
        }

        public void ExitedAiViewCone()
        {
            ExitedAICone?.Invoke();
        }

        public void TriggerPlayerCaught()
        {
            rootTip.enabled = false;
        }

        /// <summary>
        /// The tip grows again from the last root, free; the damage comes last so that a death
        /// message is not hidden by PlayerChopped.
        /// </summary>
        public void CreateNewRoot()
        {
            rootTip.transform.position = m_lastRoot.position;
            rootTip.enabled = true;
            PlayerChopped?.Invoke();
            AddToPlayerHealth(-m_chopDamage);
        }
    }
}
