using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

public static class CoHelper
{
	// Moves the named float field or property of target from 'from' to 'to' over 'time' seconds, one step a frame.
	public static IEnumerator LerpMember(float from, float to, float time, object target, string member)
	{
		Type type = target.GetType();
		BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		FieldInfo field = type.GetField(member, flags);
		PropertyInfo property = field == null ? type.GetProperty(member, flags) : null;
		if (field == null && property == null)
		{
			throw new ArgumentException("No member named " + member + " on " + type.Name);
		}

		float elapsed = 0f;
		while (true)
		{
			float value = time > 0f ? Mathf.Lerp(from, to, elapsed / time) : to;
			if (field != null)
			{
				field.SetValue(target, value);
			}
			else
			{
				property.SetValue(target, value, null);
			}

			if (elapsed >= time)
			{
				yield break;
			}

			yield return null;
			elapsed += Time.deltaTime;
		}
	}
}
