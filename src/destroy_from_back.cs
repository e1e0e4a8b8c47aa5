using UnityEngine;

public class destroy_from_back : MonoBehaviour {

	private void OnCollisionEnter(Collision col) {
        // Every colliding object is destroyed, whatever its tag.
        Destroy(col.gameObject);
        if (col.gameObject.tag == "chunks") {
            Destroy(col.gameObject);
        }





}
}
