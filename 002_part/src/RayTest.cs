/*
 * While the left button is held, moves target to the cursor's world point ten units in front of
 * this object's camera, shifted by the excursion offsets and kept at the character's height.
 */
using UnityEngine;

public class RayTest : MonoBehaviour
{
		public GameObject target;
		public GameObject character;
		public float excursionX;
		public float excursionZ;

		// Update is called once per frame

		void Update ()
		{
				float playerY = character.transform.position.y;
						if (Input.GetMouseButton (0)) {
						Vector3 Location = camera.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 10)); 
						target.transform.position = new Vector3 (Location.x + excursionX, playerY, Location.z + excursionZ);
						
				}
		}
}
