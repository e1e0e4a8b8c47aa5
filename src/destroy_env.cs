/*
 * When a trigger collider tagged "stone" enters, destroys this object's parent, which removes this
 * object with it.
 */
using UnityEngine;
using VacuumShaders.CurvedWorld;

public class destroy_env : MonoBehaviour {

	 private void OnTriggerEnter(Collider  col) {
        if (col.gameObject.tag == "stone") {


                Destroy(  transform.parent.transform.gameObject);

         }
}
}
