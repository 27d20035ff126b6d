// Stand-in for NGUI's EventDelegate: a call to a named method of a target script, with its
// arguments in `parameters` (one per method parameter), or to a plain callback; kept in lists such
// as UIButton.onClick and UIToggle.onChange and run with Execute.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class EventDelegate
{
	// One argument of the target method.
	[Serializable]
	public class Parameter
	{
		public Object obj;

		public object value { get { return obj; } }
	}

	public delegate void Callback();

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	[SerializeField] Parameter[] mParameters;
	[NonSerialized] Callback mCallback;

	public EventDelegate(Callback call)
	{
		mCallback = call;
		mTarget = call != null ? call.Target as MonoBehaviour : null;
		mMethodName = call != null ? call.Method.Name : null;
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	public MonoBehaviour target { get { return mTarget; } }
	public string methodName { get { return mMethodName; } }

	// The target method's arguments, one per parameter of the method, for the caller to fill in.
	public Parameter[] parameters
	{
		get
		{
			if (mParameters == null)
			{
				MethodInfo m = FindMethod();
				int count = mCallback == null && m != null ? m.GetParameters().Length : 0;
				mParameters = Enumerable.Range(0, count).Select(i => new Parameter()).ToArray();
			}
			return mParameters;
		}
	}

	// The named method on the target (any access, inherited ones too).
	MethodInfo FindMethod()
	{
		if (ReferenceEquals(mTarget, null) || string.IsNullOrEmpty(mMethodName)) return null;
		return Messages.Find(mTarget.GetType(), mMethodName).FirstOrDefault();
	}

	// Calls the method with the parameters' values; false when its target is gone or has no such method.
	public bool Execute()
	{
		if (mCallback != null)
		{
			if (mCallback.Target is Object o && o == null) return false;
			mCallback();
			return true;
		}
		if (mTarget == null) return false;
		MethodInfo m = FindMethod();
		if (m == null)
		{
			Debug.LogError("Could not find method '" + mMethodName + "' on " + mTarget.GetType());
			return false;
		}
		Parameter[] ps = parameters;
		object[] args = new object[m.GetParameters().Length];
		for (int i = 0; i < args.Length && i < ps.Length; i++) args[i] = ps[i].value;
		try { m.Invoke(mTarget, args); }
		catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw(); }
		return true;
	}

	public override string ToString()
	{
		return (mTarget != null ? mTarget.GetType().Name + "/" : "") + mMethodName;
	}

	// Runs the delegates of the list in order; one that fails is logged and the rest still run.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate del in list.ToArray())
		{
			if (del == null) continue;
			try { del.Execute(); }
			catch (Exception e) { Debug.LogException(e); }
		}
	}
}
