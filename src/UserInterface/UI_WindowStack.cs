/*
 * Push suspends and deactivates the current top before activating and entering the new window. Pop
 * exits and deactivates the top, then reactivates the one below and calls Resume only when asked.
 * Windows are switched on and off here rather than by themselves, and others reach the stack
 * through Instance.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UnityTemplateProjects.UserInterface
{
    /// <summary>
    /// Shows only the top window and ticks it.
    /// </summary>
    public class UI_WindowStack : Singleton<UI_WindowStack>
    {
        private readonly Stack<UI_Window> m_windows = new Stack<UI_Window>();

        public void Push(UI_Window window)
        {
            if (m_windows.Count > 0)
            {
                m_windows.Peek().Suspend();
                m_windows.Peek().gameObject.SetActive(false);
            }

            m_windows.Push(window);
            window.gameObject.SetActive(true);
            window.Enter();
        }

        public void Pop(bool resume)
        {
            // Popping an empty stack throws InvalidOperationException.
            UI_Window window = m_windows.Pop();
            window.OnExitedWindow();
            window.gameObject.SetActive(false);

            if (m_windows.Count == 0)
                return;

            m_windows.Peek().gameObject.SetActive(true);
            if (resume)
                m_windows.Peek().Resume();
        }

        private void Update()
        {
            if (m_windows.Count > 0)
                m_windows.Peek().Tick(Time.deltaTime);
        }
    }
}
