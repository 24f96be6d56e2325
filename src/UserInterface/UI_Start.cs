/*
 * On Start, pushes the serialized main menu window onto the shared UI window stack.
 */
using UnityEngine;

namespace UnityTemplateProjects.UserInterface
{
    public class UI_Start : MonoBehaviour
    {
        [SerializeField] private UI_MainMenuWindow m_mainMenuWindow;

        private void Start()
        {
            Singleton<UI_WindowStack>.Instance.Push(m_mainMenuWindow);
        }
    }
}
