using System;

// Marks a member of an ITransformer that describes its shape (such as its Size).
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
public class TransformerFieldAttribute : Attribute
{
}
