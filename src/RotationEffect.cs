/*
 * Keeps the object spinning on z by queuing a linear 360-degree turn of rotationTime whenever no
 * tween runs.
 */
using UnityEngine;

public class RotationEffect : MonoBehaviour
{
    [SerializeField]
    private float rotationTime;

    private void Update()
    {
        if (iTween.Count(gameObject) == 0)
        {
            iTween.RotateAdd(gameObject, iTween.Hash("z", 360, "time", rotationTime, "rooptype", "roop", "easeType", "linear"));
        }
    }
}
