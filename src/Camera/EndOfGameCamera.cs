/*
 * When GameStateManager reports a win or a loss, hands the view from the player's virtual camera
 * to an end-of-game one.
 */
using Cinemachine;
using UnityEngine;

namespace UnityTemplateProjects.Camera
{
    public class EndOfGameCamera : MonoBehaviour
    {
        [SerializeField] private CinemachineVirtualCamera m_player;
        [SerializeField] private CinemachineVirtualCamera m_virtualCamera;
        
        void Awake()
        {
            Singleton<GameStateManager>.Instance.StateUpdated += StateUpdated;
        }

        void StateUpdated(GameStateManager.GameState newState)
        {
            switch (newState)
            {
                case GameStateManager.GameState.WON:
                case GameStateManager.GameState.LOST:
                    // Cinemachine shows the highest-priority camera, so 99 over 0 switches to the
                    // end camera; other states change nothing.
                    m_virtualCamera.Priority = 99;
                    m_player.Priority = 0;
                    break;
            }
        }
    }
}
