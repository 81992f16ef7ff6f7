/*
 * After each frame's updates, copies a private list of points into the attached LineRenderer,
 * resizing the renderer's point count to match.
 */
using System.Collections.Generic;
using UnityEngine;

public class DrawLine : MonoBehaviour {

    private LineRenderer lineRender;

    private List<Vector3> posList = new List<Vector3>();

	// Use this for initialization
	void Start () {
        lineRender = GetComponent<LineRenderer>();
	}

    private void LateUpdate()
    {
        int total = posList.Count;
        lineRender.positionCount = total;
        for (int i = 0; i < total; i++)
        {
            lineRender.SetPosition(i, posList[i]);
        }
    }
}
