/*
 * Converts animation events to and from a serializable form. An AnimEvent copies an
 * AnimationEvent's fields, except that an event calling ExecCustomEvent is replaced, outside play
 * mode only, by an entry from an AnimEventAsset table loaded from Resources. ToAnimationEvent
 * builds the engine event back, and Clone copies the fields one by one.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AnimEvent
{  
    public float Time;
    public string FuncName;
    public int Int;
    public float Float;
    public string String;
    public Object Object;

    public AnimEvent()
    { 
    }

    public AnimEvent(AnimationEvent aEvet)
    {
		// For ExecCustomEvent, intParameter is an index into the loaded table, and only the time
		// comes from the source event. An index below 0, or at or past the list's count, logs an
		// error and leaves every field at its default, as does any call made in play mode.
		if (aEvet.functionName != "ExecCustomEvent") 
		{
			Time = aEvet.time;
			FuncName = aEvet.functionName;
			Int = aEvet.intParameter;
			Float = aEvet.floatParameter;
			String = aEvet.stringParameter;
			Object = aEvet.objectReferenceParameter;
		} 
		else
		{
			if(!Application.isPlaying)
			{

				AnimEventAsset list = Resources.Load("StaticData/animEvent") as AnimEventAsset;
				if(aEvet.intParameter < 0 || aEvet.intParameter >= list.List.Count)
				{
					Debug.LogError("Event ID Error!");
					return;
				}
				AnimEvent _aEvet = list.List[aEvet.intParameter];
				
				Time = aEvet.time;
				FuncName = _aEvet.FuncName;
				Int = _aEvet.Int;
				Float = _aEvet.Float;
				String = _aEvet.String;
				Object = _aEvet.Object;
			}

		}
    }

    public AnimationEvent ToAnimationEvent()
    {
        AnimationEvent ae = new AnimationEvent()
        {
            time = Time, functionName = FuncName, floatParameter = Float, intParameter = Int,
            stringParameter = String, objectReferenceParameter = Object
        };

        return ae;
    }

    /// <summary>
    /// A null argument yields a blank event rather than null; Object is copied as a reference, not
    /// duplicated.
    /// </summary>
    public static AnimEvent Clone(AnimEvent aEvent)
    {
        AnimEvent nAnimEvent = new AnimEvent();
        if (aEvent != null)
        {
            nAnimEvent.Float = aEvent.Float;
            nAnimEvent.Int = aEvent.Int;
            nAnimEvent.String = aEvent.String;
            nAnimEvent.Object = aEvent.Object;
            nAnimEvent.Time = aEvent.Time;
            nAnimEvent.FuncName = aEvent.FuncName;
        }
        return nAnimEvent;
    }
}

public class AnimEventAsset : ScriptableObject
{
    [SerializeField]
    public List<AnimEvent> List = new List<AnimEvent>();
}
