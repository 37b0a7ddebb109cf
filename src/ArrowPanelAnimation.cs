/*
 * Scrolls the texture of one material on this object's renderer every physics step. It scrolls
 * along y when front is set and along x otherwise, with the offset equal to elapsed game time
 * times AnimationSpeed.
 */
using UnityEngine;

public class ArrowPanelAnimation : MonoBehaviour
{	
	public bool StartAnimation = true;
	public float AnimationSpeed = 1f;
	public bool ToLeft;
	public bool backward;//for Backward
	public bool front;//for Front
	public float offset;
	public int indexValue=0;
	void FixedUpdate ()
	{
		offset = Time.time*AnimationSpeed;
		if(front)
		{
			if(backward)
				offset=offset*-1;
			GetComponent<Renderer>().materials[indexValue].mainTextureOffset= new Vector2(GetComponent<Renderer>().material.mainTextureOffset.x,offset);
			if(offset>=10 || offset<=-10)
				offset=0;
		}
		else
		{
			if(ToLeft)
				offset=offset*-1;
			GetComponent<Renderer>().materials[indexValue].mainTextureOffset= new Vector2(offset,GetComponent<Renderer>().material.mainTextureOffset.y);
			if(offset>=10 || offset<=-10)
				offset=0;
		}
		
	}
}
