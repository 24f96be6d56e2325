/*
 * The calls a window gets from the stack: Enter, Suspend, Resume, OnExitedWindow, and Tick while
 * it is on top.
 */
using UnityEngine;

namespace UnityTemplateProjects.UserInterface
{
    public abstract class UI_Window : MonoBehaviour
    {
        public abstract void Tick(float deltaTime);
        public abstract void Enter();
        public abstract void Suspend();
        public abstract void Resume();
        public abstract void OnExitedWindow();
    }
}
