/*
 * A component that holds a list of Material references assigned in the inspector.
 */
using UnityEngine;
using System.Collections.Generic;

public class DKMaterialList : MonoBehaviour {
	public List<Material> MaterialList;
}
