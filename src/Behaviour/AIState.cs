/*
 * Lists the named behaviour modes an AI agent can be in.
 */
namespace UnityTemplateProjects.Behaviour
{
    public enum AIState
    {
        Idle,
        Wander,
        Flee,
        Dead,
        Chase,
        Attack
    }
}
