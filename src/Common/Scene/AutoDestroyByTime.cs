/*
 * Destroys its own GameObject a whole number of seconds after Start. The int is converted to float
 * for WaitForSeconds, which runs on scaled time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Common.Scene
{
    public class AutoDestroyByTime : MonoBehaviour
    {
        public int seconds;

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
