/*
 * Pushes the rigidbody along its own forward axis on a key, as one velocity kick per press or as
 * steady acceleration while held, only below maxVelocity.
 */
using UnityEngine;

public class VehicleNitro : MonoBehaviour {

	public enum Mode
	{
		Acceleration,
		Impulse
	}	public Mode mode;


	Rigidbody m_rigidbody;

	public float value = 10f;
	public float maxVelocity = 50f;
	public KeyCode key = KeyCode.N;


	void OnEnable()
	{
		m_rigidbody = GetComponent<Rigidbody>();
	}

	void Update()
	{
		if (mode == Mode.Impulse && Input.GetKeyDown(key))
		{
			// The cap is checked before the kick, so one kick can pass it: at 45 with value 10 the
			// body reaches 55.
			if(m_rigidbody.velocity.magnitude < maxVelocity)
			{
				m_rigidbody.AddRelativeForce(Vector3.forward * value, ForceMode.VelocityChange);
			}
		}
	}
	
	/// <summary>
	/// Acceleration is applied each physics step, so its effect does not depend on frame rate.
	/// </summary>
	void FixedUpdate () {

		if (mode == Mode.Acceleration && Input.GetKey(key))
		{
			if(m_rigidbody.velocity.magnitude < maxVelocity)
			{
				m_rigidbody.AddRelativeForce(Vector3.forward * value, ForceMode.Acceleration);
			}
		}
	}
}
