/*
 * A component that holds a serialized list of strings named Bones for other code to read.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ALVITIA
{
	public class ElementBonesData : MonoBehaviour
	{
		public List<string> Bones;
	}
}
