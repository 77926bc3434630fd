using UnityEngine;

	
	/// <summary>
	/// ITransformerObject
	/// </summary>
	public interface ITransformer
	{
		/// <summary>
		/// OnSizeChanged Event
		/// </summary>
		event ValueTransformer.TransformerCallback OnSizeChanged;
		/// <summary>
		/// Size getter
		/// </summary>
		[TransformerField]
		uint Size
		{
			get;
		}
		/// <summary>
		/// Sustart value getter/setter
		/// </summary>
		float StartValue
		{	
			get;
			set;
		}
		/// <summary>
		/// End value getter
		/// </summary>
		float EndValue
		{
			// EndValue has no setter while StartValue does, so only the start can be changed from
			// outside.
			get;
		}
		/// <summary>
		/// Performs value transformation on value, but it doesn't change the value.
		/// </summary>
		/// <param name="t">value to be transformed</param>
		/// <returns>transformed value</returns>
		float Transform(float t);
	}
