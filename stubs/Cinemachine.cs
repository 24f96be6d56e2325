// Stand-in for the Cinemachine package: a virtual camera with the priority the host reads.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineVirtualCamera : Behaviour
    {
        public int Priority { get; set; }
    }
}
