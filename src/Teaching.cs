/*
 * Creates tutorial popups on demand. Start maps each group number to its prefab array, its holder
 * array and an equally long array of slots for live copies. SetTeachingWindow and
 * RemoveTeachingWindow look these up with the group taken from DateFile.instance.teachingOpening,
 * so Start must run before either of them is called.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Each tutorial group (0 outside tutorials, then 1 to 6 for tutorials 0 to 5) pairs a prefab
/// array with a holder array; entry i of one goes with entry i of the other.
/// </summary>
public class Teaching : MonoBehaviour
{
    public static Teaching instance;

    public GameObject[] teaching0Object;

    public Transform[] teaching0Holder;

    public GameObject[] teaching1Object;

    public Transform[] teaching1Holder;

    public GameObject[] teaching2Object;

    public Transform[] teaching2Holder;

    public GameObject[] teaching3Object;

    public Transform[] teaching3Holder;

    public GameObject[] teaching4Object;

    public Transform[] teaching4Holder;
    
    public GameObject[] teaching5Object;

    public Transform[] teaching5Holder;

    public GameObject[] teaching6Object;

    public Transform[] teaching6Holder;

    private Dictionary<int, GameObject[]> teachingObject;

    private Dictionary<int,Transform[]> teachingHolder;

    /// <summary>
    /// Slot i holds the live copy made from prefab i of the same group, and every slot starts out
    /// null.
    /// </summary>
    private Dictionary<int,GameObject[]> removeObject;

    private void Start()
    {
        teachingObject = new Dictionary<int, GameObject[]>();
        teachingHolder = new Dictionary<int, Transform[]>();
        removeObject = new Dictionary<int, GameObject[]>();

        teachingObject.Add(0, teaching0Object);
        teachingHolder.Add(0, teaching0Holder);
        removeObject.Add(0, new GameObject[teaching0Object.Length]);

        teachingObject.Add(1, teaching1Object);
        teachingHolder.Add(1, teaching1Holder);
        removeObject.Add(1, new GameObject[teaching1Object.Length]);

        teachingObject.Add(2, teaching2Object);
        teachingHolder.Add(2, teaching2Holder);
        removeObject.Add(2, new GameObject[teaching2Object.Length]);

        teachingObject.Add(3, teaching3Object);
        teachingHolder.Add(3, teaching3Holder);
        removeObject.Add(3, new GameObject[teaching3Object.Length]);

        teachingObject.Add(4, teaching4Object);
        teachingHolder.Add(4, teaching4Holder);
        removeObject.Add(4, new GameObject[teaching4Object.Length]);

        teachingObject.Add(5, teaching5Object);
        teachingHolder.Add(5, teaching5Holder);
        removeObject.Add(5, new GameObject[teaching5Object.Length]);

        teachingObject.Add(6, teaching6Object);
        teachingHolder.Add(6, teaching6Holder);
        removeObject.Add(6, new GameObject[teaching6Object.Length]);
    }

    public void SetTeachingWindow(int index)
    {
        // The group is the hundreds part of teachingOpening; for example, 312 selects group 3.
        // Tutorial n runs as group n + 1 (MainMenu.OpenTeaching), so groups 0 to 6 exist.
        var type = DateFile.instance.teachingOpening / 100;
        // Any copy already in this slot is destroyed first, so calling again with the same index
        // replaces the popup instead of stacking a second one.
        Destroy(removeObject[type][index]);
        // The prefab's localPosition is passed as the spawn position. Because SetParent below
        // passes false for worldPositionStays, that value ends up as the copy's local offset
        // inside the holder.
        var thisObject = Instantiate
        (
            teachingObject[type][index],
            teachingObject[type][index].transform.localPosition,
            Quaternion.identity
        );
        thisObject.transform.SetParent(teachingHolder[type][index],false);
        // Recording the copy lets a later SetTeachingWindow or RemoveTeachingWindow with the same
        // index find it.
        removeObject[type][index] = thisObject;
    }

    public void RemoveTeachingWindow(int index)
    {
        // A group with no dictionary entry throws KeyNotFoundException here, and index must lie
        // within that group's arrays.
        if (removeObject[DateFile.instance.teachingOpening / 100][index] != null)
        {
            Destroy(removeObject[DateFile.instance.teachingOpening / 100][index]);
        }
    }


    private void Awake()
    {
        // Set in Awake so other scripts can reach the component as Teaching.instance.
        instance = this;
    }
}
