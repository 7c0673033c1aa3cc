/*
 * Mouse input. The right button sets actionBegin and actioning. A left-button drag builds a
 * smoothed unit direction on the ground plane, where screen x maps to world x and screen y to
 * world z. Releasing the button or disabling the component clears the state.
 */
using UnityEngine;
using System;

public class PlayerInput : MonoBehaviour {

	private Vector3 startMousePos = Vector3.zero;

	private Vector3 preMousePos = Vector3.zero;

	private bool started;

	public bool moving;

	public bool actionBegin;

	public bool actioning;

	public Vector3 direction = Vector3.zero;
	
	// Update is called once per frame
	private void Update()
	{
		actionBegin = Input.GetMouseButtonDown(1);
		actioning = Input.GetMouseButton(1);
		
		if (Input.GetMouseButtonDown(0))
		{
			startMousePos = Input.mousePosition;
			preMousePos = Input.mousePosition;
			direction = Vector3.zero;
			started = false;
		}
		if (Input.GetMouseButton(0))
		{
			moving = true;
			// Direction only starts after the cursor has moved more than 3 pixels from the press
			// point.
			if (Vector3.Distance(startMousePos, Input.mousePosition) > 3)
			{
				started = true;
			}

			if (started)
			{
				Vector3 next = Input.mousePosition - preMousePos;
				// Each frame's movement is added and then renormalized. Direction (1,0,0) plus an
				// upward step (0,0,1) gives about (0.707,0,0.707). A still frame normalizes to
				// zero and leaves direction unchanged.
				direction += Vector3.Normalize(new Vector3(next.x, 0, next.y));
				direction.Normalize();
				preMousePos = Input.mousePosition;
			}
		}
		else
		{
			moving = false;
			direction = Vector3.zero;
		}
	}
	
	private void OnDisable()
	{
		moving = false;
		actionBegin = false;
		actioning = false;
		direction = Vector3.zero;
	}

}
