/*
 * A plain window whose only control is a back button that pops it from the UI window stack.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityTemplateProjects.UserInterface
{
    public class UI_GenericWindow : UI_Window
    {
        [SerializeField] private Button m_backButton;

        public override void Tick(float deltaTime)
        {
        }

        public override void Enter()
        {
            // The listener added here is cleared in OnExitedWindow, so each entry leaves exactly
            // one listener.
            m_backButton.onClick.AddListener(() => { Singleton<UI_WindowStack>.Instance.Pop(true); });
        }

        public override void Suspend()
        {
        }

        public override void Resume()
        {
        }

        public override void OnExitedWindow()
        {
            m_backButton.onClick.RemoveAllListeners();
        }
    }
}
