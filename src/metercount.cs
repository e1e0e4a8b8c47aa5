/*
 * Component with empty Start and Update; it has no behaviour.
 */
using UnityEngine;

public class metercount : MonoBehaviour
{
	private void Start ()
	{
	}

	private void Update ()
	{
	}
}
