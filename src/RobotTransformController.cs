/*
 * Switches the player between a robot body and a car body, showing a separate animated model while
 * the change plays. convertToTransform takes the current form, hides the body being left, places
 * the animated model at that body's pose, adjusts weapon UI from the level and enemy data on the
 * sibling Gameplay_Script_Handler, and then starts Followcamera. The coroutine waits 2.2 seconds
 * in total, then swaps the cameras, control panels and bodies, and moves the arriving body to the
 * departing one's pose. Both paths toggle the same shared objects, so a second call made before
 * the coroutine finishes runs alongside the first.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class RobotTransformController : MonoBehaviour
{

    /// <summary>
    /// myRobot and car are the two playable bodies; TransformRobo is visible only while a
    /// transformation clip plays; MyRobotControls and CarControls are the input panels for each
    /// form.
    /// </summary>
    public GameObject myRobot, TransformRobo, car, MyRobotControls, CarControls, FollowcameraToObject;
    /// <summary>
    /// Holds the "intocar" and "intorobo" clips that convertToTransform cross-fades to.
    /// </summary>
    public Animation transformRobo;

    public GameObject MainCamera;
    public GameObject AnimaionCamera;
    public GameObject RCCCamera, CArIntiatePostion, PlayerTarget;
    public GameObject introRobo_Button, LaserButton, MiniGunButton, LaserGun_stuff, MiniGun_stuff;
    /// <summary>
    /// iscar is the current form, so false means the robot is becoming a car; the parameter is
    /// overwritten before the coroutine starts, so Followcamera receives the target form instead.
    /// </summary>
    public void convertToTransform(bool iscar)
    {
        // Looked up by name on each call; if no object with that name and an AudioSource exists,
        // this line throws before any switching happens.
        GameObject.Find("TransformSounds").GetComponent<AudioSource>().Play();
        if (!iscar)
        {

            myRobot.SetActive(false);
            TransformRobo.SetActive(true);
            // Stop rewinds whatever clip is running, so the cross-fade starts the new clip from
            // its beginning.
            transformRobo.Stop();
            transformRobo.CrossFade("intocar");


            // Raised 2 units above the robot: a robot at (10, 0, 5) puts the model at (10, 2, 5).
            TransformRobo.gameObject.transform.position = new Vector3(myRobot.gameObject.transform.position.x, myRobot.gameObject.transform.position.y + 2, myRobot.gameObject.transform.position.z);
            // Yaw is offset by 270 degrees, so a robot facing 30 gives the model 300.
            TransformRobo.gameObject.transform.eulerAngles = new Vector3(myRobot.gameObject.transform.eulerAngles.x, myRobot.gameObject.transform.eulerAngles.y + 270f, myRobot.gameObject.transform.eulerAngles.z);
            // From level 3 upward, the firing UI is hidden while driving; levels 1 and 2 leave it
            // as it was.
            if (gameObject.GetComponent<Gameplay_Script_Handler>().selectedLevel_Prefs >= 3)
            {
                gameObject.GetComponent<Gameplay_Script_Handler>().FiringControls.SetActive(false);
                gameObject.GetComponent<Gameplay_Script_Handler>().FireRocket.SetActive(false);

                gameObject.GetComponent<Gameplay_Script_Handler>().weaponsStuff.SetActive(false);
            }

            // Flipped to true so the coroutine takes its to-car branch.
            iscar = true;
            StartCoroutine(Followcamera(iscar));
        }
        else
        {
            // Only after the tutorial is done does the car get physics and the intro button stop
            // animating, held at a fixed 1.5 scale.
            if (PlayerPrefs.GetInt("Tutorial_Done", 0) == 1)
            {
                car.GetComponent<Rigidbody>().isKinematic = false;

                introRobo_Button.GetComponent<Animator>().enabled = false;
                introRobo_Button.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            }
            // Each level block reads TotalEnemies at index level minus one, so level 3 reads
            // element 2, and restores the weapon UI only above its own threshold; levels 1, 2 and
            // above 10 match no block.
            if (gameObject.GetComponent<Gameplay_Script_Handler>().selectedLevel_Prefs == 3 && 
                gameObject.GetComponent<Gameplay_Script_Handler>().TotalEnemies[gameObject.GetComponent<Gameplay_Script_Handler>().selectedLevel_Prefs - 1]>2)
            {
                gameObject.GetComponent<Gameplay_Script_Handler>().FiringControls.SetActive(true);
				MiniGunButton.SetActive (false);
				LaserButton.SetActive (false);
                gameObject.GetComponent<Gameplay_Script_Handler>().FireRocket.SetActive(false);
                gameObject.GetComponent<Gameplay_Script_Handler>().weaponsStuff.SetActive(true);
            }
            if (gameObject.GetComponent<Gameplay_Script_Handler>().selectedLevel_Prefs == 4 &&
                gameObject.GetComponent<Gameplay_Script_Handler>().TotalEnemies[gameObject.GetComponent<Gameplay_Script_Handler>().selectedLevel_Prefs - 1] > 3)
            {
				gameObject.GetComponent<Gameplay_Script_Handler>().FiringControls.SetActive(true);
				MiniGunButton.SetActive (false);
				LaserButton.SetActive (false);
				gameObject.GetComponent<Gameplay_Script_Handler>().FireRocket.SetActive (false);
				gameObject.GetComponent<Gameplay_Script_Handler>().weaponsStuff.SetActive (true);
            }
            // Level 5 enables FiringControls but keeps weaponsStuff hidden, unlike levels 3 and 4.
            if (gameObject.GetComponent<Gameplay_Script_Handler>().selectedLevel_Prefs == 5 &&
                gameObject.GetComponent<Gameplay_Script_Handler>().TotalEnemies[gameObject.GetComponent<Gameplay_Script_Handler>().selectedLevel_Prefs - 1] >= 3)
            {
                gameObject.GetComponent<Gameplay_Script_Handler>().FiringControls.SetActive(true);
                MiniGunButton.SetActive(false);
                LaserButton.SetActive(false);
                gameObject.GetComponent<Gameplay_Script_Handler>().FireRocket.SetActive(false);
                gameObject.GetComponent<Gameplay_Script_Handler>().weaponsStuff.SetActive(false);
            }
            // Level 6 hides every weapon object, including both gun models.
            if (gameObject.GetComponent<Gameplay_Script_Handler>().selectedLevel_Prefs == 6 &&
                gameObject.GetComponent<Gameplay_Script_Handler>().TotalEnemies[gameObject.GetComponent<Gameplay_Script_Handler>().selectedLevel_Prefs - 1] >= 2)
            {
                gameObject.GetComponent<Gameplay_Script_Handler>().FiringControls.SetActive(false);
                MiniGunButton.SetActive(false);
                LaserButton.SetActive(false);
				MiniGun_stuff.SetActive (false);
				LaserGun_stuff.SetActive (false);
                gameObject.GetComponent<Gameplay_Script_Handler>().FireRocket.SetActive(false);
                gameObject.GetComponent<Gameplay_Script_Handler>().weaponsStuff.SetActive(false);
            }
            // Levels 7 to 10 do not touch the minigun or laser buttons.
            if (gameObject.GetComponent<Gameplay_Script_Handler>().selectedLevel_Prefs == 7 &&
                gameObject.GetComponent<Gameplay_Script_Handler>().TotalEnemies[gameObject.GetComponent<Gameplay_Script_Handler>().selectedLevel_Prefs - 1] > 3)
            {
                gameObject.GetComponent<Gameplay_Script_Handler>().FiringControls.SetActive(true);
                gameObject.GetComponent<Gameplay_Script_Handler>().FireRocket.SetActive(false);
                gameObject.GetComponent<Gameplay_Script_Handler>().weaponsStuff.SetActive(true);
            }
            if (gameObject.GetComponent<Gameplay_Script_Handler>().selectedLevel_Prefs >= 8 && 
                gameObject.GetComponent<Gameplay_Script_Handler>().selectedLevel_Prefs <= 9 &&
                gameObject.GetComponent<Gameplay_Script_Handler>().TotalEnemies[gameObject.GetComponent<Gameplay_Script_Handler>().selectedLevel_Prefs - 1] > 5)
            {
                gameObject.GetComponent<Gameplay_Script_Handler>().FiringControls.SetActive(true);
                gameObject.GetComponent<Gameplay_Script_Handler>().FireRocket.SetActive(false);
                gameObject.GetComponent<Gameplay_Script_Handler>().weaponsStuff.SetActive(true);
            }
            if (gameObject.GetComponent<Gameplay_Script_Handler>().selectedLevel_Prefs == 10 &&
                gameObject.GetComponent<Gameplay_Script_Handler>().TotalEnemies[gameObject.GetComponent<Gameplay_Script_Handler>().selectedLevel_Prefs - 1] > 5)
            {
                gameObject.GetComponent<Gameplay_Script_Handler>().FiringControls.SetActive(true);
                gameObject.GetComponent<Gameplay_Script_Handler>().FireRocket.SetActive(false);
                gameObject.GetComponent<Gameplay_Script_Handler>().weaponsStuff.SetActive(true);
            }


            // Set to false so the coroutine takes its to-robot branch.
            iscar = false;

            TransformRobo.SetActive(true);

            transformRobo.Stop();
            transformRobo.CrossFade("intorobo");
            car.SetActive(false);
            // The car is already inactive, but its transform still holds the pose it was driven
            // to.
            TransformRobo.gameObject.transform.position = car.gameObject.transform.position;
            TransformRobo.gameObject.transform.eulerAngles = new Vector3(car.gameObject.transform.eulerAngles.x, car.gameObject.transform.eulerAngles.y + 270f, car.gameObject.transform.eulerAngles.z);

            StartCoroutine(Followcamera(iscar));
        }
    }
    /// <summary>
    /// Both branches wait 1.2 s and then 1 s, giving the clip time to play before the swap.
    /// </summary>
    IEnumerator Followcamera(bool iscar)
    {
        if (iscar)
        {
            yield return new WaitForSeconds(1.2f);
            yield return new WaitForSeconds(1f);
            MyRobotControls.SetActive(false);
            MainCamera.SetActive(false);
            RCCCamera.SetActive(true);
            TransformRobo.SetActive(false);
            car.SetActive(true);
            CarControls.SetActive(true);
            // The robot has stayed hidden at the pose it had when the transformation began, so the
            // car appears there, not at the model's raised position.
            car.transform.position = myRobot.transform.position;
            car.transform.rotation = myRobot.transform.rotation;
        }
        else
        {
            yield return new WaitForSeconds(1.2f);
            // Only this branch turns AnimaionCamera off, partway through the wait.
            AnimaionCamera.SetActive(false);
            yield return new WaitForSeconds(1f);
            MyRobotControls.SetActive(true);
            MainCamera.SetActive(true);
            TransformRobo.SetActive(false);
            RCCCamera.SetActive(false);
            car.SetActive(false);
            CarControls.SetActive(false);
            myRobot.SetActive(true);

            myRobot.transform.position = car.transform.position;
            myRobot.transform.rotation = car.transform.rotation;
			// The null check skips retargeting when no rig exists; otherwise the rig is pointed at
			// the newly active robot.
			if (GameObject.Find ("MultipurposeCameraRig") != null) {
				GameObject.Find ("MultipurposeCameraRig").GetComponent<UnityStandardAssets.Cameras.AutoCam> ().FindAndTargetPlayer ();
			}
        }
    }
}
