/*
 * Keeps whether the game is being played, won or lost, and tells StateUpdated subscribers once, on
 * the first end; later calls change nothing. MoveToTitleScreen only asks for Title, which loads at
 * the start of the next frame.
 */
using System;
using UnityEngine.SceneManagement;

namespace UnityTemplateProjects
{
    public class GameStateManager : Singleton<GameStateManager>
    {
        public enum GameState
        {
            PLAYING,
            WON,
            LOST
        }

        private GameState m_state = GameState.PLAYING;

        public Action<GameState> StateUpdated;

        /// <summary>
        /// Only the first end of a game counts.
        /// </summary>
        public void SetEndCondition(bool won)
        {
            if (m_state != GameState.PLAYING)
                return;

            m_state = won ? GameState.WON : GameState.LOST;
            StateUpdated?.Invoke(m_state);
        }

        public void MoveToTitleScreen()
        {
            SceneManager.LoadScene("Title");
        }
    }
}
