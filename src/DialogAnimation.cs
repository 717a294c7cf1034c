/*
 * Slides a UI dialog in from a randomly chosen screen edge each time it is enabled; exitAnimation
 * slides it out past a random edge and then deactivates it.
 */
using UnityEngine;

public class DialogAnimation : MonoBehaviour {

	void OnEnable () 
	{
		playAnimation();
	}
	void playAnimation()
	{
		// The upper bound of the int Range is exclusive, so values 1 to 9999 mod 4 give 0 to 3,
		// and 0 falls to the final else.
		int direction = Random.Range(1,10000)%4;
		gameObject.GetComponent<RectTransform>().localPosition = new Vector3(0,0,0);
		if(direction == 1)
		{
			iTween.MoveFrom(gameObject, iTween.Hash("x",0f,"time", 2.0f ));
		}
		else if(direction == 2)
		{
			iTween.MoveFrom(gameObject, iTween.Hash("y",0f,"time", 2.0f ));
		}
		else if(direction == 3)
		{
			iTween.MoveFrom(gameObject, iTween.Hash("y",Screen.height,"time", 2.0f ));
		}
		else
		{
			iTween.MoveFrom(gameObject, iTween.Hash("x",Screen.width,"time", 2.0f ));
		}
	}
	public void exitAnimation()
	{
		int direction = Random.Range(1,10000)%4;
		if(direction == 1)
		{
			// oncomplete calls hideObject when the move ends, so the dialog turns off only after
			// it leaves view.
			iTween.MoveTo(gameObject, iTween.Hash("x",Screen.width * 2 ,"time", 1.25f, "oncomplete", "hideObject"));
		}
		else if(direction == 2)
		{
			iTween.MoveTo(gameObject, iTween.Hash("y",-(Screen.height * 2) ,"time", 1.25f, "oncomplete", "hideObject"));
		}
		else if(direction == 3)
		{
			iTween.MoveTo(gameObject, iTween.Hash("y",(Screen.height * 2) ,"time", 1.25f, "oncomplete", "hideObject"));
		}
		else
		{
			iTween.MoveTo(gameObject, iTween.Hash("x",-(Screen.width * 2) ,"time", 1.25f, "oncomplete", "hideObject"));
		}
	}
	public void hideObject()
	{
		gameObject.SetActive(false);
	}
}
