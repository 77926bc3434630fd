/*
 * Every frame, copies one named property of a source component onto a named property of a target
 * component, using two reflection accessors built once in Start.
 */
using UnityEngine;

public class CopyPaste : MonoBehaviour
{
    public Component FromComponent;
    public string FromVariable;
    public Component ToComponent;
    public string ToVariable;

    RemoteProperty<object> from;
    RemoteProperty<object> to;

    public void Start()
    {
        from = new RemoteProperty<object>(FromComponent, FromVariable);
        to = new RemoteProperty<object>(ToComponent, ToVariable);
    }

    public void Update()
    {
        if (FromComponent != null && ToComponent != null)
        {
            to.Value = from.Value;
        }
    }
}
