/*
 * Declares an empty MonoBehaviour that is marked to run in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DbgShipObjNodeDraw : MonoBehaviour {

}
