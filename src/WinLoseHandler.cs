/*
 * Turns the player's death into a loss and the death of all agents into a win by calling
 * GameStateManager.SetEndCondition. The handler for the win is attached one second after Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityTemplateProjects.Behaviour;
 
namespace UnityTemplateProjects
{
    public class WinLoseHandler : MonoBehaviour
    {
        [SerializeField] private AIManager m_aiManager;
        // Start is called before the first frame update
        void Start()
        {
            Singleton<PlayerController>.Instance.playerDies += PlayerDies;
            StartCoroutine(SetUpManager());
        }

        void AllAgentsDead()
        {
            Singleton<GameStateManager>.Instance.SetEndCondition(true);
        }

        void PlayerDies()
        {
            Singleton<GameStateManager>.Instance.SetEndCondition(false);
        }

        IEnumerator SetUpManager()
        {
            // AIManager checks every frame and fires once a handler exists, so a win can be
            // reported no sooner than a second after Start.
            yield return new WaitForSeconds(1.0f);
            m_aiManager.AllAgentsDead += AllAgentsDead;
        }
    }
}
