using UnityEngine;

// Base of the *Memento companions: each one copies its target's state in SaveMemento and writes it
// back in LoadMemento, calling these base versions around its own part.
public class Memento : MonoBehaviour
{
	public virtual void Awake()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void SaveMemento()
	{
	}

	public virtual void LoadMemento()
	{
	}
}
