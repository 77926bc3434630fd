using UnityEngine;


	/// <summary>
	/// SelctionEffect interface
	/// </summary>
	public interface ISelectionEffect
	{
		/// <summary>
		/// Getter/setter to set Visibility value
		/// </summary>
		bool Visible
		{
			get;
			set;
		}
		/// <summary>
		/// Sets position of selection effect texture
		/// </summary>
		/// <param name="position">new position</param>
		void SetPosition(Rect position);
	}
