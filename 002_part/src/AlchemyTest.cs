/*
 * Spawns an effect prefab at one of three anchor objects and parents the copy to that anchor so it
 * moves with it; the copy takes this object's rotation, not the anchor's.
 */
using UnityEngine;

public class AlchemyTest : MonoBehaviour {

		public GameObject point01;
		public GameObject point02;
		public GameObject point03;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
		/// <summary>
		/// point01 must be assigned, or reading its transform fails; the other two methods depend
		/// on their own anchors in the same way.
		/// </summary>
		void AddEff_Point01 (GameObject eff)
		{
				GameObject point = (GameObject)Instantiate (eff, point01.transform.position, transform.rotation);
				point.transform.parent=point01.transform;
			
		}
		
		void AddEff_Point02 (GameObject eff)
		{
				GameObject point = (GameObject)Instantiate (eff, point02.transform.position, transform.rotation);
				point.transform.parent=point02.transform;
		
		}
		
		void AddEff_Point03 (GameObject eff)
		{
		GameObject point = (GameObject)Instantiate (eff, point03.transform.position, transform.rotation);
				point.transform.parent=point03.transform;
		}
}
