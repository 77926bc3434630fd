using System.Collections.Generic;
using UnityEngine;

// Chains ITransformer stages over an input range: each stage added starts at the value the previous
// one ends on, the first at the container's start value.
public class ValueTransformer
{
	public delegate void TransformerCallback();

	public class Range
	{
		public float Start;
		public float End;

		public Range(float start, float end)
		{
			Start = start;
			End = end;
		}
	}

	Range range;
	float startValue;
	List<ITransformer> transformers = new List<ITransformer>();

	public ValueTransformer(Range range, float value)
	{
		this.range = range;
		startValue = value;
	}

	public void AddTransformer(ITransformer transformer)
	{
		transformer.StartValue = transformers.Count > 0 ? transformers[transformers.Count - 1].EndValue : startValue;
		transformers.Add(transformer);
	}

	// The chain's value at an input in the range: the range is shared among the stages by their sizes.
	public float Transform(float value)
	{
		float total = 0;
		foreach (ITransformer transformer in transformers)
		{
			total += transformer.Size;
		}
		float position = (Mathf.Clamp(value, range.Start, range.End) - range.Start) / (range.End - range.Start) * total;
		foreach (ITransformer transformer in transformers)
		{
			if (position <= transformer.Size)
			{
				return transformer.Transform(position / transformer.Size);
			}
			position -= transformer.Size;
		}
		return transformers.Count > 0 ? transformers[transformers.Count - 1].EndValue : startValue;
	}
}
