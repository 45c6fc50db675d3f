/*
 * Pulls a coin toward its collector by a share of the gap that grows 0.6 per second, then destroys
 * it after about 0.42 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Coin : MonoBehaviour
{
    void Awake()
    {
    }

    public IEnumerator Attract(Transform tr)
    {
        float i = 0;
        while(i < 0.25f)
        {
            if (tr == null)
                yield break;
            transform.position = Vector3.Lerp(transform.position, tr.position, i);
            yield return 0;
            i += Time.deltaTime * 0.6f;
        }
        Destroy(gameObject);
    }
}
