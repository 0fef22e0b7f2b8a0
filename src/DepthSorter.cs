/*
 * Draws lower sprites in front of higher ones. Each sorter joins a shared static list, one elected
 * sorter reorders the list by descending y every frame, and each sorter copies its own index into
 * sortingOrder.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class DepthSorter : MonoBehaviour
{
    static List<DepthSorter> allDepthSorters;
    private SpriteRenderer spriteRenderer;
    static DepthSorter mainSorter;

    void Start()
    {

        if (allDepthSorters == null) allDepthSorters = new List<DepthSorter>();
        if (!allDepthSorters.Contains(this)) allDepthSorters.Add(this);

        spriteRenderer = GetComponent<SpriteRenderer>();

        if (spriteRenderer == null) Debug.LogError("DepthSorter has no SpriteRenderer");
    }

    void Update()
    {
        if (mainSorter == null) mainSorter = this;
        if (mainSorter == this)
        {
            allDepthSorters.Sort((a, b) => b.gameObject.transform.position.y.CompareTo(a.gameObject.transform.position.y));
        }


        // E.g. sorters at y 5, 2 and -1 get orders 0, 1 and 2, so the lowest one draws on top.
        spriteRenderer.sortingOrder = allDepthSorters.IndexOf(this);
    }

    void OnDestroy()
    {
        allDepthSorters?.Remove(this);
        if (mainSorter == this)
        {
            mainSorter = null;
        }
    }
}
