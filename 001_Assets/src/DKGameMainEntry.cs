/*
 * Keeps the entry object across scene loads and attaches DKGameMainLoop by name. The constructor
 * records each instance as the singleton that GetInstance returns.
 */
using UnityEngine;

using ALVITIA;

internal class DKGameMainEntry: DKMonoBehaviour
{
	DKGameMainEntry(){
		m_Singleton = this;	
	}		
	
	private static DKGameMainEntry m_Singleton = null;
	public static DKGameMainEntry GetInstance(){		
		return m_Singleton;
	}


	void Awake()
	{
		Debug.Log (" Game is beginning! And it is the first game frame.");

		DontDestroyOnLoad (gameObject);
		//挂载GameMainLoop	游戏主挂件		
		gameObject.AddDKComponent("DKGameMainLoop");
	}

	private void Start()
	{
		
	}

	void Update(){
	}
}
