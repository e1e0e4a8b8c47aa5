/*
 * Destroys any object tagged "chunks" that physically collides with this object.
 */
using UnityEngine;

public class destroy_from_back : MonoBehaviour {

	private void OnCollisionEnter(Collision col) {
        if (col.gameObject.tag == "chunks") {
            Destroy(col.gameObject);
        }





}
}
