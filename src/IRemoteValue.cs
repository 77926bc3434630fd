using UnityEngine;


	/// <summary>
	/// Interface for defining a remote value
	/// </summary>
	public interface IRemoteValue<T>
	{
		/// <summary>
		/// Value property
		/// </summary>
		T Value
		{
			get;
			set;
		}
	}
