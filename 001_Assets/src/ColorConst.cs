/*
 * Shared light gray text color; 0.7294118 is 186/255 per channel.
 */
using UnityEngine;


/**
 * 常用颜色
 */
public class ColorConst
{
	
	public static readonly Color FontGray = new Color (0.7294118f, 0.7294118f, 0.7294118f);//186 186 186
}
