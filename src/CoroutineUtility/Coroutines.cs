using System.Collections;
using System;
using UnityEngine;

namespace CoroutineUtility
{
	//-----------------------------------------------------------------
	// Breakable coroutines, BreakAll can be used to break all correoutines
	// that use the "BreakCorouine" feature.
	//-----------------------------------------------------------------
	public class Coroutine
	{
		private static bool breakAll;

		/// <summary>
		/// When this is false, coroutines start unwrapped and BreakCoroutine yields are handed to
		/// Unity unchanged.
		/// </summary>
		static readonly bool useBreakableCoroutines = true;
		public static bool BreakAll
		{
			get
			{
				return breakAll;
			}
			set
			{
				breakAll = value;
			}
		}

		public static UnityEngine.Coroutine StartBreakableCoroutine(MonoBehaviour owningObject, IEnumerator coroutine)
		{
			if (useBreakableCoroutines)
			{
				return owningObject.StartCoroutine(HandleBreakableCoroutine(owningObject, coroutine));
			}
			else
			{
				return owningObject.StartCoroutine(coroutine);
			}
		}

		//Wraps the coroutines yield values in a BreakCoroutine object
		static IEnumerator HandleBreakableCoroutine(MonoBehaviour owningObject, IEnumerator coroutine)
		{
			Debug.Log("Main loop start");
			// Steps the inner coroutine by hand so each yielded value can be inspected before
			// Unity sees it.
			while (coroutine.MoveNext())
			{
				var breakCoroutine = coroutine.Current as BreakCoroutine;
				if (breakCoroutine != null)
				{
					// Waits on a nested coroutine that spins while BreakAll is set, then the inner
					// coroutine resumes with its next step.
					yield return owningObject.StartCoroutine(BreakCoroutine(breakCoroutine));
				}
				else
				{
					// Other yield values such as waits or nested coroutines are passed to Unity
					// unchanged.
					yield return coroutine.Current;
				}
			}
		}

		//Runs a coroutine which is capable of reading BreakAll status changed, breaking the original coroutine until it's false.
		static IEnumerator BreakCoroutine(BreakCoroutine status)
		{
			// Checked once per frame. If BreakAll is already false, this finishes at once and
			// causes no extra delay.
			while (Coroutine.BreakAll)
			{
				yield return 0;
			}
		}
	}

	/// <summary>
	/// Used only as a marker yield value. Its IEnumerator members are never meant to be stepped.
	/// </summary>
	public class BreakCoroutine : IEnumerator
	{
		//dont use this, there is special code to handle it.
		public object Current
		{
			get
			{
				throw new InvalidOperationException();
			}
		}

		public bool MoveNext()
		{
			// Returns false, so anything that iterates it as a plain enumerator ends straight
			// away.
			return false;
		}
		public void Reset()
		{
			throw new InvalidOperationException();
		}
	}
}
