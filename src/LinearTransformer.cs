// A straight-line stage of a ValueTransformer: t from 0 to 1 goes from StartValue to _EndValue.
public class LinearTransformer : ITransformer
{
	public float _StartValue;
	public float _EndValue;
	public uint _Size;

	public event ValueTransformer.TransformerCallback OnSizeChanged;

	[TransformerField]
	public uint Size
	{
		get { return _Size; }
	}

	public float StartValue
	{
		get { return _StartValue; }
		set { _StartValue = value; }
	}

	public float EndValue
	{
		get { return _EndValue; }
	}

	public float Transform(float t)
	{
		return _StartValue + (_EndValue - _StartValue) * t;
	}
}
