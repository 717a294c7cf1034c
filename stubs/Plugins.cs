// Stand-ins for the plug-ins that src/ uses: iTween, CnControls' joystick, the standard assets'
// AutoCam, DOTween's namespace (nothing of it is called) and the ConsoliGSSUtills ad service.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A linear move of the object's position over "time" seconds of scaled time; a coordinate that
/// the hash leaves out is kept. At the end, "oncomplete" is sent with SendMessage.
/// </summary>
public class iTween : MonoBehaviour
{
    Vector3 from, to;
    float time, elapsed;
    string oncomplete;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, false); }

    // Puts the object at the given place and moves it back to where it was.
    public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, args, true); }

    static void Launch(GameObject target, Hashtable args, bool backwards)
    {
        var here = target.transform.position;
        var there = new Vector3(Get(args, "x", here.x), Get(args, "y", here.y), Get(args, "z", here.z));
        var tween = target.AddComponent<iTween>();
        tween.time = Get(args, "time", 1);
        tween.oncomplete = args["oncomplete"] as string;
        tween.from = backwards ? there : here;
        tween.to = backwards ? here : there;
        target.transform.position = tween.from;
    }

    static float Get(Hashtable args, string key, float otherwise) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;

    void Update()
    {
        elapsed += Time.deltaTime;
        transform.position = Vector3.Lerp(from, to, Math.Min(elapsed / time, 1));
        if (elapsed < time) return;
        Destroy(this);
        if (oncomplete != null) gameObject.SendMessage(oncomplete);
    }
}

namespace CnControls
{
    public class SimpleJoystick : MonoBehaviour
    {
        public bool pressed;
        public void OnPointerUp(PointerEventData eventData) { pressed = false; }
    }
}

namespace UnityStandardAssets.Cameras
{
    public class AutoCam : MonoBehaviour
    {
        public Transform target;
        public void FindAndTargetPlayer() { target = GameObject.FindGameObjectWithTag("Player").transform; }
    }
}

namespace DG.Tweening { }

// An ad service: it says which ad was asked for and shows none.
public static class ConsoliGSSUtills
{
    public static void showAd(int adId) { Console.WriteLine("ad asked for: " + adId); }
}
