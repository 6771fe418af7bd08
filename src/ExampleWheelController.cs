/*
 * Spins a Rigidbody around its local X axis while the up or down arrow is held, and passes the
 * spin to a motion-vector shader.
 */
using UnityEngine;

public class ExampleWheelController : MonoBehaviour
{
    private Rigidbody m_Rigidbody;
    public float acceleration;
    public Renderer motionVectorRenderer;

    private static class Uniforms
    {
        /// <summary>
        /// The property ID is looked up once and reused every frame, instead of passing a string.
        /// </summary>
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }

    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        // Raises the spin limit to 100 rad/s so that repeated impulses can build up speed.
        m_Rigidbody.maxAngularVelocity = 100f;
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.UpArrow))
        {
            // An impulse is added on every frame the key is held, so the speed gained per second
            // depends on the frame rate.
            m_Rigidbody.AddRelativeTorque(new Vector3(-1f, 0, 0) * acceleration, ForceMode.Impulse);
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(1f, 0, 0) * acceleration, ForceMode.Impulse);
        }

        // simple motion vector setup, feeding angular velocity
        float speed = -m_Rigidbody.angularVelocity.x / 100f;
        if (motionVectorRenderer)
        {
            // Example: an angular velocity x of -30 gives 0.3, which is clamped to 0.25.
            motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(speed, -0.25f, 0.25f));
        }
    }
}
