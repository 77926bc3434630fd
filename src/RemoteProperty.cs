/*
 * Wraps one public instance property of an object so it can be read and written through Value
 * without knowing the type at compile time. The property is found by name with reflection once, in
 * the constructor, and that lookup is reused by every Get and Set.
 */
using System;
using System.Reflection;

//-----------------------------------------------------------------
// A property you can edit from a remote location using an object
// instance and a string identifier.
//-----------------------------------------------------------------
public class RemoteProperty<T> : IRemoteValue<T>
{
	PropertyInfo hostPropertyInfo;
	Object remoteHostObject;

	//-----------------------------------------------------------------
	public RemoteProperty(Object hostObject, string hostProperty)
	{
		remoteHostObject = hostObject;
		Type remoteObjectType = remoteHostObject.GetType();
		// GetProperty returns null when no public property has this name, and later Get or Set
		// calls then fail.
		hostPropertyInfo = remoteObjectType.GetProperty(hostProperty);
	}
	//-----------------------------------------------------------------
	public T Value
	{
		get
		{
			return Get();
		}
		set
		{
			Set(value);
		}
	}
	//-----------------------------------------------------------------
	public T Get()
	{
		return (T)hostPropertyInfo.GetValue(remoteHostObject, null);
	}
	//-----------------------------------------------------------------
	public void Set(T value)
	{
		hostPropertyInfo.SetValue(remoteHostObject, value, null);
	}
}
