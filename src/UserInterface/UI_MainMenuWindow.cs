/*
 * Main menu whose buttons get their listeners on Enter and lose them all on exit. Play asks for
 * the Game scene and Credits pushes the credits window. Suspend and Resume keep the listeners,
 * while the stack switches the menu object off under credits.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityTemplateProjects.UserInterface
{
    public class UI_MainMenuWindow : UI_Window
    {
        [SerializeField] private Button m_playButton;
        [SerializeField] private Button m_creditsButton;
        [SerializeField] private UI_CreditsWindow m_creditsWindow;

        public override void Tick(float deltaTime)
        {
        }

        public override void Enter()
        {
            m_playButton.onClick.AddListener(() => { SceneManager.LoadScene("Game"); });
            m_creditsButton.onClick.AddListener(() => { Singleton<UI_WindowStack>.Instance.Push(m_creditsWindow); });
        }

        public override void Suspend()
        {
        }

        public override void Resume()
        {
        }

        public override void OnExitedWindow()
        {
            // This also drops any listener added elsewhere. Without it, each new Enter would add a
            // second copy, and one click would load or push twice.
            m_playButton.onClick.RemoveAllListeners();
            m_creditsButton.onClick.RemoveAllListeners();
        }
    }
}
