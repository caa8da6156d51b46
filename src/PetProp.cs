using System;

/// <summary>
/// An element of a pet and its value; sorting puts the largest value first.
/// </summary>
public class PetProp : IComparable<PetProp>
{
    public PetProp(string name, int value)
    {
        Name = name;
        Value = value;
    }

    public string Name { get; private set; }
    public int Value { get; private set; }

    public int CompareTo(PetProp other)
    {
        return other.Value.CompareTo(Value);
    }
}
