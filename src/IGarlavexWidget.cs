using UnityEngine;
	


	public interface IGarlavexWidget
	{
		/// <summary>
		/// Raised with the new rect when the position changes.
		/// </summary>
		event PropertyChangeEvent<Rect> PositionChanged;
		
		/// <summary>
		/// Getter/Setter to enable/disable widget rendering and input capturing
		/// </summary>
		bool enabled{get;set;}
		/// <summary>
		/// Getter/Setter of Widget Position
		/// </summary>
		Rect position{ get; set;}
		
		void UpdateGUI();		
		
		void Update();
	}
