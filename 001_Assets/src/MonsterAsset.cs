/*
 * Stores an int-keyed map of MonsterConfig as two parallel lists that Unity can serialize, where
 * KeyList[i] pairs with valList[i]. Add, Remove and Clear keep both lists the same length. SetMap
 * and getMap scan for the first matching key, and convertToDictionary builds a fresh Dictionary on
 * every call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class MonsterConfig
{
	public bool useConfig;
	public GameObject shell;
	public string bornAnimation;
	public float delayTime;
	public bool hasTriger=true;
}

public class MonsterAsset : ScriptableObject
{
	[SerializeField]
	public List<int> KeyList = new List<int>();
	[SerializeField]
	public List<MonsterConfig> valList = new List<MonsterConfig>();
	
	/// <summary>
	/// Builds a whole dictionary for each check; if KeyList holds a key twice, Dictionary.Add
	/// throws ArgumentException here.
	/// </summary>
	public bool ContainsKey(int key)
	{
		return convertToDictionary().ContainsKey(key);
	}
	
	public void Add(int key,MonsterConfig val)
	{
		if (!ContainsKey(key))
		{
			KeyList.Add(key);
			valList.Add(val);
		}
		else
		{
			// An existing key keeps its position, and only its value is replaced.
			SetMap(key, val);
		}
	}
	
	/// <summary>
	/// Removes the key and the value at the key's index together; a missing key changes nothing.
	/// </summary>
	public void Remove(int key)
	{
		int index = KeyList.IndexOf(key);
		if (index < 0) return;
		valList.RemoveAt(index);
		KeyList.RemoveAt(index);
	}
	
	public void Clear()
	{
		if(KeyList.Count>0) KeyList.Clear();
		if(valList.Count>0)	valList.Clear();
	}

	public void SetMap(int key,MonsterConfig data)
	{
		int index=-1;
		for(int i=0; i<KeyList.Count; i++)
		{
			if(KeyList[i].Equals(key)) 
			{
				index = i;
				break;
			}
		}
		if(index>=0)
		{
			valList[index] = data;
		}
	}

	public MonsterConfig getMap(int key)
	{
		int index=-1;
		for(int i=0; i<KeyList.Count; i++)
		{
			if(KeyList[i].Equals(key)) 
			{
				index = i;
				break;
			}
		}
		if(index>=0)
		{
			return valList[index];
		}
		return null;
	}
	
	public Dictionary<int,MonsterConfig> convertToDictionary()
	{
		Dictionary<int,MonsterConfig> dirs = new Dictionary<int, MonsterConfig>();
		
		for(int i=0; i<KeyList.Count; i++)
		{
			dirs.Add(KeyList[i],valList[i]);
		}
		
		return dirs;
	}
}
