/*
 * Destroys its own GameObject seconds after Start. WaitForSeconds uses scaled time, so lowering
 * Time.timeScale slows the countdown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Common.Scene
{
    public class AutoDestroyByFloatTime : MonoBehaviour
    {
	    public float seconds;

        void Start()
        {
            StartCoroutine(CountTime());
        }

        IEnumerator CountTime()
        {
            yield return new WaitForSeconds(seconds);
            Object.Destroy(gameObject);
        }
    }
}
