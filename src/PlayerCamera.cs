using UnityEngine;

/// <summary>
/// Keeps the camera at the offset from the stone that it had at Start.
/// </summary>
public class PlayerCamera : MonoBehaviour
{
	private GameObject player;
	private Vector3 offset;

	private void Start ()
	{
		this.player = GameObject.FindGameObjectWithTag ("stone");
		this.offset = base.transform.position - this.player.transform.position;
	}

	private void LateUpdate ()
	{
		base.transform.position = this.player.transform.position + this.offset;
	}
}
