/*
 * Moves the tip over the ground from the two input axes at m_speed units per second and faces it
 * along the input. The input's length, up to about 1.41 on a full diagonal, is kept for other code
 * and reset to 0 while disabled.
 */
using UnityEngine;

namespace UnityTemplateProjects.Player
{
    public class RootTip : MonoBehaviour
    {
        [SerializeField] private float m_speed;

        public float InputMagnitude { get; private set; }

        private void Update()
        {
            Vector3 input = new Vector3(Input.GetAxis("Horizontal"), 0f, Input.GetAxis("Vertical"));
            InputMagnitude = input.magnitude;
            if (InputMagnitude > 0f)
            {
                transform.position += input * (m_speed * Time.deltaTime);
                transform.forward = input;
            }
        }

        private void OnDisable()
        {
            // A held tip takes no input.
            InputMagnitude = 0f;
        }
    }
}
