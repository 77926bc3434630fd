using System;
using UnityEngine;

/// <summary>
/// Stores information about a key binding.
/// </summary>
public struct KeyBinding
{

    /// <summary>
    /// Empty key binding
    /// </summary>
    /// <value>
    /// The none.
    /// </value>
    public static KeyBinding None
    {
        get
        {
            return new KeyBinding(KeyCode.None);
        }
    }

	/// <summary>
	/// Gets the name of the axis this key binding controlles. Not valid if the KeyBinding is of <see cref="P:Type"/> <see cref="F:KeyBindingType.Code"/>
	/// </summary>
	/// <value>
	/// The name of the axis.
	/// </value>
	/// <exception cref="System.InvalidOperationException">If the type is not axis.</exception>
	public string AxisName
	{
		get
		{
			if (type == KeyBindingType.Code)
				throw new InvalidOperationException("The key binding is of key code type.");
			return axisName;
		}
	}

	/// <summary>
	/// Gets if the axis is positive or not. Not valid if the KeyBinding if the  is of <see cref="P:Type"/> <see cref="F:KeyBindingType.Code"/>
	/// </summary>
	/// <value>
	/// <c>true</c> if the axis is positive.
	/// </value>
	/// <exception cref="System.InvalidOperationException">If the key binding is not of axis type.</exception>
	public bool PositiveAxis
	{
		get
		{
			if (type == KeyBindingType.Code)
				throw new InvalidOperationException("The key binding is of key code type.");
			return positiveAxis;
		}
	}

	/// <summary>
	/// Gets the key code for the key binding. Not valid if the KeyBinding if the  is of <see cref="P:Type" /> <see cref="F:KeyBindingType.Axis" />
	/// </summary>
	/// <value>
	/// The key code.
	/// </value>
	/// <exception cref="System.InvalidOperationException">If the key binding is of axis type.</exception>
	public KeyCode KeyCode
	{
		get
		{
			if (type == KeyBindingType.Axis)
				throw new InvalidOperationException("The key binding is of axis type.");
			return keyCode;
		}
	}


	/// <summary>
	/// Gets the Type of binding, axis or keycode.
	/// </summary>
	/// <value>
	/// <see cref="KeyBindingType"/>
	/// </value>
	public KeyBindingType Type
	{
		get 
		{
			return type;
		}
	}

	/// <summary>
	/// Check if the key is pressed or released based on axis/keycode. Always returns a value between 0 and 1 indicating if the key is fully down or no at all.
	/// </summary>
	/// <returns>A value between 0 and 1.</returns>
	public float GetValue()
	{
		if (type == KeyBindingType.Axis)
		{
			var value = Input.GetAxis(axisName);
			// Only deflection in the bound direction counts; the other direction returns 0.
			if ((positiveAxis && value > 0) || (!positiveAxis && value < 0))
				return Math.Abs(value);
		}
		else
		{
			if (Input.GetKey(keyCode))
				return 1;
		}
		return 0;
	}


	/// <summary>
	/// Checks the input devices and sets the key binding based in the current pressed key.
	/// </summary>
	/// <param name="keyBinding">The key binding.</param>
	/// <param name="validKeys">A list of valid key codes.</param>
	/// <param name="validAxes">A list of valid axes names</param>
	/// <returns>If a valid key are pressed, otherwise false.</returns>
	public static bool FromCurrentKey(ref KeyBinding keyBinding, KeyCode[] validKeys, string[] validAxes)
	{
		// Keys take priority: when any key is held, axes are not checked.
		if (Input.anyKey)
		{
			foreach (var validKey in validKeys)
			{
				// GetKeyDown fires only on the frame of the press, so a held key is not picked up
				// again.
				if (Input.GetKeyDown(validKey))
				{
					keyBinding = new KeyBinding(validKey);
					return true;
				}
			}
		}
		else
		{
			foreach (var validAxis in validAxes)
			{
				var axisValue = Input.GetAxis(validAxis);
				// Any non-zero value counts; the axis direction sets positiveAxis.
				if (axisValue != 0)
				{
					keyBinding = new KeyBinding(validAxis, axisValue > 0);
					return true;
				}
			}
		}

		// The default struct has a null axis name, KeyCode 0 and the default enum type; on failure
		// the caller's binding is replaced with it.
		keyBinding = new KeyBinding();
		return false;
	}


    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="axisName">Name of the axis.</param>
    /// <param name="positiveAxis">if set to <c>true</c> [positive axis].</param>
    public KeyBinding(string axisName, bool positiveAxis)
    {
        this.axisName = axisName;
        this.positiveAxis = positiveAxis;
        // The key code is unused for axis bindings; the KeyCode getter throws for this type.
        this.keyCode = KeyCode.None;
        this.type = KeyBindingType.Axis;
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="code">The key code to use for the key binding.</param>
    public KeyBinding(KeyCode code)
    {
        this.axisName = string.Empty;
        this.positiveAxis = false;
        this.keyCode = code;
        this.type = KeyBindingType.Code;
    }

    /// <summary>
    /// Axis name. 
    /// </summary>
    private string axisName;

    /// <summary>
    /// Is it a negative or positive axis.
    /// </summary>
    private bool positiveAxis;

    /// <summary>
    /// The keycode to listen for
    /// </summary>
    private KeyCode keyCode;

    /// <summary>
    /// The type of binding
    /// </summary>
    private KeyBindingType type;
}
