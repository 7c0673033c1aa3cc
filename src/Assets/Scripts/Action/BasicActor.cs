/*
 * Runs at most one of several Behaviour components on a GameObject at a time, picking which one
 * each frame from the decisions those components report. Actions are registered in order through
 * AddAction or AddProAction; each becomes a disabled component whose Condition, OnActivate and
 * OnDeactivate members are found by reflection. Each Update asks every action for its decision,
 * then scans the list in registration order, so earlier actions win. Request names an action for
 * the current frame only, and the request list is cleared at the end of every Update.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

public class BasicActor : MonoBehaviour 
{
	/// <summary>
	/// Holds one registered action; decision is its latest condition answer, frozen while ocuppying
	/// is true, and next chains to a follow-up action.
	/// </summary>
	private class ActionRecord
	{		
		public string id;		
		public Decision constCondition;
		public System.Func<Decision> funcCondition;
		public System.Action onActivate;
		public System.Action onDeactivate;
		public Behaviour behaviour;
		public ActionRecord next;
		public bool ocuppying;
		public Decision decision;		
	};
	
	/// <summary>
	/// Reuses an existing BasicActor, so repeated calls on one object share a single action list.
	/// </summary>
	public static BasicActor Attach(GameObject obj)
	{
		BasicActor actor = obj.GetComponent<BasicActor>();
		if (actor == null)
		{
			return obj.AddComponent<BasicActor>();	
		}
		return actor;
	}

	private List<string> requests;
	private ActionRecord currentAction;
	private List<ActionRecord> actions;
	/// <summary>
	/// Most recently registered record; AddProAction links the new record onto it.
	/// </summary>
	private ActionRecord last;

	public string current
	{
		get
		{
			if (currentAction == null)
			{
				return null;	
			}
			return currentAction.id;
		}
	}
	
	/// <summary>
	/// Returns the first match in registration order, or null if none matches.
	/// </summary>
	public T GetAction<T>()
		where T : Behaviour
	{
		for (int i = 0; i < actions.Count; ++i)
		{
			if (actions[i].behaviour is T)
			{
				return actions[i].behaviour as T;	
			}
		}
		return null;
	}
	
	public T GetAction<T>(string id)
		where T : Behaviour
	{
		for (int i = 0; i < actions.Count; ++i)
		{
			if ((actions[i].behaviour is T) && actions[i].id == id)
			{
				return actions[i].behaviour as T;	
			}
		}		
		return null;
	}
	
	/// Internal Action Generator
	private ActionRecord CreateAction<T> (string id)
		where T : Behaviour
	{
		// The component starts disabled; reflection looks for a Condition field, a Condition
		// method, OnActivate and OnDeactivate, and members that are not found leave their entry
		// null, so Update falls back to constCondition and SetNext skips the hook.
		ActionRecord newAction = new ActionRecord();
		
		newAction.id = id;
		newAction.behaviour = gameObject.AddComponent<T>();
		newAction.behaviour.enabled = false;

		FieldInfo fConstCondition = newAction.behaviour.GetType().GetField(
			"Condition",
			BindingFlags.GetProperty |
			BindingFlags.NonPublic |
			BindingFlags.Public |
			BindingFlags.Instance);
		if (fConstCondition != null)
		{
			newAction.constCondition = (Decision) fConstCondition.GetValue(newAction.behaviour);
		}

		MethodInfo fCondition = newAction.behaviour.GetType().GetMethod(
			"Condition", 
			BindingFlags.NonPublic | 
			BindingFlags.Public |                                                
			BindingFlags.Instance);		
		if (fCondition != null)
		{			
			// The closure captures newAction, so each delegate invokes on its own component.
			newAction.funcCondition = delegate {					
					return (Decision) fCondition.Invoke(newAction.behaviour, null);
				};
		}

		MethodInfo fActivate = newAction.behaviour.GetType().GetMethod(
			"OnActivate", 
			BindingFlags.NonPublic | 
			BindingFlags.Public |                                                
			BindingFlags.Instance);		
		if (fActivate != null)
		{			
			newAction.onActivate = delegate {					
					fActivate.Invoke(newAction.behaviour, null);
				};
		}

		MethodInfo fDeactivate = newAction.behaviour.GetType().GetMethod(
			"OnDeactivate", 
			BindingFlags.NonPublic | 
			BindingFlags.Public |                                                
			BindingFlags.Instance);		
		if (fDeactivate != null)
		{			
			newAction.onDeactivate = delegate {					
					fDeactivate.Invoke(newAction.behaviour, null);
				};
		}

		newAction.next = null;
		newAction.decision = Decision.Idle;
		newAction.ocuppying = false;
		
		return newAction;
	}


	public T AddAction<T>(string id)
		where T : Behaviour
	{
		ActionRecord record = CreateAction<T>(id);		
		actions.Add(record);
		last = record;
		return record.behaviour as T;
	}
	
	/// <summary>
	/// Besides registering, sets this action as the next of the previously added one, so that
	/// action hands over directly to this one when it stops.
	/// </summary>
	public T AddProAction<T>(string id)
		where T : Behaviour
	{
		ActionRecord record = CreateAction<T>(id);
		actions.Add (record);
		last.next = record;
		last = record;
		return record.behaviour as T;
	}
	
	public void Request(string s)
	{
		requests.Add(s);
	}
	
	private void Awake()
	{
		actions = new List<ActionRecord>();
		requests = new List<string>();
		currentAction = null;
	}
	
	private void SetNext(ActionRecord record)
	{					
		if (currentAction != null)
		{
			currentAction.ocuppying = false;
			if (currentAction.onDeactivate != null)
			{
				currentAction.onDeactivate();	
			}
			currentAction.behaviour.enabled = false;		
		}
		
		currentAction = record;
		
		if (currentAction != null)
		{
			// An Occupy or RequestOccupy decision locks in here: Update stops re-querying this
			// action's condition until SetNext moves away from it.
			currentAction.ocuppying = 
				currentAction.decision == Decision.Occupy ||
				currentAction.decision == Decision.RequestOccupy;
			
			currentAction.behaviour.enabled = true;
			if (currentAction.onActivate != null)
			{
				currentAction.onActivate();	
			}
		}
	}

	private void Update()
	{
		/// Question condition
		for (int i = 0; i < actions.Count; ++i)
		{
			// Occupying actions keep the decision they had when activated.
			if (!actions[i].ocuppying)
			{
				if (actions[i].funcCondition == null)
				{
					actions[i].decision = actions[i].constCondition; 	
				}
				else
				{
					actions[i].decision = actions[i].funcCondition();
				}	
			}
		}
		
		/// Update the current action
		bool selected = false;
		// The first action that qualifies ends the scan, so list order sets priority.
		for (int i = 0; i < actions.Count; ++i)
		{
			if (actions[i] == currentAction)
			{
				// The current action is kept while it is still enabled and is occupying, is Idle,
				// or is RequestOnce and was requested again this frame.
				if (actions[i].behaviour.enabled)
				{
					if (actions[i].ocuppying)
					{
						selected = true;
						break;	    
					}
					if (actions[i].decision == Decision.Idle)
					{
						selected = true;
						break;	
					}
					if (actions[i].decision == Decision.RequestOnce &&
						requests.Contains(actions[i].id))
					{
						selected = true;
						break;	
					}
				}	
				// A current action that no longer qualifies passes control to its chained next;
				// without one, the scan goes on to later entries.
				if (actions[i].next != null)
				{
					SetNext(actions[i].next);
					selected = true;
					break;	
				}
			}
			else
			{
				// Example: a RequestOnce action "B" with Request("B") this frame is activated;
				// next frame, with no new request, it is not kept.
				if (actions[i].decision == Decision.RequestOnce ||
					actions[i].decision == Decision.RequestOccupy)
				{
					if (requests.Contains(actions[i].id))
					{
						SetNext(actions[i]);
						selected = true;
						break;	
					}	
				}
				else if (actions[i].decision != Decision.Idle)
				{
					SetNext(actions[i]);
					selected = true;
					break;	
				}
			}
		}
		
		/// Regulation of non-response and buffer clearing
		if (!selected)
		{
			// Nothing qualified, so the current action is deactivated and none runs.
			SetNext(null);
		}
		// Clearing here makes each Request count for one frame only.
		requests.Clear();
	}
}
