/*
 * Hides its object in Awake unless a Flag object exists; when one does, Flag.IsTest decides
 * whether the object stays active.
 */
using UnityEngine;

public class DisableTestObjec : MonoBehaviour
{

    // Use this for initialization
    void Awake()
    {
        Flag flag = FindObjectOfType<Flag>();
        if (flag == null)
        {
            this.gameObject.SetActive(false);
        }
        else
        {
            Debug.Log("Is Test " + flag.IsTest);
            this.gameObject.SetActive(flag.IsTest);
        }
    }

}
