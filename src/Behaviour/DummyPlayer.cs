/*
 * Declares an empty player component whose behaviour comes entirely from its Singleton base.
 */
using UnityEngine;

namespace UnityTemplateProjects.Behaviour
{
    public class DummyPlayer : Singleton<DummyPlayer>
    {
        
    }
}
