using System.Collections.Generic;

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
}
