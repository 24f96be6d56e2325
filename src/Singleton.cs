/*
 * Each subclass gets a static Instance, which the latest Awake sets and OnDestroy clears only
 * while it still refers to that object.
 */
using UnityEngine;

namespace UnityTemplateProjects
{
    public class Singleton<T> : MonoBehaviour where T : Singleton<T>
    {
        public static T Instance { get; private set; }

        private void Awake()
        {
            Instance = (T)this;
        }

        private void OnDestroy()
        {
            if (Instance == this)
                Instance = null;
        }
    }
}
