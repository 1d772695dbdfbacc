/*
 * Moves the object down at fspeed units per second until its local y reaches -10, then resets it
 * to (0,0,-1).
 */
using UnityEngine;

public class TalkIcon : MonoBehaviour
{
		public float		fspeed	=	1;		//下落速度

		void Start() 
		{	
		}

		void Update() 
		{
				if(transform.localPosition.y	>	-10.0f)
				{
						transform.Translate(Vector3.down*fspeed*Time.deltaTime);
				}
				else
					transform.localPosition	=	new Vector3(0,0,-1);
		}
}
