/*
 * Sets the shared GameLogic.ScreenReachCallingOnce flag when a 2D trigger is first entered.
 */
using UnityEngine;

public class ScreenReach : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D other)
    {
       if(GameLogic.ScreenReachCallingOnce == false)
       {
           print("Trigger Call");
           GameLogic.ScreenReachCallingOnce = true;
       }
    }
}
