// Stand-in for the Unity engine (no rendering): MonoBehaviour and its coroutines (one step a frame, yielded routines run nested).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool bStarted;

		internal override void ResetEngineLinks(GameObject go)
		{
			base.ResetEngineLinks(go);
			bStarted = false;
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null)
			{
				throw new ArgumentNullException("routine");
			}
			Coroutine co = new Coroutine(this, routine);
			PlayerLoop.listCoroutines.Add(co);
			co.Advance();
			return co;
		}

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo method = PlayerLoop.FindMethod(GetType(), methodName, 0);
			if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine;
			try
			{
				routine = (IEnumerator)method.Invoke(this, null);
			}
			catch (TargetInvocationException e)
			{
				PlayerLoop.ReportError(e.InnerException, "coroutine " + methodName);
				return null;
			}
			return StartCoroutine(routine);
		}
	}

	// A running coroutine. A yielded IEnumerator or Coroutine runs nested: this one waits until it ends.
	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool bDone;
		internal Coroutine waitingFor;
		internal List<Coroutine> listWaiters = new List<Coroutine>();
		internal int iLastFrame = -1;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		// runs the routine to its next yield that means "wait"
		internal void Advance()
		{
			iLastFrame = PlayerLoop.iFrame;
			while (!bDone)
			{
				// Only the owner's bDestroyed flag ends the routine at this point, whereas Unity
				// also stops a behaviour's coroutines when its GameObject is deactivated.
				if (owner.bDestroyed)
				{
					Finish();
					return;
				}
				bool bMore;
				try
				{
					bMore = routine.MoveNext();
				}
				catch (Exception e)
				{
					PlayerLoop.ReportError(e, "coroutine of " + owner.GetType().Name);
					bMore = false;
				}
				if (!bMore)
				{
					Finish();
					return;
				}
				object yielded = routine.Current;
				Coroutine inner = yielded as Coroutine;
				IEnumerator innerRoutine = yielded as IEnumerator;
				if (inner == null && innerRoutine != null)
				{
					inner = owner.StartCoroutine(innerRoutine);
				}
				if (inner == null)
				{
					return;
				}
				if (!inner.bDone)
				{
					waitingFor = inner;
					inner.listWaiters.Add(this);
					return;
				}
				// the nested routine ended at once: go on
			}
		}

		internal void Finish()
		{
			if (bDone)
			{
				return;
			}
			bDone = true;
			Coroutine[] waiters = listWaiters.ToArray();
			listWaiters.Clear();
			for (int i = 0; i < waiters.Length; i++)
			{
				waiters[i].waitingFor = null;
				waiters[i].Advance();
			}
		}
	}
}
