/*
 * Sends the game back to the title screen through GameStateManager.
 */
using UnityEngine;

namespace UnityTemplateProjects.UserInterface
{
    public class GameResetter : MonoBehaviour
    {
        public void Reset()
        {
            Singleton<GameStateManager>.Instance.MoveToTitleScreen();
        }
    }
}
