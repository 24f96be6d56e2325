// Stand-in for Unity's UI package (UnityEngine.UI): buttons the host presses and images it reads.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            private readonly List<Action> m_calls = new List<Action>();

            public void AddListener(Action call) => m_calls.Add(call);
            public void RemoveAllListeners() => m_calls.Clear();

            public void Invoke()
            {
                foreach (Action call in m_calls.ToArray())
                    call();
            }
        }
    }

    public class Image : Behaviour
    {
        /// <summary>
        /// Here these start at 0 and transparent black, while Unity's Image starts full and white.
        /// </summary>
        public float fillAmount { get; set; }
        public Color color { get; set; }
    }
}
